/*
 * Tests the XML_Control store through its public settings: the setting dialog, saving and
 * reloading values of several types, and defaults for missing or broken files. It also covers form
 * and grid layout, the log file and box, and the bundled images. Reloads go through Fresh.Start,
 * so a value only counts as kept if it came back from the file.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WindowsLocation.Properties;
using XmlSettings;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void DialogShowsSettingsByDisplayNameAndKeepsItsPlace()
    {
        XML_Control xml = Fresh.Start(Fresh.Dir());
        using (FormSetting f = new FormSetting(xml))
        {
            f.Show();
            Fresh.Events();
            // The dialog edits the very store object it was given.
            Assert.Same(xml, f.propertyGrid1.SelectedObject);
            GridItem root = f.propertyGrid1.SelectedGridItem;
            while (root.Parent != null) root = root.Parent;
            // The top-level grid items are the categories, and each one maps to the settings
            // listed under it.
            var items = root.GridItems.Cast<GridItem>().ToDictionary(c => c.Label, c => c.GridItems.Cast<GridItem>().ToList());
            // Ordinal ordering keeps the expected order of the category names fixed regardless of
            // culture.
            Assert.Equal(new[] { "ツールバー", "ログ", "全体" }, items.Keys.OrderBy(k => k, StringComparer.Ordinal));
            GridItem file = items["全体"].Single(i => i.Label == "設定ファイル名");
            // The expected description has two lines, one naming the value type string and one
            // describing the setting.
            Assert.Equal("指定値:string\r\n設定ファイルを指定", file.PropertyDescriptor.Description);
            Assert.Equal(10, items.Values.Sum(l => l.Count)); // Browsable(false) ones are left out
            f.Location = new Point(40, 50);
            f.Size = new Size(500, 300);
            // Closing stores the dialog's place in the shared store, and the next dialog reads it
            // back.
            f.Close();
        }
        using (FormSetting f = new FormSetting(xml))
        {
            Assert.Equal(new Point(40, 50), f.Location);
            Assert.Equal(new Size(500, 300), f.Size);
        }
    }

    [Fact]
    public void SettingsSurviveSaveAndLoad()
    {
        string dir = Fresh.Dir();
        XML_Control xml = Fresh.Start(dir);
        xml.Global_FileName = "list.txt";
        xml.Global_FullNumberKey = true;
        // Several kinds of value, including a rectangle and lists of ints and of strings, go
        // through one Save and one reload.
        xml.Save_WorkingArea(new Rectangle(1, 2, 300, 400));
        xml.Column_Width("grid", new ArrayList { 10, 20 });
        xml.Column_Order("grid", new ArrayList { "a", "b" });
        xml.Save();

        xml = Fresh.Start(dir);
        Assert.Equal("list.txt", xml.Global_FileName);
        Assert.True(xml.Global_FullNumberKey);
        Assert.Equal(new Rectangle(1, 2, 300, 400), xml.Load_WorkingArea());
        Assert.Equal(new ArrayList { 10, 20 }, xml.Column_Width("grid"));
        Assert.Equal(new ArrayList { "a", "b" }, xml.Column_Order("grid"));
    }

    [Fact]
    public void MissingOrUnreadableFileGivesDefaults()
    {
        string dir = Fresh.Dir();
        // Three cases: no file, a file cut off before its closing tags, and text that is not XML.
        foreach (string content in new[] { null, "<AppSettings><Section Name=\"Global\"><Value Key=\"FullNumberKey\" Type=\"Boolean\">true</Value>", "not xml" })
        {
            // The first case writes nothing, so the folder has no settings file yet.
            if (content != null) File.WriteAllText(Path.Combine(dir, "WindowsLocation.xml"), content);
            XML_Control xml = Fresh.Start(dir);
            Assert.False(xml.Global_FullNumberKey);
            Assert.EndsWith("WindowsLocation.txt", xml.Global_FileName);
            // Each case must leave the defaults: the number-key option off, the list file named
            // WindowsLocation.txt, and an empty working area.
            Assert.Equal(new Rectangle(), xml.Load_WorkingArea());
        }
    }

    [Fact]
    public void EmptyListIsReadBackEmpty()
    {
        string dir = Fresh.Dir();
        XML_Control xml = Fresh.Start(dir);
        xml.Column_Width("grid", new ArrayList());
        xml.Save();
        // An ArrayList with no items comes back as an empty list, not as a missing value.
        Assert.Empty(Fresh.Start(dir).Column_Width("grid"));
    }

    [Fact]
    public void WindowStateSizeAndPlaceComeBackPerSection()
    {
        string dir = Fresh.Dir();
        XML_Control xml = Fresh.Start(dir);
        foreach (FormWindowState state in new[] { FormWindowState.Maximized, FormWindowState.Minimized })
        {
            using (Form f = new Form { StartPosition = FormStartPosition.Manual, Size = new Size(320, 240), Location = new Point(11, 22) })
            {
                // The form is saved once in Normal state for its size and place, then again after
                // the state change. The test expects the Normal size and place to come back
                // together with the new state.
                xml.Form_State_Save(f, "A");
                f.WindowState = state;
                xml.Form_State_Save(f, "A");
            }
            xml.Save();
            xml = Fresh.Start(dir);
            using (Form f = new Form())
            {
                xml.Form_State_Load(f, "A");
                Assert.Equal(state, f.WindowState);
                Assert.Equal(new Size(320, 240), f.Size);
                Assert.Equal(new Point(11, 22), f.Location);
            }
        }
        Assert.Contains("<Value Key=\"Windows_State\" Type=\"Int32\">2</Value>", File.ReadAllText(Path.Combine(dir, "WindowsLocation.xml")));
        using (Form f = new Form { Size = new Size(123, 145) })
        {
            // Section B was never saved, so the form keeps its Normal state and its own size.
            xml.Form_State_Load(f, "B");
            Assert.Equal(FormWindowState.Normal, f.WindowState);
            Assert.Equal(new Size(123, 145), f.Size);
        }
    }

    [Fact]
    public void GridColumnWidthsAndOrderComeBack()
    {
        // Mono's DataGridView does not shift the other columns when one DisplayIndex is set, so
        // the order is checked as it was kept, and the widths as they are put back.
        string dir = Fresh.Dir();
        Func<DataGridView> grid = () =>
        {
            DataGridView d = new DataGridView { Name = "grid1" };
            d.Columns.Add("a", "a"); d.Columns.Add("b", "b"); d.Columns.Add("c", "c");
            return d;
        };
        XML_Control xml = Fresh.Start(dir);
        ArrayList order;
        using (DataGridView d = grid())
        {
            d.Columns[0].Width = 50; d.Columns[1].Width = 60; d.Columns[2].Width = 70;
            d.Columns[0].DisplayIndex = 2;
            order = new ArrayList(d.Columns.Cast<DataGridViewColumn>().Select(c => c.DisplayIndex).ToList());
            // Saved under the form name followed by the grid name, here Form1grid1.
            xml.DataGridView_Column_Save(d, "Form1");
        }
        xml.Save();
        xml = Fresh.Start(dir);
        Assert.Equal(order, xml.Column_Order("Form1grid1"));
        using (DataGridView d = grid())
        {
            xml.DataGridView_Column_Load(d, "Form1");
            // Widths come back column by column as they were saved.
            Assert.Equal(new[] { 50, 60, 70 }, d.Columns.Cast<DataGridViewColumn>().Select(c => c.Width));
        }
    }

    [Fact]
    public void LogReachesBoxAndDayFile()
    {
        string dir = Fresh.Dir();
        XML_Control xml = Fresh.Start(dir);
        xml.Log_Dir = dir;
        xml.Log_Path = Path.Combine(dir, "app.log");
        xml.Log_Enable = true;
        xml.Log_Day = true;
        StringWriter box = new StringWriter();
        // Assigning the box before writing lets it collect the same lines as the file.
        xml.Log_TextBox = box;
        xml.LogWrite("hello");
        xml.LogWrite("plain", false);

        // Day mode puts the file in a folder named after Log_Path without its extension, with the
        // file named by the day in yyyyMMdd form.
        string day = Path.Combine(dir, "app", DateTime.Now.ToString("yyyyMMdd") + ".log");
        Assert.Equal(day, xml.Log_LastWriteFile.Replace('\\', '/'));
        string[] lines = File.ReadAllLines(day);
        Assert.Equal(lines, box.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
        // The first line carries the time stamp added by default; the second was written with the
        // stamp turned off.
        Assert.Matches(@"^\d{4}/\d\d/\d\d \d\d:\d\d:\d\d hello$", lines[0]);
        Assert.Equal("plain", lines[1]);
    }

    [Fact]
    public void LogWithoutDayGoesToItsFile()
    {
        string dir = Fresh.Dir();
        XML_Control xml = Fresh.Start(dir);
        xml.Log_Dir = dir;
        xml.Log_Path = Path.Combine(dir, "app.log");
        xml.Log_Enable = true;
        xml.LogWrite("one", false);
        // Without day mode, the file is Log_Path itself.
        Assert.Equal(new[] { "one" }, File.ReadAllLines(xml.Log_Path));
        Assert.Equal(xml.Log_Path, xml.Log_LastWriteFile);
    }

    [Fact]
    public void OldLogIsReadBackOnlyWhenOnAndPresent()
    {
        string dir = Fresh.Dir();
        string old = Path.Combine(dir, "old.log");
        File.WriteAllLines(old, new[] { "2026/01/01 00:00:00 before" });
        // Cases: replay on with the file present, replay off, and replay on with the last-written
        // file missing; only the first case fills the box.
        foreach (var c in new[] { new { on = true, file = old, read = true }, new { on = false, file = old, read = false }, new { on = true, file = old + ".gone", read = false } })
        {
            XML_Control xml = Fresh.Start(dir);
            xml.Log_OldLogRead = c.on;
            xml.Log_LastWriteFile = c.file;
            StringWriter box = new StringWriter();
            xml.Log_TextBox = box;
            // The replay happens when the box is assigned, so the box holds either the old line or
            // nothing.
            Assert.Equal(c.read ? "2026/01/01 00:00:00 before" + Environment.NewLine : "", box.ToString());
        }
        // the replay only fills the box: the log file it came from is not written again
        XML_Control same = Fresh.Start(dir);
        same.Log_Path = old;
        same.Log_Enable = true;
        same.Log_OldLogRead = true;
        same.Log_LastWriteFile = old;
        same.Log_TextBox = new StringWriter();
        Assert.Equal(new[] { "2026/01/01 00:00:00 before" }, File.ReadAllLines(old));
    }

    [Fact]
    public void ResourcesLoad()
    {
        // The five toolbar images and the WindowsLocation1 image are each 16 by 16.
        foreach (Bitmap b in new[] { Resources.Add, Resources.delete, Resources.edit, Resources.save, Resources.stop, Resources.WindowsLocation1 })
            Assert.Equal(new Size(16, 16), b.Size);
        // The 32 by 32 icon matches the form icon width checked in Form1Tests.
        Assert.Equal(new Size(32, 32), Resources.WindowsLocation.Size);
    }
}
