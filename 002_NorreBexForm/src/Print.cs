/*
 * Routes the console to WinForms boxes: SetOutput installs one TextBoxWriter for both standard
 * output and error on a RichTextBox, and SetInput installs a TextBoxReader whose ReadLine waits
 * until Enter is pressed in a TextBox.
 */
using System.IO;

namespace NorreBex.Form;
public class Print : NorreBex.Print {
    public static void SetOutput(System.Windows.Forms.RichTextBox textBox, System.Drawing.KnownColor defCor = System.Drawing.KnownColor.White) {
        var writer = new TextBoxWriter(textBox, defCor);
        Console.SetOut(writer);
        // Error shares the same writer, so error text lands in the same box as normal output.
        Console.SetError(writer);
    }

    public static void SetInput(System.Windows.Forms.TextBox textBox) {
        Console.SetIn(new TextBoxReader(textBox));
    }
} 

internal class TextBoxReader : TextReader {
    private System.Windows.Forms.TextBox _textBox;
    private string _input = string.Empty;
    /// <summary>
    /// Auto-reset: each Set releases one waiting ReadLine, then the event closes again.
    /// </summary>
    private readonly AutoResetEvent _entered = new AutoResetEvent(false);

    public TextBoxReader(System.Windows.Forms.TextBox textBox) {
        _textBox = textBox;

        _textBox.KeyDown += (s, e) => {
            if (e.KeyCode == System.Windows.Forms.Keys.Enter) {
                _input = _textBox.Text;
                _textBox.Clear();
                _entered.Set();
            }
        };
    }

    /// <summary>
    /// Waits on the reading thread, while the UI thread keeps running, until Enter stores a line,
    /// then hands that line on.
    /// </summary>
    public override string ReadLine() {
        _entered.WaitOne();
        return _input;
    }
}
