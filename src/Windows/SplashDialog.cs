/*
 * Shows the start-up picture, stretched to fill a borderless window that is centred on the screen
 * and kept off the taskbar. The two-second timer starts only once the form is shown. Its first
 * tick, or a click on the picture, stops the timer and closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixsalix.Windows
{
	/// <summary>
	/// Start-up picture shown while the main window loads. It closes itself after a short time or
	/// on a click.
	/// </summary>
	public class SplashDialog : Form
	{
		private System.Windows.Forms.PictureBox pictureBoxSplash;
		private System.Windows.Forms.Timer timerClose;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public SplashDialog()
		{
			InitializeComponent();
		}

		private void SplashDialog_Shown(object sender, System.EventArgs e)
		{
			timerClose.Start();
		}
		private void timerClose_Tick(object sender, System.EventArgs e)
		{
			CmdClose();
		}
		private void pictureBoxSplash_Click(object sender, System.EventArgs e)
		{
			CmdClose();
		}
		/// <summary>
		/// CmdClose
		/// </summary>
		private void CmdClose()
		{
			// Stopped first so that a later tick cannot call Close again on a form that is already
			// closing.
			timerClose.Stop();
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pictureBoxSplash = new System.Windows.Forms.PictureBox();
			this.timerClose = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSplash)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBoxSplash
			// 
			this.pictureBoxSplash.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBoxSplash.Image = global::Ixsalix.Properties.Resources.startup;
			this.pictureBoxSplash.Name = "pictureBoxSplash";
			this.pictureBoxSplash.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxSplash.TabIndex = 0;
			this.pictureBoxSplash.TabStop = false;
			this.pictureBoxSplash.Click += new System.EventHandler(this.pictureBoxSplash_Click);
			// 
			// timerClose
			// 
			this.timerClose.Interval = 2000;
			this.timerClose.Tick += new System.EventHandler(this.timerClose_Tick);
			// 
			// SplashDialog
			// 
			this.ClientSize = new System.Drawing.Size(180, 243);
			this.Controls.Add(this.pictureBoxSplash);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SplashDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SplashDialog";
			this.Shown += new System.EventHandler(this.SplashDialog_Shown);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSplash)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
