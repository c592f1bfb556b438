using System;

namespace NorreBex
{
    /// <summary>
    /// Console output of the toolkit. A front end such as NorreBex.Form.Print redirects the
    /// console, and every line written here follows that redirect.
    /// </summary>
    public class Print
    {
        static public void WriteLine(string text)
        {
            Console.WriteLine(text);
        }
    }
}
