/*
 * Checks how NorreBex.Form.Print wires the process console to Windows Forms controls. It covers
 * three cases: output sent to a RichTextBox in per-line colours, lines written from a worker
 * thread and from the UI thread arriving in order, and Enter in a TextBox feeding
 * Console.ReadLine. Each test saves the Console writer or reader it replaces and restores it in a
 * finally block, so later tests see the real console.
 */
using System;
using System.Drawing;
using System.Threading;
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
        /// <summary>
        /// Exposes the protected OnKeyDown so a test can simulate an Enter keystroke without a real
        /// keyboard or message loop.
        /// </summary>
        class EnterBox : TextBox
        {
            public void PressEnter() => OnKeyDown(new KeyEventArgs(Keys.Enter));
        }

        /// <summary>
        /// Selects the first occurrence of the text and reads that selection's colour as an ARGB
        /// integer, so it compares directly with Color values.
        /// </summary>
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
                // Creating the handle up front lets the box take text and selection colours
                // although it is never shown.
                box.CreateControl();
                try
                {
                    NorreBex.Form.Print.SetOutput(box, KnownColor.White);
                    NorreBex.Form.Print.WriteLine("an error line");
                    // The <err> prefix is expected to be stripped from the box text, and the line
                    // shown in LightPink, distinct from the Red given to the first line.
                    Console.Error.WriteLine("<err>stderr text");
                    NorreBex.Form.Print.WriteLine("plain text");
                    // Pumps pending messages so any queued appends reach the box before the
                    // asserts read it.
                    Application.DoEvents();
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
        public void AWorkerAndTheUiThreadCanWriteAtTheSameTime()
        {
            var (stdout, stderr) = (Console.Out, Console.Error);
            var text = string.Empty;
            // The box is created and pumped on its own STA thread, because Windows Forms controls
            // need a single-threaded apartment and the owning thread must run DoEvents for the
            // worker's write to arrive.
            var ui = new Thread(() =>
            {
                using (var box = new RichTextBox())
                {
                    box.CreateControl();
                    NorreBex.Form.Print.SetOutput(box);
                    new Thread(() => NorreBex.Form.Print.WriteLine("worker line")) { IsBackground = true }.Start();
                    // The pause gives the worker time to write first, which the final assert
                    // relies on for the order worker line then ui line.
                    Thread.Sleep(300);
                    NorreBex.Form.Print.WriteLine("ui line");
                    // Spins until both lines are present; if they never arrive, the Join timeout
                    // below fails the test instead of hanging it.
                    while (!box.Text.Contains("worker line") || !box.Text.Contains("ui line"))
                        Application.DoEvents();
                    text = box.Text;
                }
            }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            try
            {
                Assert.True(ui.Join(5000));
            }
            finally
            {
                Console.SetOut(stdout);
                Console.SetError(stderr);
            }
            // RichTextBox reports line breaks as a bare \n, so each WriteLine shows up with a
            // single \n.
            Assert.Equal("worker line\nui line\n", text);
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
                    // ReadLine blocks until a line is handed over, so it runs on a pool thread
                    // while this thread types and presses Enter.
                    var line = Task.Run(() => Console.ReadLine());
                    box.Text = "hello scaler";
                    box.PressEnter();

                    Assert.True(line.Wait(5000));
                    Assert.Equal("hello scaler", line.Result);
                    // The box is expected to clear once its line has been passed to the reader.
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
