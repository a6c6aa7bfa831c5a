/*
 * A dialog for editing a Model's name and description and the static connection orientation. The
 * Model constructor copies the current values into the controls. OK checks that the name is not
 * blank, sets DialogResult to OK and closes. The FormClosing handler then writes trimmed values
 * back to the model only for an OK result and sets Changed for each value that differs, so callers
 * read Changed after ShowDialog returns.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using Ixsalix;

namespace Ixsalix.Windows
{
	public class ModelDialog : Form
	{
		private Model model;
		private bool changed;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxDescription;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radioButtonVertical;
		private System.Windows.Forms.RadioButton radioButtonHorizontal;
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Constructor
		/// </summary>
		public ModelDialog()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Chains to the parameterless constructor first so the controls exist before they are
		/// filled.
		/// </summary>
		public ModelDialog(Model model): this() 
		{
			changed = false;
			this.model = model;
			textBoxName.Text = model.Name;
			textBoxDescription.Text = model.Description;
			radioButtonVertical.Checked = Model.VerticalOrientation;
			radioButtonHorizontal.Checked = !Model.VerticalOrientation;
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
		private void ModelDialog_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			ActionClosing();
		}
		private void ActionClosing() 
		{
			// Cancel, the close box and any other close path end here with DialogResult forced to
			// Cancel and the model left untouched.
			if (DialogResult != DialogResult.OK) 
			{
				DialogResult = DialogResult.Cancel;
				return;
			}
	
			string name = textBoxName.Text.Trim();
			string description = textBoxDescription.Text.Trim();
			bool vertical = radioButtonVertical.Checked;
			
			// The name is compared after trimming, so " Plan " against a stored "Plan" counts as
			// unchanged.
			if (model.Name != name) 
			{
				changed = true;
				model.Name = name;
			}

			if (model.Description != description) 
			{
				changed = true;
				model.Description = description;
			}

			// VerticalOrientation is static on Model, so this changes the end points of every
			// connection drawn afterwards.
			if (Model.VerticalOrientation != vertical) 
			{
				changed = true;
				Model.VerticalOrientation = radioButtonVertical.Checked;
			}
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
				// Returning without setting DialogResult keeps the dialog open for correction.
				MessageBox.Show("The model must have a name.", "Data Entry Error", 
				                MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			
			// Set before Close so that ActionClosing, run from FormClosing, sees OK and commits
			// the edits.
			this.DialogResult = DialogResult.OK;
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModelDialog));
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxDescription = new System.Windows.Forms.TextBox();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radioButtonVertical = new System.Windows.Forms.RadioButton();
			this.radioButtonHorizontal = new System.Windows.Forms.RadioButton();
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
			this.label2.Location = new System.Drawing.Point(12, 50);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(63, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Description:";
			// 
			// textBoxDescription
			// 
			this.textBoxDescription.AcceptsReturn = true;
			this.textBoxDescription.AcceptsTab = true;
			this.textBoxDescription.Location = new System.Drawing.Point(15, 66);
			this.textBoxDescription.Multiline = true;
			this.textBoxDescription.Name = "textBoxDescription";
			this.textBoxDescription.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxDescription.Size = new System.Drawing.Size(345, 97);
			this.textBoxDescription.TabIndex = 3;
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(204, 299);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.TabIndex = 5;
			this.buttonOk.Text = "OK";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(285, 299);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 6;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.radioButtonVertical);
			this.groupBox1.Controls.Add(this.radioButtonHorizontal);
			this.groupBox1.Location = new System.Drawing.Point(15, 181);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(345, 100);
			this.groupBox1.TabIndex = 7;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Influence Connection Type";
			// 
			// radioButtonVertical
			// 
			this.radioButtonVertical.AutoSize = true;
			this.radioButtonVertical.Location = new System.Drawing.Point(7, 66);
			this.radioButtonVertical.Name = "radioButtonVertical";
			this.radioButtonVertical.Size = new System.Drawing.Size(60, 17);
			this.radioButtonVertical.TabIndex = 1;
			this.radioButtonVertical.Text = "Vertical";
			this.radioButtonVertical.UseVisualStyleBackColor = true;
			// 
			// radioButtonHorizontal
			// 
			this.radioButtonHorizontal.AutoSize = true;
			this.radioButtonHorizontal.Checked = true;
			this.radioButtonHorizontal.Location = new System.Drawing.Point(7, 29);
			this.radioButtonHorizontal.Name = "radioButtonHorizontal";
			this.radioButtonHorizontal.Size = new System.Drawing.Size(72, 17);
			this.radioButtonHorizontal.TabIndex = 0;
			this.radioButtonHorizontal.TabStop = true;
			this.radioButtonHorizontal.Text = "Horizontal";
			this.radioButtonHorizontal.UseVisualStyleBackColor = true;
			// 
			// ModelDialog
			// 
			this.AcceptButton = this.buttonOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(378, 334);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.textBoxDescription);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ModelDialog";
			this.Text = "Model Properties";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ModelDialog_FormClosing);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
