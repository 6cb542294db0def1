/*
 * A query window where the user picks single-day or range mode, an account and optional date
 * limits, and Search checks the dates and fetches rows over HTTP. Each fetched line is split on
 * '|' into the shared gridTemplate table, which InitializeGridColumns binds to resultGrid on Load,
 * so every search refills that same bound table. Double-clicking a row opens DetailForm for that
 * row's id. The paging toolbar handlers turn the page labels and the page-size combo into a
 * 1-based starting record index and a page size stored in pageQuery. UpdatePageCount derives the
 * page total from totalCount and the combo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;


//歷史資料查詢
public sealed class PagedQueryForm : Form
{
    private System.Windows.Forms.Panel topPanel;
    private System.Windows.Forms.GroupBox criteriaGroup;
    private System.Windows.Forms.TextBox accountTextBox;
    private System.Windows.Forms.RadioButton rangeRadio;
    private System.Windows.Forms.RadioButton singleDayRadio;
    private System.Windows.Forms.Label accountLabel;
    private System.Windows.Forms.Label dateLabel;
    private System.Windows.Forms.DateTimePicker exitEndPicker;
    private System.Windows.Forms.DateTimePicker dateStartPicker;
    private System.Windows.Forms.Label dateTildeLabel;
    private System.Windows.Forms.Label exitTildeLabel;
    private System.Windows.Forms.DateTimePicker dateEndPicker;
    private System.Windows.Forms.Label exitDateLabel;
    private System.Windows.Forms.DateTimePicker exitStartPicker;
    private System.Windows.Forms.Button searchButton;
    private System.Windows.Forms.Button resetButton;
    private System.Windows.Forms.DataGridView resultGrid;
    private System.Windows.Forms.ToolStripButton firstButton;
    private System.Windows.Forms.ToolStripButton lastButton;
    private System.Windows.Forms.ToolStripButton nextButton;
    private System.Windows.Forms.ToolStripComboBox pageSizeCombo;
    private System.Windows.Forms.ToolStripButton previousButton;
    private System.Windows.Forms.ToolStripLabel totalPagesLabel;
    private System.Windows.Forms.ToolStripSeparator separator1;
    private System.Windows.Forms.ToolStripSeparator separator2;
    private System.Windows.Forms.ToolStripSeparator separator3;
    private System.Windows.Forms.ToolStripLabel currentPageLabel;
    private System.Windows.Forms.ToolStripLabel recordCountLabel;
    private System.Windows.Forms.ToolStripLabel pageSizeLabel;
    private System.Windows.Forms.ToolStripLabel pageSizeUnitLabel;
    private System.Windows.Forms.ToolStripLabel slashLabel;
    private System.Windows.Forms.ToolStripLabel pageLabel;
    private System.Windows.Forms.ToolStripSeparator separator4;
    private System.Windows.Forms.ToolStrip pagingToolStrip;
    private IContainer components = null;
    /// <summary>
    /// Number of records behind the current result; UpdatePageCount divides it by the page size to
    /// get the page total.
    /// </summary>
    private long totalCount = 0;
    /// <summary>
    /// Paging request values keyed by ColumnNames.CurrentPageKey and PageSizeKey; each toolbar
    /// handler writes here only when both keys are already present.
    /// </summary>
    private Dictionary<string, object> pageQuery =new Dictionary<string, object>();
    /// <summary>
    /// Built lazily by GetResultTable with the same six columns as gridTemplate.
    /// </summary>
    private DataTable resultTable = new DataTable();
    /// <summary>
    /// Replaced in InitializeGridColumns and then bound as the grid's DataSource; the load methods
    /// clear and refill this same instance, so the grid and this field share one table.
    /// </summary>
    private DataTable gridTemplate = new DataTable();


    /// <summary>
    /// 歷史資料查詢
    /// </summary>
    public PagedQueryForm()
    {
        InitializeComponent();
        this.Font = new Font(this.Font.Name, 10);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region frmSQLQuery (歷史資料查詢)
    /// <summary>
    /// 歷史資料查詢 (透過工具列功能:歷史資料查詢)
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PagedQueryForm));
        this.topPanel = new System.Windows.Forms.Panel();
        this.criteriaGroup = new System.Windows.Forms.GroupBox();
        this.accountTextBox = new System.Windows.Forms.TextBox();
        this.rangeRadio = new System.Windows.Forms.RadioButton();
        this.singleDayRadio = new System.Windows.Forms.RadioButton();
        this.accountLabel = new System.Windows.Forms.Label();
        this.dateLabel = new System.Windows.Forms.Label();
        this.exitEndPicker = new System.Windows.Forms.DateTimePicker();
        this.dateStartPicker = new System.Windows.Forms.DateTimePicker();
        this.dateTildeLabel = new System.Windows.Forms.Label();
        this.exitTildeLabel = new System.Windows.Forms.Label();
        this.dateEndPicker = new System.Windows.Forms.DateTimePicker();
        this.exitDateLabel = new System.Windows.Forms.Label();
        this.exitStartPicker = new System.Windows.Forms.DateTimePicker();
        this.searchButton = new System.Windows.Forms.Button();
        this.resetButton = new System.Windows.Forms.Button();
        this.resultGrid = new System.Windows.Forms.DataGridView();
        this.firstButton = new System.Windows.Forms.ToolStripButton();
        this.previousButton = new System.Windows.Forms.ToolStripButton();
        this.nextButton = new System.Windows.Forms.ToolStripButton();
        this.lastButton = new System.Windows.Forms.ToolStripButton();
        this.separator1 = new System.Windows.Forms.ToolStripSeparator();
        this.currentPageLabel = new System.Windows.Forms.ToolStripLabel();
        this.slashLabel = new System.Windows.Forms.ToolStripLabel();
        this.totalPagesLabel = new System.Windows.Forms.ToolStripLabel();
        this.pageLabel = new System.Windows.Forms.ToolStripLabel();
        this.separator2 = new System.Windows.Forms.ToolStripSeparator();
        this.recordCountLabel = new System.Windows.Forms.ToolStripLabel();
        this.separator3 = new System.Windows.Forms.ToolStripSeparator();
        this.pageSizeLabel = new System.Windows.Forms.ToolStripLabel();
        this.pageSizeCombo = new System.Windows.Forms.ToolStripComboBox();
        this.pageSizeUnitLabel = new System.Windows.Forms.ToolStripLabel();
        this.separator4 = new System.Windows.Forms.ToolStripSeparator();
        this.pagingToolStrip = new System.Windows.Forms.ToolStrip();
        //
        // dataGridView
        //
        DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
        DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
        this.topPanel.SuspendLayout();
        this.criteriaGroup.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.resultGrid)).BeginInit();
        this.pagingToolStrip.SuspendLayout();
        this.SuspendLayout();
        //
        // topPanel
        //
        this.topPanel.BackColor = System.Drawing.SystemColors.Control;
        this.topPanel.Controls.Add(this.criteriaGroup);
        this.topPanel.Controls.Add(this.searchButton);
        this.topPanel.Controls.Add(this.resetButton);
        this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
        this.topPanel.Location = new System.Drawing.Point(0, 0);
        this.topPanel.Name = "topPanel";
        this.topPanel.Size = new System.Drawing.Size(1008, 137);
        this.topPanel.TabIndex = 3;
        //
        // criteriaGroup
        //
        this.criteriaGroup.Anchor = ((AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right));
        this.criteriaGroup.Controls.Add(this.accountTextBox);
        this.criteriaGroup.Controls.Add(this.rangeRadio);
        this.criteriaGroup.Controls.Add(this.singleDayRadio);
        this.criteriaGroup.Controls.Add(this.accountLabel);
        this.criteriaGroup.Controls.Add(this.dateLabel);
        this.criteriaGroup.Controls.Add(this.exitEndPicker);
        this.criteriaGroup.Controls.Add(this.dateStartPicker);
        this.criteriaGroup.Controls.Add(this.dateTildeLabel);
        this.criteriaGroup.Controls.Add(this.exitTildeLabel);
        this.criteriaGroup.Controls.Add(this.dateEndPicker);
        this.criteriaGroup.Controls.Add(this.exitDateLabel);
        this.criteriaGroup.Controls.Add(this.exitStartPicker);
        this.criteriaGroup.Location = new System.Drawing.Point(12, 0);
        this.criteriaGroup.Name = "criteriaGroup";
        this.criteriaGroup.Size = new System.Drawing.Size(984, 97);
        this.criteriaGroup.TabIndex = 11;
        this.criteriaGroup.TabStop = false;
        //
        // accountTextBox
        //
        this.accountTextBox.Location = new System.Drawing.Point(95, 37);
        this.accountTextBox.Name = "accountTextBox";
        this.accountTextBox.Size = new System.Drawing.Size(226, 21);
        this.accountTextBox.TabIndex = 1;
        //
        // rangeRadio
        //
        this.rangeRadio.AutoSize = true;
        this.rangeRadio.Location = new System.Drawing.Point(210, 9);
        this.rangeRadio.Name = "rangeRadio";
        this.rangeRadio.Size = new System.Drawing.Size(71, 16);
        this.rangeRadio.TabIndex = 1;
        this.rangeRadio.TabStop = true;
        this.rangeRadio.Text = "區間查詢";
        this.rangeRadio.UseVisualStyleBackColor = true;
        this.rangeRadio.CheckedChanged += new System.EventHandler(this.RangeRadio_CheckedChanged);
        //
        // singleDayRadio
        //
        this.singleDayRadio.AutoSize = true;
        this.singleDayRadio.Location = new System.Drawing.Point(95, 9);
        this.singleDayRadio.Name = "singleDayRadio";
        this.singleDayRadio.Size = new System.Drawing.Size(71, 16);
        this.singleDayRadio.TabIndex = 0;
        this.singleDayRadio.Text = "單日查詢";
        this.singleDayRadio.UseVisualStyleBackColor = true;
        this.singleDayRadio.CheckedChanged += new System.EventHandler(this.SingleDayRadio_CheckedChanged);
        //
        // accountLabel
        //
        this.accountLabel.AutoSize = true;
        this.accountLabel.Location = new System.Drawing.Point(39, 40);
        this.accountLabel.Name = "accountLabel";
        this.accountLabel.Size = new System.Drawing.Size(41, 12);
        this.accountLabel.TabIndex = 0;
        this.accountLabel.Text = "帳號:";
        //
        // dateLabel
        //
        this.dateLabel.AutoSize = true;
        this.dateLabel.Location = new System.Drawing.Point(15, 71);
        this.dateLabel.Name = "dateLabel";
        this.dateLabel.Size = new System.Drawing.Size(77, 12);
        this.dateLabel.TabIndex = 2;
        this.dateLabel.Text = "查詢日期:";
        //
        // exitEndPicker
        //
        this.exitEndPicker.Checked = false;
        this.exitEndPicker.CustomFormat = "yyyy-MM-dd";
        this.exitEndPicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
        this.exitEndPicker.Location = new System.Drawing.Point(547, 67);
        this.exitEndPicker.Name = "exitEndPicker";
        this.exitEndPicker.ShowCheckBox = true;
        this.exitEndPicker.Size = new System.Drawing.Size(102, 21);
        this.exitEndPicker.TabIndex = 8;
        //
        // dateStartPicker
        //
        this.dateStartPicker.Checked = false;
        this.dateStartPicker.CustomFormat = "yyyy-MM-dd";
        this.dateStartPicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
        this.dateStartPicker.Location = new System.Drawing.Point(95, 67);
        this.dateStartPicker.Name = "dateStartPicker";
        this.dateStartPicker.ShowCheckBox = true;
        this.dateStartPicker.Size = new System.Drawing.Size(97, 21);
        this.dateStartPicker.TabIndex = 0;
        //
        // dateTildeLabel
        //
        this.dateTildeLabel.AutoSize = true;
        this.dateTildeLabel.Location = new System.Drawing.Point(198, 71);
        this.dateTildeLabel.Name = "dateTildeLabel";
        this.dateTildeLabel.Size = new System.Drawing.Size(17, 12);
        this.dateTildeLabel.TabIndex = 3;
        this.dateTildeLabel.Text = "~";
        //
        // exitTildeLabel
        //
        this.exitTildeLabel.AutoSize = true;
        this.exitTildeLabel.Location = new System.Drawing.Point(522, 71);
        this.exitTildeLabel.Name = "exitTildeLabel";
        this.exitTildeLabel.Size = new System.Drawing.Size(17, 12);
        this.exitTildeLabel.TabIndex = 7;
        this.exitTildeLabel.Text = "~";
        //
        // dateEndPicker
        //
        this.dateEndPicker.Checked = false;
        this.dateEndPicker.CustomFormat = "yyyy-MM-dd";
        this.dateEndPicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
        this.dateEndPicker.Location = new System.Drawing.Point(223, 67);
        this.dateEndPicker.Name = "dateEndPicker";
        this.dateEndPicker.ShowCheckBox = true;
        this.dateEndPicker.Size = new System.Drawing.Size(98, 21);
        this.dateEndPicker.TabIndex = 4;
        //
        // exitDateLabel
        //
        this.exitDateLabel.AutoSize = true;
        this.exitDateLabel.Location = new System.Drawing.Point(342, 71);
        this.exitDateLabel.Name = "exitDateLabel";
        this.exitDateLabel.Size = new System.Drawing.Size(77, 12);
        this.exitDateLabel.TabIndex = 5;
        this.exitDateLabel.Text = "出場日期:";
        //
        // exitStartPicker
        //
        this.exitStartPicker.Checked = false;
        this.exitStartPicker.CustomFormat = "yyyy-MM-dd";
        this.exitStartPicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
        this.exitStartPicker.Location = new System.Drawing.Point(422, 67);
        this.exitStartPicker.Name = "exitStartPicker";
        this.exitStartPicker.ShowCheckBox = true;
        this.exitStartPicker.Size = new System.Drawing.Size(98, 21);
        this.exitStartPicker.TabIndex = 6;
        //
        // searchButton
        //
        this.searchButton.Location = new System.Drawing.Point(107, 103);
        this.searchButton.Name = "searchButton";
        this.searchButton.Size = new System.Drawing.Size(41, 23);
        this.searchButton.TabIndex = 9;
        this.searchButton.Text = "搜尋";
        this.searchButton.UseVisualStyleBackColor = true;
        this.searchButton.Click += new System.EventHandler(this.SearchButton_Click);
        //
        // resetButton
        //
        this.resetButton.Location = new System.Drawing.Point(197, 102);
        this.resetButton.Name = "resetButton";
        this.resetButton.Size = new System.Drawing.Size(41, 23);
        this.resetButton.TabIndex = 10;
        this.resetButton.Text = "重置";
        this.resetButton.UseVisualStyleBackColor = true;
        this.resetButton.Click += new System.EventHandler(this.ResetButton_Click);
        //
        // resultGrid
        //
        this.resultGrid.AllowUserToAddRows = false;
        this.resultGrid.AllowUserToDeleteRows = false;
        this.resultGrid.AllowUserToResizeRows = false;
        this.resultGrid.BackgroundColor = System.Drawing.Color.White;
        this.resultGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
        dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.ControlDark;
        dataGridViewCellStyle1.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        resultGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        resultGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        resultGrid.Dock = System.Windows.Forms.DockStyle.Fill;
        resultGrid.Location = new System.Drawing.Point(0, 137);
        resultGrid.Name = "resultGrid";
        resultGrid.ReadOnly = true;
        dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.ButtonShadow;
        dataGridViewCellStyle2.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        resultGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
        resultGrid.RowTemplate.Height = 23;
        resultGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        resultGrid.Size = new System.Drawing.Size(1008, 424);
        resultGrid.TabIndex = 4;
        resultGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.ResultGrid_CellDoubleClick);
        //
        // firstButton
        //
        this.firstButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.firstButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.firstButton.Name = "firstButton";
        this.firstButton.Size = new System.Drawing.Size(36, 22);
        this.firstButton.Text = "最前";
        this.firstButton.ToolTipText = "最前";
        this.firstButton.Click += new System.EventHandler(this.FirstButton_Click);
        //
        // previousButton
        //
        this.previousButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.previousButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.previousButton.Name = "previousButton";
        this.previousButton.Size = new System.Drawing.Size(48, 22);
        this.previousButton.Text = "上一頁";
        this.previousButton.ToolTipText = "上一頁";
        this.previousButton.Click += new System.EventHandler(this.PreviousButton_Click);
        //
        // nextButton
        //
        this.nextButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.nextButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.nextButton.Name = "nextButton";
        this.nextButton.Size = new System.Drawing.Size(48, 22);
        this.nextButton.Text = "下一頁";
        this.nextButton.ToolTipText = "下一頁";
        this.nextButton.Click += new System.EventHandler(this.NextButton_Click);
        //
        // lastButton
        //
        this.lastButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        this.lastButton.ImageTransparentColor = System.Drawing.Color.Blue;
        this.lastButton.Name = "lastButton";
        this.lastButton.Size = new System.Drawing.Size(36, 22);
        this.lastButton.Text = "最後";
        this.lastButton.ToolTipText = "最後";
        this.lastButton.Click += new System.EventHandler(this.LastButton_Click);
        //
        // separator1
        //
        this.separator1.Name = "separator1";
        this.separator1.Size = new System.Drawing.Size(6, 25);
        //
        // currentPageLabel
        //
        this.currentPageLabel.Name = "currentPageLabel";
        this.currentPageLabel.Size = new System.Drawing.Size(15, 22);
        this.currentPageLabel.Text = "0";
        this.currentPageLabel.ToolTipText = "目前頁碼";
        //
        // slashLabel
        //
        this.slashLabel.Name = "slashLabel";
        this.slashLabel.Size = new System.Drawing.Size(13, 22);
        this.slashLabel.Text = "/";
        //
        // totalPagesLabel
        //
        this.totalPagesLabel.Name = "totalPagesLabel";
        this.totalPagesLabel.Size = new System.Drawing.Size(15, 22);
        this.totalPagesLabel.Text = "0";
        //
        // pageLabel
        //
        this.pageLabel.Name = "pageLabel";
        this.pageLabel.Size = new System.Drawing.Size(20, 22);
        this.pageLabel.Text = "頁次";
        //
        // separator2
        //
        this.separator2.Name = "separator2";
        this.separator2.Size = new System.Drawing.Size(6, 25);
        //
        // recordCountLabel
        //
        this.recordCountLabel.Name = "recordCountLabel";
        this.recordCountLabel.Size = new System.Drawing.Size(63, 22);
        this.recordCountLabel.Text = "資料筆數：";
        this.recordCountLabel.ToolTipText = "搜尋結果共有幾筆";
        //
        // separator3
        //
        this.separator3.Name = "separator3";
        this.separator3.Size = new System.Drawing.Size(6, 25);
        //
        // pageSizeLabel
        //
        this.pageSizeLabel.Name = "pageSizeLabel";
        this.pageSizeLabel.Size = new System.Drawing.Size(29, 23);
        this.pageSizeLabel.Text = "電子報(封包的每區間所含比數)：";
        //
        // pageSizeCombo
        //
        this.pageSizeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.pageSizeCombo.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.pageSizeCombo.Items.AddRange(new object[] {
        "100",
        "500",
        "1000",
        "9999"});
        this.pageSizeCombo.Name = "pageSizeCombo";
        this.pageSizeCombo.Size = new System.Drawing.Size(80, 25);
        this.pageSizeCombo.ToolTipText = "每次查詢秀出區間設定";
        this.pageSizeCombo.SelectedIndexChanged += new System.EventHandler(this.PageSizeCombo_SelectedIndexChanged);
        //
        // pageSizeUnitLabel
        //
        this.pageSizeUnitLabel.Name = "pageSizeUnitLabel";
        this.pageSizeUnitLabel.Size = new System.Drawing.Size(19, 22);
        this.pageSizeUnitLabel.Text = "比。";
        //
        // separator4
        //
        this.separator4.Name = "separator4";
        this.separator4.Size = new System.Drawing.Size(6, 25);
        //
        // pagingToolStrip
        //
        this.pagingToolStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.pagingToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.firstButton,
        this.previousButton,
        this.nextButton,
        this.lastButton,
        this.separator1,
        this.currentPageLabel,
        this.slashLabel,
        this.totalPagesLabel,
        this.pageLabel,
        this.separator2,
        this.recordCountLabel,
        this.separator3});
        this.pagingToolStrip.Location = new System.Drawing.Point(0, 536);
        this.pagingToolStrip.Name = "pagingToolStrip";
        this.pagingToolStrip.Size = new System.Drawing.Size(1008, 25);
        this.pagingToolStrip.TabIndex = 5;
        this.pagingToolStrip.Text = "pagingToolStrip";
        this.pagingToolStrip.Visible = false;
        //
        // frmSQLQuery
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(1008, 561);
        this.Controls.Add(this.pagingToolStrip);
        this.Controls.Add(this.resultGrid);
        this.Controls.Add(this.topPanel);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.Name = "frmSQLQuery";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "歷史資料查詢";
        this.Load += new System.EventHandler(PagedQueryForm_Load);
        //
        // frmSQLQuery
        //
        this.topPanel.ResumeLayout(false);
        this.criteriaGroup.ResumeLayout(false);
        this.criteriaGroup.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.resultGrid)).EndInit();
        this.pagingToolStrip.ResumeLayout(false);
        this.pagingToolStrip.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion
    #region GridView 點擊事件
    /// <summary>
    /// GridView 點擊事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ResultGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
        // Any failure, such as an Id cell whose value is null, is swallowed and no detail window
        // opens.
        try
        {
            // Negative indices come from clicks on the column or row headers, which have no record
            // behind them.
            if ((e.RowIndex >= 0) && (e.ColumnIndex >= 0))
            {
                string recordId = this.resultGrid.Rows[e.RowIndex].Cells[ColumnNames.Id].Value.ToString();

                // ShowDialog blocks until the detail window closes, and a form shown modally is
                // not disposed on close, so it is disposed right after.
                DetailForm detailForm = new DetailForm();
                detailForm.RecordId = recordId;
                detailForm.ShowDialog();
                detailForm.Dispose();
            }
        }
        catch (Exception)
        {
            // ignored
        }
    }
    #endregion
    #region 工具列切換上下頁
    /// <summary>
    /// 工具列:最前
    /// </summary>
    private void FirstButton_Click(object sender, EventArgs e)
    {
        // Parse failures on the labels or combo are swallowed.
        try
        {
            // Acts only past page 1 and once pageQuery already holds both paging keys.
            if (long.Parse(currentPageLabel.Text.Trim()) > 1
                && pageQuery != null
                && pageQuery.ContainsKey(ColumnNames.CurrentPageKey)
                && pageQuery.ContainsKey(ColumnNames.PageSizeKey))
            {
                currentPageLabel.Text = "0";
                // The stored position is a 1-based record index, so the first record is 1.
                pageQuery[ColumnNames.CurrentPageKey] = 1;
                long pageSize = long.Parse(pageSizeCombo.Text.Trim());
                pageQuery[ColumnNames.PageSizeKey] = pageSize;
            }
        }
        catch (Exception)
        {
            // ignored
        }
    }

    /// <summary>
    /// 工具列:最後
    /// </summary>
    private void LastButton_Click(object sender, EventArgs e)
    {
        try
        {
            long totalPages = long.Parse(totalPagesLabel.Text.Trim());
            // Acts only when not already on the last page.
            if (long.Parse(currentPageLabel.Text.Trim()) < totalPages
                && pageQuery != null
                && pageQuery.ContainsKey(ColumnNames.CurrentPageKey)
                && pageQuery.ContainsKey(ColumnNames.PageSizeKey))
            {
                currentPageLabel.Text = totalPages.ToString();
                long pageSize = long.Parse(pageSizeCombo.Text.Trim());
                // Start index of the last page: with 5 pages of 100, (5 - 1) * 100 + 1 = 401.
                pageQuery[ColumnNames.CurrentPageKey] = (totalPages - 1) * pageSize + 1;
                pageQuery[ColumnNames.PageSizeKey] = pageSize;
            }
        }
        catch (Exception)
        {
            // ignored
        }
    }

    /// <summary>
    /// 工具列:下一頁
    /// </summary>
    private void NextButton_Click(object sender, EventArgs e)
    {
        try
        {
            long totalPages = long.Parse(totalPagesLabel.Text.Trim());
            long currentPage = long.Parse(currentPageLabel.Text.Trim());
            if (totalPages > currentPage
                && pageQuery != null
                && pageQuery.ContainsKey(ColumnNames.CurrentPageKey)
                && pageQuery.ContainsKey(ColumnNames.PageSizeKey))
            {
                currentPageLabel.Text = Convert.ToString(currentPage + 1);
                long pageSize = long.Parse(pageSizeCombo.Text.Trim());
                // Start index of the page after currentPage: on page 2 with 100 per page, 2 * 100
                // + 1 = 201, the first record of page 3.
                pageQuery[ColumnNames.CurrentPageKey] = currentPage * pageSize + 1;
                pageQuery[ColumnNames.PageSizeKey] = pageSize;
            }
        }
        catch (Exception)
        {
            // ignored
        }
    }

    /// <summary>
    /// 工具列:每頁筆數變更
    /// </summary>
    private void PageSizeCombo_SelectedIndexChanged(object sender, EventArgs e)
    {
        // A new page size goes back to record 1, since start indices computed with the old size no
        // longer line up with page boundaries.
        if (pageQuery != null
            && pageQuery.ContainsKey(ColumnNames.CurrentPageKey)
            && pageQuery.ContainsKey(ColumnNames.PageSizeKey))
        {
            currentPageLabel.Text = "0";
            pageQuery[ColumnNames.CurrentPageKey] = 1;
            long pageSize = long.Parse(pageSizeCombo.Text.Trim());
            pageQuery[ColumnNames.PageSizeKey] = pageSize;
        }
    }

    /// <summary>
    /// 工具列:上一頁
    /// </summary>
    private void PreviousButton_Click(object sender, EventArgs e)
    {
        try
        {
            long currentPage = long.Parse(currentPageLabel.Text.Trim());
            // Page 1 has no previous page.
            if (currentPage > 1
                && pageQuery != null
                && pageQuery.ContainsKey(ColumnNames.CurrentPageKey)
                && pageQuery.ContainsKey(ColumnNames.PageSizeKey))
            {
                currentPageLabel.Text = Convert.ToString(currentPage - 1);
                long pageSize = long.Parse(pageSizeCombo.Text.Trim());
                // Start index of the page before currentPage: from page 3 with 100 per page, (3 -
                // 2) * 100 + 1 = 101, the first record of page 2.
                pageQuery[ColumnNames.CurrentPageKey] = (currentPage - 2) * pageSize + 1;
                pageQuery[ColumnNames.PageSizeKey] = pageSize;
            }
        }
        catch (Exception)
        {
            // ignored
        }
    }
    #endregion
    #region 搜尋
    /// <summary>
    /// 搜尋 (檢查日期條件後查詢)
    /// </summary>
    private void SearchButton_Click(object sender, EventArgs e)
    {
        // Each check stops the search with a warning at the first failing rule; unticked pickers
        // are skipped because they set no limit.
        try
        {
            // Dates after AppConfig.Today are rejected; only the date part is compared, so the
            // picker's time of day does not matter.
            if (dateStartPicker.Checked && dateStartPicker.Value.Date > AppConfig.Today)
            {
                MessageBox.Show(StringTable.Get(2108506486), StringTable.Get(2108520853), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (dateEndPicker.Checked && dateEndPicker.Value.Date > AppConfig.Today)
            {
                MessageBox.Show(StringTable.Get(2108506385), StringTable.Get(2108520853), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // The start must not be after the end; equal dates pass, which covers a single day.
            if (dateStartPicker.Checked && dateEndPicker.Checked && dateStartPicker.Value.Date > dateEndPicker.Value.Date)
            {
                MessageBox.Show(StringTable.Get(2108506412), StringTable.Get(2108520853), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Exit dates are checked only in range mode, where their pickers are visible.
            if (rangeRadio.Checked && exitStartPicker.Checked && exitEndPicker.Checked && exitStartPicker.Value.Date > exitEndPicker.Value.Date)
            {
                MessageBox.Show(StringTable.Get(2108506567), StringTable.Get(2108520853), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // If neither radio is checked, nothing is fetched.
            if (singleDayRadio.Checked)
            {
                string startDate = DateFilter(dateStartPicker);
                string endDate = DateFilter(dateEndPicker);
                LoadSingleDayResults(accountTextBox.Text.Trim(), startDate, endDate);
            }
            else if (rangeRadio.Checked)
            {
                string startDate = DateFilter(dateStartPicker);
                string endDate = DateFilter(dateEndPicker);
                string exitStartDate = DateFilter(exitStartPicker);
                string exitEndDate = DateFilter(exitEndPicker);
                LoadRangeResults(accountTextBox.Text.Trim(), startDate, endDate, exitStartDate, exitEndDate);
            }
        }
        catch (Exception)
        {
            // ignored
        }
    }

    /// <summary> The picker's date as the query sends it, or empty (no limit) when the picker is not ticked. </summary>
    private static string DateFilter(DateTimePicker picker)
    {
        return picker.Checked ? picker.Value.Date.ToString(StringTable.Get(2108506594)) : string.Empty;
    }
    #endregion
    #region GridView 欄位設定
    /// <summary>
    /// GridView 欄位設定
    /// </summary>
    private void InitializeGridColumns()
    {
        // A new table each call; the grid generates its columns from these, so these names also
        // name the grid columns looked up below, which is why binding happens before those
        // lookups.
        gridTemplate = new DataTable();
        gridTemplate.Columns.Add(ColumnNames.Id);
        gridTemplate.Columns.Add(ColumnNames.HiddenNote);
        gridTemplate.Columns.Add(ColumnNames.Title);
        gridTemplate.Columns.Add(ColumnNames.Department);
        gridTemplate.Columns.Add(ColumnNames.Location);
        gridTemplate.Columns.Add(ColumnNames.Remarks);
        resultGrid.DataSource = gridTemplate;

        // HiddenNote stays in the table but is not shown; the loaders always fill it with an empty
        // string.
        resultGrid.Columns[ColumnNames.HiddenNote].Visible = false;
        resultGrid.Columns[ColumnNames.Id].HeaderText = StringTable.Get(2108506515);
        resultGrid.Columns[ColumnNames.Title].HeaderText = StringTable.Get(2108506504);
        resultGrid.Columns[ColumnNames.Department].HeaderText = StringTable.Get(2108506557);
        resultGrid.Columns[ColumnNames.Location].HeaderText = StringTable.Get(2108506542);
        resultGrid.Columns[ColumnNames.Remarks].HeaderText = StringTable.Get(2108506207);

        // Four columns get fixed widths (70, 200, 150, 150) and Remarks fills what is left, never
        // narrower than 150.
        resultGrid.Columns[ColumnNames.Id].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        resultGrid.Columns[ColumnNames.Id].Width = 70;
        resultGrid.Columns[ColumnNames.Id].DefaultCellStyle.Alignment = DataGridViewContentAlignment.BottomCenter;
        resultGrid.Columns[ColumnNames.Title].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        resultGrid.Columns[ColumnNames.Title].Width = 200;
        resultGrid.Columns[ColumnNames.Title].DefaultCellStyle.Alignment = DataGridViewContentAlignment.BottomCenter;
        resultGrid.Columns[ColumnNames.Department].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        resultGrid.Columns[ColumnNames.Department].Width = 150;
        resultGrid.Columns[ColumnNames.Department].DefaultCellStyle.Alignment = DataGridViewContentAlignment.BottomCenter;
        resultGrid.Columns[ColumnNames.Location].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
        resultGrid.Columns[ColumnNames.Location].Width = 150;
        resultGrid.Columns[ColumnNames.Location].DefaultCellStyle.Alignment = DataGridViewContentAlignment.BottomCenter;
        resultGrid.Columns[ColumnNames.Remarks].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        resultGrid.Columns[ColumnNames.Remarks].MinimumWidth = 150;
        resultGrid.Columns[ColumnNames.Remarks].DefaultCellStyle.Alignment = DataGridViewContentAlignment.BottomLeft;

        // Programmatic mode keeps header clicks from sorting the grid on their own; sorting
        // happens only from code.
        foreach (DataGridViewColumn column in resultGrid.Columns)
        {
            column.SortMode = DataGridViewColumnSortMode.Programmatic;
        }
    }

    private DataTable GetResultTable()
    {
        // Rebuilds the table when it is null or has no columns, so callers always get the six
        // expected columns.
        if (resultTable == null || resultTable.Columns.Count <= 0)
        {
            resultTable = new DataTable();
            resultTable.Columns.Add(ColumnNames.Id);
            resultTable.Columns.Add(ColumnNames.HiddenNote);
            resultTable.Columns.Add(ColumnNames.Title);
            resultTable.Columns.Add(ColumnNames.Department);
            resultTable.Columns.Add(ColumnNames.Location);
            resultTable.Columns.Add(ColumnNames.Remarks);
        }
        return resultTable;
    }

    /// <summary>
    /// Stores the given table as is; a null or column-less table is replaced on the next
    /// GetResultTable call.
    /// </summary>
    private void SetResultTable(DataTable table)
    {
        resultTable = table;
    }
    #endregion
    #region 查詢資料
    /// <summary>
    /// 單日查詢取得資料列
    /// </summary>
    public static string[] FetchSingleDayRows(string account, string startDate, string endDate)
    {
        // Any failure, in the request or the formatting, is shown to the user and becomes an empty
        // array, so callers see no rows rather than an exception.
        try
        {
            // Placeholder order in QueryUrlFormat: site id, account, start date, end date; an
            // unticked date goes in as an empty string.
            string url = string.Format(QueryTemplates.QueryUrlFormat, AppConfig.SiteId, account, startDate, endDate);
            string response = new HttpRequester().Get(url);
            // Empty entries are dropped, so a trailing separator adds no blank line.
            return response.Split(new string[] { StringTable.Get(2108552590) }, StringSplitOptions.RemoveEmptyEntries);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, StringTable.Get(2108520853), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return new string[0];
        }
    }

    /// <summary>
    /// 區間查詢取得資料列
    /// </summary>
    public static string[] FetchRangeRows(string account, string startDate, string endDate, string exitStartDate, string exitEndDate)
    {
        try
        {
            // Unlike the single-day URL, this one takes no site id; the placeholders are account,
            // start, end, exit start and exit end.
            string url = string.Format(QueryTemplates.RangeQueryUrlFormat, account, startDate, endDate, exitStartDate, exitEndDate);
            string response = new HttpRequester().Get(url);
            return response.Split(new string[] { StringTable.Get(2108552590) }, StringSplitOptions.RemoveEmptyEntries);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, StringTable.Get(2108520853), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return new string[0];
        }
    }

    private void LoadSingleDayResults(string account, string startDate, string endDate)
    {
        try
        {
            // The fetch handles its own errors and returns an empty array on failure.
            string[] lines = FetchSingleDayRows(account, startDate, endDate);
            // Works on the table already bound to the grid, so clearing it empties the grid even
            // when nothing comes back.
            DataTable table = gridTemplate;
            table.Rows.Clear();
            // A first line equal to the StringTable marker or to "0" means no data; any other
            // first line is read as a record.
            if (lines.Length > 0 && lines[0] != StringTable.Get(2108546374) && lines[0] != "0")
            {
                for (int i = 0; i < lines.Length; i++)
                {
                    // Fields in order: id, title, department, location, remarks. A line with fewer
                    // than five fields throws; the catch ends the loop, and rows already added
                    // stay in the bound table.
                    string[] fields = lines[i].Split(new char[] { '|' });
                    DataRow row = table.NewRow();
                    row[ColumnNames.Id] = fields[0];
                    row[ColumnNames.Title] = fields[1];
                    row[ColumnNames.Department] = fields[2];
                    row[ColumnNames.HiddenNote] = string.Empty;
                    row[ColumnNames.Location] = fields[3];
                    row[ColumnNames.Remarks] = fields[4];
                    table.Rows.Add(row);
                }
            }
            resultGrid.DataSource = table;
        }
        catch (Exception)
        {
            // ignored
        }
    }

    private void LoadRangeResults(string account, string startDate, string endDate, string exitStartDate, string exitEndDate)
    {
        try
        {
            string[] lines = FetchRangeRows(account, startDate, endDate, exitStartDate, exitEndDate);
            // Same parsing as LoadSingleDayResults; only the fetch and its exit-date arguments
            // differ.
            DataTable table = gridTemplate;
            table.Rows.Clear();
            if (lines.Length > 0 && lines[0] != StringTable.Get(2108546374) && lines[0] != "0")
            {
                for (int i = 0; i < lines.Length; i++)
                {
                    string[] fields = lines[i].Split(new char[] { '|' });
                    DataRow row = table.NewRow();
                    row[ColumnNames.Id] = fields[0];
                    row[ColumnNames.Title] = fields[1];
                    row[ColumnNames.Department] = fields[2];
                    row[ColumnNames.HiddenNote] = string.Empty;
                    row[ColumnNames.Location] = fields[3];
                    row[ColumnNames.Remarks] = fields[4];
                    table.Rows.Add(row);
                }
            }
            resultGrid.DataSource = table;
        }
        catch (Exception)
        {
            // ignored
        }
    }
    #endregion
    #region 表單事件
    private void PagedQueryForm_Load(object sender, EventArgs e)
    {
        // Load has no try, so an exception in either step leaves the handler.
        ResetCriteria();
        InitializeGridColumns();
    }

    private void SingleDayRadio_CheckedChanged(object sender, EventArgs e)
    {
        // Both radios raise CheckedChanged when the selection moves, so each handler acts only for
        // the radio that became checked; single-day mode hides the exit-date inputs.
        if (singleDayRadio.Checked)
        {
            exitDateLabel.Visible = false;
            exitStartPicker.Visible = false;
            exitTildeLabel.Visible = false;
            exitEndPicker.Visible = false;
        }
    }

    private void RangeRadio_CheckedChanged(object sender, EventArgs e)
    {
        // Range mode shows the exit-date pickers and their labels again.
        if (rangeRadio.Checked)
        {
            exitDateLabel.Visible = true;
            exitTildeLabel.Visible = true;
            exitStartPicker.Visible = true;
            exitEndPicker.Visible = true;
        }
    }

    private void ResetButton_Click(object sender, EventArgs e)
    {
        // Checking the single-day radio raises its CheckedChanged handler, which hides the
        // exit-date controls.
        singleDayRadio.Checked = true;
        // Values are set to today before the boxes are unticked, so a picker ticked later starts
        // from today.
        dateStartPicker.Value = AppConfig.Today;
        dateEndPicker.Value = AppConfig.Today;
        exitStartPicker.Value = AppConfig.Today;
        exitEndPicker.Value = AppConfig.Today;

        dateStartPicker.Checked = false;
        dateEndPicker.Checked = false;
        exitStartPicker.Checked = false;
        exitEndPicker.Checked = false;

        accountTextBox.Text = string.Empty;
    }
    #endregion
    #region 重置查詢條件
    /// <summary>
    /// 重置查詢條件
    /// </summary>
    private void ResetCriteria()
    {
        singleDayRadio.Checked = true;
        ResetButton_Click(this, new EventArgs());
        // The combo must hold a number before UpdatePageCount, which parses it with
        // Convert.ToInt32 and would throw on empty text; on a DropDownList this text also selects
        // the "100" item.
        pageSizeCombo.Text = "100";
        currentPageLabel.Text = "0";
        UpdatePageCount();
    }
    #endregion
    #region 工具列切換上下頁 (自動算出)
    /// <summary>
    /// 工具列切換上下頁 (自動算出)
    /// </summary>
    private void UpdatePageCount()
    {
        recordCountLabel.Text = "資料筆數。共" + totalCount + "筆，";
        // The combo's items are all nonzero, so the modulo and division below cannot divide by
        // zero while one of them is selected.
        int pageSize = Convert.ToInt32(pageSizeCombo.Text.Trim());
        // Ceiling division: 250 records at 100 per page leave a remainder of 50, giving 250 / 100
        // + 1 = 3 pages; 200 records give exactly 2, and 0 records give 0.
        bool hasRemainder = ((totalCount % pageSize) > 0);

        if (hasRemainder)
        {
            totalPagesLabel.Text = ((int)((totalCount / pageSize) + 1)).ToString();
        }
        else
        {
            totalPagesLabel.Text = ((int)(totalCount / pageSize)).ToString();
        }
    }
    #endregion
}
