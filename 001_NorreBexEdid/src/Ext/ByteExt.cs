/*
 * Extension methods that read and write single bits and inclusive bit ranges of a byte, with bits
 * numbered 0 (least significant) to 7; the setters take the byte by ref and change the caller's
 * variable in place.
 */
using System;

namespace NorreBex.Edid.Ext
{
    public static class ByteExt
    {
        public static void SetBit(this ref byte b, int bit, bool value)
        {
            if (bit < 0 || bit > 7)
            {
                throw new ArgumentException("Invalid bit position!");
            }

            if (value)
            {
                b |= (byte)(1 << bit);
            }
            else
            {
                b &= (byte)~(1 << bit);
            }
        }

        public static bool GetBit(this byte b, int bit)
        {
            if (bit < 0 || bit > 7)
            {
                throw new ArgumentException("Invalid bit position!");
            }

            return (b & (1 << bit)) != 0;
        }

        public static void SetBits(this ref byte b, int bitStart, int bitEnd, byte value)
        {
            if (bitStart < 0 || bitStart > 7 || bitEnd < 0 || bitEnd > 7)
            {
                throw new ArgumentException("Invalid bit position!");
            }

            if (bitStart > bitEnd)
            {
                throw new ArgumentException("Invalid bit range!");
            }

            // Mask of bitEnd-bitStart+1 low ones: for bits 2..4 it is 0xFF >> 5 = 0x07, and a
            // single-bit range gives 0x01.
            byte mask = (byte)(0xFF >> (7 - bitEnd + bitStart));

            // Clears the range, then ORs in value's low bits shifted up; bits of value wider than
            // the range are dropped.
            b = (byte)((b & ~(mask << bitStart)) | ((value & mask) << bitStart));
        }

        public static byte GetBits(this byte b, int bitStart, int bitEnd)
        {
            if (bitStart < 0 || bitStart > 7 || bitEnd < 0 || bitEnd > 7)
            {
                throw new ArgumentException("Invalid bit position!");
            }

            if (bitStart > bitEnd)
            {
                throw new ArgumentException("Invalid bit range!");
            }

            // Example: 0xB4 (1011 0100), bits 2..4: 0xB4 >> 2 = 0x2D, & 0x07 = 5.
            return (byte)((b >> bitStart) & (0xFF >> (7 - bitEnd + bitStart)));
        }
    }
}
