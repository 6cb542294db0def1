using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Nevron.UI.WinForm.Controls;

/// <summary> Lets the user pick a program from the program folder. </summary>
public sealed class ProgramPickerDialog : NForm
{
	private string selectedProgram;
	internal NButton CloseButton;
	internal NButton OkButton;
	internal Label PromptLabel;
	internal NComboBox ProgramList;
	private System.ComponentModel.IContainer components = null;
	/// <summary> Constructor. </summary>
	public ProgramPickerDialog()
	{
		this.InitializeComponent();
		if (MainForm.ActivePalette != null)
		{
			this.Palette = MainForm.ActivePalette;
		}
	}
	/// <summary> Handles the OK button. </summary>
	/// <param name="sender"> The sender. </param>
	/// <param name="e"> The <see cref="System.EventArgs" /> instance containing the event data. </param>
	private void OkButton_Click(object sender, EventArgs e)
	{
		this.DialogResult = DialogResult.OK;
		this.Close();
	}
	/// <summary> Handles the close button. </summary>
	/// <param name="sender"> The sender. </param>
	/// <param name="e"> The <see cref="System.EventArgs" /> instance containing the event data. </param>
	private void CloseButton_Click(object sender, EventArgs e)
	{
		this.DialogResult = DialogResult.Cancel;
	}
	/// <summary> Shows the dialog and returns the chosen program. </summary>
	/// <returns> The chosen program, or an empty string. </returns>
	public string PickProgram()
	{
		// Reset on every call so a choice from an earlier showing is never returned.
		this.selectedProgram = string.Empty;
		// Launching the editor also ends with OK, but the selection is empty, so the caller gets
		// an empty string then.
		return this.ShowDialog() == DialogResult.OK ? this.selectedProgram : string.Empty;
	}
	/// <summary> Fills the list with the programs found in the program folder. </summary>
	private void LoadPrograms()
	{
		this.ProgramList.Items.Clear();
		this.ProgramList.Items.Add(StringTable.Get(2108523500));
		// SelectedIndexChanged compares the selected item's text with this same string to decide
		// whether to launch the editor.
		this.ProgramList.Items[0].Tag = StringTable.Get(2108523401);
		string folder;
		short index;
		string name = string.Empty;
		folder = Application.ExecutablePath;
		// Cutting at the last separator gives the executable's folder. With no match, the whole
		// path is kept.
		index = (short)folder.LastIndexOf(StringTable.Get(2108548179));
		if (index > -1)
		{
			folder = folder.Substring(0, index);
		}
		try
		{
			string[] files = Directory.GetFiles(folder + StringTable.Get(2108523443), StringTable.Get(2108523102));
			for (int i = 0; i < files.Length; i++)
			{
				string file = files[i];
				index = (short)file.LastIndexOf(StringTable.Get(2108548179));
				if (index > -1)
				{
					// The displayed name is the part after the last separator, with the fixed
					// substring removed.
					name = file.Substring(index + 1).Replace(StringTable.Get(2108548171), string.Empty);
				}
				this.ProgramList.Items.Add(name);
				// The Tag holds the full file path. The selection handler uses the item text
				// instead.
				this.ProgramList.Items[this.ProgramList.Items.Count - 1].Tag = file;
			}
		}
		catch (Exception)
		{
			// If listing fails, for example because the folder is missing, the folder is created.
			// The list then holds only the first entry.
			Directory.CreateDirectory(folder + StringTable.Get(2108523443));
		}
	}
	/// <summary> Loads the programs when the form opens. </summary>
	/// <param name="sender"> The sender. </param>
	/// <param name="e"> The <see cref="System.EventArgs" /> instance containing the event data. </param>
	private void ProgramPickerDialog_Load(object sender, EventArgs e)
	{
		this.LoadPrograms();
	}
	/// <summary> Remembers the chosen program, or starts the editor for the first entry. </summary>
	/// <param name="sender"> The sender. </param>
	/// <param name="e"> The <see cref="System.EventArgs" /> instance containing the event data. </param>
	private void ProgramList_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (this.ProgramList.SelectedItem.ToString() == StringTable.Get(2108523401))
		{
			string path = Application.ExecutablePath;
			short index = (short)path.LastIndexOf(StringTable.Get(2108548179));
			if (index > -1)
			{
				path = path.Substring(0, index);
			}
			path += StringTable.Get(2108523086);
			// If the file is missing, the user gets a warning and the dialog stays open with no
			// selection.
			if (File.Exists(path) == false)
			{
				MessageBox.Show(StringTable.Get(2108523114), StringTable.Get(2108554540), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			else
			{
				ProcessStartInfo startInfo = new ProcessStartInfo();
				startInfo.FileName = path;
				startInfo.WindowStyle = ProcessWindowStyle.Normal;
				Process.Start(startInfo);
				this.selectedProgram = string.Empty;
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}
		else
		{
			this.selectedProgram = Convert.ToString(this.ProgramList.SelectedItem);
		}
	}
	/// <summary>
	/// Disposes resources used.
	/// </summary>
	/// <param name="disposing"><see langword="true" /> to release both managed and unmanaged resources; <see langword="false" /> to release only unmanaged resources.</param>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
	#region Windows Form Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.CloseButton = new NButton();
		this.OkButton = new NButton();
		this.PromptLabel = new Label();
		this.ProgramList = new NComboBox();
		this.SuspendLayout();
		// 
		// CloseButton
		// 
		this.CloseButton.DialogResult = DialogResult.Cancel;
		this.CloseButton.Location = new Point(316, 64);
		this.CloseButton.Name = StringTable.Get(2108546548);
		this.CloseButton.Size = new Size(63, 23);
		this.CloseButton.TabIndex = 66;
		this.CloseButton.Text = StringTable.Get(2108536947);
		this.CloseButton.UseVisualStyleBackColor = false;
		this.CloseButton.Click += new EventHandler(this.CloseButton_Click);
		// 
		// OkButton
		// 
		this.OkButton.Location = new Point(241, 64);
		this.OkButton.Name = StringTable.Get(2108537040);
		this.OkButton.Size = new Size(63, 23);
		this.OkButton.TabIndex = 65;
		this.OkButton.Text = StringTable.Get(2108537028);
		this.OkButton.UseVisualStyleBackColor = false;
		this.OkButton.Click += new EventHandler(this.OkButton_Click);
		// 
		// PromptLabel
		// 
		this.PromptLabel.AutoSize = true;
		this.PromptLabel.BackColor = Color.Transparent;
		this.PromptLabel.Location = new Point(21, 23);
		this.PromptLabel.Name = StringTable.Get(2108542579);
		this.PromptLabel.Size = new Size(88, 13);
		this.PromptLabel.TabIndex = 67;
		this.PromptLabel.Text = StringTable.Get(2108523058);
		// 
		// ProgramList
		// 
		this.ProgramList.ListProperties.ColumnOnLeft = false;
		this.ProgramList.Location = new Point(119, 19);
		this.ProgramList.Name = StringTable.Get(2108523223);
		this.ProgramList.Size = new Size(260, 22);
		this.ProgramList.TabIndex = 64;
		this.ProgramList.SelectedIndexChanged += new EventHandler(this.ProgramList_SelectedIndexChanged);
		// 
		// ProgramPickerDialog
		// 
		this.AcceptButton = this.OkButton;
		this.AutoScaleDimensions = new SizeF(6F, 13F);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.CancelButton = this.CloseButton;
		this.ClientSize = new Size(401, 107);
		this.Controls.Add(this.CloseButton);
		this.Controls.Add(this.OkButton);
		this.Controls.Add(this.PromptLabel);
		this.Controls.Add(this.ProgramList);
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = StringTable.Get(2108523206);
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = StringTable.Get(2108523242);
		this.Load += new EventHandler(this.ProgramPickerDialog_Load);
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	#endregion
}
