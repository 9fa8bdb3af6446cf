/*
 * Drives Form1 as a user would, through its toolbar buttons, grid and keys. The tests check the
 * grid, the log box, the moved windows and what survives a restart. Each test starts from a new
 * temp folder via Fresh.Start. Closing the form is what saves the store, so reopening after
 * Fresh.Start reads only what is in the file.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FormCtrl;
using WindowsLocation;
using XmlSettings;
using Xunit;

public class Form1Tests
{
    // Form1 as Program starts it, with its controls found by name
    class Main
    {
        public Form1 Form = new Form1();
        public DataGridView Grid;
        public TextBox Log;
        public ToolStrip Bar;

        public Main()
        {
            Form.Show();
            Fresh.Events();
            // Find with true searches child controls too, which reaches the grid, log box and
            // toolbar inside the container.
            Grid = (DataGridView)Form.Controls.Find("dataGridView1", true).Single();
            Log = (TextBox)Form.Controls.Find("textBox_Log", true).Single();
            Bar = (ToolStrip)Form.Controls.Find("toolStrip1", true).Single();
        }

        public void Click(string button, string name = null)
        {
            // The name box is filled first because Add reads the process name from it.
            if (name != null) Bar.Items["toolStripTextBox_Name"].Text = name;
            Bar.Items[button].PerformClick();
        }

        // a key pressed on the list reaches the form first (KeyPreview)
        public void Key(Keys k)
        {
            // Form1_KeyDown ignores keys unless the grid has focus, so focus is set and given time
            // to settle first.
            Grid.Focus();
            Fresh.Events();
            // OnKeyDown is protected, so reflection is used to raise KeyDown on the form directly.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, new object[] { new KeyEventArgs(k) });
        }

        public void Row(int i, params object[] v)
        {
            for (int c = 0; c < v.Length; c++) Grid.Rows[i].Cells[c].Value = v[c];
        }
    }

    /// <summary>
    /// The test process itself, whose windows include the Form1 shown here, serves as a running
    /// program to record and move.
    /// </summary>
    static readonly string Self = Process.GetCurrentProcess().ProcessName;

    static Rectangle Rect(string name)
    {
        Form_CTRL.RECT r = Form_CTRL.GetProcessRect(name);
        // FromLTRB gives width right minus left and height bottom minus top, the same values that
        // Add records.
        return Rectangle.FromLTRB(r.left, r.top, r.right, r.bottom);
    }

    [Fact]
    public void StartsWithItsPartsAndCloseKeepsState()
    {
        string dir = Fresh.Dir();
        Fresh.Start(dir);
        Main m = new Main();
        Assert.Equal(32, m.Form.Icon.Width);
        Assert.Equal(5, m.Bar.Items.OfType<ToolStripButton>().Count(b => b.Image != null));
        Assert.Equal(new[] { "name", "X", "Y", "Width", "Height" }, m.Grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
        Assert.Contains("起動", m.Log.Text);
        m.Form.Location = new Point(30, 40);
        m.Form.Size = new Size(640, 480);
        m.Grid.Columns[1].Width = 77;
        // A throwaway XML_Control shares the store with Form1's, so this value is saved when the
        // form closes.
        new XML_Control("").Global_FullNumberKey = true;
        m.Click("toolStripButton_Stop");
        Assert.True(m.Form.IsDisposed);

        // Dropping the in-memory store makes the checks below read only what closing wrote to the
        // file.
        XML_Control xml = Fresh.Start(dir);
        Assert.True(xml.Global_FullNumberKey);
        m = new Main();
        Assert.Equal(new Point(30, 40), m.Form.Location);
        Assert.Equal(new Size(640, 480), m.Form.Size);
        Assert.Equal(77, m.Grid.Columns[1].Width);
        m.Form.Close();
    }

    [Fact]
    public void ChangedWorkingAreaIsSavedAndLogged()
    {
        string dir = Fresh.Dir();
        Fresh.Start(dir).Global_Check_WorkingArea = true;
        Main m = new Main();
        // A new folder holds no working area, so the first start sees a change and logs it.
        Assert.Contains("作業エリア", m.Log.Text);
        m.Form.Close();
        // The second start reuses the store, which already holds the area from the first start, so
        // no change is logged.
        m = new Main();
        Assert.Equal(Form_CTRL.GetWorkingArea(), Fresh.Start(dir).Load_WorkingArea());
        Assert.DoesNotContain("作業エリア", m.Log.Text);
        m.Form.Close();
    }

    [Fact]
    public void AddRecordsAWindowAndDeleteRemovesIt()
    {
        Fresh.Start(Fresh.Dir());
        Main m = new Main();
        m.Click("toolStripButton_Add", "no-such-program");
        // An unknown name adds no row and only writes a log line.
        Assert.Equal(0, m.Grid.Rows.Count);
        Assert.Contains("no-such-program のウィンドウが見つかりません", m.Log.Text);

        Rectangle r = Rect(Self);
        m.Click("toolStripButton_Add", Self);
        Assert.Equal(new object[] { Self, r.X, r.Y, r.Width, r.Height }, m.Grid.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
        m.Grid.Rows[0].Selected = true;
        m.Click("toolStripButton_Delete");
        Assert.Equal(0, m.Grid.Rows.Count);
        m.Form.Close();
    }

    [Fact]
    public void NumberKeyPutsTheWindowBack()
    {
        XML_Control xml = Fresh.Start(Fresh.Dir());
        Main m = new Main();
        m.Click("toolStripButton_Add", Self);
        m.Click("toolStripButton_Add", Self);
        m.Row(0, Self, 10, 20, 300, 200);
        m.Row(1, "no-such-program", 50, 60, 70, 80);
        // NumPad1 picks row 0 and moves this process's window to 10,20 at 300 by 200; NumPad2 then
        // picks row 1, whose program is not running.
        m.Key(Keys.NumPad1);
        Assert.Equal(new Rectangle(10, 20, 300, 200), Rect(Self));
        Assert.Contains(Self + " を移動しました OK", m.Log.Text);
        m.Key(Keys.NumPad2);
        Assert.Contains("no-such-program は起動していません", m.Log.Text);

        // Adding again reads the moved window, which shows that the row's values went in as X, Y,
        // width and height.
        m.Click("toolStripButton_Add", Self);
        Assert.Equal(new object[] { 10, 20, 300, 200 }, m.Grid.Rows[2].Cells.Cast<DataGridViewCell>().Skip(1).Select(c => c.Value));

        // the main keyboard's 1 acts only with Global_FullNumberKey
        m.Row(0, Self, 15, 25, 35, 45);
        m.Key(Keys.D1);
        Assert.Equal(new Rectangle(10, 20, 300, 200), Rect(Self));
        // Set on the shared store, the option takes effect on the very next key without a restart.
        xml.Global_FullNumberKey = true;
        m.Key(Keys.D1);
        Assert.Equal(new Rectangle(15, 25, 35, 45), Rect(Self));
        m.Form.Close();
    }

    [Fact]
    public void SavedRowsAreListedAtRestart()
    {
        string dir = Fresh.Dir();
        Fresh.Start(dir).Global_FileName = Path.Combine(dir, "list.txt");
        Main m = new Main();
        m.Click("toolStripButton_Add", Self);
        m.Row(0, Self, 1, 2, 3, 4);
        m.Click("toolStripButton_Save");
        Assert.Equal(new[] { Self + "\t1\t2\t3\t4" }, File.ReadAllLines(Path.Combine(dir, "list.txt")));
        m.Form.Close();

        Fresh.Start(dir);
        m = new Main();
        // After the restart, Form1_Load parses the last four fields back as ints, so the cells
        // equal the numbers 1 to 4.
        Assert.Equal(new object[] { Self, 1, 2, 3, 4 }, m.Grid.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
        Assert.Equal(1, m.Grid.Rows.Count);
        m.Form.Close();
    }

    [Fact]
    public void ToolBarResetTurnsItselfOff()
    {
        string dir = Fresh.Dir();
        Fresh.Start(dir).ToolBar_Reset = true;
        Main m = new Main();
        m.Form.Close();
        // The flag set before the start is cleared by Form1_Load and stays cleared because closing
        // saves it.
        Assert.False(Fresh.Start(dir).ToolBar_Reset);
    }

    [Fact]
    public void EditOpensTheDialogAndOkSaves()
    {
        string dir = Fresh.Dir();
        XML_Control xml = Fresh.Start(dir);
        Main m = new Main();
        // ShowDialog blocks, so a timer ticking inside the dialog's message loop finds the dialog,
        // changes a setting and presses OK.
        Timer t = new Timer { Interval = 100 };
        t.Tick += (s, e) =>
        {
            FormSetting f = Application.OpenForms.OfType<FormSetting>().SingleOrDefault();
            if (f == null) return;
            t.Stop();
            xml.Global_FullNumberKey = true;
            ((Button)f.Controls.Find("button_OK", true).Single()).PerformClick();
        };
        t.Start();
        m.Click("toolStripButton_Edit");
        // A store reloaded from the file holds the value, which shows that OK led to a save.
        Assert.True(Fresh.Start(dir).Global_FullNumberKey);
        m.Form.Close();
    }
}
