/*
 * Wraps a native timing library through P/Invoke: each extern maps onto a Cdecl export of
 * DTDCal.dll, and the static helpers at the end turn its caller-filled byte buffers into .NET
 * strings. None of the exports takes a handle, so every call works on whatever state the native
 * library keeps between calls. Byte arrays cross through dtdRead and dtdWrite, and single values
 * through the get and set pairs. Most integer results are passed straight back to the caller, and
 * GetText is the only helper that inspects one. Text buffers are decoded as ASCII, so any byte
 * above 0x7F becomes '?'.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace NorreBex.Edid.Ext
{
    public class DTDCal
    {
        /// <summary>
        /// Crosses the native boundary as its underlying int, counting up from TIMING_MANUAL = 0 to
        /// TIMING_MANUAL_VTOTAL = 13, so reordering or inserting members changes the numbers the
        /// library sees.
        /// </summary>
        public enum ETiming
        {
            TIMING_MANUAL = 0,
            TIMING_AUTOMATIC_PC,
            TIMING_AUTOMATIC_HDTV,
            TIMING_AUTOMATIC_CRT,
            TIMING_NATIVE_PC,
            TIMING_NATIVE_HDTV,
            TIMING_EXACT,
            TIMING_EXACT_REDUCED,
            TIMING_EXACT_CRT,
            TIMING_CVT_STANDARD,
            TIMING_CVTRB_STANDARD,
            TIMING_CVTRB2_STANDARD,
            TIMING_GTF_STANDARD,
            TIMING_MANUAL_VTOTAL
        };

        /// <summary>
        /// The runtime looks this library up on the first call of any extern below, not when the
        /// class loads; if it cannot be found, that call throws DllNotFoundException.
        /// </summary>
        private const string DLL_NAME = "DTDCal.dll";

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void dtdInit();

        /// <summary>
        /// The array goes across as a bare pointer with size as a separate count, so size must not
        /// exceed data.Length.
        /// </summary>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void dtdRead([MarshalAs(UnmanagedType.LPArray)] byte[] data, int size);

        /// <summary>
        /// byte is blittable, so the array is pinned and passed directly; anything the native side
        /// writes into data is visible in the caller's array after the call.
        /// </summary>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void dtdWrite([MarshalAs(UnmanagedType.LPArray)] byte[] data, int size);

        /// <summary>
        /// GetText decodes text only when this returns nonzero, and substitutes a fixed message
        /// otherwise.
        /// </summary>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetText([MarshalAs(UnmanagedType.LPArray)] byte[] text, int size, byte[] prefix);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void dtdSetType(int type);

        /// <summary>
        /// Takes the timing as a plain int, so a caller holding an ETiming casts it, as
        /// GetTimingText does.
        /// </summary>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void dtdGetTimingText(int timing, [MarshalAs(UnmanagedType.LPArray)] byte[] text, int size);

        /// <summary>
        /// The native int is mapped onto ETiming without a range check, so a value outside 0..13
        /// arrives as an unnamed enum value.
        /// </summary>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern ETiming dtdGetTiming();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void dtdSetTiming(ETiming timing);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdUpdateReset();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdResetPossible();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdReset();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdIsLast(int type);

        /// <summary>
        /// The horizontal getters return plain ints straight from the library's state; the vertical
        /// set starting at dtdGetVActive mirrors them.
        /// </summary>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetHActive();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetHFront();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetHSync();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetHBack();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetHBlank();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetHTotal();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetHPolarity();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetVActive();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetVFront();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetVSync();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetVBack();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetVBlank();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetVTotal();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetVPolarity();

        /// <summary>
        /// These line-text exports fill the caller's buffer; the wrappers further down drop their
        /// int results.
        /// </summary>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetVActiveLinesText([MarshalAs(UnmanagedType.LPArray)] byte[] text, int size);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetVFrontLinesText([MarshalAs(UnmanagedType.LPArray)] byte[] text, int size);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetVSyncLinesText([MarshalAs(UnmanagedType.LPArray)] byte[] text, int size);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetVBackLinesText([MarshalAs(UnmanagedType.LPArray)] byte[] text, int size);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetVBlankLinesText([MarshalAs(UnmanagedType.LPArray)] byte[] text, int size);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetVTotalLinesText([MarshalAs(UnmanagedType.LPArray)] byte[] text, int size);

        /// <summary>
        /// The three Actual* text exports also take a prefix byte array, which the wrappers always
        /// fill with the same three bytes.
        /// </summary>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetActualVRateText([MarshalAs(UnmanagedType.LPArray)] byte[] text, int size, byte[] prefix);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetActualHRateText([MarshalAs(UnmanagedType.LPArray)] byte[] text, int size, byte[] prefix);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetActualPClockText([MarshalAs(UnmanagedType.LPArray)] byte[] text, int size, byte[] prefix);

        /// <summary>
        /// Returns a double, unlike the int getters above.
        /// </summary>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern double dtdGetActualPClock();

        /// <summary>
        /// Each setter takes one value and returns an int that nothing in this class reads, so
        /// callers that need it must check it themselves.
        /// </summary>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdSetLast(int type);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdSetHActive(int value);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdSetHFront(int value);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdSetHSync(int value);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdSetHBack(int value);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdSetHBlank(int value);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdSetHTotal(int value);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdSetHPolarity(int value);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdSetVActive(int value);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdSetVFront(int value);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdSetVSync(int value);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdSetVBack(int value);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdSetVBlank(int value);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdSetVTotal(int value);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdSetVPolarity(int value);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdSetLastRate(int value);

        /// <summary>
        /// C# long is 64 bits, so these three setters pass a 64-bit integer where the other setters
        /// pass a 32-bit int.
        /// </summary>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdSetVRate(long value);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdSetHRate(long value);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdSetPClock(long value);

        /// <summary>
        /// Each Possible/Get/Set group below returns an int that no helper here interprets.
        /// </summary>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdInterlacedPossible();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetInterlaced();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdSetInterlaced(int value);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdPreferredPossible();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdGetPreferred();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdSetPreferred(int value);

        /// <summary>
        /// dtdUpdate and its interlaced variants take no arguments, so they can only work from
        /// state the library already holds.
        /// </summary>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdUpdate();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdUpdateInterlaced();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdUpdateInterlacedRate();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdIsValid();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtdIsSupported();

        public static string GetText()
        {
            // The size goes across as text.Length, so resizing the buffer here needs no other
            // edit.
            var text = new byte[128];

            // The one-byte prefix array is handed over as is; a zero return skips decoding
            // entirely.
            if (dtdGetText(text, text.Length, new byte[] { 0x2D }) != 0)
            {
                // All 128 bytes are decoded, then Trim('\0') drops the NULs: if the library wrote
                // "abc" and left the rest zero, 3 characters remain.
                return Encoding.ASCII.GetString(text).Trim('\0');
            }
            else
            {
                // Returned for a zero result, so callers can tell it from real text only by
                // comparing this exact string.
                return "!!! Over Range - Not Support !!!";
            }
        }

        public static string GetTimingText(ETiming timing)
        {
            var text = new byte[256];

            // The export returns nothing, so there is no failure path: an untouched buffer decodes
            // to 256 NULs and trims to an empty string.
            dtdGetTimingText((int)timing, text, text.Length);

            return Encoding.ASCII.GetString(text).Trim('\0');
        }

        /// <summary>
        /// This helper and the next five return the decoded buffer untrimmed, so the string is
        /// always 256 characters long, with trailing NULs after whatever the library wrote.
        /// </summary>
        public static string GetVActiveLinesText()
        {
            var text = new byte[256];

            dtdGetVActiveLinesText(text, text.Length);

            return Encoding.ASCII.GetString(text);
        }

        public static string GetVFrontLinesText()
        {
            var text = new byte[256];

            dtdGetVFrontLinesText(text, text.Length);

            return Encoding.ASCII.GetString(text);
        }

        public static string GetVSyncLinesText()
        {
            var text = new byte[256];

            dtdGetVSyncLinesText(text, text.Length);

            return Encoding.ASCII.GetString(text);
        }

        public static string GetVBackLinesText()
        {
            var text = new byte[256];

            dtdGetVBackLinesText(text, text.Length);

            return Encoding.ASCII.GetString(text);
        }

        public static string GetVBlankLinesText()
        {
            var text = new byte[256];

            dtdGetVBlankLinesText(text, text.Length);

            return Encoding.ASCII.GetString(text);
        }

        public static string GetVTotalLinesText()
        {
            var text = new byte[256];

            dtdGetVTotalLinesText(text, text.Length);

            return Encoding.ASCII.GetString(text);
        }

        public static string GetActualVRateText()
        {
            var text = new byte[256];

            // A fresh three-byte prefix is built on every call, and whatever the int result, the
            // buffer is decoded and trimmed.
            dtdGetActualVRateText(text, text.Length, new byte[] { 0x6E, 0x2F, 0x61 });

            return Encoding.ASCII.GetString(text).Trim('\0');
        }

        public static string GetActualHRateText()
        {
            var text = new byte[256];

            // Same pattern as GetActualVRateText, with the same three prefix bytes.
            dtdGetActualHRateText(text, text.Length, new byte[] { 0x6E, 0x2F, 0x61 });

            return Encoding.ASCII.GetString(text).Trim('\0');
        }

        public static string GetActualPClockText()
        {
            var text = new byte[256];

            // Same pattern again, with the same prefix bytes and the int result ignored.
            dtdGetActualPClockText(text, text.Length, new byte[] { 0x6E, 0x2F, 0x61 });

            return Encoding.ASCII.GetString(text).Trim('\0');
        }
    }
}
