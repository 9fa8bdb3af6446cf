/*
 * Checks that GetMousePointColor reads the screen colour under the cursor by centring the cursor
 * over a form of a known solid colour.
 */
using System.Drawing;
using System.Windows.Forms;
using FormCtrl;
using Xunit;

public class FormCtrlTests
{
    [Fact]
    public void MousePointColorIsTheColorUnderTheCursor()
    {
        using (Form f = new Form { BackColor = Color.FromArgb(200, 30, 60), StartPosition = FormStartPosition.Manual, Location = new Point(100, 100) })
        {
            f.Show();
            Fresh.Events();
            Cursor.Position = f.PointToScreen(new Point(f.ClientSize.Width / 2, f.ClientSize.Height / 2));
            Fresh.Events();
            // ToArgb compares only the colour value, not how each Color was created.
            Assert.Equal(f.BackColor.ToArgb(), Form_CTRL.GetMousePointColor().ToArgb());
            f.Close();
        }
    }
}
