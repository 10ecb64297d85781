/*
 * An exception type with only an empty parameterless constructor and no added state.
 */
using System;

namespace Faults
{
   class HandlerException : Exception
   {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public HandlerException()
      {
      }
   }
}
