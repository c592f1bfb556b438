using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace NorreBex.Tests
{
    /// <summary>
    /// Runs under Xvfb. The console is process-wide, so each test puts it back when done.
    /// </summary>
    public class FormTests
    {
        class EnterBox : TextBox
        {
            public void PressEnter() => OnKeyDown(new KeyEventArgs(Keys.Enter));
        }

        static int ColourOf(RichTextBox box, string text)
        {
            box.Select(box.Text.IndexOf(text), text.Length);
            return box.SelectionColor.ToArgb();
        }

        [Fact]
        public void OutputLandsInTheBoxInItsKeywordColour()
        {
            var (stdout, stderr) = (Console.Out, Console.Error);
            using (var box = new RichTextBox())
            {
                box.CreateControl();
                try
                {
                    NorreBex.Form.Print.SetOutput(box, KnownColor.White);
                    NorreBex.Form.Print.WriteLine("an error line");
                    Console.Error.WriteLine("<err>stderr text");
                    NorreBex.Form.Print.WriteLine("plain text");
                }
                finally
                {
                    Console.SetOut(stdout);
                    Console.SetError(stderr);
                }

                Assert.DoesNotContain("<err>", box.Text);
                Assert.Equal(Color.Red.ToArgb(), ColourOf(box, "an error line"));
                Assert.Equal(Color.LightPink.ToArgb(), ColourOf(box, "stderr text"));
                Assert.Equal(Color.White.ToArgb(), ColourOf(box, "plain text"));
            }
        }

        [Fact]
        public void EnterHandsTheTypedLineToConsoleReadLine()
        {
            var stdin = Console.In;
            using (var box = new EnterBox())
            {
                try
                {
                    NorreBex.Form.Print.SetInput(box);
                    var line = Task.Run(() => Console.ReadLine());
                    box.Text = "hello scaler";
                    box.PressEnter();

                    Assert.True(line.Wait(5000));
                    Assert.Equal("hello scaler", line.Result);
                    Assert.Equal(string.Empty, box.Text);
                }
                finally
                {
                    Console.SetIn(stdin);
                }
            }
        }
    }
}
