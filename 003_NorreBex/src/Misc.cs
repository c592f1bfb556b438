using System;
using System.Collections.Generic;
using System.Linq;

namespace NorreBex
{
    static public class Misc
    {
        /// <summary>
        /// Throws an Exception carrying failText when the condition is false; otherwise prints
        /// passText unless it is empty.
        /// </summary>
        static public void ASSERT(bool condition, string passText, string failText)
        {
            if (!condition)
                throw new Exception(failText);

            if (!string.IsNullOrEmpty(passText))
                Print.WriteLine(passText);
        }

        /// <summary>
        /// True when the list holds a whole EDID block 0: at least 128 bytes, the fixed header, and
        /// bytes 0-127 summing to 0 mod 256.
        /// </summary>
        static public bool IsEdidBlock0(List<byte> buf)
        {
            if (buf.Count < 128)
                return false;

            byte[] header = { 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00 };
            return buf.Take(8).SequenceEqual(header) && buf.Take(128).Sum(b => b) % 256 == 0;
        }
    }
}
