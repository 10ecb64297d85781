/*
 * Base for requests; a null RequestTimeout means no timeout value was given.
 */
using System;

namespace BraviNor
{
    [Serializable()]
    public class RequestBase
    {
        public int? RequestTimeout { get; set; }
    }
}
