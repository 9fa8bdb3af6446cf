using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using XmlSettings;
using Xunit;

// XML_Control keeps its store, log writer and log box in statics, so tests take turns
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Fresh
{
    /// <summary>
    /// Drops XML_Control's process-wide state, as a new run of the program would start, and opens
    /// the store in dir; later XML_Control instances (Form1's own) share it.
    /// </summary>
    public static XML_Control Start(string dir)
    {
        foreach (string f in new[] { "_Ini", "_log", "_log_TextBox" })
            typeof(XML_Control).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        return new XML_Control(Path.Combine(dir, "WindowsLocation"));
    }

    public static string Dir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "wl-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static void Events()
    {
        for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
    }
}
