/*
 * Declares combinable alignment flags for a three-by-three grid; rows use bits 0-2, 4-6 and 8-10,
 * so values OR-ed together never collide.
 */
using System;

namespace Aloha.Platform {
    /// <summary>
    /// Pretty simple 9-bit flags enumeration
    /// </summary>
    [Flags]
    public enum FenvivanAlignment {
        None = 0,

        TopLeft = 1,
        TopCenter = 2,
        TopRight = 4,

        MiddleLeft = 16,
        MiddleCenter = 32,
        MiddleRight = 64,

        BottomLeft = 256,
        BottomCenter = 512,
        BottomRight = 1024
    }
}
