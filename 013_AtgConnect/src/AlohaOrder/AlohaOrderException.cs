/*
 * Exception carrying only a message, thrown by order validation and by the comp entry lookup.
 */
using System;

namespace AtgConnect.AlohaOrder
{
   internal class AlohaOrderException : Exception
   {
      public AlohaOrderException(string message)
         : base(message)
      {
      }
   }
}
