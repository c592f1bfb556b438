using System.Linq;
using System.Text;

namespace NorreBex.Edid.Ext
{
    public static class ByteArrayExt
    {
        /// <summary>
        /// ASCII text of the range up to the first 0x0A or NUL, with the trailing space padding
        /// dropped, so a descriptor string reads back as it was set.
        /// </summary>
        public static string GetNullTrimString(this byte[] buf, int start, int length)
        {
            var text = buf.Skip(start).Take(length).TakeWhile(b => b != 0x0A && b != 0x00).ToArray();
            return Encoding.ASCII.GetString(text).TrimEnd(' ');
        }
    }
}
