/*
 * Packs an eight-bit BitArray into one byte, and renders any BitArray as space-separated 0/1
 * digits with the highest index first.
 */
using System;
using System.Collections;

namespace NorreBex.Edid.Ext
{
    public static class BitArrayExt
    {
        public static byte ToByte(this BitArray arr)
        {
            // Exactly 8 bits are required, so byteCount below always comes out as 1.
            if (arr.Count != 8)
            {
                throw new ArgumentException("Invalid number of bits!");
            }

            int byteCount = arr.Length / 8;

            if (arr.Length % 8 > 0)
            {
                byteCount++;
            }

            var arrb = new byte[byteCount];

            // BitArray.CopyTo packs index 0 into the lowest bit of arrb[0], so only index 0 set
            // gives 0x01.
            arr.CopyTo(arrb, 0);

            return arrb[0];
        }

        public static string GetBinary(this BitArray arr)
        {
            string result = "";

            for (int i = arr.Length - 1; i >= 0; i--)
            {
                result += arr[i] ? "1 " : "0 ";
            }

            return result;
        }
    }
}
