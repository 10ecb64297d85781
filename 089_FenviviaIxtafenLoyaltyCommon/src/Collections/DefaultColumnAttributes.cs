using System;

namespace Fenvivia.Ixtafen.Loyalty.Common.Collections
{
    public class DefaultColumnAttributes
    {
        /// <summary>
        /// The payload is held untyped, like DefaultRowAttributes.Data.
        /// </summary>
        public Object Data { get; set; }
    }
}
