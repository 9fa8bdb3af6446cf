/*
 * Main window that records where a named program's window sits and moves it back on a number key.
 * Rows of name, X, Y, width and height live in the grid. They are read from a tab-separated list
 * file on load and written back by the Save button. Settings, log output, form and column layout
 * go through the XML_Control store, which is loaded in the constructor and Load event and written
 * back on closing.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using File_Ctrls;
using FormCtrl;
using MyLogWriter;
using XmlSettings;

namespace WindowsLocation
{
    public class Form1 : Form
    {
        private System.ComponentModel.Container components = null;

        private ToolStripContainer toolStripContainer1;
        private ToolStrip toolStrip1;
        private ToolStripTextBox toolStripTextBox_Name;
        private ToolStripButton toolStripButton_Add;
        private ToolStripButton toolStripButton_Edit;
        private ToolStripButton toolStripButton_Delete;
        private ToolStripButton toolStripButton_Save;
        private ToolStripButton toolStripButton_Stop;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn Column_Name;
        private DataGridViewTextBoxColumn Column_X;
        private DataGridViewTextBoxColumn Column_Y;
        private DataGridViewTextBoxColumn Column_Width;
        private DataGridViewTextBoxColumn Column_Height;
        private TextBox textBox_Log;

        /// <summary>
        /// XML_Control keeps its store, log writer and log box in static fields, so this instance
        /// shares them with other XML_Control instances in the process.
        /// </summary>
        private XML_Control _XML = new XML_Control("WindowsLocation");

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripTextBox_Name = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButton_Add = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Edit = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Delete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Save = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Stop = new System.Windows.Forms.ToolStripButton();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Column_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_X = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Y = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Width = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Height = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.textBox_Log = new System.Windows.Forms.TextBox();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.dataGridView1);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.textBox_Log);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTextBox_Name,
            this.toolStripButton_Add,
            this.toolStripButton_Edit,
            this.toolStripButton_Delete,
            this.toolStripButton_Save,
            this.toolStripButton_Stop});
            this.toolStrip1.Location = new System.Drawing.Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripTextBox_Name
            // 
            this.toolStripTextBox_Name.Name = "toolStripTextBox_Name";
            this.toolStripTextBox_Name.Size = new System.Drawing.Size(150, 25);
            this.toolStripTextBox_Name.TextBox.MinimumSize = new System.Drawing.Size(150, 0); // Monoは幅0にするため
            this.toolStripTextBox_Name.ToolTipText = "プロセス名";
            // 
            // toolStripButton_Add
            // 
            this.toolStripButton_Add.Image = global::WindowsLocation.Properties.Resources.Add;
            this.toolStripButton_Add.Name = "toolStripButton_Add";
            this.toolStripButton_Add.Text = "追加";
            this.toolStripButton_Add.Click += new System.EventHandler(this.toolStripButton_Add_Click);
            // 
            // toolStripButton_Edit
            // 
            this.toolStripButton_Edit.Image = global::WindowsLocation.Properties.Resources.edit;
            this.toolStripButton_Edit.Name = "toolStripButton_Edit";
            this.toolStripButton_Edit.Text = "設定";
            this.toolStripButton_Edit.Click += new System.EventHandler(this.toolStripButton_Edit_Click);
            // 
            // toolStripButton_Delete
            // 
            this.toolStripButton_Delete.Image = global::WindowsLocation.Properties.Resources.delete;
            this.toolStripButton_Delete.Name = "toolStripButton_Delete";
            this.toolStripButton_Delete.Text = "削除";
            this.toolStripButton_Delete.Click += new System.EventHandler(this.toolStripButton_Delete_Click);
            // 
            // toolStripButton_Save
            // 
            this.toolStripButton_Save.Image = global::WindowsLocation.Properties.Resources.save;
            this.toolStripButton_Save.Name = "toolStripButton_Save";
            this.toolStripButton_Save.Text = "保存";
            this.toolStripButton_Save.Click += new System.EventHandler(this.toolStripButton_Save_Click);
            // 
            // toolStripButton_Stop
            // 
            this.toolStripButton_Stop.Image = global::WindowsLocation.Properties.Resources.stop;
            this.toolStripButton_Stop.Name = "toolStripButton_Stop";
            this.toolStripButton_Stop.Text = "終了";
            this.toolStripButton_Stop.Click += new System.EventHandler(this.toolStripButton_Stop_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_Name,
            this.Column_X,
            this.Column_Y,
            this.Column_Width,
            this.Column_Height});
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.TabIndex = 0;
            // 
            // Column_Name .. Column_Height
            // 
            this.Column_Name.HeaderText = "name";
            this.Column_Name.Name = "Column_Name";
            this.Column_X.HeaderText = "X";
            this.Column_X.Name = "Column_X";
            this.Column_Y.HeaderText = "Y";
            this.Column_Y.Name = "Column_Y";
            this.Column_Width.HeaderText = "Width";
            this.Column_Width.Name = "Column_Width";
            this.Column_Height.HeaderText = "Height";
            this.Column_Height.Name = "Column_Height";
            // 
            // textBox_Log
            // 
            this.textBox_Log.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.textBox_Log.Multiline = true;
            this.textBox_Log.Name = "textBox_Log";
            this.textBox_Log.ReadOnly = true;
            this.textBox_Log.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox_Log.Size = new System.Drawing.Size(600, 100);
            this.textBox_Log.TabIndex = 1;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 400);
            this.Controls.Add(this.toolStripContainer1);
            this.Icon = global::WindowsLocation.Properties.Resources.WindowsLocation;
            this.KeyPreview = true;
            this.Name = "Form1";
            this.Text = "WindowsLocation";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ContentPanel.PerformLayout();
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);

        }

        public Form1()
        {
            InitializeComponent();
            // Restores position and size before the form is shown, so it first appears in its
            // saved place.
            _XML.Form_State_Load(this);
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Set first so that every LogWrite below also reaches the log box.
            _XML.Log_TextBox = new TextBoxWriter(textBox_Log);
            _XML.DataGridView_Column_Load(dataGridView1, this.Name);

            // 保存したウィンドウの位置を読み込む(1行ごとに name X Y Width Height をタブ区切り)
            if (File.Exists(_XML.Global_FileName))
            {
                foreach (string s in File_Ctrl.ReadLine(_XML.Global_FileName, true))
                {
                    string[] v = s.Split('\t');
                    // Each line must have five tab-separated fields with integers in the last
                    // four, as the Save button writes them; ReadLine has already skipped blank
                    // lines.
                    dataGridView1.Rows.Add(v[0], int.Parse(v[1]), int.Parse(v[2]), int.Parse(v[3]), int.Parse(v[4]));
                }
            }

            if (_XML.Global_Check_WorkingArea)
            {
                Rectangle r = Form_CTRL.GetWorkingArea();
                // Only a change from the saved area is stored and logged, so an unchanged screen
                // layout stays silent on later starts.
                if (r != _XML.Load_WorkingArea())
                {
                    _XML.Save_WorkingArea(r);
                    _XML.LogWrite("作業エリアが変わりました " + r);
                }
            }

            // ツールバーをリセットする時は前の配置を読まない
            if (_XML.ToolBar_Reset) _XML.ToolBar_Reset = false;
            else ToolStripManager.LoadSettings(this);

            _XML.LogWrite("起動");
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // These three calls fill the store, and Save runs last so that their values reach the
            // settings file.
            _XML.DataGridView_Column_Save(dataGridView1, this.Name);
            _XML.Form_State_Save(this);
            ToolStripManager.SaveSettings(this);
            _XML.LogWrite("終了");
            _XML.Save();
        }

        private void toolStripButton_Add_Click(object sender, EventArgs e)
        {
            string name = toolStripTextBox_Name.Text;
            Form_CTRL.RECT r = Form_CTRL.GetProcessRect(name);
            // Left, top and right all being -1 is taken to mean that no window was found for the
            // name.
            if (r.left == -1 && r.top == -1 && r.right == -1)
            {
                _XML.LogWrite(name + " のウィンドウが見つかりません");
                return;
            }
            // Width and height come from the corner points: for example, left 100, right 400, top
            // 50 and bottom 250 give 300 by 200.
            dataGridView1.Rows.Add(name, r.left, r.top, r.right - r.left, r.bottom - r.top);
            _XML.LogWrite(name + " を追加しました " + r.left + "," + r.top + "," + (r.right - r.left) + "," + (r.bottom - r.top));
        }

        private void toolStripButton_Edit_Click(object sender, EventArgs e)
        {
            using (FormSetting f = new FormSetting(_XML))
            {
                // Settings are written only when the dialog closes with OK.
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    _XML.Save();
                    _XML.LogWrite("設定を保存しました");
                }
            }
        }

        private void toolStripButton_Delete_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow r in dataGridView1.SelectedRows)
            {
                _XML.LogWrite(r.Cells[0].Value + " を削除しました");
                dataGridView1.Rows.Remove(r);
            }
        }

        private void toolStripButton_Save_Click(object sender, EventArgs e)
        {
            // Writes one line per row with the cells joined by tabs in column order, which is the
            // format Form1_Load parses back.
            File.WriteAllLines(_XML.Global_FileName, dataGridView1.Rows.Cast<DataGridViewRow>()
                .Select(r => string.Join("\t", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))));
            _XML.Save();
            _XML.LogWrite(_XML.Global_FileName + " に保存しました");
        }

        private void toolStripButton_Stop_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            // 一覧を選んでいて編集中でない時だけ(KeyPreviewで一覧が編集を始める前に受ける)
            if (!dataGridView1.Focused || dataGridView1.IsCurrentCellInEditMode) return;
            // テンキーの1-9(フルキーは設定が有効な時)が1-9行目
            int i = -1;
            // Maps NumPad1..NumPad9 to row indexes 0..8, so NumPad3 selects the third row. With
            // Global_FullNumberKey, the main 1..9 keys do the same.
            if (e.KeyCode >= Keys.NumPad1 && e.KeyCode <= Keys.NumPad9) i = e.KeyCode - Keys.NumPad1;
            else if (_XML.Global_FullNumberKey && e.KeyCode >= Keys.D1 && e.KeyCode <= Keys.D9) i = e.KeyCode - Keys.D1;
            // A key that is not a number key, or that points past the last row, is left to the
            // grid.
            if (i < 0 || i >= dataGridView1.Rows.Count) return;
            // Stops the key from also reaching the grid once it has been used here.
            e.SuppressKeyPress = true;

            DataGridViewRow r = dataGridView1.Rows[i];
            string name = r.Cells[0].Value.ToString();
            Process p = Form_CTRL.GetPreviousProcess(name);
            if (p == null)
            {
                _XML.LogWrite(name + " は起動していません");
                return;
            }
            // Convert.ToInt32 accepts the cells whether they hold numbers or numeric text.
            Form_CTRL.Move_Window(p.MainWindowHandle, Convert.ToInt32(r.Cells[1].Value), Convert.ToInt32(r.Cells[2].Value),
                Convert.ToInt32(r.Cells[3].Value), Convert.ToInt32(r.Cells[4].Value));
            _XML.LogWrite(name + " を移動しました " + Form_CTRL.WakeupWindow(name));
        }
    }
}
