/*
 * Edits one DataSource entry in a modal dialog. The constructor builds the controls and fills them
 * from a default entry through LoadEntry. The OK handler checks the required text boxes, copies
 * every control into a new DataSource and passes it to SaveEntry. Combo values travel as their
 * displayed text in both directions. The details panel's size decides where the buttons sit and
 * how tall the form is.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

public sealed class EntryEditorForm : SourceEditorDialog
{
    internal Nevron.UI.WinForm.Controls.NComboBox CategoryCombo;

    private Nevron.UI.WinForm.Controls.NTextBox NameBox;

    internal System.Windows.Forms.Label CategoryLabel;

    internal Nevron.UI.WinForm.Controls.NTextBox TitleBox;

    internal System.Windows.Forms.Label NameLabel;

    internal System.Windows.Forms.Label TitleLabel;

    internal Nevron.UI.WinForm.Controls.NComboBox SourceCombo;

    internal System.Windows.Forms.Label SourceLabel;

    internal System.Windows.Forms.Label ParameterLabel;

    internal Nevron.UI.WinForm.Controls.NTextBox ParameterBox;

    internal Nevron.UI.WinForm.Controls.NNumericUpDown ProfitLossUpDown;

    internal System.Windows.Forms.Label ProfitLossLabel;

    internal Nevron.UI.WinForm.Controls.NTextBox TradeBlockBox;

    internal Nevron.UI.WinForm.Controls.NTextBox SmsBox;

    internal Nevron.UI.WinForm.Controls.NTextBox ProductBox;

    internal System.Windows.Forms.Label ProductLabel;

    internal System.Windows.Forms.Label SmsLabel;

    internal System.Windows.Forms.Label TradeBlockLabel;

    private Nevron.UI.WinForm.Controls.NCheckBox VisibleCheckBox;

    internal Nevron.UI.WinForm.Controls.NTextBox CommentBox;

    internal System.Windows.Forms.Label CommentLabel;

    internal Nevron.UI.WinForm.Controls.NButton OkButton;

    internal Nevron.UI.WinForm.Controls.NButton CancelButton;

    private Nevron.UI.WinForm.Controls.NExpander DetailsExpander;

    private System.ComponentModel.IContainer components = null;

    public EntryEditorForm()
    {
        // The controls must exist before the expander state is set or an entry is loaded into
        // them.
        this.InitializeComponent();
        DetailsExpander.State = Nevron.UI.WinForm.Controls.ExpanderState.Collapsed;
        DataSource dataSource = new DataSource();
        // The form opens showing the values of a new DataSource with only its symbol set.
        dataSource.Symbol = "（預設）";
        this.LoadEntry(dataSource);
        // Without an active palette, the form keeps the Office2013 palette set in
        // InitializeComponent.
        if (MainForm.ActivePalette != null)
            this.Palette = MainForm.ActivePalette;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
            this.components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EntryEditorForm));
        this.CategoryCombo = new Nevron.UI.WinForm.Controls.NComboBox();
        this.NameBox = new Nevron.UI.WinForm.Controls.NTextBox();
        this.CategoryLabel = new System.Windows.Forms.Label();
        this.TitleBox = new Nevron.UI.WinForm.Controls.NTextBox();
        this.NameLabel = new System.Windows.Forms.Label();
        this.TitleLabel = new System.Windows.Forms.Label();
        this.SourceCombo = new Nevron.UI.WinForm.Controls.NComboBox();
        this.SourceLabel = new System.Windows.Forms.Label();
        this.ParameterLabel = new System.Windows.Forms.Label();
        this.ParameterBox = new Nevron.UI.WinForm.Controls.NTextBox();
        this.ProfitLossUpDown = new Nevron.UI.WinForm.Controls.NNumericUpDown();
        this.ProfitLossLabel = new System.Windows.Forms.Label();
        this.TradeBlockBox = new Nevron.UI.WinForm.Controls.NTextBox();
        this.SmsBox = new Nevron.UI.WinForm.Controls.NTextBox();
        this.ProductBox = new Nevron.UI.WinForm.Controls.NTextBox();
        this.ProductLabel = new System.Windows.Forms.Label();
        this.SmsLabel = new System.Windows.Forms.Label();
        this.TradeBlockLabel = new System.Windows.Forms.Label();
        this.VisibleCheckBox = new Nevron.UI.WinForm.Controls.NCheckBox();
        this.CommentBox = new Nevron.UI.WinForm.Controls.NTextBox();
        this.CommentLabel = new System.Windows.Forms.Label();
        this.OkButton = new Nevron.UI.WinForm.Controls.NButton();
        this.CancelButton = new Nevron.UI.WinForm.Controls.NButton();
        this.DetailsExpander = new Nevron.UI.WinForm.Controls.NExpander();
        ((System.ComponentModel.ISupportInitialize)this.ProfitLossUpDown).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.DetailsExpander).BeginInit();
        this.DetailsExpander.SuspendLayout();
        this.SuspendLayout();

        // 
        // cboChartSampleOrder
        // 
        Nevron.UI.WinForm.Controls.NListBoxItemCollection nListBoxItemCollection1 = this.CategoryCombo.Items;
        object[] objArray1 = new object[9];
        objArray1[0] = (object)new Nevron.UI.WinForm.Controls.NListBoxItem("順向日K線", -1, false, 0, new System.Drawing.Size(0, 0));
        objArray1[1] = (object)new Nevron.UI.WinForm.Controls.NListBoxItem("逆向日K線", -1, false, 0, new System.Drawing.Size(0, 0));
        objArray1[2] = (object)new Nevron.UI.WinForm.Controls.NListBoxItem("順向週K線", -1, false, 0, new System.Drawing.Size(0, 0));
        objArray1[3] = (object)new Nevron.UI.WinForm.Controls.NListBoxItem("順向月K線", -1, false, 0, new System.Drawing.Size(0, 0));
        objArray1[4] = (object)new Nevron.UI.WinForm.Controls.NListBoxItem("順向週K線", -1, false, 0, new System.Drawing.Size(0, 0));
        objArray1[5] = (object)new Nevron.UI.WinForm.Controls.NListBoxItem("30分鐘線", -1, false, 0, new System.Drawing.Size(0, 0));
        objArray1[6] = (object)new Nevron.UI.WinForm.Controls.NListBoxItem("60分鐘線", -1, false, 0, new System.Drawing.Size(0, 0));
        objArray1[7] = (object)new Nevron.UI.WinForm.Controls.NListBoxItem("90分鐘線", -1, false, 0, new System.Drawing.Size(0, 0));
        objArray1[8] = (object)new Nevron.UI.WinForm.Controls.NListBoxItem("120分鐘線", -1, false, 0, new System.Drawing.Size(0, 0));
        nListBoxItemCollection1.AddRange(objArray1);
        resources.ApplyResources((object)this.CategoryCombo, "cboChartSampleOrder");
        this.CategoryCombo.Name = "cboChartSampleOrder";
        this.CategoryCombo.Palette.BaseScheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2013;
        this.CategoryCombo.Palette.BlendStyle = Nevron.UI.BlendStyle.OfficeFlat;
        this.CategoryCombo.Palette.Window = Color.FromArgb(245, 245, 245);

        // 
        // txtName
        // 
        resources.ApplyResources((object)this.NameBox, "txtName");
        this.NameBox.Name = "txtName";
        this.NameBox.Palette.BaseScheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2013;
        this.NameBox.Palette.BlendStyle = Nevron.UI.BlendStyle.OfficeFlat;
        this.NameBox.Palette.Window = Color.FromArgb(245, 245, 245);

        // 
        // Label1
        // 
        resources.ApplyResources((object)this.CategoryLabel, "Label1");
        this.CategoryLabel.BackColor = Color.Transparent;
        this.CategoryLabel.Name = "Label1";

        // 
        // txtCommand
        // 
        resources.ApplyResources((object)this.TitleBox, "txtCommand");
        this.TitleBox.Name = "txtCommand";
        this.TitleBox.Palette.BaseScheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2013;
        this.TitleBox.Palette.BlendStyle = Nevron.UI.BlendStyle.OfficeFlat;
        this.TitleBox.Palette.Window = Color.FromArgb(245, 245, 245);

        // 
        // Label2
        // 
        resources.ApplyResources((object)this.NameLabel, "Label2");
        this.NameLabel.BackColor = Color.Transparent;
        this.NameLabel.Name = "Label2";

        // 
        // Label3
        // 
        resources.ApplyResources((object)this.TitleLabel, "Label3");
        this.TitleLabel.BackColor = Color.Transparent;
        this.TitleLabel.Name = "Label3";

        // 
        // cboDataSource
        // 
        Nevron.UI.WinForm.Controls.NListBoxItemCollection nListBoxItemCollection2 = this.SourceCombo.Items;
        object[] objArray2 = new object[3];
        objArray2[0] = (object)new Nevron.UI.WinForm.Controls.NListBoxItem("", -1, false, 0, new System.Drawing.Size(0, 0));
        objArray2[1] = (object)new Nevron.UI.WinForm.Controls.NListBoxItem("期貨", -1, false, 0, new System.Drawing.Size(0, 0));
        objArray2[2] = (object)new Nevron.UI.WinForm.Controls.NListBoxItem("大盤", -1, false, 0, new System.Drawing.Size(0, 0));
        nListBoxItemCollection2.AddRange(objArray2);
        resources.ApplyResources((object)this.SourceCombo, "cboDataSource");
        this.SourceCombo.Name = "cboDataSource";
        this.SourceCombo.Palette.BaseScheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2013;
        this.SourceCombo.Palette.BlendStyle = Nevron.UI.BlendStyle.OfficeFlat;
        this.SourceCombo.Palette.Window = Color.FromArgb(245, 245, 245);

        // 
        // Label4
        // 
        resources.ApplyResources((object)this.SourceLabel, "Label4");
        this.SourceLabel.Name = "Label4";

        // 
        // Label5
        // 
        resources.ApplyResources((object)this.ParameterLabel, "Label5");
        this.ParameterLabel.BackColor = Color.Transparent;
        this.ParameterLabel.Name = "Label5";

        // 
        // txtCommandParameter
        // 
        resources.ApplyResources((object)this.ParameterBox, "txtCommandParameter");
        this.ParameterBox.Name = "txtCommandParameter";
        this.ParameterBox.Palette.BaseScheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2013;
        this.ParameterBox.Palette.BlendStyle = Nevron.UI.BlendStyle.OfficeFlat;
        this.ParameterBox.Palette.Window = Color.FromArgb(245, 245, 245);

        // 
        // numProfitLoss
        // 
        this.ProfitLossUpDown.DecimalPlaces = 5;
        Nevron.UI.WinForm.Controls.NNumericUpDown nNumericUpDown1 = this.ProfitLossUpDown;
        int[] numbers1 = new int[4];
        numbers1[0] = 1;
        numbers1[3] = 327680;
        ((NumericUpDown)nNumericUpDown1).Increment = new decimal(numbers1);
        resources.ApplyResources((object)this.ProfitLossUpDown, "numProfitLoss");
        Nevron.UI.WinForm.Controls.NNumericUpDown nNumericUpDown2 = this.ProfitLossUpDown;
        int[] numbers2 = new int[4];
        numbers2[0] = -727379968;
        numbers2[1] = 232;
        ((NumericUpDown)nNumericUpDown2).Maximum = new decimal(numbers2);
        this.ProfitLossUpDown.Name = "numProfitLoss";
        this.ProfitLossUpDown.Palette.BaseScheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2013;
        this.ProfitLossUpDown.Palette.BlendStyle = Nevron.UI.BlendStyle.OfficeFlat;
        this.ProfitLossUpDown.Palette.Window = Color.FromArgb(245, 245, 245);

        // 
        // Label7
        // 
        resources.ApplyResources((object)this.ProfitLossLabel, "Label7");
        this.ProfitLossLabel.BackColor = Color.Transparent;
        this.ProfitLossLabel.Name = "Label7";

        // 
        // txtTradeblock
        // 
        resources.ApplyResources((object)this.TradeBlockBox, "txtTradeblock");
        this.TradeBlockBox.Name = "txtTradeblock";
        this.TradeBlockBox.Palette.BaseScheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2013;
        this.TradeBlockBox.Palette.BlendStyle = Nevron.UI.BlendStyle.OfficeFlat;
        this.TradeBlockBox.Palette.Window = Color.FromArgb(245, 245, 245);

        // 
        // txtSMS
        // 
        resources.ApplyResources((object)this.SmsBox, "txtSMS");
        this.SmsBox.Name = "txtSMS";
        this.SmsBox.Palette.BaseScheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2013;
        this.SmsBox.Palette.BlendStyle = Nevron.UI.BlendStyle.OfficeFlat;
        this.SmsBox.Palette.Window = Color.FromArgb(245, 245, 245);

        // 
        // txtDefaultProduct
        // 
        resources.ApplyResources((object)this.ProductBox, "txtDefaultProduct");
        this.ProductBox.Name = "txtDefaultProduct";
        this.ProductBox.Palette.BaseScheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2013;
        this.ProductBox.Palette.BlendStyle = Nevron.UI.BlendStyle.OfficeFlat;
        this.ProductBox.Palette.Window = Color.FromArgb(245, 245, 245);

        // 
        // Label8
        // 
        resources.ApplyResources((object)this.ProductLabel, "Label8");
        this.ProductLabel.BackColor = Color.Transparent;
        this.ProductLabel.Name = "Label8";

        // 
        // Label9
        // 
        resources.ApplyResources((object)this.SmsLabel, "Label9");
        this.SmsLabel.BackColor = Color.Transparent;
        this.SmsLabel.Name = "Label9";

        // 
        // Label10
        // 
        resources.ApplyResources((object)this.TradeBlockLabel, "Label10");
        this.TradeBlockLabel.BackColor = Color.Transparent;
        this.TradeBlockLabel.Name = "Label10";

        // 
        // chkVisible
        // 
        resources.ApplyResources((object)this.VisibleCheckBox, "chkVisible");
        this.VisibleCheckBox.ButtonProperties.BorderOffset = 2;
        this.VisibleCheckBox.Name = "chkVisible";
        this.VisibleCheckBox.Palette.BaseScheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2013;
        this.VisibleCheckBox.Palette.BlendStyle = Nevron.UI.BlendStyle.OfficeFlat;
        this.VisibleCheckBox.Palette.Window = Color.FromArgb(245, 245, 245);

        // 
        // txtDescription
        // 
        resources.ApplyResources((object)this.CommentBox, "txtDescription");
        this.CommentBox.Name = "txtDescription";
        this.CommentBox.Palette.BaseScheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2013;
        this.CommentBox.Palette.BlendStyle = Nevron.UI.BlendStyle.OfficeFlat;
        this.CommentBox.Palette.Window = Color.FromArgb(245, 245, 245);

        // 
        // Label11
        // 
        resources.ApplyResources((object)this.CommentLabel, "Label11");
        this.CommentLabel.BackColor = Color.Transparent;
        this.CommentLabel.Name = "Label11";

        // 
        // UiBtnOK
        // 
        resources.ApplyResources((object)this.OkButton, "UiBtnOK");
        this.OkButton.Name = "UiBtnOK";
        this.OkButton.Palette.BaseScheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2013;
        this.OkButton.Palette.BlendStyle = Nevron.UI.BlendStyle.OfficeFlat;
        this.OkButton.Palette.Window = Color.FromArgb(245, 245, 245);
        this.OkButton.UseVisualStyleBackColor = false;
        this.OkButton.Click += new EventHandler(this.UiBtnOK_Click);

        // 
        // btnCancel
        // 
        this.CancelButton.DialogResult = DialogResult.Cancel;
        resources.ApplyResources((object)this.CancelButton, "btnCancel");
        this.CancelButton.Name = "btnCancel";
        this.CancelButton.Palette.BaseScheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2013;
        this.CancelButton.Palette.BlendStyle = Nevron.UI.BlendStyle.OfficeFlat;
        this.CancelButton.Palette.Window = Color.FromArgb(245, 245, 245);
        this.CancelButton.UseVisualStyleBackColor = false;

        // 
        // NExpander1
        // 
        this.DetailsExpander.BackColor = Color.FromArgb(byte.MaxValue, byte.MaxValue, byte.MaxValue);
        this.DetailsExpander.Controls.Add((Control)this.NameLabel);
        this.DetailsExpander.Controls.Add((Control)this.CategoryLabel);
        this.DetailsExpander.Controls.Add((Control)this.NameBox);
        this.DetailsExpander.Controls.Add((Control)this.VisibleCheckBox);
        this.DetailsExpander.Controls.Add((Control)this.CategoryCombo);
        this.DetailsExpander.Controls.Add((Control)this.CommentBox);
        this.DetailsExpander.Controls.Add((Control)this.ProfitLossLabel);
        this.DetailsExpander.Controls.Add((Control)this.CommentLabel);
        this.DetailsExpander.Controls.Add((Control)this.ProfitLossUpDown);
        this.DetailsExpander.Controls.Add((Control)this.TradeBlockBox);
        this.DetailsExpander.Controls.Add((Control)this.ParameterBox);
        this.DetailsExpander.Controls.Add((Control)this.SmsBox);
        this.DetailsExpander.Controls.Add((Control)this.ParameterLabel);
        this.DetailsExpander.Controls.Add((Control)this.ProductBox);
        this.DetailsExpander.Controls.Add((Control)this.SourceLabel);
        this.DetailsExpander.Controls.Add((Control)this.ProductLabel);
        this.DetailsExpander.Controls.Add((Control)this.SourceCombo);
        this.DetailsExpander.Controls.Add((Control)this.SmsLabel);
        this.DetailsExpander.Controls.Add((Control)this.TradeBlockLabel);
        resources.ApplyResources((object)this.DetailsExpander, "nExpander1");
        this.DetailsExpander.Name = "nExpander1";
        this.DetailsExpander.Palette.BaseScheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2013;
        this.DetailsExpander.Palette.BlendStyle = Nevron.UI.BlendStyle.OfficeFlat;
        this.DetailsExpander.Palette.Window = Color.FromArgb(245, 245, 245);
        this.DetailsExpander.SizeChanged += new EventHandler(this.DetailsExpander_SizeChanged);

        // 
        // MessageBoxLocalized
        // 
        resources.ApplyResources((object)this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add((Control)this.DetailsExpander);
        this.Controls.Add((Control)this.CancelButton);
        this.Controls.Add((Control)this.OkButton);
        this.Controls.Add((Control)this.TitleBox);
        this.Controls.Add((Control)this.TitleLabel);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "MessageBoxLocalized";
        this.Palette.BaseScheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2013;
        this.Palette.BlendStyle = Nevron.UI.BlendStyle.OfficeFlat;
        this.Palette.Window = Color.FromArgb(245, 245, 245);
        this.Sizable = false;
        ((System.ComponentModel.ISupportInitialize)this.ProfitLossUpDown).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.DetailsExpander).EndInit();
        this.DetailsExpander.ResumeLayout(false);
        this.DetailsExpander.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    public override void LoadEntry(DataSource chartSampleOrder)
    {
        this.TitleBox.Text = chartSampleOrder.Symbol;
        // Category and Source are matched by exact item text, the same text UiBtnOK_Click stores.
        // A value written elsewhere must match an item exactly to be selected again.
        this.CategoryCombo.SelectedIndex = this.CategoryCombo.FindStringExact(chartSampleOrder.Category);
        this.NameBox.Text = chartSampleOrder.Name;
        // NumericUpDown throws if Value is set outside its Minimum and Maximum, so ProfitLoss must
        // already lie in that range.
        this.ProfitLossUpDown.Value = (Decimal)chartSampleOrder.ProfitLoss;
        this.SourceCombo.SelectedIndex = this.SourceCombo.FindStringExact(chartSampleOrder.Source);
        this.ParameterBox.Text = chartSampleOrder.Parameter;
        this.ProductBox.Text = chartSampleOrder.Product;
        this.SmsBox.Text = chartSampleOrder.Sms;
        this.TradeBlockBox.Text = chartSampleOrder.TradeBlock;
        this.CommentBox.Text = chartSampleOrder.Comment;
        this.VisibleCheckBox.Checked = chartSampleOrder.Visible;
    }

    private void DetailsExpander_SizeChanged(object sender, EventArgs e)
    {
        // The buttons sit 10 pixels below the expander, and the client area ends 10 pixels below
        // the OK button. For example, an expander at Top 40 with height 200 puts both buttons at
        // 250, and a 30-pixel OK button gives a client height of 290.
        this.OkButton.Top = this.DetailsExpander.Top + 10 + this.DetailsExpander.Size.Height;
        this.CancelButton.Top = this.DetailsExpander.Top + 10 + this.DetailsExpander.Size.Height;
        this.ClientSize = new Size(this.ClientSize.Width, this.OkButton.Top + this.OkButton.Height + 10);
    }

    private void UiBtnOK_Click(object sender, EventArgs e)
    {
        // Required fields are checked in the order Title, Parameter, Product, TradeBlock, and only
        // the first empty one is reported. The dialog then stays open because DialogResult is not
        // set. Text made only of spaces passes, because the test is exact equality with
        // string.Empty.
        if (this.TitleBox.Text == string.Empty)
        {
            MessageBox.Show("請輸入訂單名稱！", "Futures Assistant", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        else if (this.ParameterBox.Text == string.Empty)
        {
            MessageBox.Show("請輸入操作選項", "Futures Assistant", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        else if (this.ProductBox.Text == string.Empty)
        {
            MessageBox.Show("請輸入預設商品代號", "Futures Assistant", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        else if (this.TradeBlockBox.Text == string.Empty)
        {
            MessageBox.Show("請輸入沒收市條件判斷", "Futures Assistant", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        else
        {
            // A new object is built rather than editing the loaded one. SaveEntry runs before
            // DialogResult is set, so the entry is saved before the dialog closes.
            DataSource settings = new DataSource();
            settings.Symbol = this.TitleBox.Text;
            settings.Category = this.CategoryCombo.Text;
            settings.Name = this.NameBox.Text;
            settings.ProfitLoss = (double)this.ProfitLossUpDown.Value;
            settings.Source = this.SourceCombo.Text;
            settings.Parameter = this.ParameterBox.Text;
            settings.Product = this.ProductBox.Text;
            settings.Sms = this.SmsBox.Text;
            settings.TradeBlock = this.TradeBlockBox.Text;
            settings.Comment = this.CommentBox.Text;
            settings.Visible = this.VisibleCheckBox.Checked;
            this.SaveEntry(settings);
            this.DialogResult = DialogResult.OK;
        }
    }
}
