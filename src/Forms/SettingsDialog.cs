/*
 * Lets the user edit the feed lists, error log text, history size and refresh interval kept in the
 * application settings. On load the controls are filled from the persisted settings, and their
 * captions are replaced from a resource set, so the designer values serve only as defaults. OK
 * writes every value back, saves the settings and restarts the refresh timer of
 * JournalView.Instance with the new interval. The cancel button, which is also the form's
 * CancelButton, closes the dialog without writing anything.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using Nevron.UI.WinForm.Controls;

/// <summary> Edits the application settings. </summary>
public sealed class SettingsDialog : NForm
{
	private Button okButton;
	private Button cancelButton;
	private Label activeFeedsLabel;
	private ExtendedTextBox activeFeedsBox;
	private Label inactiveFeedsLabel;
	private ExtendedTextBox inactiveFeedsBox;
	private NumericUpDown historyUpDown;
	private Label historyLabel;
	private Label historyUnitLabel;
	private Label refreshUnitLabel;
	private Label refreshLabel;
	private NumericUpDown refreshUpDown;
	private Label errorLogLabel;
	private ExtendedTextBox errorLogBox;
	private System.ComponentModel.IContainer components = null;
	/// <summary>
	/// Caption source read by LoadCaptions; its base name comes from StringTable, and it looks up
	/// resources in the assembly that holds JournalView.
	/// </summary>
	private ResourceManager captions = new ResourceManager(StringTable.Get(2108526585), typeof(JournalView).Assembly);
	/// <summary> Constructor. </summary>
	public SettingsDialog()
	{
		this.InitializeComponent();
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
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsDialog));
		this.okButton = new Button();
		this.cancelButton = new Button();
		this.activeFeedsLabel = new Label();
		this.inactiveFeedsLabel = new Label();
		this.historyUpDown = new NumericUpDown();
		this.historyLabel = new Label();
		this.historyUnitLabel = new Label();
		this.refreshUnitLabel = new Label();
		this.refreshLabel = new Label();
		this.refreshUpDown = new NumericUpDown();
		this.errorLogLabel = new Label();
		this.errorLogBox = new ExtendedTextBox();
		this.inactiveFeedsBox = new ExtendedTextBox();
		this.activeFeedsBox = new ExtendedTextBox();
		((System.ComponentModel.ISupportInitialize)(this.historyUpDown)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.refreshUpDown)).BeginInit();
		this.SuspendLayout();
		// 
		// okButton
		// 
		this.okButton.Location = new Point(393, 461);
		this.okButton.Name = StringTable.Get(2108537040);
		this.okButton.Size = new Size(75, 23);
		this.okButton.TabIndex = 7;
		this.okButton.Text = StringTable.Get(2108537028);
		this.okButton.UseVisualStyleBackColor = true;
		this.okButton.Click += new EventHandler(this.okButton_Click);
		// 
		// cancelButton
		// 
		this.cancelButton.DialogResult = DialogResult.Cancel;
		this.cancelButton.Location = new Point(312, 461);
		this.cancelButton.Name = StringTable.Get(2108546548);
		this.cancelButton.Size = new Size(75, 23);
		this.cancelButton.TabIndex = 6;
		this.cancelButton.Text = StringTable.Get(2108536947);
		this.cancelButton.UseVisualStyleBackColor = true;
		// 
		// activeFeedsLabel
		// 
		this.activeFeedsLabel.AutoSize = true;
		this.activeFeedsLabel.Location = new Point(18, 86);
		this.activeFeedsLabel.Name = StringTable.Get(2108526574);
		this.activeFeedsLabel.Size = new Size(94, 13);
		this.activeFeedsLabel.TabIndex = 7;
		this.activeFeedsLabel.Text = StringTable.Get(2108526494);
		// 
		// inactiveFeedsLabel
		// 
		this.inactiveFeedsLabel.AutoSize = true;
		this.inactiveFeedsLabel.Location = new Point(18, 208);
		this.inactiveFeedsLabel.Name = StringTable.Get(2108526471);
		this.inactiveFeedsLabel.Size = new Size(102, 13);
		this.inactiveFeedsLabel.TabIndex = 9;
		this.inactiveFeedsLabel.Text = StringTable.Get(2108526517);
		// 
		// historyUpDown
		// 
		this.historyUpDown.Location = new Point(162, 45);
		this.historyUpDown.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
		this.historyUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
		this.historyUpDown.Name = StringTable.Get(2108526172);
		this.historyUpDown.Size = new Size(59, 20);
		this.historyUpDown.TabIndex = 1;
		this.historyUpDown.Value = new decimal(new int[] { 7, 0, 0, 0 });
		// 
		// historyLabel
		// 
		this.historyLabel.AutoSize = true;
		this.historyLabel.Location = new Point(18, 47);
		this.historyLabel.Name = StringTable.Get(2108526151);
		this.historyLabel.Size = new Size(119, 13);
		this.historyLabel.TabIndex = 11;
		this.historyLabel.Text = StringTable.Get(2108526190);
		// 
		// historyUnitLabel
		// 
		this.historyUnitLabel.AutoSize = true;
		this.historyUnitLabel.Location = new Point(242, 47);
		this.historyUnitLabel.Name = StringTable.Get(2108526096);
		this.historyUnitLabel.Size = new Size(32, 13);
		this.historyUnitLabel.TabIndex = 12;
		this.historyUnitLabel.Text = StringTable.Get(2108526082);
		// 
		// refreshUnitLabel
		// 
		this.refreshUnitLabel.AutoSize = true;
		this.refreshUnitLabel.Location = new Point(242, 17);
		this.refreshUnitLabel.Name = StringTable.Get(2108526134);
		this.refreshUnitLabel.Size = new Size(46, 13);
		this.refreshUnitLabel.TabIndex = 15;
		this.refreshUnitLabel.Text = StringTable.Get(2108526117);
		// 
		// refreshLabel
		// 
		this.refreshLabel.AutoSize = true;
		this.refreshLabel.Location = new Point(18, 17);
		this.refreshLabel.Name = StringTable.Get(2108526294);
		this.refreshLabel.Size = new Size(93, 13);
		this.refreshLabel.TabIndex = 14;
		this.refreshLabel.Text = StringTable.Get(2108526272);
		// 
		// refreshUpDown
		// 
		this.refreshUpDown.Location = new Point(162, 15);
		this.refreshUpDown.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
		this.refreshUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
		this.refreshUpDown.Name = StringTable.Get(2108526311);
		this.refreshUpDown.Size = new Size(59, 20);
		this.refreshUpDown.TabIndex = 0;
		this.refreshUpDown.Value = new decimal(new int[] { 5, 0, 0, 0 });
		// 
		// errorLogLabel
		// 
		this.errorLogLabel.AutoSize = true;
		this.errorLogLabel.Location = new Point(18, 329);
		this.errorLogLabel.Name = StringTable.Get(2108526226);
		this.errorLogLabel.Size = new Size(50, 13);
		this.errorLogLabel.TabIndex = 17;
		this.errorLogLabel.Text = StringTable.Get(2108526210);
		// 
		// errorLogBox
		// 
		this.errorLogBox.Location = new Point(21, 345);
		this.errorLogBox.Multiline = true;
		this.errorLogBox.Name = StringTable.Get(2108526258);
		this.errorLogBox.ScrollBars = ScrollBars.Both;
		this.errorLogBox.Size = new Size(447, 95);
		this.errorLogBox.TabIndex = 5;
		// 
		// inactiveFeedsBox
		// 
		this.inactiveFeedsBox.Location = new Point(21, 224);
		this.inactiveFeedsBox.Multiline = true;
		this.inactiveFeedsBox.Name = StringTable.Get(2108526240);
		this.inactiveFeedsBox.ScrollBars = ScrollBars.Both;
		this.inactiveFeedsBox.Size = new Size(447, 95);
		this.inactiveFeedsBox.TabIndex = 4;
		this.inactiveFeedsBox.Text = resources.GetString(StringTable.Get(2108522830));
		// 
		// activeFeedsBox
		// 
		this.activeFeedsBox.Location = new Point(21, 102);
		this.activeFeedsBox.Multiline = true;
		this.activeFeedsBox.Name = StringTable.Get(2108522871);
		this.activeFeedsBox.ScrollBars = ScrollBars.Both;
		this.activeFeedsBox.Size = new Size(447, 95);
		this.activeFeedsBox.TabIndex = 2;
		// 
		// SettingsDialog
		// 
		this.AutoScaleDimensions = new SizeF(6F, 13F);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.CancelButton = this.cancelButton;
		this.ClientSize = new Size(488, 510);
		this.Controls.Add(this.errorLogLabel);
		this.Controls.Add(this.errorLogBox);
		this.Controls.Add(this.refreshUnitLabel);
		this.Controls.Add(this.refreshLabel);
		this.Controls.Add(this.refreshUpDown);
		this.Controls.Add(this.historyUnitLabel);
		this.Controls.Add(this.historyLabel);
		this.Controls.Add(this.historyUpDown);
		this.Controls.Add(this.inactiveFeedsLabel);
		this.Controls.Add(this.inactiveFeedsBox);
		this.Controls.Add(this.activeFeedsLabel);
		this.Controls.Add(this.activeFeedsBox);
		this.Controls.Add(this.cancelButton);
		this.Controls.Add(this.okButton);
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.Icon = (Icon)resources.GetObject(StringTable.Get(2108553700));
		this.MaximizeBox = false;
		this.Name = StringTable.Get(2108522855);
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = StringTable.Get(2108522769);
		this.Load += new EventHandler(this.SettingsDialog_Load);
		((System.ComponentModel.ISupportInitialize)(this.historyUpDown)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.refreshUpDown)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	#endregion
	/// <summary> Saves the settings, restarts the refresh timer and closes the dialog. </summary>
	/// <param name="sender"> The sender. </param>
	/// <param name="e"> The <see cref="System.EventArgs" /> instance containing the event data. </param>
	private void okButton_Click(object sender, EventArgs e)
	{
		M4.Properties.Settings.Default.ErrorLog = this.errorLogBox.Text;
		M4.Properties.Settings.Default.ActiveFeeds = this.activeFeedsBox.Text;
		M4.Properties.Settings.Default.InactiveFeeds = this.inactiveFeedsBox.Text;
		M4.Properties.Settings.Default.History = (int)this.historyUpDown.Value;
		M4.Properties.Settings.Default.Refresh = (int)this.refreshUpDown.Value;
		// Save persists the values assigned above; without it they would last only for the current
		// run.
		M4.Properties.Settings.Default.Save();
		// Instance is null when no journal view exists, and then only the saved setting changes.
		if (JournalView.Instance != null)
		{
			JournalView.Instance.RefreshTimer.Stop();
			// Stop and Start restart the countdown with the new interval. The up-down value is
			// multiplied by 60000 milliseconds, so a value of 5 gives 300000 ms, which is five
			// minutes.
			JournalView.Instance.RefreshTimer.Interval = (int)this.refreshUpDown.Value * 60000;
			JournalView.Instance.RefreshTimer.Start();
		}
		this.DialogResult = DialogResult.OK;
		this.Close();
	}
	/// <summary> Fills the controls from the settings. </summary>
	/// <param name="sender"> The sender. </param>
	/// <param name="e"> The <see cref="System.EventArgs" /> instance containing the event data. </param>
	private void SettingsDialog_Load(object sender, EventArgs e)
	{
		this.errorLogBox.Text = M4.Properties.Settings.Default.ErrorLog;
		this.activeFeedsBox.Text = M4.Properties.Settings.Default.ActiveFeeds;
		// Stored History and Refresh must lie within the up-down range of 1 to 5000 set in
		// InitializeComponent, or assigning Value throws.
		this.historyUpDown.Value = M4.Properties.Settings.Default.History;
		this.refreshUpDown.Value = M4.Properties.Settings.Default.Refresh;
		// An empty stored value leaves the default text, loaded from the form resources, in the
		// inactive feeds box.
		if (M4.Properties.Settings.Default.InactiveFeeds != string.Empty)
		{
			this.inactiveFeedsBox.Text = M4.Properties.Settings.Default.InactiveFeeds;
		}
		// Runs last so the resource captions replace the texts that the designer code assigned.
		this.LoadCaptions();
	}
	/// <summary> Loads the captions from the resources. </summary>
	private void LoadCaptions()
	{
		this.okButton.Text = StringTable.Get(2108522806) + this.captions.GetString(StringTable.Get(2108522798));
		this.cancelButton.Text = StringTable.Get(2108522806) + this.captions.GetString(StringTable.Get(2108522789));
		this.historyLabel.Text = this.captions.GetString(StringTable.Get(2108522968));
		this.refreshLabel.Text = this.captions.GetString(StringTable.Get(2108522946));
		this.refreshUnitLabel.Text = this.captions.GetString(StringTable.Get(2108522992));
		this.historyUnitLabel.Text = this.captions.GetString(StringTable.Get(2108522978));
		this.activeFeedsLabel.Text = this.captions.GetString(StringTable.Get(2108522903));
		this.inactiveFeedsLabel.Text = this.captions.GetString(StringTable.Get(2108522885));
		this.errorLogLabel.Text = this.captions.GetString(StringTable.Get(2108522929));
		this.Text = this.captions.GetString(StringTable.Get(2108522914));
	}
}
