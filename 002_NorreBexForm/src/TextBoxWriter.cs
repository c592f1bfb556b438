using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace NorreBex.Form;
internal class TextBoxWriter : TextWriter {
    const int WM_VSCROLL = 0x115;
    const int SB_BOTTOM = 7;  // scrolls to bottom
    private RichTextBox _textBox;
    private KnownColor _defCor;

    [DllImport("user32.dll", EntryPoint = "SendMessage")]
    public static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);

    public TextBoxWriter(RichTextBox textBox, KnownColor defCor = KnownColor.White) {
        _textBox = textBox;
        _defCor = defCor;

        // Every change to the box, including each appended piece, scrolls the view to the bottom.
        _textBox.TextChanged += OnTextChanged;
    }

    public override void Write(char value) {
        AppendText(value.ToString());
    }

    public override void Write(string value) {
        AppendText(value);
    }

    /// <summary>
    /// The "&lt;err&gt;" marker is removed and sets light pink. Any matched keyword, checked
    /// case-insensitively in the order below, then overrides it, so "&lt;err&gt;warning" ends up
    /// yellow.
    /// </summary>
    private async Task AppendText(string value) {
        var logColor = System.Drawing.Color.FromKnownColor(_defCor);
        // Determine the color of the text based on its content
        if (value.Contains("<err>")) {
            logColor = Color.LightPink;
            value = value.Replace("<err>", "");
        }
        if (value.ToLower().Contains("error") ) {
            logColor = Color.FromArgb(255, 0, 0); // Red 
        } else if (value.ToLower().Contains("warning") ) {
            logColor = Color.FromArgb(255, 255, 0); // Yellow  
        } else if (value.ToLower().Contains("debug") ) {
            logColor = Color.FromArgb(0, 255, 255); // cyan  
        } else if (value.ToLower().Contains("pass") ) {
            logColor = Color.FromArgb(0, 255, 0); // green  
        } else if (value.ToLower().Contains("sytazo") ) {
            logColor = Color.Gold;
        } 

        // Writes may come from any thread, so the append is queued to the box's UI thread without
        // waiting, as a writer holds the console's lock. Moving the caret to the end first makes
        // the colour apply only to the new text.
        _textBox.BeginInvoke((Action)(() => {
             _textBox.SelectionStart = _textBox.Text.Length;
            _textBox.SelectionColor = logColor;
                _textBox.AppendText(value);
            _textBox.SelectionStart = _textBox.Text.Length;
        }));
    }

    public override Encoding Encoding {
        get { return Encoding.Default; }
    }

    private void OnTextChanged(object s, EventArgs e) {
        // Sends the scroll-to-bottom command directly to the box's window handle.
        SendMessage(_textBox.Handle, WM_VSCROLL, (IntPtr)SB_BOTTOM, IntPtr.Zero);
    }
}
