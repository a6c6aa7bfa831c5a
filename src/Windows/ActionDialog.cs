/*
 * Lets the user edit an Action's name, prompt and description in a fixed-size modal form. The
 * Action constructor copies the three fields into the text boxes. OK first checks that the name is
 * not blank, then sets DialogResult to OK and closes. The FormClosing handler then writes back
 * each trimmed text that differs, records in Changed whether any did, and rebuilds the action's
 * display lines. Cancel, the window's close box or any other close leaves the action as it was.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ixsalix;

namespace Ixsalix.Windows
{
	/// <summary>
	/// Edits an action's name, prompt (the advice shown when a run ends at it) and description.
	/// </summary>
	public class ActionDialog : Form
	{
		/// <summary>
		/// Set only by the second constructor, and written to only by ActionClosing on OK.
		/// </summary>
		private Action action;
		/// <summary>
		/// False from construction; it turns true only when ActionClosing finds at least one field
		/// that differs, so Cancel and an OK with no edits both leave it false.
		/// </summary>
		private bool changed;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxPrompt;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBoxDescription;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public ActionDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Stored text goes into the boxes as it is, but the close compares against the trimmed box
		/// text, so a stored name " Approve" becomes "Approve" and counts as a change even if the
		/// user typed nothing.
		/// </summary>
		public ActionDialog(Action action): this()
		{
			changed = false;
			this.action = action;
			textBoxName.Text = action.Name;
			textBoxPrompt.Text = action.Prompt;
			textBoxDescription.Text = action.Description;
		}

		/// <summary>
		/// Property to access the value of the changed field
		/// </summary>
		public bool Changed
		{
			get
			{
				return changed;
			}
		}

		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			CmdOk();
		}
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			CmdCancel();
		}
		private void ActionDialog_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			ActionClosing();
		}
		/// <summary>
		/// Runs on every close. Any close without OK is reported as Cancel and leaves the action
		/// untouched; on OK the trimmed edits are written back and the diagram lines made again.
		/// </summary>
		private void ActionClosing()
		{
			// Cancel, the close box and Alt+F4 all reach here with a result other than OK; each is
			// reported as Cancel and writes nothing back.
			if (DialogResult != DialogResult.OK)
			{
				DialogResult = DialogResult.Cancel;
				return;
			}

			string name = textBoxName.Text.Trim();
			string prompt = textBoxPrompt.Text.Trim();
			string description = textBoxDescription.Text.Trim();

			// A field is written only when it differs, which is what keeps Changed false for an OK
			// that edits nothing.
			if (action.Name != name)
			{
				changed = true;
				action.Name = name;
			}

			if (action.Prompt != prompt)
			{
				changed = true;
				action.Prompt = prompt;
			}

			if (action.Description != description)
			{
				changed = true;
				action.Description = description;
			}

			// Runs after the fields are set, so the lines are built from the new name.
			action.CreateLinesForGraphics();
		}
		/// <summary>
		/// CmdCancel
		/// </summary>
		private void CmdCancel()
		{
			Close();
		}
		/// <summary>
		/// CmdOk
		/// </summary>
		private void CmdOk()
		{
			// verify the required name field has data in it
			if (textBoxName.Text.Trim().Length == 0)
			{
				// Returning without setting DialogResult keeps the dialog open so the user can
				// still type a name.
				MessageBox.Show("The action must have a name.", "Data Entry Error",
				                MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// Set before Close so that ActionClosing sees OK and writes the edits back.
			this.DialogResult = DialogResult.OK;
			// Close raises FormClosing, which does the write-back.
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
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxPrompt = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxDescription = new System.Windows.Forms.TextBox();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(38, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name:";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(56, 6);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(304, 20);
			this.textBoxName.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 38);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(43, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Prompt:";
			// 
			// textBoxPrompt
			// 
			this.textBoxPrompt.Location = new System.Drawing.Point(56, 35);
			this.textBoxPrompt.Name = "textBoxPrompt";
			this.textBoxPrompt.Size = new System.Drawing.Size(304, 20);
			this.textBoxPrompt.TabIndex = 3;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 66);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(63, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Description:";
			// 
			// textBoxDescription
			// 
			this.textBoxDescription.AcceptsReturn = true;
			this.textBoxDescription.AcceptsTab = true;
			this.textBoxDescription.Location = new System.Drawing.Point(15, 82);
			this.textBoxDescription.Multiline = true;
			this.textBoxDescription.Name = "textBoxDescription";
			this.textBoxDescription.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxDescription.Size = new System.Drawing.Size(345, 97);
			this.textBoxDescription.TabIndex = 5;
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(204, 195);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.TabIndex = 6;
			this.buttonOk.Text = "OK";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(285, 195);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 7;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// ActionDialog
			// 
			this.AcceptButton = this.buttonOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(378, 230);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.textBoxDescription);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.textBoxPrompt);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = global::Ixsalix.Properties.Resources.action321;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ActionDialog";
			this.Text = "Action Properties";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ActionDialog_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
