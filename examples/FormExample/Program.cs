using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// A window whose RichTextBox shows the console and whose TextBox below it feeds
/// Console.ReadLine; each typed line is written back in the colour its keywords give.
/// </summary>
static class Program
{
    [STAThread]
    static void Main()
    {
        var output = new RichTextBox { Dock = DockStyle.Fill, BackColor = Color.Black, ReadOnly = true };
        var input = new TextBox { Dock = DockStyle.Bottom };
        var form = new Form { Text = "NorreBex console", Width = 640, Height = 400 };
        form.Controls.Add(output);
        form.Controls.Add(input);
        form.Shown += (s, e) =>
        {
            NorreBex.Form.Print.SetOutput(output);
            NorreBex.Form.Print.SetInput(input);
            new Thread(Echo) { IsBackground = true }.Start();
        };
        Application.Run(form);
    }

    static void Echo()
    {
        NorreBex.Form.Print.WriteLine("Hello from NorreBex. Type a line and press Enter.");
        string line;
        while ((line = Console.ReadLine()) != null)
            NorreBex.Form.Print.WriteLine(line);
    }
}
