/*
 * Shows a prompt over a drop-down list of strings and lets the user confirm one with OK or back
 * out with Cancel. The constructor fills the list and preselects an entry. The button handlers set
 * the result that ShowDialog returns, and the caller then reads the chosen text through Value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Ixsalix.Windows
{
    /// <summary>
    /// Dialog that asks the user to pick a string from a list.
    /// </summary>
    public class AcquireStringComboBoxDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button ok;
        private System.Windows.Forms.Button cancel;
        private System.Windows.Forms.Label prompt;
        private System.Windows.Forms.ComboBox data;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private AcquireStringComboBoxDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// defaultIndex stays 0 when defaultValue is null, empty or absent from values. With
        /// duplicates the last match wins, so values {"a","b","b"} with default "b" selects index
        /// 2.
        /// </summary>
        public AcquireStringComboBoxDialog(string prompt, string caption, string[] values, string defaultValue)
            : this()
        {
            this.prompt.Text = prompt;
            this.Text = caption;
            int defaultIndex = 0;
            for (int i = 0; i < values.Length; i++)
            {
                data.Items.Add(values[i]);
                if (defaultValue != null && defaultValue.Length > 0)
                {
                    if (values[i] == defaultValue)
                        defaultIndex = i;
                }
            }
            // With an empty values array there is no index 0 to select, so the list is left with
            // nothing selected.
            if (data.Items.Count > 0)
            {
                data.SelectedIndex = defaultIndex;
            }
        }
        
        /// <summary>
        /// A null default skips the match test, so the first item is preselected.
        /// </summary>
        public AcquireStringComboBoxDialog(string prompt, string caption, string[] values)
            : this(prompt,caption,values,null)
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AcquireStringComboBoxDialog));
            this.prompt = new System.Windows.Forms.Label();
            this.ok = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.data = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // prompt
            // 
            this.prompt.Location = new System.Drawing.Point(8, 8);
            this.prompt.Name = "prompt";
            this.prompt.Size = new System.Drawing.Size(344, 56);
            this.prompt.TabIndex = 0;
            this.prompt.Text = "prompt";
            // 
            // ok
            // 
            this.ok.Location = new System.Drawing.Point(200, 112);
            this.ok.Name = "ok";
            this.ok.Size = new System.Drawing.Size(75, 23);
            this.ok.TabIndex = 1;
            this.ok.Text = "OK";
            this.ok.Click += new System.EventHandler(this.ok_Click);
            // 
            // cancel
            // 
            this.cancel.Location = new System.Drawing.Point(280, 112);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(75, 23);
            this.cancel.TabIndex = 2;
            this.cancel.Text = "Cancel";
            this.cancel.Click += new System.EventHandler(this.cancel_Click);
            // 
            // data
            // 
            this.data.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.data.Location = new System.Drawing.Point(8, 64);
            this.data.MaxDropDownItems = 16;
            this.data.Name = "data";
            this.data.Size = new System.Drawing.Size(344, 21);
            this.data.TabIndex = 0;
            // 
            // AcquireStringComboBoxDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(360, 143);
            this.Controls.Add(this.data);
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.ok);
            this.Controls.Add(this.prompt);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "AcquireStringComboBoxDialog";
            this.Text = "AcquireStringComboBoxDialog";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Setting DialogResult ends the modal ShowDialog call with OK. Value stays readable
        /// afterwards because the form is only hidden.
        /// </summary>
        private void ok_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Hide();
        }

        private void cancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Hide();
        }

        /// <summary>
        /// Gets or sets the Value for this dialog.
        /// </summary>
        public string Value
        {
            get
            {
                // The DropDownList style allows no typed text, so this is the selected item's
                // text, or empty when the list had no items.
                return data.Text;
            }
            set
            {
                data.Text = value;
            }
        }
    }
}
