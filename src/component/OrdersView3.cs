/*
 * Shows an account's open positions in a read-only grid inside a WinForms user control that serves
 * as the IOrdersView for an OrdersPresenter. LoadOrders sends an HTTP query and splits the reply
 * into records on "&&" and fields on '|'. It fills one row per position and then appends a row
 * holding the profit total. UpsertOrderRow updates the first row whose code matches, or adds a new
 * row and announces it through MainForm.SpeakWords before calling RefreshDataGridView. That
 * refresh updates close prices, then profits and colours, then the account summary shown in
 * MainForm.StatusHeaderText. Grid clicks keep selectedRowIndex, which LoadOrders restores after
 * refilling the grid, and right-clicks keep menuRowIndex, which the confirm menu action uses.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using MOMS.SampleClient.Views;
using MOMS.OMS.Presenters;
using MOMS.Comm.Common;
using Nevron.UI.WinForm.Controls;

public sealed partial class OrdersView3 : UserControl, IOrdersView
{
    internal NUIPanel MainPanel;
    internal NGrouper HeaderGrouper;
    internal ContextMenuStrip GridContextMenu;
    internal ToolStripMenuItem ConfirmMenuItem;
    internal ToolStripMenuItem EditMenuItem;
    internal NContextMenu CommandMenu;
    internal NCommand RefreshCommand;
    internal System.Windows.Forms.Timer RefreshTimer;
    internal GridView OrdersGrid;
    private ToolStripMenuItem chartMenuItem;
    private ToolStripMenuItem refreshMenuItem;
    internal NButton SendButton;
    internal NButton ResetButton;
    internal NButton ClearButton;
    internal NButton CloseButton;
    private DataGridViewTextBoxColumn colCode;
    private DataGridViewTextBoxColumn colDirection;
    private DataGridViewTextBoxColumn colBoard;
    private DataGridViewTextBoxColumn colDate;
    private DataGridViewTextBoxColumn colTradeType;
    private DataGridViewTextBoxColumn colBuySell;
    private DataGridViewTextBoxColumn colAmount;
    private DataGridViewTextBoxColumn colOpenPrice;
    private DataGridViewTextBoxColumn colSellPrice;
    private DataGridViewTextBoxColumn colBuyPrice;
    private DataGridViewTextBoxColumn colProfit;
    private DataGridViewTextBoxColumn colSwap;

    private readonly OrdersPresenter _presenter;
    /// <summary>
    /// Created with null user state from the constructor's thread, which is the UI thread for a
    /// control.
    /// </summary>
    private readonly AsyncOperation asyncOperation;
    private readonly MainForm mainForm;
    private readonly StatusMonitor statusMonitor;
    /// <summary>
    /// Row under the last right-click that landed on a cell, starting at 0. ConfirmMenuItem_Click
    /// checks it against Rows.Count first, because the grid may have been refilled since the click.
    /// </summary>
    private int menuRowIndex;
    /// <summary>
    /// First "&amp;&amp;" record of the most recent LoadOrders response that got that far.
    /// </summary>
    private string loginStatus;
    private IContainer components = null;
    private readonly M4.modulusfe.platform.Service service = new M4.modulusfe.platform.Service();
    /// <summary>
    /// Fixed zh-CN culture used by LoadOrders to parse dates and numbers, so parsing does not
    /// depend on the machine's culture.
    /// </summary>
    private readonly CultureInfo culture = new CultureInfo("zh-CN");
    private readonly Random random = new Random();
    /// <summary>
    /// Written by DataGridView_CellClick and read back by LoadOrders. Starting at 0 means the first
    /// row is selected after the first load, if any rows exist.
    /// </summary>
    private int selectedRowIndex = 0;

    public OrdersView3(MainForm mainForm, StatusMonitor statusMonitor)
    {
        InitializeComponent();

        _presenter = new OrdersPresenter(this);
        this.asyncOperation = AsyncOperationManager.CreateOperation(null);
        this.mainForm = mainForm;
        this.statusMonitor = statusMonitor;

        // Must run after InitializeComponent, which creates the columns this fills by position. It
        // must also run after mainForm is assigned, because the query reads mainForm.TraderId.
        LoadOrders(StringTable.Get(2108544115), StringTable.Get(2108548836));

        // Turns column resizing back on after InitializeComponent switched it off. Making every
        // column not sortable keeps header clicks from reordering rows, so the total row that
        // LoadOrders appends stays last.
        this.OrdersGrid.AllowUserToResizeColumns = true;
        foreach (DataGridViewColumn column in OrdersGrid.Columns)
        {
            column.SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        // These dark colours replace the styles set in InitializeComponent. ApplyTheme can later
        // replace the header and selection colours, but it never changes the black cell
        // background.
        this.OrdersGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.Black;
        this.OrdersGrid.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.ColorTranslator.FromHtml("#5c89b3");
        this.OrdersGrid.DefaultCellStyle.BackColor = Color.Black;
        this.OrdersGrid.BackgroundColor = Color.Black;
        this.OrdersGrid.DefaultCellStyle.SelectionBackColor = System.Drawing.ColorTranslator.FromHtml("#1b1b3c");
        this.OrdersGrid.DefaultCellStyle.SelectionForeColor = Color.White;

        this.OrdersGrid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
    }

    /// <summary>
    /// components owns the context menu and timer, because both were created with this.components
    /// as their container.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the panel, hidden buttons, menu and grid. Rows.Add calls elsewhere fill cells by
    /// position, following the order given to Columns.AddRange: code, direction, board, date, trade
    /// type, buy/sell, amount, open, sell, buy, profit, swap. Reordering that list changes where
    /// every value lands.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle defaultStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle rowHeaderStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle codeStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle dateStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle tradeTypeStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle buySellStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle amountStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle openPriceStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle sellPriceStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle buyPriceStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle profitStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle swapStyle = new DataGridViewCellStyle();
        this.MainPanel = new NUIPanel();
        this.HeaderGrouper = new NGrouper();
        this.OrdersGrid = new GridView();
        this.ClearButton = new NButton();
        this.ResetButton = new NButton();
        this.CloseButton = new NButton();
        this.SendButton = new NButton();
        this.GridContextMenu = new ContextMenuStrip(this.components);
        this.ConfirmMenuItem = new ToolStripMenuItem();
        this.EditMenuItem = new ToolStripMenuItem();
        this.chartMenuItem = new ToolStripMenuItem();
        this.refreshMenuItem = new ToolStripMenuItem();
        this.CommandMenu = new NContextMenu();
        this.RefreshCommand = new NCommand();
        this.RefreshTimer = new System.Windows.Forms.Timer(this.components);
        this.colCode = new DataGridViewTextBoxColumn();
        this.colDirection = new DataGridViewTextBoxColumn();
        this.colBoard = new DataGridViewTextBoxColumn();
        this.colDate = new DataGridViewTextBoxColumn();
        this.colTradeType = new DataGridViewTextBoxColumn();
        this.colBuySell = new DataGridViewTextBoxColumn();
        this.colAmount = new DataGridViewTextBoxColumn();
        this.colOpenPrice = new DataGridViewTextBoxColumn();
        this.colSellPrice = new DataGridViewTextBoxColumn();
        this.colBuyPrice = new DataGridViewTextBoxColumn();
        this.colProfit = new DataGridViewTextBoxColumn();
        this.colSwap = new DataGridViewTextBoxColumn();
        this.MainPanel.SuspendLayout();
        ((ISupportInitialize)this.HeaderGrouper).BeginInit();
        ((ISupportInitialize)this.OrdersGrid).BeginInit();
        this.GridContextMenu.SuspendLayout();
        this.SuspendLayout();
        // 
        // MainPanel
        // 
        this.MainPanel.Controls.Add(this.HeaderGrouper);
        this.MainPanel.Controls.Add(this.OrdersGrid);
        this.MainPanel.Controls.Add(this.ClearButton);
        this.MainPanel.Controls.Add(this.ResetButton);
        this.MainPanel.Controls.Add(this.CloseButton);
        this.MainPanel.Controls.Add(this.SendButton);
        this.MainPanel.Dock = DockStyle.Fill;
        this.MainPanel.FillInfo.FillStyle = FillStyle.Gradient;
        this.MainPanel.Location = new Point(0, 0);
        this.MainPanel.Name = StringTable.Get(2108541311);
        this.MainPanel.Palette.Scheme = ColorScheme.WindowsDefault;
        this.MainPanel.Size = new Size(1157, 392);
        this.MainPanel.TabIndex = 2;
        this.MainPanel.Text = StringTable.Get(2108541292);
        // 
        // HeaderGrouper
        // 
        this.HeaderGrouper.FooterItem.ContentAlign = ContentAlignment.MiddleCenter;
        this.HeaderGrouper.FooterItem.Text = string.Empty;
        this.HeaderGrouper.HeaderItem.Text = StringTable.Get(2108541212);
        this.HeaderGrouper.Location = new Point(514, 80);
        this.HeaderGrouper.Name = StringTable.Get(2108541190);
        this.HeaderGrouper.Palette.Scheme = ColorScheme.WindowsDefault;
        this.HeaderGrouper.Size = new Size(615, 46);
        this.HeaderGrouper.TabIndex = 63;
        this.HeaderGrouper.Text = StringTable.Get(2108541212);
        this.HeaderGrouper.Visible = false;
        // 
        // OrdersGrid
        // 
        this.OrdersGrid.AllowUserToAddRows = false;
        this.OrdersGrid.AllowUserToDeleteRows = false;
        this.OrdersGrid.AllowUserToResizeColumns = false;
        this.OrdersGrid.AllowUserToResizeRows = false;
        this.OrdersGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        this.OrdersGrid.BackgroundColor = Color.White;
        this.OrdersGrid.BorderStyle = BorderStyle.Fixed3D;
        headerStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        headerStyle.Font = new Font(StringTable.Get(2108551782), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
        headerStyle.SelectionBackColor = SystemColors.Highlight;
        headerStyle.SelectionForeColor = SystemColors.HighlightText;
        headerStyle.WrapMode = DataGridViewTriState.True;
        this.OrdersGrid.ColumnHeadersDefaultCellStyle = headerStyle;
        this.OrdersGrid.Columns.AddRange(new DataGridViewColumn[] {
            this.colCode,
            this.colDirection,
            this.colBoard,
            this.colDate,
            this.colTradeType,
            this.colBuySell,
            this.colAmount,
            this.colOpenPrice,
            this.colSellPrice,
            this.colBuyPrice,
            this.colProfit,
            this.colSwap});
        this.OrdersGrid.ContextMenuStrip = this.GridContextMenu;
        defaultStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        defaultStyle.BackColor = SystemColors.Window;
        defaultStyle.Font = new Font(StringTable.Get(2108551782), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
        defaultStyle.ForeColor = SystemColors.ControlText;
        defaultStyle.SelectionBackColor = SystemColors.ButtonShadow;
        defaultStyle.SelectionForeColor = SystemColors.HighlightText;
        defaultStyle.WrapMode = DataGridViewTriState.False;
        this.OrdersGrid.DefaultCellStyle = defaultStyle;
        this.OrdersGrid.Dock = DockStyle.Fill;
        this.OrdersGrid.EditMode = DataGridViewEditMode.EditProgrammatically;
        this.OrdersGrid.EnableHeadersVisualStyles = false;
        this.OrdersGrid.GridColor = SystemColors.ControlDarkDark;
        this.OrdersGrid.Location = new Point(0, 0);
        this.OrdersGrid.MultiSelect = false;
        this.OrdersGrid.Name = StringTable.Get(2108541167);
        this.OrdersGrid.ReadOnly = true;
        rowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        rowHeaderStyle.BackColor = SystemColors.Control;
        rowHeaderStyle.Font = new Font(StringTable.Get(2108551782), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
        rowHeaderStyle.ForeColor = SystemColors.WindowText;
        rowHeaderStyle.SelectionBackColor = SystemColors.ButtonShadow;
        rowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
        rowHeaderStyle.WrapMode = DataGridViewTriState.True;
        this.OrdersGrid.RowHeadersDefaultCellStyle = rowHeaderStyle;
        this.OrdersGrid.RowHeadersVisible = false;
        this.OrdersGrid.RowHeadersWidth = 4;
        this.OrdersGrid.RowTemplate.Height = 23;
        this.OrdersGrid.RowTemplate.ReadOnly = true;
        this.OrdersGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        this.OrdersGrid.Size = new Size(1155, 390);
        this.OrdersGrid.TabIndex = 30;
        this.OrdersGrid.CellClick += new DataGridViewCellEventHandler(this.DataGridView_CellClick);
        this.OrdersGrid.MouseUp += new MouseEventHandler(this.dataGridView_CellMouseUp);
        // 
        // ClearButton
        // 
        this.ClearButton.Location = new Point(-1, 112);
        this.ClearButton.Name = StringTable.Get(2108541037);
        this.ClearButton.Palette.Scheme = ColorScheme.WindowsDefault;
        this.ClearButton.Size = new Size(80, 25);
        this.ClearButton.TabIndex = 65;
        this.ClearButton.Text = StringTable.Get(2108540959);
        this.ClearButton.UseVisualStyleBackColor = false;
        this.ClearButton.Visible = false;
        this.ClearButton.Click += new EventHandler(this.ClearButton_Click);
        // 
        // ResetButton
        // 
        this.ResetButton.Location = new Point(115, 139);
        this.ResetButton.Name = StringTable.Get(2108540945);
        this.ResetButton.Palette.Scheme = ColorScheme.WindowsDefault;
        this.ResetButton.Size = new Size(80, 25);
        this.ResetButton.TabIndex = 66;
        this.ResetButton.Text = StringTable.Get(2108540930);
        this.ResetButton.UseVisualStyleBackColor = false;
        this.ResetButton.Visible = false;
        this.ResetButton.Click += new EventHandler(this.ResetButton_Click);
        // 
        // CloseButton
        // 
        this.CloseButton.Location = new Point(345, 149);
        this.CloseButton.Name = StringTable.Get(2108540982);
        this.CloseButton.Palette.Scheme = ColorScheme.WindowsDefault;
        this.CloseButton.Size = new Size(80, 25);
        this.CloseButton.TabIndex = 69;
        this.CloseButton.Text = StringTable.Get(2108548475);
        this.CloseButton.UseVisualStyleBackColor = false;
        this.CloseButton.Visible = false;
        this.CloseButton.Click += new EventHandler(this.CloseButton_Click);
        // 
        // SendButton
        // 
        this.SendButton.Location = new Point(235, 139);
        this.SendButton.Name = StringTable.Get(2108540968);
        this.SendButton.Palette.Scheme = ColorScheme.WindowsDefault;
        this.SendButton.Size = new Size(80, 25);
        this.SendButton.TabIndex = 67;
        this.SendButton.Text = StringTable.Get(2108541147);
        this.SendButton.UseVisualStyleBackColor = false;
        this.SendButton.Visible = false;
        this.SendButton.Click += new EventHandler(this.SendButton_Click);
        // 
        // GridContextMenu
        // 
        this.GridContextMenu.Items.AddRange(new ToolStripItem[] {
            this.ConfirmMenuItem,
            this.EditMenuItem,
            this.chartMenuItem,
            this.refreshMenuItem});
        this.GridContextMenu.Name = StringTable.Get(2108541230);
        this.GridContextMenu.Size = new Size(160, 92);
        // 
        // ConfirmMenuItem
        // 
        this.ConfirmMenuItem.Name = StringTable.Get(2108541879);
        this.ConfirmMenuItem.Size = new Size(159, 22);
        this.ConfirmMenuItem.Text = StringTable.Get(2108541859);
        this.ConfirmMenuItem.Click += new EventHandler(this.ConfirmMenuItem_Click);
        // 
        // EditMenuItem
        // 
        this.EditMenuItem.Name = StringTable.Get(2108541397);
        this.EditMenuItem.Size = new Size(159, 22);
        this.EditMenuItem.Text = StringTable.Get(2108541519);
        this.EditMenuItem.Click += new EventHandler(this.EditMenuItem_Click);
        // 
        // chartMenuItem
        // 
        this.chartMenuItem.Name = StringTable.Get(2108541426);
        this.chartMenuItem.Size = new Size(159, 22);
        this.chartMenuItem.Text = StringTable.Get(2108541564);
        this.chartMenuItem.Click += new EventHandler(this.chartMenuItem_Click);
        // 
        // refreshMenuItem
        // 
        this.refreshMenuItem.Name = StringTable.Get(2108541327);
        this.refreshMenuItem.Size = new Size(159, 22);
        this.refreshMenuItem.Text = StringTable.Get(2108541546);
        this.refreshMenuItem.Click += new EventHandler(this.refreshMenuItem_Click);
        // 
        // CommandMenu
        // 
        this.CommandMenu.Commands.AddRange(new NCommand[] {
            this.RefreshCommand});
        this.CommandMenu.MenuOptions.ColumnOnLeft = false;
        // 
        // RefreshCommand
        // 
        this.RefreshCommand.Properties.Text = StringTable.Get(2108541133);
        // 
        // RefreshTimer
        // 
        this.RefreshTimer.Interval = 5000;
        this.RefreshTimer.Tick += new EventHandler(this.OrderTimer_Tick);
        // 
        // colCode
        // 
        codeStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.colCode.DefaultCellStyle = codeStyle;
        this.colCode.HeaderText = StringTable.Get(2108541465);
        this.colCode.Name = StringTable.Get(2108544317);
        this.colCode.ReadOnly = true;
        // 
        // colDirection
        // 
        this.colDirection.HeaderText = StringTable.Get(2108541066);
        this.colDirection.Name = StringTable.Get(2108541066);
        this.colDirection.ReadOnly = true;
        this.colDirection.Visible = false;
        // 
        // colBoard
        // 
        this.colBoard.HeaderText = StringTable.Get(2108544655);
        this.colBoard.Name = StringTable.Get(2108544655);
        this.colBoard.ReadOnly = true;
        this.colBoard.Visible = false;
        // 
        // colDate
        // 
        dateStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.colDate.DefaultCellStyle = dateStyle;
        this.colDate.HeaderText = StringTable.Get(2108541450);
        this.colDate.Name = StringTable.Get(2108541101);
        this.colDate.ReadOnly = true;
        // 
        // colTradeType
        // 
        tradeTypeStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.colTradeType.DefaultCellStyle = tradeTypeStyle;
        this.colTradeType.HeaderText = StringTable.Get(2108541090);
        this.colTradeType.Name = StringTable.Get(2108551979);
        this.colTradeType.ReadOnly = true;
        this.colTradeType.Resizable = DataGridViewTriState.True;
        // 
        // colBuySell
        // 
        buySellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.colBuySell.DefaultCellStyle = buySellStyle;
        this.colBuySell.HeaderText = StringTable.Get(2108541779);
        this.colBuySell.Name = StringTable.Get(2108544881);
        this.colBuySell.ReadOnly = true;
        // 
        // colAmount
        // 
        amountStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.colAmount.DefaultCellStyle = amountStyle;
        this.colAmount.HeaderText = StringTable.Get(2108541499);
        this.colAmount.Name = StringTable.Get(2108544007);
        this.colAmount.ReadOnly = true;
        // 
        // colOpenPrice
        // 
        openPriceStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.colOpenPrice.DefaultCellStyle = openPriceStyle;
        this.colOpenPrice.HeaderText = StringTable.Get(2108541488);
        this.colOpenPrice.Name = StringTable.Get(2108544019);
        this.colOpenPrice.ReadOnly = true;
        // 
        // colSellPrice
        // 
        sellPriceStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.colSellPrice.DefaultCellStyle = sellPriceStyle;
        this.colSellPrice.HeaderText = StringTable.Get(2108541712);
        this.colSellPrice.Name = StringTable.Get(2108541699);
        this.colSellPrice.ReadOnly = true;
        // 
        // colBuyPrice
        // 
        buyPriceStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.colBuyPrice.DefaultCellStyle = buyPriceStyle;
        this.colBuyPrice.HeaderText = StringTable.Get(2108541475);
        this.colBuyPrice.Name = StringTable.Get(2108541654);
        this.colBuyPrice.ReadOnly = true;
        // 
        // colProfit
        // 
        profitStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.colProfit.DefaultCellStyle = profitStyle;
        this.colProfit.HeaderText = StringTable.Get(2108541637);
        this.colProfit.Name = StringTable.Get(2108541690);
        this.colProfit.ReadOnly = true;
        // 
        // colSwap
        // 
        swapStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.colSwap.DefaultCellStyle = swapStyle;
        this.colSwap.HeaderText = StringTable.Get(2108541673);
        this.colSwap.Name = StringTable.Get(2108541596);
        this.colSwap.ReadOnly = true;
        this.colSwap.Visible = false;
        // 
        // OrdersView3
        // 
        this.AutoScaleDimensions = new SizeF(6f, 12f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.MainPanel);
        this.Name = StringTable.Get(2108541580);
        this.Size = new Size(1157, 392);
        this.Resize += new EventHandler(this.OrdersView_Resize);
        this.MainPanel.ResumeLayout(false);
        ((ISupportInitialize)this.HeaderGrouper).EndInit();
        ((ISupportInitialize)this.OrdersGrid).EndInit();
        this.GridContextMenu.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    #region method

    /// <summary>
    /// Sets Enabled on each direct child of MainPanel, except the two whose Name equals one of two
    /// StringTable entries. Application.DoEvents then handles pending messages, so the new state is
    /// painted before LoadOrders continues.
    /// </summary>
    private void EnableControls(bool isEnable)
    {
        foreach (Control c in this.MainPanel.Controls)
        {
            if (c.Name != StringTable.Get(2108544373) && c.Name != StringTable.Get(2108544354))
            {
                c.Enabled = isEnable;
            }
        }
        Application.DoEvents();
    }

    /// <summary>
    /// Acts only on a right button release over a grid with rows. A hit on a cell takes the text
    /// from that row and records menuRowIndex. Any other hit falls back to the selected row and
    /// leaves menuRowIndex unchanged.
    /// </summary>
    private void dataGridView_CellMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        if (e.Button == System.Windows.Forms.MouseButtons.Right)
        {
            if (OrdersGrid.RowCount > 0)
            {
                String contractCode;
                DataGridView.HitTestInfo hit = OrdersGrid.HitTest(e.X, e.Y);
                if (hit.Type == DataGridViewHitTestType.Cell)
                {
                    // The text comes from the cell whose column Name matches colTradeType's Name.
                    contractCode = OrdersGrid.Rows[hit.RowIndex].Cells[StringTable.Get(2108551979)].Value.ToString();
                    menuRowIndex = hit.RowIndex;
                }
                else
                {
                    // Needs a selected row. With MultiSelect off and FullRowSelect on, at most one
                    // row is ever selected.
                    contractCode = OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108551979)].Value.ToString();
                }
                this.EditMenuItem.Enabled = true;
                // The menu captions get the same text appended each time, replacing whatever
                // caption they had before.
                this.EditMenuItem.Text = "双击" + contractCode;
                this.ConfirmMenuItem.Text = "卖出" + contractCode;
            }
        }
    }

    /// <summary>
    /// Selects the row at menuRowIndex and asks for confirmation with OK/Cancel. It then calls
    /// UpsertOrderRow with a CloseToday flag, zero volume, zero price and DateTime.MinValue. On a
    /// matching row those sentinels leave the side, amount and price cells alone, so only the
    /// status and board cells change.
    /// </summary>
    private void ConfirmMenuItem_Click(object sender, EventArgs e)
    {
        if (menuRowIndex < OrdersGrid.Rows.Count)
        {
            // Selecting the row first makes SelectedRows[0] below refer to it, because MultiSelect
            // is off.
            OrdersGrid.Rows[menuRowIndex].Selected = true;

            if (!ConfirmMenuItem.Enabled)
            {
                return;
            }

            string code = OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544317)].Value.ToString();
            string board = Convert.ToString(OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108551979)].Value);
            if (MessageBox.Show(StringTable.Get(2108544303) + code + StringTable.Get(2108544475) + board + StringTable.Get(2108555000), StringTable.Get(2108554610), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK)
            {
                UpsertOrderRow(code, OrderCodes.OrderStatus.Limit, board, DateTime.MinValue, OrderCodes.OrderType2.CloseToday, 0, 0, OrderRecord.ValueMode.None, OrderRecord.ValueKind.None, 0);
            }
        }
    }

    private void EditMenuItem_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Stretches HeaderGrouper to 9 pixels short of the control's right edge. For example, Width
    /// 1157 with Left 514 gives 634. Any exception raised while setting the width is swallowed.
    /// </summary>
    private void OrdersView_Resize(object sender, EventArgs e)
    {
        try
        {
            this.HeaderGrouper.Width = this.Width - 9 - this.HeaderGrouper.Left;
        }
        catch (Exception)
        {
        }
    }

    #endregion

    public void ReloadOrders()
    {
    }

    /// <summary>
    /// Builds the request from QueryTemplates.OrdersQuery with the site id, trader id, queryType
    /// and queryValue. If the GET throws, a warning is shown and the grid is left untouched.
    /// </summary>
    public void LoadOrders(string queryType, string queryValue)
    {
        try
        {
            new ConfigLoader();
            String value;
            try
            {
                String request = string.Format(QueryTemplates.OrdersQuery, AppConfig.SiteId, this.mainForm.TraderId, queryType, queryValue);
                value = new HttpRequester().Get(request);
            }
            catch (Exception)
            {
                MessageBox.Show("持仓请求出错(fc-00023)", "服务器出错", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            String[] fields;
            // Records are split on "&&" with empty entries dropped. Record 0 is the login status,
            // record 1 is skipped, and records from index 2 onward are positions. An empty reply
            // gives no records, so records[0] throws and the outer catch shows the same warning.
            String[] records = value.Split(new string[] { "&&" }, StringSplitOptions.RemoveEmptyEntries);

            loginStatus = records[0];
            // The grid changes only when the status equals this exact literal. Any other status
            // leaves the rows as they are.
            if (loginStatus == "(成功登陆)")
            {
                // More than two records means at least one position. Otherwise the else branch
                // empties the grid, which also removes the old total row.
                if (records.Length > 2)
                {
                    OrdersGrid.Rows.Clear();
                    double totalProfit = 0;
                    for (int i = 2; i < records.Length; i++)
                    {
                        // Fields used are 0 code, 1 board, 2 direction, 4 time, 5 trade type, 6 an
                        // integer cast to BuySell, and 7 to 12 numbers; field 3 is skipped. A
                        // record with fewer than 13 fields, or a value that won't parse, throws
                        // into the outer catch. Rows added before that record stay in the grid,
                        // and no total row is added.
                        fields = records[i].Split('|');
                        string contractCode = fields[0];
                        string board = fields[1];
                        string direction = fields[2];
                        DateTime time = DateTime.Parse(fields[4], culture);
                        string tradeType = LocaleCodeMapper.ToLongCode(fields[5]);
                        string side = OrderCodes.ToText((BuySell)int.Parse(fields[6]));
                        double amount = double.Parse(fields[7], culture);
                        double openPrice = double.Parse(fields[8], culture);
                        double buyPrice = double.Parse(fields[9], culture);
                        double profit = double.Parse(fields[10], culture);
                        double swap = double.Parse(fields[11], culture);
                        double sellPrice = double.Parse(fields[12], culture);

                        totalProfit = totalProfit + profit;

                        // The values fill the columns by position. Board goes into the second
                        // column and direction into the third.
                        this.OrdersGrid.Rows.Add(contractCode, board, direction, time, tradeType, side, amount, openPrice, sellPrice, buyPrice, profit, swap);
                    }
                    // The total row is empty except in the profit column. For example, position
                    // profits of 12.5 and -4 give a total of 8.5.
                    this.OrdersGrid.Rows.Add(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, totalProfit, string.Empty);
                    EnableControls(true);
                }
                else
                {
                    if (this.OrdersGrid.Rows.Count > 0)
                    {
                        this.OrdersGrid.Rows.Clear();
                    }
                }
                // Restores the earlier selection only if that index still exists. An index of 5
                // with 3 rows selects nothing here.
                if (this.selectedRowIndex >= 0 && this.selectedRowIndex < this.OrdersGrid.Rows.Count)
                {
                    this.OrdersGrid.Rows[this.selectedRowIndex].Selected = true;
                }
            }
        }
        catch (Exception)
        {
            MessageBox.Show("持仓请求出错(fc-00023)", "服务器出错", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    /// <summary>
    /// Close prices are refreshed before profits, so UpdateProfits reads the new prices. The header
    /// summary is requested last.
    /// </summary>
    private void RefreshDataGridView()
    {
        UpdateClosePrices();
        UpdateProfits();

        //刷新客户端标题栏持仓
        TradePanelSync();
    }

    /// <summary>
    /// Skips rows whose status parses as Market, Rejected or Canceled. A buy row with open 10 and
    /// close 11 gives 1 per unit and a rate of round(0.1,4)*100 = 10. A sell row with open 11 and
    /// close 10 also gives 1, since its rate uses open/close.
    /// </summary>
    private void UpdateProfits()
    {
        foreach (DataGridViewRow row in OrdersGrid.Rows)
        {
            OrderCodes.OrderStatus status = OrderCodes.ParseStatus(Convert.ToString(row.Cells[StringTable.Get(2108544107)].Value));
            if (status != OrderCodes.OrderStatus.Market && status != OrderCodes.OrderStatus.Rejected && status != OrderCodes.OrderStatus.Canceled)
            {
                double rate = 0;
                double profit = 0;
                double closePrice = DecimalHelper.Format(row.Cells[StringTable.Get(2108544030)].Value);
                double openPrice = DecimalHelper.Format(row.Cells[StringTable.Get(2108544019)].Value);
                // The amount is rounded to the nearest whole number, so 2.6 becomes 3.
                // Math.Round's default rounding sends 2.5 to 2.
                int volume = (int)Math.Round((double)DecimalHelper.ToDecimal(row.Cells[StringTable.Get(2108544007)].Value));
                string side = row.Cells[StringTable.Get(2108544881)].Value.ToString();

                if (side == StringTable.Get(2108546305))
                {
                    if (closePrice != 0 && openPrice != 0)
                    {
                        profit = closePrice - openPrice;
                        rate = Math.Round(closePrice / openPrice - 1, 4) * 100;
                    }
                }
                else if (side == StringTable.Get(2108546316))
                {
                    if (closePrice != 0 && openPrice != 0)
                    {
                        profit = openPrice - closePrice;
                        rate = Math.Round(openPrice / closePrice - 1, 4) * 100;
                    }
                }
                else
                {
                    profit = 0;
                    rate = 0;
                }

                Color color;
                // The same colour goes to both the profit and rate cells: green above zero, red
                // below zero, dark blue at zero.
                if (profit > 0)
                {
                    color = Color.Green;
                }
                else if (profit < 0)
                {
                    color = Color.Red;
                }
                else
                {
                    color = Color.DarkBlue;
                }
                row.Cells[StringTable.Get(2108544061)].Style.ForeColor = color;
                row.Cells[StringTable.Get(2108544044)].Style.ForeColor = color;

                // Stores the total profit, per-unit profit times volume. Per-unit 1 with volume 3
                // stores 3.
                row.Cells[StringTable.Get(2108544061)].Value = DecimalHelper.Format(profit * volume);
                row.Cells[StringTable.Get(2108544044)].Value = Convert.ToString(Math.Round(rate, 2)) + StringTable.Get(2108549629);
            }
        }
    }

    /// <summary>
    /// Shows the account summary only when the reply splits into exactly eight '|' fields. Only the
    /// first four fields appear in the header text. If the request or formatting throws, the
    /// previous header stays.
    /// </summary>
    private void TradePanelSync()
    {
        try
        {
            String request = string.Format(QueryTemplates.AccountSummaryQuery, AppConfig.SiteId, this.mainForm.TraderId);
            String value = new HttpRequester().Get(request);

            if (value != string.Empty)
            {
                var positionList = value.Split('|');
                if (positionList.Length == 8)
                {
                    MainForm.StatusHeaderText = string.Format("账户资金:{0}&权益:{1}&风险率:{2}&(登陆成功)&当前账户:{3}", positionList[0], positionList[1], positionList[2], positionList[3], positionList[4], positionList[5], positionList[6], positionList[7]);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// A row counts as Buy when its side cell equals the buy literal, and as Sell otherwise. Only
    /// rows whose status parses as StopLimit or Market get a fresh price from
    /// QueryTemplates.GetCurrentPrice.
    /// </summary>
    private void UpdateClosePrices()
    {
        foreach (DataGridViewRow row in OrdersGrid.Rows)
        {
            string code = Convert.ToString(row.Cells[StringTable.Get(2108551979)].Value);
            BuySell side = row.Cells[StringTable.Get(2108544881)].Value.ToString() == StringTable.Get(2108546305) ? BuySell.Buy : BuySell.Sell;

            OrderCodes.OrderStatus status = OrderCodes.ParseStatus(Convert.ToString(row.Cells[StringTable.Get(2108544107)].Value));
            if (status == OrderCodes.OrderStatus.StopLimit || status == OrderCodes.OrderStatus.Market)
            {
                row.Cells[StringTable.Get(2108544030)].Value = DecimalHelper.Format(QueryTemplates.GetCurrentPrice(code, side));
            }
        }
    }

    /// <summary>
    /// Returns 0 for every code.
    /// </summary>
    public double ReadDefaultAmount(String code)
    {
        return 0;
    }

    /// <summary>
    /// The request comes from a StringTable template filled with the code. Square brackets in the
    /// reply become spaces before ParseQuote runs. Any exception, or a price that
    /// CharCodes.IsNumeric rejects, yields 0.
    /// </summary>
    public double FetchNumericQuote(String code)
    {
        string priceText = string.Empty;

        try
        {
            string request = string.Format(StringTable.Get(2108544870), code);
            string response = new HttpRequester().Get(request).Replace('[', ' ').Replace(']', ' ');

            PriceQuote quote = QueryTemplates.ParseQuote(response);

            priceText = quote.GetPrice();
        }
        catch (Exception)
        {
        }

        return CharCodes.IsNumeric(priceText) ? Convert.ToDouble(priceText) : 0;
    }

    private void OrderTimer_Tick(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// count starts at 1 and is compared before it is incremented, so the loop runs for 1 through
    /// 15 and makes 15 characters. Each position picks a letter or a digit with roughly even odds.
    /// </summary>
    public string GenerateRandomCode()
    {
        string character;
        string code = string.Empty;
        int count = 1;
        while (count++ <= 15)
        {
            if (random.NextDouble() > 0.5)
            {
                do
                {
                    // Rounding NextDouble()*25+65 gives codes 65 to 90, 'A' to 'Z'. The two end
                    // letters come from half-width intervals, so each is half as likely as the
                    // others.
                    character = Convert.ToString((char)(int)Math.Round(random.NextDouble() * 25 + 65));
                }
                while (StringTable.Get(2108545015).IndexOf(character) > -1);  //验证该字符是否存在
                code += character;
            }
            else
            {
                do
                {
                    // Rounding NextDouble()*9+48 gives codes 48 to 57, '0' to '9', again with the
                    // end digits half as likely.
                    character = Convert.ToString((char)(int)Math.Round(random.NextDouble() * 9 + 48));
                }
                while (StringTable.Get(2108545015).IndexOf(character) > -1);  //验证该字符是否存在
                code += character;
            }
        }
        return code;
    }

    /// <summary>
    /// Updates the first row whose code cell matches case-insensitively, or adds a new row. On an
    /// update, sentinel arguments mean "leave unchanged": status Conditional, an empty board, flag
    /// CloseToday, volume 0 and price 0.
    /// </summary>
    public void UpsertOrderRow(String code, OrderCodes.OrderStatus type, String board, DateTime datetime, OrderCodes.OrderType2 closeFlag, int volume, double orderPrice, OrderRecord.ValueMode hedgeType, OrderRecord.ValueKind orderType, double idx)
    {
        string direction;

        // Fixed mode joins the mode and kind texts. Any other mode also places idx between them.
        if (hedgeType == OrderRecord.ValueMode.Fixed)
        {
            direction = OrderRecord.ToText(hedgeType) + StringTable.Get(2108549437) + OrderRecord.ToText(orderType);
        }
        else
        {
            direction = OrderRecord.ToText(hedgeType) + StringTable.Get(2108544999) + Convert.ToString(idx) + StringTable.Get(2108544926) + OrderRecord.ToText(orderType);
        }
        // Either test replaces the default date with the current time.
        if (datetime == DateTime.MinValue || datetime == Convert.ToDateTime("0001/1/1 0:00:00"))
            datetime = DateTime.Now;

        int count = 0;
        for (; count <= OrdersGrid.Rows.Count - 1; ++count)
        {
            if (OrdersGrid.Rows[count].Cells[StringTable.Get(2108544899)].Value.ToString().ToLower() != code.ToLower())
                continue;

            if (type != OrderCodes.OrderStatus.Conditional)
                OrdersGrid.Rows[count].Cells[StringTable.Get(2108544107)].Value = OrderCodes.ToText(type);
            if (board != string.Empty)
                OrdersGrid.Rows[count].Cells[StringTable.Get(2108547897)].Value = board;
            if (closeFlag != OrderCodes.OrderType2.CloseToday)
                OrdersGrid.Rows[count].Cells[StringTable.Get(2108544881)].Value = OrderCodes.ToText(closeFlag);
            if (volume != 0)
                OrdersGrid.Rows[count].Cells[StringTable.Get(2108544007)].Value = volume;
            if (orderPrice != 0)
                OrdersGrid.Rows[count].Cells[StringTable.Get(2108544019)].Value = orderPrice;

            // This call builds the record text from the incoming arguments, not from the row's
            // updated cells.
            OrderDataByText(code, type, board, datetime, closeFlag, volume, orderPrice, hedgeType, orderType, idx);
            string msg = OrderCodes.ToText(type);
            mainForm.SpeakWords(StringTable.Get(2108544949) + msg + StringTable.Get(2108544593) + board + StringTable.Get(2108555204));
            // Returning here means RefreshDataGridView runs only after a row is added.
            return;
        }
        try
        {
            DataGridViewRowCollection rows = OrdersGrid.Rows;
            // The eight values fill the first eight columns by position. The remaining cells start
            // empty.
            rows.Add(code, OrderCodes.ToText(type),
                    direction, datetime,
                    board, OrderCodes.ToText(closeFlag), volume,
                    orderPrice);

            // Only Open and Close flags are spoken; any other flag adds the row silently. An
            // exception while adding or speaking is swallowed, and the refresh below still runs.
            switch (closeFlag)
            {
                case OrderCodes.OrderType2.Open:
                    mainForm.SpeakWords(StringTable.Get(2108544637) + Convert.ToString(volume) + StringTable.Get(2108544534) + board + StringTable.Get(2108555204));
                    break;
                case OrderCodes.OrderType2.Close:
                    mainForm.SpeakWords(StringTable.Get(2108544571) + Convert.ToString(volume) + StringTable.Get(2108544723) + board + StringTable.Get(2108555204));
                    break;
            }
        }
        catch (Exception)
        {
        }
        RefreshDataGridView();
    }

    /// <summary>
    /// Builds a header and a detail line. The detail line joins code, status, board, time, close
    /// flag, volume, price, mode, kind and idx with the separator.
    /// </summary>
    private void OrderDataByText(String code, OrderCodes.OrderStatus type, String board, DateTime datetime, OrderCodes.OrderType2 closeFlag,
                                    int volume, double orderPrice, OrderRecord.ValueMode hedgeType, OrderRecord.ValueKind orderType, double idx)
    {
        string separator = StringTable.Get(2108544663);
        string header = StringTable.Get(2108544754) + Convert.ToString(datetime) + StringTable.Get(2108544741) + board + separator + code;
        string detail = code + separator + OrderCodes.ToText(type) + separator + board + separator + Convert.ToString(datetime)
                        + separator + OrderCodes.ToText(closeFlag) + separator + Convert.ToString(volume) + separator + Convert.ToString(orderPrice)
                        + separator + OrderRecord.ToText(hedgeType) + separator + OrderRecord.ToText(orderType) + separator + Convert.ToString(idx);
    }

    /// <summary>
    /// Compares the theme against three StringTable names, and any other value falls to the last
    /// branch. Only the third theme also sets the cell text colour, to black.
    /// </summary>
    public void ApplyTheme(string theme)
    {
        if (theme == StringTable.Get(2108542462))
        {
            OrdersGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(208, 233, 251);
            OrdersGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(241, 249, 254);
            OrdersGrid.DefaultCellStyle.SelectionForeColor = Color.Black;
        }
        else if (theme == StringTable.Get(2108542441))
        {
            OrdersGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(223, 223, 233);
            OrdersGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(233, 233, 243);
            OrdersGrid.DefaultCellStyle.SelectionForeColor = Color.Black;
        }
        else if (theme == StringTable.Get(2108542354))
        {
            OrdersGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(240, 240, 240);
            OrdersGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(158, 158, 158);
            OrdersGrid.DefaultCellStyle.SelectionForeColor = Color.Black;
            OrdersGrid.DefaultCellStyle.ForeColor = Color.Black;
        }
        else
        {
            OrdersGrid.ColumnHeadersDefaultCellStyle.BackColor = SystemColors.ButtonFace;
            OrdersGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(107, 104, 97);
            OrdersGrid.DefaultCellStyle.SelectionForeColor = Color.White;
        }
    }

    #region iorderview member

    private void IgnoreMessage(string message, object[] objs)
    {
    }

    /// <summary>
    /// Informational messages become a message box through string.Format. That call throws
    /// FormatException when the message has more placeholders than objs provides.
    /// </summary>
    void IOrdersView.LogInfo(string message, object[] objs)
    {
        ShowMessage(message, objs);
    }

    void IOrdersView.LogError(string message, object[] objs)
    {
        // Errors go to IgnoreMessage, which does nothing with them.
        IgnoreMessage(message, objs);
    }

    private void ShowMessage(string message, object[] objs)
    {
        MessageBox.Show(string.Format(message, objs));
    }

    #endregion

    private void chartMenuItem_Click(object sender, EventArgs e)
    {
    }

    private void refreshMenuItem_Click(object sender, EventArgs e)
    {
    }

    private void ClearButton_Click(object sender, EventArgs e)
    {
    }

    private void ResetButton_Click(object sender, EventArgs e)
    {
    }

    private void SendButton_Click(object sender, EventArgs e)
    {
    }

    private void CloseButton_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Stores the selected row's index so the next LoadOrders can reselect it. Any exception here
    /// is swallowed.
    /// </summary>
    private void DataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            if (OrdersGrid.SelectedRows.Count > 0)
            {
                selectedRowIndex = OrdersGrid.SelectedRows[0].Index;
            }
        }
        catch (Exception)
        {
        }
    }

    public sealed partial class OrderRecord
    {
        /// <summary>
        /// Holds order values as public fields with no logic of its own. UpsertOrderRow takes the
        /// same kinds of values as separate arguments rather than through this class.
        /// </summary>
        public string Reference;
        public OrderRecord.ValueKind Kind;
        public double Amount;
        public OrderRecord.ValueMode Mode;
        public string Label;
        public string Name;
        public int Quantity;
        public OrderCodes.OrderType2 Type;
        public string Note;
        public string Owner;
        public DateTime StartDate;
        public DateTime EndDate;
        public OrderCodes.OrderStatus Status;
    }

    public sealed partial class OrderCodes
    {
    }
}
