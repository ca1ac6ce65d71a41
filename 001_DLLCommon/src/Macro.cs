/*
 * Two shift helpers: HIWORD shifts right 16 bits keeping the sign, LOWORD shifts left 16.
 */
using System;

namespace DLL_Common
{
    public static class Macro
    {
        public static Int32 HIWORD(Int32 x) { return x >> 16; }                       //!< 2바이트 Big2Little
        public static Int32 LOWORD(Int32 x) { return x << 16; }                       //!< 2바이트 Little2Big
    }
}
