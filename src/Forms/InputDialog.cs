using System;
using System.Drawing;
using System.Windows.Forms;

using Nevron.UI.WinForm.Controls;

/// <summary> Asks the user for a name and an amount. </summary>
public sealed class InputDialog : NForm
{
	internal NButton DismissButton;
	internal Label AmountLabel;
	internal NTextBox AmountBox;
	internal NButton ConfirmButton;
	internal Label NameLabel;
	internal NTextBox NameBox;
	private System.ComponentModel.IContainer components = null;
	/// <summary> Constructor. </summary>
	public InputDialog()
	{
		this.InitializeComponent();
		if (MainForm.ActivePalette != null)
		{
			this.Palette = MainForm.ActivePalette;
		}
		//
		#region EVENTS -----------------------------------------------------------
		this.NameBox.GotFocus += new EventHandler(this.NameBox_GotFocus);
		this.AmountBox.GotFocus += new EventHandler(this.AmountBox_GotFocus);
		#endregion ----------------------------------------------------------------
	}
	/// <summary> Accepts the input when the amount is numeric. </summary>
	/// <param name="sender"> The sender. </param>
	/// <param name="e"> The <see cref="System.EventArgs" /> instance containing the event data. </param>
	private void ConfirmButton_Click(object sender, EventArgs e)
	{
		// The dialog closes only when the amount is numeric; otherwise it shows the message and
		// stays open, keeping what the user typed.
		if (CharCodes.IsNumeric(this.AmountBox.Text) == false)
		{
			MessageBox.Show(StringTable.Get(2108525733), StringTable.Get(2108554540), MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
		else
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
	/// <summary> Shows the dialog and returns what the user entered. </summary>
	/// <returns> The name and amount; empty when the dialog was not confirmed. </returns>
	public InputResult GetInput()
	{
		// If the dialog is not confirmed, Name stays null and Amount stays 0.
		InputResult result = default(InputResult);
		if (this.ShowDialog() == DialogResult.OK)
		{
			result.Name = this.NameBox.Text.Trim();
			try
			{
				// If the text does not parse, the exception is swallowed and Amount stays 0. Name
				// is still filled in.
				result.Amount = Convert.ToDouble(this.AmountBox.Text.Trim());
			}
			catch
			{
			}
		}
		return result;
	}
	/// <summary> Handles the dismiss button. </summary>
	/// <param name="sender"> The sender. </param>
	/// <param name="e"> The <see cref="System.EventArgs" /> instance containing the event data. </param>
	private void DismissButton_Click(object sender, EventArgs e)
	{
		this.DialogResult = DialogResult.Cancel;
	}
	/// <summary> Lets only numeric characters into the amount box. </summary>
	/// <param name="sender"> The sender. </param>
	/// <param name="e"> The <see cref="System.Windows.Forms.KeyPressEventArgs" /> instance containing the event data. </param>
	private void AmountBox_KeyPress(object sender, KeyPressEventArgs e)
	{
		// Backspace returns before Handled is set, so the text box does its own deletion.
		if (e.KeyChar == '\b')
		{
			return;
		}
		string text = e.KeyChar.ToString();
		// An allowed key replaces the current selection. Any other key becomes an empty string,
		// which still deletes the selection.
		if (CharCodes.IsNumeric(text) == false && text != StringTable.Get(2108550749) && text != StringTable.Get(2108547442) && text != CharCodes.DecimalSeparator())
		{
			text = string.Empty;
		}
		this.AmountBox.SelectedText = text;
		// Handled stops the box from inserting the key a second time, so characters get in only
		// through SelectedText.
		e.Handled = true;
	}
	/// <summary> Resets a non numeric amount when the form closes. </summary>
	/// <param name="sender"> The sender. </param>
	/// <param name="e"> The <see cref="System.Windows.Forms.FormClosingEventArgs" /> instance containing the event data. </param>
	private void InputDialog_FormClosing(object sender, FormClosingEventArgs e)
	{
		// This also runs on cancel. ShowDialog returns only after closing, so GetInput reads the
		// replaced text.
		if (CharCodes.IsNumeric(this.AmountBox.Text) == false)
		{
			this.AmountBox.Text = StringTable.Get(2108546374);
		}
	}
	/// <summary> Clears the amount box when it holds no number. </summary>
	/// <param name="sender"> The sender. </param>
	/// <param name="e"> The <see cref="System.EventArgs" /> instance containing the event data. </param>
	private void AmountBox_TextChanged(object sender, EventArgs e)
	{
		// A lone decimal separator is kept so typing can start with it. Any other text that is not
		// numeric empties the box.
		if (CharCodes.IsNumeric(this.AmountBox.Text) == false && this.AmountBox.Text != CharCodes.DecimalSeparator())
		{
			this.AmountBox.Text = string.Empty;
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
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputDialog));
		this.DismissButton = new NButton();
		this.AmountLabel = new Label();
		this.AmountBox = new NTextBox();
		this.ConfirmButton = new NButton();
		this.NameLabel = new Label();
		this.NameBox = new NTextBox();
		this.SuspendLayout();
		// 
		// DismissButton
		// 
		this.DismissButton.DialogResult = DialogResult.Cancel;
		this.DismissButton.Location = new Point(201, 78);
		this.DismissButton.Name = StringTable.Get(2108546548);
		this.DismissButton.Size = new Size(63, 21);
		this.DismissButton.TabIndex = 11;
		this.DismissButton.Text = StringTable.Get(2108536947);
		this.DismissButton.UseVisualStyleBackColor = false;
		this.DismissButton.Click += new EventHandler(this.DismissButton_Click);
		// 
		// AmountLabel
		// 
		this.AmountLabel.AutoSize = true;
		this.AmountLabel.Location = new Point(16, 43);
		this.AmountLabel.Name = StringTable.Get(2108535939);
		this.AmountLabel.Size = new Size(101, 12);
		this.AmountLabel.TabIndex = 13;
		this.AmountLabel.Text = StringTable.Get(2108526432);
		// 
		// AmountBox
		// 
		this.AmountBox.Location = new Point(107, 41);
		this.AmountBox.Name = StringTable.Get(2108526345);
		this.AmountBox.ShortcutsEnabled = false;
		this.AmountBox.Size = new Size(153, 19);
		this.AmountBox.TabIndex = 9;
		this.AmountBox.TextChanged += new EventHandler(this.AmountBox_TextChanged);
		this.AmountBox.KeyPress += new KeyPressEventHandler(this.AmountBox_KeyPress);
		// 
		// ConfirmButton
		// 
		this.ConfirmButton.Location = new Point(129, 78);
		this.ConfirmButton.Name = StringTable.Get(2108537040);
		this.ConfirmButton.Size = new Size(63, 21);
		this.ConfirmButton.TabIndex = 10;
		this.ConfirmButton.Text = StringTable.Get(2108537028);
		this.ConfirmButton.UseVisualStyleBackColor = false;
		this.ConfirmButton.Click += new EventHandler(this.ConfirmButton_Click);
		// 
		// NameLabel
		// 
		this.NameLabel.AutoSize = true;
		this.NameLabel.Location = new Point(16, 19);
		this.NameLabel.Name = StringTable.Get(2108542579);
		this.NameLabel.Size = new Size(89, 12);
		this.NameLabel.TabIndex = 12;
		this.NameLabel.Text = StringTable.Get(2108526392);
		// 
		// NameBox
		// 
		this.NameBox.Location = new Point(107, 17);
		this.NameBox.MaxLength = 49;
		this.NameBox.Name = StringTable.Get(2108535055);
		this.NameBox.Size = new Size(153, 19);
		this.NameBox.TabIndex = 8;
		// 
		// InputDialog
		// 
		this.AcceptButton = this.ConfirmButton;
		this.AutoScaleDimensions = new SizeF(6F, 12F);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.CancelButton = this.DismissButton;
		this.ClientSize = new Size(280, 114);
		this.Controls.Add(this.DismissButton);
		this.Controls.Add(this.AmountLabel);
		this.Controls.Add(this.AmountBox);
		this.Controls.Add(this.ConfirmButton);
		this.Controls.Add(this.NameLabel);
		this.Controls.Add(this.NameBox);
		this.FormBorderStyle = FormBorderStyle.FixedSingle;
		this.Icon = (Icon)resources.GetObject(StringTable.Get(2108553700));
		this.Name = StringTable.Get(2108526371);
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = StringTable.Get(2108526541);
		this.FormClosing += new FormClosingEventHandler(this.InputDialog_FormClosing);
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	#endregion
	/// <summary> Selects the whole name on focus. </summary>
	/// <param name="sender"> The sender. </param>
	/// <param name="e"> The <see cref="System.EventArgs" /> instance containing the event data. </param>
	private void NameBox_GotFocus(object sender, EventArgs e)
	{
		this.NameBox.SelectAll();
	}
	/// <summary> Selects the whole amount on focus. </summary>
	/// <param name="sender"> The sender. </param>
	/// <param name="e"> The <see cref="System.EventArgs" /> instance containing the event data. </param>
	private void AmountBox_GotFocus(object sender, EventArgs e)
	{
		this.AmountBox.SelectAll();
	}
	/// <summary> Name and amount entered by the user. </summary>
	public struct InputResult
	{
		public string Name;
		public double Amount;
	}
}
