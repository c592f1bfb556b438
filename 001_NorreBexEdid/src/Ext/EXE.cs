using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace NorreBex.Edid.Ext
{
    public static class EXE
    {
        [DllImport("libc", SetLastError = true)]
        private static extern int chmod(string path, uint mode);

        /// <summary>
        /// Starts the program, waits for it and returns the lines it printed. On Unix the written
        /// file is made executable first.
        /// </summary>
        public static List<string> RunExe(string path, string arguments, bool createNoWindow)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                chmod(path, Convert.ToUInt32("755", 8));

            var result = new List<string>();
            var info = new ProcessStartInfo(path, arguments) { UseShellExecute = false, RedirectStandardOutput = true, CreateNoWindow = createNoWindow };
            using (var process = Process.Start(info))
            {
                string line;
                while ((line = process.StandardOutput.ReadLine()) != null)
                    result.Add(line);
                process.WaitForExit();
            }
            return result;
        }
    }
}
