/*
 * Adapts a TextBox to TextWriter so log text written through the usual Write and WriteLine calls
 * is appended to the box. The base class's other overloads end in these three overrides.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace MyLogWriter
{
    /// <summary>
    /// 書かれた文字をログのテキストボックスに追加する
    /// </summary>
    public class TextBoxWriter : TextWriter
    {
        private TextBox _box;

        public TextBoxWriter(TextBox box)
        {
            _box = box;
        }

        /// <summary>
        /// Required by TextWriter and only reported here, since text reaches the box as strings and
        /// is never encoded.
        /// </summary>
        public override Encoding Encoding
        {
            get { return Encoding.Unicode; }
        }

        public override void Write(char value)
        {
            _box.AppendText(value.ToString());
        }

        public override void Write(char[] buffer, int index, int count)
        {
            _box.AppendText(new string(buffer, index, count));
        }

        public override void Write(string value)
        {
            _box.AppendText(value);
        }
    }
}
