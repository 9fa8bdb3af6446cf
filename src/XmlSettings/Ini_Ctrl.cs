/*
 * Wraps one settings file, held in a static AppSettings store, as typed properties a PropertyGrid
 * can edit, and uses the same store to remember window bounds and state per form, DataGridView
 * column widths and order, and logging options. Each property reads or writes a section and key,
 * passing a default to GetVal, and nothing reaches disk until Save. Forms call Form_State_Load
 * when built and Form_State_Save when closing; both set the section the private window properties
 * use. The log writer is created on the first LogWrite, so Log_TextBox must be set before then.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System;
using System.Collections.Generic;
using MyLogWriter;
using File_Ctrls;
using System.Linq;

namespace XmlSettings
{
    /// <summary>
    /// State lives in static fields, so all instances share one store and one log writer; only
    /// _form_name and _form_size belong to an instance.
    /// </summary>
    [TypeConverter(typeof(PropertyDisplayConverter))]
    public class XML_Control
    {
        #region メンバー
        private static string _LoadName; //ファイル名
        private static AppSettings _Ini;    //iniファイルoパス
        private static string _StartPath; //起動フォルダのパス

        private static LogWrite _log;
        private static System.IO.TextWriter _log_TextBox;  //ログを書き込むテキストボックス

        private string _form_name;
        private System.Drawing.Size _form_size;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// Only the first instance initialises the shared store; later calls ignore name and reuse
        /// the file already loaded, so the first name given decides the settings file for the whole
        /// process.
        /// </summary>
        public XML_Control(string name)
        {
            if (_Ini == null)
            {
                _StartPath = Check_Folder_Path(Application.StartupPath);
                _LoadName = name;
                _Ini = new AppSettings(name);
                Load();
            }
        }

        #region ファイル入出力

        /// <summary>
        /// Clearing first makes a reload replace the in-memory values instead of merging; any load
        /// failure, such as a missing file, is swallowed and leaves the store with no sections.
        /// </summary>
        public void Load()
        {
            _Ini.Sections.Clear();
            try { _Ini.Load(_LoadName); }
            catch { }
        }

        /// <summary>
        /// Writes every in-memory change, including form state and column data set by the other
        /// methods, to the file; unlike Load, errors are not caught here.
        /// </summary>
        public void Save()
        {
            _Ini.Save(_LoadName);
        }

        #endregion

        #region プロパティ

        [PropertyDisplayName("設定ファイル名")]
        [Description("指定値:string\r\n設定ファイルを指定")]
        [Editor(typeof(UIFileNameEditor), typeof(UITypeEditor))]
        [Category("全体")]
        public string Global_FileName
        {
            // Default is the startup folder plus WindowsLocation.txt; StartPath already ends in a
            // backslash, so the result is e.g. C:\App\WindowsLocation.txt.
            get { return (string)_Ini.GetVal("Global", "FileName", StartPath + @"WindowsLocation.txt"); }
            set { _Ini.SetVal("Global", "FileName", value); }
        }

        [PropertyDisplayName("フルキーの数字キーも有効にする")]
        [Description("指定値:bool\r\nfalse:無効 true:有効")]
        [Category("全体")]
        public bool Global_FullNumberKey
        {
            get { return (bool)_Ini.GetVal("Global", "FullNumberKey", false); }
            set { _Ini.SetVal("Global", "FullNumberKey", value); }
        }

        [PropertyDisplayName("起動時に作業エリアが変わったら設定を更新する")]
        [Description("指定値:bool\r\nfalse:無効 true:有効")]
        [Category("全体")]
        public bool Global_Check_WorkingArea
        {
            get { return (bool)_Ini.GetVal("Global", "Check_WorkingArea", false); }
            set { _Ini.SetVal("Global", "Check_WorkingArea", value); }
        }

        /// <summary>
        /// Hidden from the grid and set together with the size by Save_WorkingArea.
        /// </summary>
        [Browsable(false)]
        public Point Global_WorkingArea_Point
        {
            get { return (Point)_Ini.GetVal("Global", "WorkingArea_Point",new Point()); }
            set { _Ini.SetVal("Global", "WorkingArea_Point", value); }
        }

        [Browsable(false)]
        public Size Global_WorkingArea_Size
        {
            get { return (Size)_Ini.GetVal("Global", "WorkingArea_Size", new Size()); }
            set { _Ini.SetVal("Global", "WorkingArea_Size", value); }
        }

        /// <summary>
        /// Splits the rectangle into the two stored keys and saves the file at once, unlike the
        /// other setters, which wait for an explicit Save.
        /// </summary>
        public void Save_WorkingArea(Rectangle r)
        {
            Global_WorkingArea_Point = r.Location;
            Global_WorkingArea_Size = r.Size;
            Save();
        }

        /// <summary>
        /// Inverse of Save_WorkingArea, e.g. stored (0,0) and 1920x1040 give
        /// Rectangle(0,0,1920,1040).
        /// </summary>
        public Rectangle Load_WorkingArea()
        {
            return new Rectangle(Global_WorkingArea_Point, Global_WorkingArea_Size);
        }

        [PropertyDisplayName("リセット")]
        [Description("指定値:bool \r\nリセットする時はこの値をTrueにして再起動")]
        [Category("ツールバー")]
        public bool ToolBar_Reset
        {
            get { return (bool)_Ini.GetVal("ToolBar", "Reset", false); }
            set { _Ini.SetVal("ToolBar", "Reset", value); }
        }

        [Browsable(false)]
        public string StartPath
        {
            get { return _StartPath; }
        }
        #endregion

        #endregion
        /// <summary>
        /// フォームをロードする
        /// </summary>
        /// <param name="f">自分自身</param>
        /// <param name="name">セクション名</param>
        public void Form_State_Load(Form f, string name="")
        {
            // An empty or blank name falls back to the form's Name, so each form gets its own
            // section; the chosen section stays in _form_name for the window properties below.
            if (string.IsNullOrWhiteSpace(name)) _form_name = f.Name;
            else _form_name = name;

            // The current size is captured before anything is applied and handed to GetVal as the
            // default for Windows_Size.
            _form_size = f.Size;

            // Only resizable borders get the saved size, so fixed dialogs keep their designed
            // size.
            if (f.FormBorderStyle == FormBorderStyle.Sizable || f.FormBorderStyle == FormBorderStyle.SizableToolWindow)
            {
                f.Size = this.Form_Windows_Size;
            }
            f.WindowState = this.Form_Windows_State;
            // Manual start position is required, otherwise WinForms ignores the Location set next
            // and places the form itself.
            f.StartPosition = FormStartPosition.Manual;
            f.Location = this.Form_Windows_Location;

            // A coordinate below -10000 on either axis is treated as off-screen, and the form is
            // put at the origin instead.
            if (f.Location.X < -10000 || f.Location.Y < -10000)
            {
                f.Location = new Point(0, 0);
            }
        }

        /// <summary>
        /// フォームを保存する
        /// </summary>
        /// <param name="f">自分自身</param>
        /// <param name="name">セクション名</param>
        public void Form_State_Save(Form f, string name="")
        {
            if (string.IsNullOrWhiteSpace(name)) _form_name = f.Name;
            else _form_name = name;

            // Size and location are stored only in the Normal state, so a maximized or minimized
            // window does not overwrite the restore bounds; the state itself is stored every time.
            if (f.WindowState == FormWindowState.Normal)
            {
                if (f.FormBorderStyle == FormBorderStyle.Sizable || f.FormBorderStyle == FormBorderStyle.SizableToolWindow)
                {
                    this.Form_Windows_Size = f.Size;
                }
                // A location with either coordinate at or below -10000 is not stored.
                if (f.Location.X > -10000 && f.Location.Y > -10000)
                {
                    this.Form_Windows_Location = f.Location;
                }
            }
            this.Form_Windows_State = f.WindowState;
        }

        #region フォームの状態
        /// <summary>
        /// Stored integers map 0 to Normal, 1 to Maximized and 2 to Minimized; any other value,
        /// e.g. 5, falls back to Normal.
        /// </summary>
        FormWindowState ConvertToFormWindowState(int state)
        {
            switch (state)
            {
                case 0: return FormWindowState.Normal;
                case 1: return FormWindowState.Maximized;
                case 2: return FormWindowState.Minimized;
                default: return FormWindowState.Normal;
            }
        }
        
        int ConvertFromFormWindowState(FormWindowState state)
        {
            switch (state)
            {
                case FormWindowState.Normal: return 0;
                case FormWindowState.Maximized: return 1;
                case FormWindowState.Minimized: return 2;
                default: return 0;
            }
        }

        FormWindowState Form_Windows_State
        {
            // Reads under the section chosen by the last Form_State_Load or Form_State_Save call,
            // so one of those has to run first to set _form_name.
            get { return this.ConvertToFormWindowState((int)_Ini.GetVal(_form_name, "Windows_State", 0)); }
            set { _Ini.SetVal(_form_name, "Windows_State", this.ConvertFromFormWindowState(value)); }
        }

        Size Form_Windows_Size
        {
            get { return (Size)_Ini.GetVal(_form_name, "Windows_Size", _form_size); }
            set { _Ini.SetVal(_form_name, "Windows_Size", value); }
        }

        Point Form_Windows_Location
        {
            get { return (Point)_Ini.GetVal(_form_name, "Windows_Location", new Point(0, 0)); }
            set { _Ini.SetVal(_form_name, "Windows_Location", value); }
        }

        bool Form_Windows_Visible
        {
            get { return (bool)_Ini.GetVal(_form_name, "Windows_Visible", false); }
            set { _Ini.SetVal(_form_name, "Windows_Visible", value); }
        }

        /// <summary>
        /// フォームの最大化、最小化、非表示の設定を取る
        /// </summary>
        /// <param name="name">フォーム名</param>
        /// <returns></returns>
        public bool Form_Window_Visible(string name)
        {
            return (bool)_Ini.GetVal(name, "Windows_Visible", false);
        }
        
        #region Data_GridView

        /// <summary>
        /// データグリッドビューの幅と順序を読み込む
        /// </summary>
        /// <param name="d">データグリッドビューコンポーネント</param>
        /// <param name="formName">フォーム名</param>
        public void DataGridView_Column_Load(DataGridView d, string formName="")
        {
            // The section is formName plus the grid name, e.g. Main + dataGridView1 gives
            // MaindataGridView1; widths are applied up to the shorter of the saved list and the
            // column count.
            ArrayList Cw = this.Column_Width(formName + d.Name);
            int i;
            for (i = 0; i < d.Columns.Count; i ++)
            {
                if (Cw.Count <= i) break;
                d.Columns[i].Width = (int)Cw[i];
            }
            // Dd maps column index to saved display index and is applied in ascending
            // display-index order, e.g. saved [2,0,1] sets column 1 to 0, column 2 to 1, then
            // column 0 to 2, so later assignments do not shift the slots already filled.
            Dictionary<int, int> Dd = new Dictionary<int, int>();
            ArrayList Co = this.Column_Order(formName + d.Name);
            for (i = 0; i < Co.Count; i++)
            {
                Dd.Add(i, (int)Co[i]);
            }
            var z = from n in Dd orderby n.Value select n;
            foreach (var n in z)
            {
                // A saved order that no longer fits the grid, such as more entries than columns,
                // makes the index or setter throw; the exception is dropped and the remaining
                // entries are still tried.
                try
                {
                    d.Columns[n.Key].DisplayIndex = n.Value;
                }
                catch { }
            }
        }

        /// <summary>
        /// データグリッドビューの幅と順序を保存する
        /// </summary>
        /// <param name="d">データグリッドビューコンポーネント</param>
        /// <param name="formName">フォーム名</param>
        public void DataGridView_Column_Save(DataGridView d, string formName="")
        {
            // Both lists are indexed by column position, so reloading matches only if the grid has
            // the same columns in the same order.
            ArrayList Cw = new ArrayList();
            int i;
            for (i = 0; i < d.Columns.Count; i++)
            {
                Cw.Add(d.Columns[i].Width);
            }
            this.Column_Width(formName + d.Name, Cw);
            ArrayList Co = new ArrayList();
            for (i = 0; i < d.Columns.Count; i++)
            {
                Co.Add(d.Columns[i].DisplayIndex);
            }
            this.Column_Order(formName + d.Name, Co);
        }

        /// <summary>
        /// データグリッドビューの表示の順序を取得する
        /// </summary>
        /// <param name="name">フォーム名</param>
        /// <returns></returns>
        [Browsable(false)]
        public ArrayList Column_Order(string name)
        {
            return ArrayList_Get(name, "Column_Order");
        }

        /// <summary>
        /// データグリッドビューの表示の順序を設定する
        /// </summary>
        /// <param name="name">フォーム名</param>
        /// <param name="al">順序のデータ</param>
        [Browsable(false)]
        public void Column_Order(string name, ArrayList al)
        {
            this.ArrayList_Set(name, "Column_Order", al);
        }

        public ArrayList Column_Size_Height(string name)
        {
            return ArrayList_Get(name, "Column_Size_Height");
        }

        public void Column_Size_Height(string name, ArrayList al)
        {
            ArrayList_Set(name, "Column_Size_Height", al);
        }

        /// <summary>
        /// データグリッドビューの列幅を取得する
        /// </summary>
        /// <param name="name">フォーム名</param>
        /// <returns></returns>
        [Browsable(false)]
        public ArrayList Column_Width(string name)
        {
            return ArrayList_Get(name, "Column_Width");
        }

        /// <summary>
        /// データグリッドビューの列幅を設定する
        /// </summary>
        /// <param name="name">フォーム名</param>
        /// <param name="al">幅のデータ</param>
        [Browsable(false)]
        public void Column_Width(string name, ArrayList al)
        {
            this.ArrayList_Set(name, "Column_Width", al);
        }

        #endregion

        #region ログ

        [PropertyDisplayName("動作ログの保存フォルダ")]
        [Description("指定値:string\nフォルダを指定")]
        [Editor(typeof(FolderNameEditor), typeof(UITypeEditor))]
        [Category("ログ")]
        public string Log_Dir
        {
            // Default is a LOG folder under the startup folder; Check_Folder_Path also adds a
            // trailing backslash to stored values, so C:\Logs becomes C:\Logs\ and a file name can
            // be appended.
            get { return Check_Folder_Path((string)_Ini.GetVal("Log", "Dir", _StartPath + @"LOG\"));}
            set { _Ini.SetVal("Log", "Dir", value);}
        }

        [PropertyDisplayName("動作ログのファイル")]
        [Description("指定値:string")]
        [Editor(typeof(UIFileNameEditor), typeof(UITypeEditor))]
        [Category("ログ")]
        public string Log_Path
        {
            // Default joins the log folder, the settings name and .log, e.g. C:\App\LOG\ +
            // settings + .log gives C:\App\LOG\settings.log.
            get { return (string)_Ini.GetVal("Log", "FileName", Log_Dir + _LoadName + @".log"); }
            set { _Ini.SetVal("Log", "FileName", value); }
        }

        [PropertyDisplayName("動作ログの保存")]
        [Description("指定値:bool\nfalse:保存しない\ntrue:保存する")]
        [Category("ログ")]
        public bool Log_Enable
        {
            get { return (bool)_Ini.GetVal("Log", "Enable", false); }
            // Enabling creates the log folder if it is missing, before the flag is stored;
            // disabling leaves folders alone.
            set { if (value && !Directory.Exists(Log_Dir)) Directory.CreateDirectory(Log_Dir); _Ini.SetVal("Log", "Enable", value); }
        }

        [PropertyDisplayName("動作ログの保存単位")]
        [Description("指定値:bool\nfalse:1つのファイル\ntrue:日付単位")]
        [Category("ログ")]
        public bool Log_Day
        {
            get { return (bool)_Ini.GetVal("Log", "Day", false); }

            set
            {
                // Day mode uses a folder named after the log file without its extension, e.g.
                // C:\App\LOG\app.log gives C:\App\LOG\app\, created here when switching on.
                if (value)
                {
                    FileInfo f = new FileInfo(Log_Path);
                    string path = f.FullName;
                    if (!string.IsNullOrEmpty(f.Extension))
                    {
                        path = path.Replace(f.Extension, "");
                    }
                    DirectoryInfo Logging_Folder = new DirectoryInfo(path + @"\");
                    //ログ保存用のフォルダが無い場合は、作成する
                    if (Logging_Folder.Exists == false)
                    {
                        Logging_Folder.Create();
                    }
                }
                _Ini.SetVal("Log", "Day", value);
            }
        }

        [PropertyDisplayName("以前の動作ログを読み込む")]
        [Description("指定値:bool\nfalse:読み込まない\ntrue:読み込む")]
        [Category("ログ")]
        public bool Log_OldLogRead
        {
            get { return (bool)_Ini.GetVal("Log", "OldLogRead", false); }
            set { _Ini.SetVal("Log", "OldLogRead", value); }
        }

        [PropertyDisplayName("詳細モード")]
        [Description("指定値:bool\r\n詳細モードの場合はtrue")]
        [Category("ログ")]
        public bool Log_Details
        {
            get { return (bool)_Ini.GetVal("Log", "Details", false); }
            set { _Ini.SetVal("Log", "Details", value); }
        }

        [Browsable(false)]
        public string Log_LastWriteFile
        {
            get { return (string)_Ini.GetVal("Log", "LastWriteFile", ""); }
            set { _Ini.SetVal("Log", "LastWriteFile", value); }
        }

        [Browsable(false)]
        public System.IO.TextWriter Log_TextBox
        {
            get { return _log_TextBox; }
            set
            {
                bool OldLogRead = false;
                // Replay is decided before the field is overwritten: it happens only on the first
                // assignment, with OldLogRead on and a last file recorded.
                if (_log_TextBox == null && Log_OldLogRead && !string.IsNullOrWhiteSpace(Log_LastWriteFile))
                {
                    OldLogRead = true;
                }
                //前に書いたログがあったら読み出す

                _log_TextBox = value;

                if (OldLogRead)
                {
                    FileInfo f = new FileInfo(Log_LastWriteFile);
                    // The writer is already assigned at this point, so a missing last file just
                    // skips the replay.
                    if (!f.Exists)
                    {
                        return;
                    }

                    List<string> s = File_Ctrl.ReadLine(f.FullName, false);
                    foreach (string st in s)
                    {
                        // Replayed lines already carry their stamps and are already in the file, so they go to the box alone.
                        _log_TextBox.WriteLine(st);
                    }
                }



            }
        }


        public void LogWrite(string s, bool timeStamp = true)
        {

            // The writer is created once, on the first call, with the log settings of that moment;
            // later changes to path, enable or day mode do not reach it, and a text box set
            // afterwards is not attached.
            if (_log == null)
            {
                
                if (_log_TextBox != null)
                {
                    _log = new LogWrite(Log_Path, Log_Enable, _log_TextBox, true, Log_Day);
                }
                else
                {
                    _log = new LogWrite(Log_Path, Log_Enable, Log_Day); 
                }
            }
            _log.Write(s, timeStamp);

            // The writer's current file name is remembered so the next first Log_TextBox
            // assignment can replay it; like other settings, it reaches disk only on Save.
            Log_LastWriteFile = _log.FileName;

        }

        #endregion

        #region メンバー関数
        /// <summary>
        /// Appends a backslash when missing, e.g. C:\App becomes C:\App\ while C:\App\ is
        /// unchanged; path must be non-empty.
        /// </summary>
        private string Check_Folder_Path(string path)
        {
            string ret = path;
            if (ret[(ret.Length - 1)] != '\\')
            {
                ret += '\\';
            }
            return ret;
        }

        /// <summary>
        /// Same folder rule as Log_Day: strips the extension from the full path and creates that
        /// folder if it does not exist.
        /// </summary>
        private void Check_Folder_Exists(string path)
        {
            FileInfo f = new FileInfo(path);
            string p = f.FullName;
            if (f.Extension.Length > 0)
            {
                p = p.Replace(f.Extension, "");
            }
            DirectoryInfo Logging_Folder = new DirectoryInfo(p + @"\");
            //ログ保存用のフォルダが無い場合は、作成する
            if (Logging_Folder.Exists == false)
            {
                Logging_Folder.Create();
            }
        }

        [Browsable(false)]
        private ArrayList ArrayList_Get(string sectionName, string settingName)
        {
            // ArrayList_Set stores an empty list as a single dummyArrayList marker, so that
            // one-element value is turned back into an empty list here.
            ArrayList al = (ArrayList)_Ini.GetVal(sectionName, settingName, new ArrayList());
            if (al.Count == 1 && al[0].ToString() == "dummyArrayList") al = new ArrayList();
            return al;
        }

        [Browsable(false)]
        private void ArrayList_Set(string sectionName, string settingName, ArrayList al)
        {
            // Empty lists are replaced by the marker before storing; a non-empty list is stored as
            // given.
            if (al.Count == 0)
            {
                ArrayList dummy = new ArrayList();
                dummy.Add("dummyArrayList");
                _Ini.SetVal(sectionName, settingName, dummy);
                return;
            }
            _Ini.SetVal(sectionName, settingName, al);
        }
        #endregion
        #endregion
    }
    #region クラス
    /// <summary>
    /// Turns off existence checks in the open dialog so the grid can be given a file name that does
    /// not exist yet, such as a new settings or log file.
    /// </summary>
    class UIFileNameEditor : FileNameEditor
    {
        protected override void InitializeDialog(OpenFileDialog openFileDialog)
        {
            base.InitializeDialog(openFileDialog);
            openFileDialog.CheckFileExists = false;
            openFileDialog.CheckPathExists = false;

        }
    }
    #endregion

}
