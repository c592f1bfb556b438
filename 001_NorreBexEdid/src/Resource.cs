using System.IO;

namespace NorreBex.Edid
{
    /// <summary>
    /// Resources that the build embeds. edid_decode is the edid-decode program taken from the
    /// installed package.
    /// </summary>
    internal static class Resource
    {
        internal static byte[] edid_decode
        {
            get
            {
                using (var stream = typeof(Resource).Assembly.GetManifestResourceStream("edid_decode"))
                using (var memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    return memory.ToArray();
                }
            }
        }
    }
}
