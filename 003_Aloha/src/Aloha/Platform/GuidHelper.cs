/*
 * Returns a new random Guid from Guid.NewGuid.
 */
using System;

namespace Aloha.Platform
{
    public static class GuidHelper
    {
        public static Guid NewGuid()
        {
            return Guid.NewGuid();
        }
    }
}
