/*
 * Empty serializable base type for responses, with no members of its own.
 */
using System;

namespace BraviNor
{
    [Serializable()]
    public class ResponseBase
    {
    }
}
