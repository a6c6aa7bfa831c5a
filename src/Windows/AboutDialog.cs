/*
 * An about box that fills its labels at construction from the application's product name, version
 * and company name and from the current year. The designer code sets only placeholder text, which
 * these lines replace. The OK button, which is also the accept button, sets DialogResult and hides
 * the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Ixsalix.Windows
{
	public class AboutDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label revision;
		private System.Windows.Forms.Button ok;
		private System.Windows.Forms.Label appName;
		private System.Windows.Forms.Label copyRight;
		private System.Windows.Forms.PictureBox pictureBox1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AboutDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Must follow InitializeComponent, which creates the labels these lines fill.
            appName.Text = System.Windows.Forms.Application.ProductName;
            revision.Text = "Rev: " + System.Windows.Forms.Application.ProductVersion;
            this.Text = "About " + System.Windows.Forms.Application.ProductName;
            // The year is read each time a dialog is built.
            int year = System.DateTime.Now.Year;
            copyRight.Text = "Copyright (c) " + year + " by " + System.Windows.Forms.Application.CompanyName + ".  All Rights Reserved.";
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only on an explicit Dispose, not on the finalizer
			// path.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutDialog));
            this.appName = new System.Windows.Forms.Label();
            this.revision = new System.Windows.Forms.Label();
            this.copyRight = new System.Windows.Forms.Label();
            this.ok = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // appName
            // 
            this.appName.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.appName.Location = new System.Drawing.Point(208, 28);
            this.appName.Name = "appName";
            this.appName.Size = new System.Drawing.Size(344, 56);
            this.appName.TabIndex = 1;
            this.appName.Text = "Application Title";
            this.appName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // revision
            // 
            this.revision.Location = new System.Drawing.Point(290, 117);
            this.revision.Name = "revision";
            this.revision.Size = new System.Drawing.Size(168, 23);
            this.revision.TabIndex = 3;
            this.revision.Text = "Revision Number";
            this.revision.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // copyRight
            // 
            this.copyRight.Location = new System.Drawing.Point(209, 231);
            this.copyRight.Name = "copyRight";
            this.copyRight.Size = new System.Drawing.Size(360, 23);
            this.copyRight.TabIndex = 4;
            this.copyRight.Text = "Copyright";
            this.copyRight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ok
            // 
            this.ok.Location = new System.Drawing.Point(336, 184);
            this.ok.Name = "ok";
            this.ok.Size = new System.Drawing.Size(75, 23);
            this.ok.TabIndex = 5;
            this.ok.Text = "OK";
            this.ok.Click += new System.EventHandler(this.ok_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Ixsalix.Properties.Resources.startup;
            this.pictureBox1.Location = new System.Drawing.Point(12, 8);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(180, 243);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 9;
            this.pictureBox1.TabStop = false;
            // 
            // AboutDialog
            // 
            this.AcceptButton = this.ok;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(590, 263);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.ok);
            this.Controls.Add(this.copyRight);
            this.Controls.Add(this.revision);
            this.Controls.Add(this.appName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutDialog";
            this.Text = "Text";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
        #region Callbacks
        /// <summary>
        /// OK is also the AcceptButton, so Enter lands here. Setting DialogResult ends a ShowDialog
        /// call and enables its owner again; hiding leaves the form reusable.
        /// </summary>
        private void ok_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Hide();
        }
        #endregion
    }
}
