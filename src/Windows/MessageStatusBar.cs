/*
 * A status strip whose single label shows a message that clears itself: setting a non-blank
 * Message restarts a WinForms timer, and the first tick stops the timer and empties the label.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Ixsalix.Windows
{
	public class MessageStatusBar : StatusStrip
	{
		private System.Windows.Forms.Timer timerMessage;
		private System.Windows.Forms.ToolStripStatusLabel labelMessage;
		private System.ComponentModel.IContainer components = null;

		public MessageStatusBar()
		{
			InitializeComponent();
			
			labelMessage.Text = "";
			// Three seconds per message, replacing the 1000 ms set in InitializeComponent.
			this.DisplayTime = 3000;
		}
		
		/// <summary>
		/// Message
		/// </summary>
		public string Message
		{
			get
			{
				return this.labelMessage.Text;
			}
			set
			{
				this.labelMessage.Text = value;
				// A blank message neither starts nor stops the timer, so a pending tick still
				// fires and clears the label.
				if (labelMessage.Text.Trim().Length == 0) return;
				// Stopped first so that a new message gets the full display time.
				timerMessage.Stop();
				timerMessage.Start();
			}
		}
		
		/// <summary>
		/// DisplayTime
		/// </summary>
		public int DisplayTime
		{
			set
			{
				timerMessage.Interval = value;
			}
			get
			{
				return timerMessage.Interval;
			}
		}
		private void timerMessage_Tick(object sender, System.EventArgs e)
		{
			this.ActionTick();
		}
		private void ActionTick() 
		{
			timerMessage.Stop();
			labelMessage.Text = "";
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
			this.timerMessage = new System.Windows.Forms.Timer(this.components);
			this.labelMessage = new System.Windows.Forms.ToolStripStatusLabel();
			this.SuspendLayout();
			// 
			// timerMessage
			// 
			this.timerMessage.Interval = 1000;
			this.timerMessage.Tick += new System.EventHandler(this.timerMessage_Tick);
			// 
			// labelMessage
			// 
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(23, 23);
			this.labelMessage.Text = "toolStripStatusLabel1";
			// 
			// MessageStatusBar
			// 
			this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.labelMessage});
			this.ResumeLayout(false);
		}
	}
}
