/*
 * Lets the user edit a Condition's name, prompt, description and list of answer values. The
 * Condition constructor copies the fields and the value texts into the form, and Add and Remove
 * change only the list box. On OK, after the blank-name check, the closing handler writes back the
 * changed fields. It then rebuilds Values and ValueIds from the list box, text by text, reusing
 * the Connection and id of every value whose text is still listed, so an arrow lasts as long as
 * its value's text. Finally it rebuilds the display lines and examines the condition again. Any
 * close other than OK discards every edit, including list changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ixsalix;

namespace Ixsalix.Windows
{
	/// <summary>
	/// Edits a condition's name, prompt (the question asked in a run), description and answer
	/// values.
	/// </summary>
	public class ConditionDialog : Form
	{
		/// <summary>
		/// Set only by the second constructor; ActionClosing reads its old values and writes the
		/// new ones into it.
		/// </summary>
		private Condition condition;
		private bool changed;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxPrompt;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBoxDescription;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox textBoxValue;
		private System.Windows.Forms.Button buttonAddValue;
		private System.Windows.Forms.Button buttonRemoveValue;
		private System.Windows.Forms.ListBox listBoxValues;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public ConditionDialog()
		{
			InitializeComponent();
		}

		public ConditionDialog(Condition condition): this()
		{
			changed = false;
			this.condition = condition;
			textBoxName.Text = condition.Name;
			textBoxPrompt.Text = condition.Prompt;
			textBoxDescription.Text = condition.Description;
			// Only the texts are listed; the Connection objects are matched to them again by text
			// when the dialog closes.
			foreach (Connection value in condition.Values)
			{
				listBoxValues.Items.Add(value.Text);
			}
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
		private void buttonAddValue_Click(object sender, System.EventArgs e)
		{
			CmdAddValue();
		}
		private void buttonRemoveValue_Click(object sender, System.EventArgs e)
		{
			CmdRemoveValue();
		}
		private void ConditionDialog_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			ActionClosing();
		}
		/// <summary>
		/// Runs on every close. Any close without OK is reported as Cancel and leaves the condition
		/// untouched. On OK the trimmed edits are written back. Values keep the list's order; a
		/// value that stays keeps its connection and its id, a new one starts unconnected with an
		/// empty id, so Values and ValueIds stay in step.
		/// </summary>
		private void ActionClosing()
		{
			if (DialogResult != DialogResult.OK)
			{
				DialogResult = DialogResult.Cancel;
				return;
			}

			string name = textBoxName.Text.Trim();
			string prompt = textBoxPrompt.Text.Trim();
			string description = textBoxDescription.Text.Trim();

			if (condition.Name != name)
			{
				changed = true;
				condition.Name = name;
			}

			if (condition.Prompt != prompt)
			{
				changed = true;
				condition.Prompt = prompt;
			}

			if (condition.Description != description)
			{
				changed = true;
				condition.Description = description;
			}

			// Fresh lists are built so that removed values drop out and the order follows the list
			// box; values and valueIds grow together, one entry each per listed text.
			List<Connection> values = new List<Connection>();
			List<String> valueIds = new List<String>();
			foreach (string text in listBoxValues.Items)
			{
				// Matching by text is unambiguous because CmdAddValue never lets the same text
				// into the list twice.
				int index = condition.Values.FindIndex(delegate(Connection c) { return c.Text == text; });
				if (index < 0)
				{
					Connection value = new Connection();
					value.Source = condition;
					value.Text = text;
					values.Add(value);
					valueIds.Add("");
				}
				else
				{
					values.Add(condition.Values[index]);
					valueIds.Add(condition.ValueIds[index]);
				}
				// A value that lands at the same position it had before gives index equal to Count
				// - 1. A moved or new value (index -1) marks a change: with old values Yes, No and
				// the list No, Yes, No has index 1 but lands at 0.
				if (index != values.Count - 1)
				{
					changed = true;
				}
			}
			// Catches values removed from the end, which the position check cannot see: old Yes,
			// No, Maybe and list Yes, No match by position, but 2 differs from 3.
			if (values.Count != condition.Values.Count)
			{
				changed = true;
			}
			// The condition's own lists are cleared and refilled rather than replaced.
			condition.Values.Clear();
			condition.Values.AddRange(values);
			condition.ValueIds.Clear();
			condition.ValueIds.AddRange(valueIds);

			condition.CreateLinesForGraphics();
			// Called after the new values are in place, since it examines them.
			condition.ExamineComplete();
		}
		/// <summary>
		/// Adds the typed value to the list. Blank text is ignored and a value already in the list
		/// is refused, since an arrow finds its value by the text.
		/// </summary>
		private void CmdAddValue()
		{
			// Values are trimmed, so " Yes" and "Yes" count as the same value.
			string text = textBoxValue.Text.Trim();
			if (text.Length == 0) return;
			// Items.Contains compares strings exactly, so "yes" is accepted beside "Yes".
			if (listBoxValues.Items.Contains(text))
			{
				MessageBox.Show("The condition already has the value " + text + ".", "Data Entry Error",
				                MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			listBoxValues.Items.Add(text);
			// Cleared only after a successful add, so refused text stays in the box for
			// correction.
			textBoxValue.Text = "";
		}
		/// <summary>
		/// Removes the selected value, and with it the value's arrow once OK is pressed.
		/// </summary>
		private void CmdRemoveValue()
		{
			// With nothing selected (SelectedIndex -1), Remove does nothing.
			if (listBoxValues.SelectedIndex < 0) return;
			listBoxValues.Items.RemoveAt(listBoxValues.SelectedIndex);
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
				// Same rule as ActionDialog: the dialog stays open until a name is given.
				MessageBox.Show("The condition must have a name.", "Data Entry Error",
				                MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// Set before Close so that ActionClosing sees OK and writes the edits back.
			this.DialogResult = DialogResult.OK;
			// Close raises FormClosing, which rebuilds the values from the list box.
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
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.textBoxValue = new System.Windows.Forms.TextBox();
			this.buttonAddValue = new System.Windows.Forms.Button();
			this.buttonRemoveValue = new System.Windows.Forms.Button();
			this.listBoxValues = new System.Windows.Forms.ListBox();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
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
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.textBoxValue);
			this.groupBox1.Controls.Add(this.buttonAddValue);
			this.groupBox1.Controls.Add(this.buttonRemoveValue);
			this.groupBox1.Controls.Add(this.listBoxValues);
			this.groupBox1.Location = new System.Drawing.Point(15, 190);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(345, 150);
			this.groupBox1.TabIndex = 6;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Values";
			// 
			// textBoxValue
			// 
			this.textBoxValue.Location = new System.Drawing.Point(7, 20);
			this.textBoxValue.Name = "textBoxValue";
			this.textBoxValue.Size = new System.Drawing.Size(250, 20);
			this.textBoxValue.TabIndex = 0;
			// 
			// buttonAddValue
			// 
			this.buttonAddValue.Location = new System.Drawing.Point(263, 18);
			this.buttonAddValue.Name = "buttonAddValue";
			this.buttonAddValue.Size = new System.Drawing.Size(75, 23);
			this.buttonAddValue.TabIndex = 1;
			this.buttonAddValue.Text = "Add";
			this.buttonAddValue.UseVisualStyleBackColor = true;
			this.buttonAddValue.Click += new System.EventHandler(this.buttonAddValue_Click);
			// 
			// buttonRemoveValue
			// 
			this.buttonRemoveValue.Location = new System.Drawing.Point(263, 47);
			this.buttonRemoveValue.Name = "buttonRemoveValue";
			this.buttonRemoveValue.Size = new System.Drawing.Size(75, 23);
			this.buttonRemoveValue.TabIndex = 3;
			this.buttonRemoveValue.Text = "Remove";
			this.buttonRemoveValue.UseVisualStyleBackColor = true;
			this.buttonRemoveValue.Click += new System.EventHandler(this.buttonRemoveValue_Click);
			// 
			// listBoxValues
			// 
			this.listBoxValues.Location = new System.Drawing.Point(7, 47);
			this.listBoxValues.Name = "listBoxValues";
			this.listBoxValues.Size = new System.Drawing.Size(250, 95);
			this.listBoxValues.TabIndex = 2;
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(204, 355);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.TabIndex = 7;
			this.buttonOk.Text = "OK";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(285, 355);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 8;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// ConditionDialog
			// 
			this.AcceptButton = this.buttonOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(378, 390);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.textBoxDescription);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.textBoxPrompt);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = global::Ixsalix.Properties.Resources.condition321;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConditionDialog";
			this.Text = "Condition Properties";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConditionDialog_FormClosing);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
