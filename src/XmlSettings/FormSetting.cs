/*
 * Shows the shared settings object in a property grid inside an OK/CANCEL dialog. The constructor
 * restores the dialog's size, state and position through that object once InitializeComponent has
 * set its Name and border style, and closing stores them back into the object's in-memory values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace XmlSettings
{
    public class FormSetting : Form
    {
        private System.ComponentModel.Container components = null;

        private Button button_OK;
        private Button button_CANCEL;
        private Panel panel1;
        public PropertyGrid propertyGrid1;

        private XmlSettings.XML_Control _XML;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_CANCEL = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid1.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.Size = new System.Drawing.Size(626, 287);
            this.propertyGrid1.TabIndex = 0;
            // 
            // button_OK
            // 
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Dock = System.Windows.Forms.DockStyle.Right;
            this.button_OK.Location = new System.Drawing.Point(466, 0);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(80, 33);
            this.button_OK.TabIndex = 1;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            // 
            // button_CANCEL
            // 
            this.button_CANCEL.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_CANCEL.Dock = System.Windows.Forms.DockStyle.Right;
            this.button_CANCEL.Location = new System.Drawing.Point(546, 0);
            this.button_CANCEL.Name = "button_CANCEL";
            this.button_CANCEL.Size = new System.Drawing.Size(80, 33);
            this.button_CANCEL.TabIndex = 0;
            this.button_CANCEL.Text = "CANCEL";
            this.button_CANCEL.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.button_OK);
            this.panel1.Controls.Add(this.button_CANCEL);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 287);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(626, 33);
            this.panel1.TabIndex = 2;
            // 
            // FormSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(626, 320);
            this.Controls.Add(this.propertyGrid1);
            this.Controls.Add(this.panel1);
            this.Name = "FormSetting";
            this.Text = "設定";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSetting_FormClosing);
            this.Load += new System.EventHandler(this.FormSetting_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        public FormSetting(XmlSettings.XML_Control xml)
        {
            InitializeComponent();
            _XML = xml;
            _XML.Form_State_Load(this);
        }

        private void FormSetting_Load(object sender, EventArgs e)
        {
            // Grid edits call the property setters directly, so values change in the store as they
            // are made.
            propertyGrid1.SelectedObject = _XML;
        }

        private void FormSetting_FormClosing(object sender, FormClosingEventArgs e)
        {
            _XML.Form_State_Save(this);
        }
    }
}
