/*
 * Holds a single untyped object in Data, with no checks on what is stored there.
 */
using System;

namespace Fenvivia.Ixtafen.Loyalty.Common.Collections
{
    public class DefaultRowAttributes
    {
        private Object _data;

        public Object Data
        {
          get { return _data; }
          set { _data = value; }
        } 
    }
}
