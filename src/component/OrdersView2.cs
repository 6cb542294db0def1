/*
 * A WinForms control that shows one trader's orders in a read-only grid and lets the user fill or
 * cancel them. The constructor loads the rows over HTTP through LoadOrders, and UpsertOrder later
 * edits a matching row or appends a new one as order events arrive. After appending,
 * RefreshMarketData fills in market price, market value and return, and updates the main form's
 * index header. Right-click stores the row in selectedRowIndex for the menu handlers, and a plain
 * click stores lastSelectedRow so a reload can select it again. Cells are looked up by column Name
 * (such as "sCode" or "colStatus"), not by header text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using M4;
using M4.modulusfe.platform;
using M4.Properties;
using MOMS.Comm.Common;
using MOMS.OMS;
using MOMS.OMS.Presenters;
using MOMS.SampleClient.Views;
using Nevron.UI.WinForm.Controls;
using System.Management;
using System.Net.NetworkInformation;
using System.Globalization;
using System.Collections.Generic;

public sealed partial class OrdersView2 : UserControl, IOrdersView
{
    internal NUIPanel MainPanel;
    internal NGrouper HeaderGrouper;
    internal ContextMenuStrip GridContextMenu;
    internal ToolStripMenuItem CancelOrderMenuItem;
    internal ToolStripMenuItem OpenChartMenuItem;
    internal NContextMenu RowMenu;
    internal NCommand RowMenuCommand;
    internal Timer RefreshTimer;
    private IContainer components = null;
    private readonly Service service = new Service();
    private readonly OrdersPresenter presenter;
    /// <summary>
    /// AsyncOperationManager.CreateOperation captures the SynchronizationContext that is current
    /// when the constructor runs, with no user state attached.
    /// </summary>
    private readonly AsyncOperation asyncOperation;
    private readonly MainForm mainForm;
    private readonly StatusMonitor statusMonitor;
    internal GridView OrderGrid;
    internal NButton SubmitButton;
    internal NButton CancelButton;
    internal NButton RefreshButton;
    internal NButton CloseButton;
    private DataGridViewTextBoxColumn OrderIdColumn;
    private DataGridViewTextBoxColumn TicketColumn;
    private DataGridViewTextBoxColumn OrderTypeColumn;
    private DataGridViewTextBoxColumn TimeColumn;
    private DataGridViewTextBoxColumn SymbolColumn;
    private DataGridViewTextBoxColumn SideColumn;
    private DataGridViewTextBoxColumn QuantityColumn;
    private DataGridViewTextBoxColumn CumQtyColumn;
    private DataGridViewTextBoxColumn LeavesQtyColumn;
    private DataGridViewTextBoxColumn PriceColumn;
    private DataGridViewTextBoxColumn NotionalColumn;
    private DataGridViewTextBoxColumn StatusColumn;
    private DataGridViewTextBoxColumn MarketPriceColumn;
    private DataGridViewTextBoxColumn MarketValueColumn;
    private DataGridViewTextBoxColumn ReturnColumn;
    /// <summary>
    /// Row index under the last right-click on a cell. Both menu handlers compare it with
    /// Rows.Count before using it, because a reload may have left fewer rows since the click.
    /// </summary>
    private int selectedRowIndex;
    /// <summary>
    /// Holds the first ';'-separated token of the latest orders response. Only the exact value
    /// "success" lets LoadOrders touch the grid.
    /// </summary>
    private string lastResult;
    /// <summary>
    /// Server numbers and times are parsed with en-US rules, so a value like "12.5" reads the same
    /// whatever the machine's regional settings are.
    /// </summary>
    private readonly CultureInfo usCulture = new CultureInfo(@"en-US");
    private readonly Random random = new Random();
    /// <summary>
    /// Starts at 0, so the first load selects row 0 if the grid has any rows.
    /// </summary>
    private int lastSelectedRow = 0;

    public OrdersView2(MainForm mainForm, StatusMonitor statusMonitor)
    {
        this.InitializeComponent();
        this.presenter = new OrdersPresenter(this);
        this.asyncOperation = AsyncOperationManager.CreateOperation(null);
        this.mainForm = mainForm;
        this.statusMonitor = statusMonitor;
        this.LoadOrders("12344", "12345");

        // This overrides the false set in InitializeComponent.
        OrderGrid.AllowUserToResizeColumns = true;

        // Sorting is turned off on every column. The stored indices in selectedRowIndex and
        // lastSelectedRow count rows in load order and would point at other rows after a sort.
        foreach (DataGridViewColumn column in OrderGrid.Columns)
        {
            column.SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        // With no rows loaded, both menu items are disabled. SetControlsEnabled turns them back on
        // once a load adds records.
        if (OrderGrid.Rows.Count == 0)
        {
            OpenChartMenuItem.Enabled = false;
            CancelOrderMenuItem.Enabled = false;
        }

        // These values replace the white designer styles with a black grid and gold headers. A
        // later ApplyTheme call changes the header and selection colours again.
        this.OrderGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.Black;
        this.OrderGrid.ColumnHeadersDefaultCellStyle.ForeColor = ColorTranslator.FromHtml("#FFD700");

        this.OrderGrid.DefaultCellStyle.BackColor = Color.Black;
        this.OrderGrid.BackgroundColor = Color.Black;
        OrderGrid.DefaultCellStyle.SelectionBackColor = ColorTranslator.FromHtml("#FFFFFF");

        OrderGrid.DefaultCellStyle.SelectionForeColor = Color.Black; 
            this.OrderGrid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
    }

    /// <summary>
    /// The components container owns the context menu and the timer, so disposing it releases both.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }
    /// <summary>
    /// Rows are filled by position in the AddRange order: OrderId, ticket, OrderType, colTime,
    /// sCode, colSide, colQty, colCumQty, colLeavesQty, colPrice, colNotional, colStatus,
    /// MarketPrice, MarketValue, Return. The ticket, OrderType, MarketPrice, MarketValue and Return
    /// columns are hidden. Renaming any column Name breaks every lookup that uses that Name.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new Container();
        DataGridViewCellStyle style = new DataGridViewCellStyle();
        DataGridViewCellStyle style2 = new DataGridViewCellStyle();
        DataGridViewCellStyle style3 = new DataGridViewCellStyle();
        DataGridViewCellStyle style4 = new DataGridViewCellStyle();
        DataGridViewCellStyle style5 = new DataGridViewCellStyle();
        DataGridViewCellStyle style6 = new DataGridViewCellStyle();
        DataGridViewCellStyle style7 = new DataGridViewCellStyle();
        DataGridViewCellStyle style8 = new DataGridViewCellStyle();
        DataGridViewCellStyle style9 = new DataGridViewCellStyle();
        DataGridViewCellStyle style10 = new DataGridViewCellStyle();
        DataGridViewCellStyle style11 = new DataGridViewCellStyle();
        DataGridViewCellStyle style12 = new DataGridViewCellStyle();
        DataGridViewCellStyle style13 = new DataGridViewCellStyle();
        this.MainPanel = new NUIPanel();
        this.HeaderGrouper = new NGrouper();
        this.OrderGrid = new GridView();
        this.OrderIdColumn = new DataGridViewTextBoxColumn();
        this.TicketColumn = new DataGridViewTextBoxColumn();
        this.OrderTypeColumn = new DataGridViewTextBoxColumn();
        this.TimeColumn = new DataGridViewTextBoxColumn();
        this.SymbolColumn = new DataGridViewTextBoxColumn();
        this.SideColumn = new DataGridViewTextBoxColumn();
        this.QuantityColumn = new DataGridViewTextBoxColumn();
        this.CumQtyColumn = new DataGridViewTextBoxColumn();
        this.LeavesQtyColumn = new DataGridViewTextBoxColumn();
        this.PriceColumn = new DataGridViewTextBoxColumn();
        this.NotionalColumn = new DataGridViewTextBoxColumn();
        this.StatusColumn = new DataGridViewTextBoxColumn();
        this.MarketPriceColumn = new DataGridViewTextBoxColumn();
        this.MarketValueColumn = new DataGridViewTextBoxColumn();
        this.ReturnColumn = new DataGridViewTextBoxColumn();
        this.GridContextMenu = new ContextMenuStrip(this.components);
        this.OpenChartMenuItem = new ToolStripMenuItem();
        this.CancelOrderMenuItem = new ToolStripMenuItem();
        this.RefreshButton = new NButton();
        this.CancelButton = new NButton();
        this.CloseButton = new NButton();
        this.SubmitButton = new NButton();
        this.RowMenu = new NContextMenu();
        this.RowMenuCommand = new NCommand();
        this.RefreshTimer = new Timer(this.components);
        this.MainPanel.SuspendLayout();
        ((ISupportInitialize)this.HeaderGrouper).BeginInit();
        ((ISupportInitialize)this.OrderGrid).BeginInit();
        this.GridContextMenu.SuspendLayout();
        base.SuspendLayout();
        this.MainPanel.Controls.Add(this.HeaderGrouper);
        this.MainPanel.Controls.Add(this.OrderGrid);
        this.MainPanel.Controls.Add(this.RefreshButton);
        this.MainPanel.Controls.Add(this.CancelButton);
        this.MainPanel.Controls.Add(this.CloseButton);
        this.MainPanel.Controls.Add(this.SubmitButton);
        this.MainPanel.Dock = DockStyle.Fill;
        this.MainPanel.FillInfo.FillStyle = FillStyle.Solid;
        this.MainPanel.Location = new Point(0, 0);
        this.MainPanel.Name = "pnlMain";
        this.MainPanel.Palette.Scheme = ColorScheme.XP;
        this.MainPanel.Size = new Size(0x485, 0x188);
        this.MainPanel.TabIndex = 2;
        this.MainPanel.Text = "nUIPanel1";
        this.HeaderGrouper.FooterItem.ContentAlign = ContentAlignment.MiddleCenter;
        this.HeaderGrouper.FooterItem.Text = string.Empty;
        this.HeaderGrouper.HeaderItem.Text = "SELLAVIA Order Status";
        this.HeaderGrouper.Location = new Point(0x202, 80);
        this.HeaderGrouper.Name = "ngOrders";
        this.HeaderGrouper.Palette.Scheme = ColorScheme.XP;
        this.HeaderGrouper.Size = new Size(0x267, 0x2e);
        this.HeaderGrouper.TabIndex = 0x3f;
        this.HeaderGrouper.Text = "SELLAVIA Order Status";
        this.HeaderGrouper.Visible = false;
        this.OrderGrid.AllowUserToAddRows = false;
        this.OrderGrid.AllowUserToDeleteRows = false;
        this.OrderGrid.AllowUserToResizeColumns = false;
        this.OrderGrid.AllowUserToResizeRows = false;
        this.OrderGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        this.OrderGrid.BackgroundColor = Color.White;
        this.OrderGrid.BorderStyle = BorderStyle.Fixed3D;
        style.Alignment = DataGridViewContentAlignment.MiddleCenter;
        style.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
        style.SelectionBackColor = SystemColors.Highlight;
        style.SelectionForeColor = SystemColors.HighlightText;
        style.WrapMode = DataGridViewTriState.True;
        this.OrderGrid.ColumnHeadersDefaultCellStyle = style;
        this.OrderGrid.Columns.AddRange(new DataGridViewColumn[] { this.OrderIdColumn, this.TicketColumn, this.OrderTypeColumn, this.TimeColumn, this.SymbolColumn, this.SideColumn, this.QuantityColumn, this.CumQtyColumn, this.LeavesQtyColumn, this.PriceColumn, this.NotionalColumn, this.StatusColumn, this.MarketPriceColumn, this.MarketValueColumn, this.ReturnColumn });
        this.OrderGrid.ContextMenuStrip = this.GridContextMenu;
        style2.Alignment = DataGridViewContentAlignment.MiddleLeft;
        style2.BackColor = SystemColors.Window;
        style2.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
        style2.ForeColor = SystemColors.ControlText;
        style2.SelectionBackColor = SystemColors.ButtonShadow;
        style2.SelectionForeColor = SystemColors.HighlightText;
        style2.WrapMode = DataGridViewTriState.False;
        this.OrderGrid.DefaultCellStyle = style2;
        this.OrderGrid.Dock = DockStyle.Fill;
        this.OrderGrid.EditMode = DataGridViewEditMode.EditProgrammatically;
        this.OrderGrid.EnableHeadersVisualStyles = false;
        this.OrderGrid.GridColor = SystemColors.ControlDarkDark;
        this.OrderGrid.Location = new Point(0, 0);
        this.OrderGrid.MultiSelect = false;
        this.OrderGrid.Name = "dgBlotter";
        this.OrderGrid.ReadOnly = true;
        style3.Alignment = DataGridViewContentAlignment.MiddleLeft;
        style3.BackColor = SystemColors.Control;
        style3.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
        style3.ForeColor = SystemColors.WindowText;
        style3.SelectionBackColor = SystemColors.ButtonShadow;
        style3.SelectionForeColor = SystemColors.HighlightText;
        style3.WrapMode = DataGridViewTriState.True;
        this.OrderGrid.RowHeadersDefaultCellStyle = style3;
        this.OrderGrid.RowHeadersVisible = false;
        this.OrderGrid.RowHeadersWidth = 4;
        this.OrderGrid.RowTemplate.Height = 0x17;
        this.OrderGrid.RowTemplate.ReadOnly = true;
        this.OrderGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        this.OrderGrid.Size = new Size(0x483, 0x186);
        this.OrderGrid.TabIndex = 30;
        this.OrderGrid.CellClick += new DataGridViewCellEventHandler(OrderGrid_CellClick);
        this.OrderGrid.CellContentDoubleClick += new DataGridViewCellEventHandler(OrderGrid_CellContentDoubleClick);
        this.OrderGrid.CellDoubleClick += new DataGridViewCellEventHandler(OrderGrid_CellDoubleClick);
        this.OrderGrid.MouseUp += new MouseEventHandler(OrderGrid_MouseUp);
        this.GridContextMenu.Items.AddRange(new ToolStripItem[] { this.OpenChartMenuItem, this.CancelOrderMenuItem });
        this.GridContextMenu.Name = "cmOrd";
        this.GridContextMenu.Size = new Size(0x87, 0x30);
        this.OpenChartMenuItem.Name = "tsSend";
        this.OpenChartMenuItem.Size = new Size(0x86, 0x16);
        this.OpenChartMenuItem.Text = "Fill Order";
        this.OpenChartMenuItem.Click += new EventHandler(OpenChartMenuItem_Click);
        this.CancelOrderMenuItem.Name = "tsCancel";
        this.CancelOrderMenuItem.Size = new Size(0x86, 0x16);
        this.CancelOrderMenuItem.Text = "Cancel Order";
        this.CancelOrderMenuItem.Click += new EventHandler(CancelOrderMenuItem_Click);
        this.RefreshButton.Location = new Point(-1, 0x70);
        this.RefreshButton.Name = "btnGPL";
        this.RefreshButton.Palette.Scheme = ColorScheme.XP;
        this.RefreshButton.Size = new Size(80, 0x19);
        this.RefreshButton.TabIndex = 0x41;
        this.RefreshButton.Text = "GPLORD";
        this.RefreshButton.UseVisualStyleBackColor = false;
        this.RefreshButton.Visible = false;
        this.RefreshButton.Click += new EventHandler(RefreshButton_Click);
        this.CancelButton.Location = new Point(0x73, 0x8b);
        this.CancelButton.Name = "btnGPO";
        this.CancelButton.Palette.Scheme = ColorScheme.XP;
        this.CancelButton.Size = new Size(80, 0x19);
        this.CancelButton.TabIndex = 0x42;
        this.CancelButton.Text = "GPORD";
        this.CancelButton.UseVisualStyleBackColor = false;
        this.CancelButton.Visible = false;
        this.CancelButton.Click += new EventHandler(CancelButton_Click);
        this.CloseButton.Location = new Point(0x159, 0x95);
        this.CloseButton.Name = "btnGAL";
        this.CloseButton.Palette.Scheme = ColorScheme.XP;
        this.CloseButton.Size = new Size(80, 0x19);
        this.CloseButton.TabIndex = 0x45;
        this.CloseButton.Text = "Reload";
        this.CloseButton.UseVisualStyleBackColor = false;
        this.CloseButton.Visible = false;
        this.CloseButton.Click += new EventHandler(CloseButton_Click);
        this.SubmitButton.Location = new Point(0xeb, 0x8b);
        this.SubmitButton.Name = "btnGPC";
        this.SubmitButton.Palette.Scheme = ColorScheme.XP;
        this.SubmitButton.Size = new Size(80, 0x19);
        this.SubmitButton.TabIndex = 0x43;
        this.SubmitButton.Text = "DCLEAR";
        this.SubmitButton.UseVisualStyleBackColor = false;
        this.SubmitButton.Visible = false;
        this.SubmitButton.Click += new EventHandler(SubmitButton_Click);
        this.RowMenu.Commands.AddRange(new NCommand[] { this.RowMenuCommand });
        this.RowMenu.MenuOptions.ColumnOnLeft = false;
        this.RowMenuCommand.Properties.Text = "Edit Order";
        this.RefreshTimer.Interval = 0x1388;
        this.RefreshTimer.Tick += new EventHandler(RefreshTimer_Tick);
        style4.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.OrderIdColumn.DefaultCellStyle = style4;
        this.OrderIdColumn.HeaderText = "Order";
        this.OrderIdColumn.Name = "OrderId";
        this.OrderIdColumn.ReadOnly = true;
        this.TicketColumn.HeaderText = "ticket";
        this.TicketColumn.Name = "ticket";
        this.TicketColumn.ReadOnly = true;
        this.TicketColumn.Visible = false;
        this.OrderTypeColumn.HeaderText = "OrderType";
        this.OrderTypeColumn.Name = "OrderType";
        this.OrderTypeColumn.ReadOnly = true;
        this.OrderTypeColumn.Visible = false;
        style5.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.TimeColumn.DefaultCellStyle = style5;
        this.TimeColumn.HeaderText = "Time";
        this.TimeColumn.Name = "colTime";
        this.TimeColumn.ReadOnly = true;
        style6.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.SymbolColumn.DefaultCellStyle = style6;
        this.SymbolColumn.HeaderText = "Symbol";
        this.SymbolColumn.Name = "sCode";
        this.SymbolColumn.ReadOnly = true;
        this.SymbolColumn.Resizable = DataGridViewTriState.True;
        style7.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.SideColumn.DefaultCellStyle = style7;
        this.SideColumn.HeaderText = "Side";
        this.SideColumn.Name = "colSide";
        this.SideColumn.ReadOnly = true;
        style8.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.QuantityColumn.DefaultCellStyle = style8;
        this.QuantityColumn.HeaderText = "Quantity";
        this.QuantityColumn.Name = "colQty";
        this.QuantityColumn.ReadOnly = true;
        style9.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.CumQtyColumn.DefaultCellStyle = style9;
        this.CumQtyColumn.HeaderText = "Cum Qty";
        this.CumQtyColumn.Name = "colCumQty";
        this.CumQtyColumn.ReadOnly = true;
        style10.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.LeavesQtyColumn.DefaultCellStyle = style10;
        this.LeavesQtyColumn.HeaderText = "LeaveQty";
        this.LeavesQtyColumn.Name = "colLeavesQty";
        this.LeavesQtyColumn.ReadOnly = true;
        style11.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.PriceColumn.DefaultCellStyle = style11;
        this.PriceColumn.HeaderText = "Price";
        this.PriceColumn.Name = "colPrice";
        this.PriceColumn.ReadOnly = true;
        style12.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.NotionalColumn.DefaultCellStyle = style12;
        this.NotionalColumn.HeaderText = "Notional(HK$)";
        this.NotionalColumn.Name = "colNotional";
        this.NotionalColumn.ReadOnly = true;
        style13.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.StatusColumn.DefaultCellStyle = style13;
        this.StatusColumn.HeaderText = "Status";
        this.StatusColumn.Name = "colStatus";
        this.StatusColumn.ReadOnly = true;
        this.MarketPriceColumn.HeaderText = "Market Price";
        this.MarketPriceColumn.Name = "MarketPrice";
        this.MarketPriceColumn.ReadOnly = true;
        this.MarketPriceColumn.Visible = false;
        this.MarketValueColumn.HeaderText = "Market Value";
        this.MarketValueColumn.Name = "MarketValue";
        this.MarketValueColumn.ReadOnly = true;
        this.MarketValueColumn.Visible = false;
        this.ReturnColumn.HeaderText = "Return";
        this.ReturnColumn.Name = "Return";
        this.ReturnColumn.ReadOnly = true;
        this.ReturnColumn.Visible = false;
        this.AutoScaleDimensions = new SizeF(6f, 12f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.MainPanel);
        this.Name = "orders";
        this.Size = new Size(0x485, 0x188);
        this.Resize += new EventHandler(this.OrdersView2_Resize);
        this.MainPanel.ResumeLayout(false);
        ((ISupportInitialize)this.HeaderGrouper).EndInit();
        ((ISupportInitialize)this.OrderGrid).EndInit();
        this.GridContextMenu.ResumeLayout(false);
        base.ResumeLayout(false);
    }

    /// <summary>
    /// The explicit interface members pass the presenter's log calls to the private writers.
    /// </summary>
    void MOMS.SampleClient.Views.IOrdersView.LogInfo(string message, params object[] args)
    {
        this.WriteInfo(message, args);
    }
    void MOMS.SampleClient.Views.IOrdersView.LogError(string message, params object[] args)
    {
        this.WriteError(message, args);
    }
    private void WriteError(string message, object[] args)
    {
    }
    /// <summary>
    /// The message goes through string.Format, so its placeholders must match args. A placeholder
    /// with no matching argument throws FormatException back to the caller.
    /// </summary>
    private void WriteInfo(string message, object[] args)
    {
        MessageBox.Show(string.Format(message, args));
    }
    /// <summary>
    /// Each direct child of MainPanel is set to the given state unless its Name is "btnReload" or
    /// "btUpdate". Both menu items are then enabled no matter what the argument is. DoEvents pumps
    /// pending window messages so the change is painted before the method returns.
    /// </summary>
    private void SetControlsEnabled(bool enabled)
    {
        foreach (Control control in this.MainPanel.Controls)
        {
            if (control.Name != "btnReload" && control.Name != "btUpdate")
            {
                control.Enabled = enabled;
            }
        }
        OpenChartMenuItem.Enabled = true;
        CancelOrderMenuItem.Enabled = true;
        Application.DoEvents();
    }
    /// <summary>
    /// Only a right-click on a non-empty grid does anything. A hit on a cell records that row for
    /// the menu handlers. A click outside any cell keeps the earlier selectedRowIndex.
    /// </summary>
    private void OrderGrid_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        if (e.Button == System.Windows.Forms.MouseButtons.Right && this.OrderGrid.RowCount > 0)
        {
            DataGridView.HitTestInfo info = this.OrderGrid.HitTest(e.X, e.Y);
            if (info.Type == DataGridViewHitTestType.Cell)
            {
                string s = this.OrderGrid.Rows[info.RowIndex].Cells["sCode"].Value.ToString();
                this.selectedRowIndex = info.RowIndex;
            }
            else if (this.OrderGrid.SelectedRows.Count > 0)
            {
                string text2 = this.OrderGrid.SelectedRows[0].Cells["sCode"].Value.ToString();
            }
            
            // This enables the "Fill Order" item, whichever branch ran.
            this.OpenChartMenuItem.Enabled = true;
        }
    }
    /// <summary>
    /// The cancel path is: select the stored row, check the connection and authentication, read the
    /// ids from the row, ask for confirmation, then pass a CancelOrder OrderInfo to the presenter.
    /// Any exception, such as a non-numeric id, is shown in a message box.
    /// </summary>
    private void CancelOrderMenuItem_Click(object sender, EventArgs e)
    {
        try
        {
            // This guard covers a grid reloaded with fewer rows since the right-click.
            if (this.selectedRowIndex < this.OrderGrid.Rows.Count)
            {
                // Selecting the row makes SelectedRows[0] below refer to it, because MultiSelect
                // is off and whole rows are selected.
                this.OrderGrid.Rows[this.selectedRowIndex].Selected = true;
                if (this.CancelOrderMenuItem.Enabled)
                {
                    if ((this.mainForm != null) && (this.statusMonitor != null))
                    {
                        // If either check fails, the user gets the authorisation message and
                        // nothing is sent.
                        if (this.statusMonitor.IsConnected && this.mainForm.IsAuthenticated)
                        {
                            int id = Convert.ToInt32(this.OrderGrid.SelectedRows[0].Cells["OrderId"].Value);
                            string symbol = LocaleCodeMapper.ToShortCode(Convert.ToString(this.OrderGrid.SelectedRows[0].Cells["sCode"].Value));
                            // The ticket id comes from the hidden "OrderType" column. LoadOrders
                            // puts response field 2 there by position.
                            int ticketId = Convert.ToInt32(this.OrderGrid.SelectedRows[0].Cells["OrderType"].Value);
                            // Any answer other than OK returns without sending anything to the
                            // presenter.
                            if (MessageBox.Show("Would like to cancel this order?", "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                            {
                                return;
                            }
                            
                            OrderInfo cmd = new OrderInfo();
                            cmd.AcceptedAd = DateTime.Now;
                            cmd.Symbol = symbol;
                            cmd.OrderTypeReal = MOMS.Comm.Common.TradeType.CancelOrder;
                            cmd.Id = id;
                            cmd.TicketId = ticketId;
                            this.presenter.PlaceOrder(cmd);
                        }
                        else
                        {
                            MessageBox.Show("Authorisation error: You do not have rights to cancel order. Please contact your administrator.", "Invalid Authorisation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }

    /// <summary>
    /// Puts the stored row's symbol into the application settings and asks the main form to open a
    /// chart. OpenChartFromSelection takes no argument, so the settings value is the only place it
    /// can get the symbol in this code.
    /// </summary>
    private void OpenChartMenuItem_Click(object sender, EventArgs e)
    {
        string str;
        // Returns early on an empty grid or a stale index, before any row is selected.
        if (OrderGrid.Rows.Count <= 0 || selectedRowIndex >= OrderGrid.Rows.Count) return;

        this.OrderGrid.Rows[this.selectedRowIndex].Selected = true;
        if (!this.OpenChartMenuItem.Enabled)
            return;
        str = System.Convert.ToString(OrderGrid.SelectedRows[0].Cells["sCode"].Value);
        M4.Properties.Settings.Default.Symbol = str;
        mainForm.OpenChartFromSelection();
    }
    //主窗口缩放时，调整下单界面大小
    private void OrdersView2_Resize(object sender, EventArgs e)
    {
        try
        {
            // This keeps the grouper's right edge 9 pixels inside the control. For example, at
            // width 1157 with Left 514 the grouper becomes 1157 - 9 - 514 = 634 wide. Any
            // exception is ignored.
            HeaderGrouper.Width = Width - 9 - HeaderGrouper.Left;
        }
        catch (Exception)
        {
        }
    }
    public void Reset()
    {
    }
    /// <summary>
    /// Fetches the orders for this site, trader, filter and option, and rebuilds the grid from the
    /// reply. The reply is split on ';' with empty pieces dropped. Token 0 is the result, token 1
    /// is skipped, and each later token is one '|'-separated record of at least 13 fields. Field 3
    /// is never read. Any failure shows the same error box and leaves the grid as it stands at that
    /// moment.
    /// </summary>
    public void LoadOrders(string filter, string option)
    {
        try
        {
            new ConfigLoader();

            string response;
            string[] fields;

            try
            {
                // QueryTemplates.OrdersQuery must have format slots {0} to {3} for the site id,
                // trader id, filter and option.
                string request = string.Format(QueryTemplates.OrdersQuery, AppConfig.SiteId, mainForm.TraderId, filter, option);
                response = new HttpRequester().Get(request);
            }
            catch (Exception) { MessageBox.Show("Exception found in retreiving Order.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); return; }

            // Because empty pieces are dropped, an empty reply gives no tokens. results[0] then
            // throws, and the outer catch reports it. A reply of "success;;" gives just
            // ["success"].
            string[] results = response.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            lastResult = results[0];

            if (lastResult == "success")
            {
                // At least three tokens means at least one record after the result and the skipped
                // token.
                if (results.Length > 2)
                {
                    // Old rows are cleared only after a successful reply with records. A failed
                    // request keeps what was shown before.
                    OrderGrid.Rows.Clear();
                    for (int i = 2; i < results.Length; i++)
                    {
                        fields = results[i].Split(('|'));
                        string orderId = fields[0];
                        string accountId = fields[1];
                        string ticketId = fields[2];
                        // The time is parsed with en-US rules, and an unparseable value aborts the
                        // whole load.
                        DateTime time = DateTime.Parse(fields[4], usCulture);
                        string symbol = LocaleCodeMapper.ToLongCode(fields[5]);
                        // Field 6 must be the integer value of a BuySell member, which is turned
                        // into display text.
                        string side = OrderConverter.ToText((BuySell)Int32.Parse(fields[6]));
                        double quantity = Double.Parse(fields[7], usCulture);
                        double cumQty = Double.Parse(fields[8], usCulture);
                        double leavesQty = Double.Parse(fields[9], usCulture);
                        double price = Double.Parse(fields[10], usCulture);
                        double notional = Double.Parse(fields[11], usCulture);
                        // The status field is parsed as a number and stored in colStatus as that
                        // number.
                        double status = Double.Parse(fields[12], usCulture);

                        // Twelve values fill the first twelve columns by position, so MarketPrice,
                        // MarketValue and Return stay empty. The account id lands in "ticket" and
                        // the ticket id in "OrderType".
                        OrderGrid.Rows.Add(new object[] { 
                            orderId, accountId, ticketId, time, symbol, side, 
                            quantity, cumQty, leavesQty, price, notional, status });
                    }
                    SetControlsEnabled(true);
                }
                else
                {
                    if (OrderGrid.Rows.Count > 0)
                        OrderGrid.Rows.Clear();
                }

                // Selects the previous row again if it still exists. With lastSelectedRow 5 and
                // only 3 rows reloaded, nothing is selected here.
                if (lastSelectedRow >= 0 && lastSelectedRow < OrderGrid.Rows.Count)
                {
                    OrderGrid.Rows[lastSelectedRow].Selected = true;
                }

            }
        }
        catch (Exception) { MessageBox.Show("Exception found in retreiving Order.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); }
    }
    /// <summary>
    /// The order matters: UpdateMarketValue reads the MarketPrice cells that UpdateMarketPrice has
    /// just written.
    /// </summary>
    private void RefreshMarketData()
    {
        UpdateMarketPrice();
        UpdateMarketValue();
        UpdateIndexSummary();
    }
    /// <summary>
    /// Runs only for rows not Filled, Rejected or Cancelled. colCumQty is the reference price and
    /// colQty the quantity. For an Open row with market 10.5, reference 10 and quantity 200: profit
    /// 0.5, rate Round(0.05, 4) * 100 = 5, MarketValue 100 in green, Return "5 %". For a Close row
    /// with reference 10 and market 8: profit 2 and rate 25.
    /// </summary>
    private void UpdateMarketValue()
    {
        foreach (DataGridViewRow row in this.OrderGrid.Rows)
        {
            OrderConverter.OrderState state = OrderConverter.ParseState(Convert.ToString(row.Cells["colStatus"].Value));
            if ((state != OrderConverter.OrderState.Filled) && (state != OrderConverter.OrderState.Rejected) && (state != OrderConverter.OrderState.Cancelled))
            {
                double profit = 0.0;
                double rate = 0.0;
                double marketPrice = DecimalHelper.Format(row.Cells["MarketPrice"].Value);
                double openPrice = DecimalHelper.Format(row.Cells["colCumQty"].Value);
                // The quantity is rounded to a whole number before it multiplies the per-unit
                // profit.
                int quantity = (int)Math.Round((double)DecimalHelper.ToDecimal(row.Cells["colQty"].Value));
                if (row.Cells["colSide"].Value.ToString() == "Open")
                {
                    // Both prices must be non-zero, which also keeps the division from using a
                    // zero divisor. Otherwise profit stays 0 and the row is coloured dark blue.
                    if ((marketPrice != 0.0) && (openPrice != 0.0))
                    {
                        profit = marketPrice - openPrice;
                        rate = Math.Round((marketPrice / openPrice) - 1.0, 4) * 100.0;
                    }
                }
                else if (row.Cells["colSide"].Value.ToString() == "Close")
                {
                    if ((marketPrice != 0.0) && (openPrice != 0.0))
                    {
                        profit = openPrice - marketPrice;
                        rate = Math.Round((openPrice / marketPrice) - 1.0, 4) * 100.0;
                    }
                }
                else
                {
                    profit = 0.0;
                    rate = 0.0;
                }
                if (profit > 0.0)
                {
                    row.Cells["MarketValue"].Style.ForeColor = Color.Green;
                    row.Cells["Return"].Style.ForeColor = Color.Green;
                }
                else if (profit < 0.0)
                {
                    row.Cells["MarketValue"].Style.ForeColor = Color.Red;
                    row.Cells["Return"].Style.ForeColor = Color.Red;
                }
                else
                {
                    row.Cells["MarketValue"].Style.ForeColor = Color.DarkBlue;
                    row.Cells["Return"].Style.ForeColor = Color.DarkBlue;
                }
                row.Cells["MarketValue"].Value = DecimalHelper.Format(profit * quantity);
                // The rate is rounded again to two decimals, and " %" is added after it.
                row.Cells["Return"].Value = Convert.ToString(Math.Round(rate, 2)) + " %";
            }
        }
    }
    /// <summary>
    /// Fetches the account summary and writes it into the static MainForm.StatusHeaderText only
    /// when the reply splits into exactly 8 '|' fields. Field 4 appears twice in the text. An empty
    /// reply, another field count or an exception leaves the header as it was.
    /// </summary>
    private void UpdateIndexSummary()
    {
        try
        {
            string request = string.Format(QueryTemplates.AccountSummaryQuery, AppConfig.SiteId, mainForm.TraderId);

            string response = new HttpRequester().Get(request);
            if (response != string.Empty)
            {
                string[] fields = response.Split(('|'));
                if (fields.Length == 8)
                    MainForm.StatusHeaderText = string.Format("Hang Seng Index: {0} ({4})\r \r{1}\r{2}\rHS China Enterprises Index: {3} ({4})\rHS China Enterprises Futures ({7})\r\rShanghai 180 Index\r{5} ({6})", fields[0], fields[1], fields[2], fields[3], fields[4], fields[5], fields[6], fields[7]);

            }
        }
        catch (Exception) { }

    }
    /// <summary>
    /// The side text "Open" maps to Buy, and any other text maps to Sell. Only PartiallyFilled and
    /// Filled rows get a new price from QueryTemplates.GetCurrentPrice.
    /// </summary>
    private void UpdateMarketPrice()
    {
        foreach (DataGridViewRow row in this.OrderGrid.Rows)
        {
            string symbol = Convert.ToString(row.Cells["sCode"].Value);
            BuySell side = (row.Cells["colSide"].Value.ToString() == "Open") ? BuySell.Buy : BuySell.Sell;
            OrderConverter.OrderState state = OrderConverter.ParseState(Convert.ToString(row.Cells["colStatus"].Value));
            if ((state == OrderConverter.OrderState.PartiallyFilled) || (state == OrderConverter.OrderState.Filled))
            {
                row.Cells["MarketPrice"].Value = DecimalHelper.Format(QueryTemplates.GetCurrentPrice(symbol, side));
            }
        }
    }

    public double GetLastPrice(string sCode)
    {
        return 0;
    }
    /// <summary>
    /// Builds the quote request from a string-table template and the symbol. The square brackets
    /// are swapped for spaces, which keeps character positions, before the reply is parsed. A
    /// failure at any step leaves priceText empty, so the method returns 0.0 both when the fetch
    /// fails and when the price is really zero.
    /// </summary>
    public double FetchPrice(string sCode)
    {
        string priceText = string.Empty;

        try
        {
            string request = string.Format(StringTable.Get(2108544870), sCode);

            string response = new HttpRequester().Get(request).Replace('[', ' ').Replace(']', ' ');
            PriceQuote quote = QueryTemplates.ParseQuote(response);
            priceText = quote.GetPrice();
        }
        catch (Exception)
        {
        }
        return CharCodes.IsNumeric(priceText) ? Convert.ToDouble(priceText) : 0.0;
    }
    private void RefreshTimer_Tick(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// Builds 15 characters, each a letter or a digit with roughly even odds. Characters found in
    /// the string-table exclusion text are drawn again, so that text must leave at least one letter
    /// and one digit or the loop never ends.
    /// </summary>
    public string GenerateRandomCode()
    {
        string key;
        string code = "";
        for (int i = 1; i <= 15; ++i)
        {
            if (random.NextDouble() > 0.5)
            {
                do
                {
                    // Rounding random * 25 gives 0 to 25, which is 'A' to 'Z'. The two end values
                    // cover only half-width ranges, so 'A' and 'Z' come up about half as often as
                    // the other letters. The same applies to '0' and '9' below.
                    key = Convert.ToString((char)(((int)Math.Round(random.NextDouble() * 25) + ((int)'A'))));
                }
                while (StringTable.Get(2108545015).IndexOf(key) > -1);
                code += key;
            }
            else
            {
                do
                {
                    key = Convert.ToString((char)(((int)Math.Round(random.NextDouble() * 9) + ((int)'0'))));
                }
                while (StringTable.Get(2108545015).IndexOf(key) > -1);
                code += key;
            }
        }

        return code;
    }

    //更新下单记录界面
    public void UpsertOrder(string orderId, OrderConverter.OrderState status, string symbol, System.DateTime time, OrderConverter.OrderAction action, int quantity, double price, OrderData.OrderKind kind, OrderData.OrderSource source, double triggerPrice)
    {
        string openMsg;
        // This text is used only when a new row is added. A non-Normal kind gives "<kind>,
        // Trigger: <price>, <source>", and a Normal kind gives "<kind>, <source>".
        openMsg = (kind != OrderData.OrderKind.Normal) ? OrderData.ToText(kind) + ", Trigger: " + Convert.ToString(triggerPrice) + ", " + OrderData.ToText(source) : OrderData.ToText(kind) + ", " + OrderData.ToText(source);

        // DateTime.MinValue and midnight on 1900-01-01 both mean "no time" and are replaced by the
        // current time. The 1900 string is parsed with the current culture.
        if (DateTime.Compare(time, DateTime.MinValue) == 0 || DateTime.Compare(time, Convert.ToDateTime("1900/1/1 0:00:00")) == 0)
            time = System.DateTime.Now;

        int i;
        // Order ids are matched without regard to case, and only the first matching row is
        // updated.
        for (i = 0; i <= OrderGrid.Rows.Count - 1; ++i)
        {
            if (OrderGrid.Rows[i].Cells["OrderId"].Value.ToString().ToLower() != orderId.ToLower())
                continue;

            // Each field has a value that means "leave unchanged": Unchanged status, an empty
            // symbol, action None, and zero quantity or price. A real zero quantity or price
            // therefore cannot be written.
            if (status != OrderConverter.OrderState.Unchanged)
                OrderGrid.Rows[i].Cells["colStatus"].Value = OrderConverter.ToText(status);

            if (symbol != string.Empty)
                OrderGrid.Rows[i].Cells["sCode"].Value = symbol;

            if (action != OrderConverter.OrderAction.None)
                OrderGrid.Rows[i].Cells["colSide"].Value = OrderConverter.ToText(action);

            if (quantity != 0)
                OrderGrid.Rows[i].Cells["colQty"].Value = quantity;

            // The price goes into colCumQty, which UpdateMarketValue reads as the reference price.
            if (price != 0)
                OrderGrid.Rows[i].Cells["colCumQty"].Value = price;

            LogOrderUpdate(orderId, status, symbol, time, action, quantity, price, kind, source, triggerPrice);

            string statusText = OrderConverter.ToText(status);
            mainForm.SpeakWords(StringTable.Get(2108544949) + statusText + StringTable.Get(2108544593) + symbol + StringTable.Get(2108555204));

            // Returning here skips RefreshMarketData, so updating an existing row does not refresh
            // market figures.
            return;
        }

        try
        {
            // The loop ran to the end without a match, so i equals Rows.Count.
            if ((i > OrderGrid.Rows.Count - 1))
            {
                // Values fill columns by position: the status text lands in "ticket" and openMsg
                // in "OrderType". Time, symbol, side and quantity go to their own columns, and the
                // price goes to colCumQty.
                OrderGrid.Rows.Add(orderId, OrderConverter.ToText(status), openMsg, time, symbol, OrderConverter.ToText(action), quantity, price);

                // Only Buy and Sell actions are announced. Any other action adds the row silently.
                switch (action)
                {
                    case OrderConverter.OrderAction.Buy:
                        mainForm.SpeakWords(StringTable.Get(2108544637) + Convert.ToString(quantity) + StringTable.Get(2108544534) + symbol + StringTable.Get(2108555204));
                        break;
                    case OrderConverter.OrderAction.Sell:
                        mainForm.SpeakWords(StringTable.Get(2108544571) + Convert.ToString(quantity) + StringTable.Get(2108544723) + symbol + StringTable.Get(2108555204));
                        break;
                }

            }
        }
        catch (Exception) { }
        // Only a newly added row reaches this refresh, and so does the case where adding it threw
        // an exception.
        RefreshMarketData();
    }
    private void LogOrderUpdate(string orderId, OrderConverter.OrderState status, string symbol, System.DateTime time, OrderConverter.OrderAction action, int quantity, double price, OrderData.OrderKind kind, OrderData.OrderSource source, double triggerPrice)
    {
        string header = StringTable.Get(2108544754) + Convert.ToString(time) + StringTable.Get(2108544741) + symbol + StringTable.Get(2108544663) + orderId;
        string detail = orderId + StringTable.Get(2108544663) + OrderConverter.ToText(status) + StringTable.Get(2108544663) + symbol + StringTable.Get(2108544663) + Convert.ToString(time) + StringTable.Get(2108544663) + OrderConverter.ToText(action) + StringTable.Get(2108544663) + Convert.ToString(quantity) + StringTable.Get(2108544663) + Convert.ToString(price) + StringTable.Get(2108544663) + OrderData.ToText(kind) + StringTable.Get(2108544663) + OrderData.ToText(source) + StringTable.Get(2108544663) + Convert.ToString(triggerPrice);
        try
        {
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Theme names are matched exactly and with case, so any other value, including null, takes the
    /// default branch. Only "Silver" sets the text colour, so the other themes keep whatever colour
    /// was set before.
    /// </summary>
    public void ApplyTheme(string colorStr)
    {

        switch (colorStr)
        {
            case "Blue":
                {

                    this.OrderGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(208, 233, 251);
                    this.OrderGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(241, 249, 254);
                    this.OrderGrid.DefaultCellStyle.SelectionForeColor = Color.Black;
                }
                break;
            case "Grey":
                {
                    this.OrderGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(223, 223, 233);
                    this.OrderGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(233, 233, 243);
                    this.OrderGrid.DefaultCellStyle.SelectionForeColor = Color.Black;
                }
                break;
            case "Silver":
                {
                    this.OrderGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(240, 240, 240);
                    this.OrderGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(158, 158, 158);
                    this.OrderGrid.DefaultCellStyle.SelectionForeColor = Color.Black;
                    this.OrderGrid.DefaultCellStyle.ForeColor = Color.Black;
                }
                break;
            default:
            {
                this.OrderGrid.ColumnHeadersDefaultCellStyle.BackColor = SystemColors.ButtonFace;
                this.OrderGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(107, 104, 97);
                this.OrderGrid.DefaultCellStyle.SelectionForeColor = Color.White;
                break;
            }
        }
    }
    private void RefreshButton_Click(object sender, EventArgs e)
    {
    }
    private void CancelButton_Click(object sender, EventArgs e)
    {
    }
    private void SubmitButton_Click(object sender, EventArgs e)
    {
    }
    private void CloseButton_Click(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// Saves the selected row's index so LoadOrders can select it again after a reload. Exceptions
    /// are ignored.
    /// </summary>
    private void OrderGrid_CellClick(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            if (OrderGrid.SelectedRows.Count > 0)
            {
                lastSelectedRow = OrderGrid.SelectedRows[0].Index;
            }
        }
        catch (Exception)
        {
        }
    }

    private void OrderGrid_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
    }

    /// <summary>
    /// Follows the same cancel path as the menu item, but uses the current selection instead of
    /// selectedRowIndex and takes the confirmation text, which includes the id and symbol, from the
    /// string table. The row index is not checked here, so an empty selection throws and the error
    /// is shown in the message box below.
    /// </summary>
    private void OrderGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            if (CancelOrderMenuItem.Enabled)
            {
                if ((mainForm != null) && (statusMonitor != null))
                {
                    if (statusMonitor.IsConnected && mainForm.IsAuthenticated)
                    {
                        int id = Convert.ToInt32(OrderGrid.SelectedRows[0].Cells["OrderId"].Value);
                        string symbol = LocaleCodeMapper.ToShortCode(Convert.ToString(OrderGrid.SelectedRows[0].Cells["sCode"].Value));
                        // As in the menu handler, the ticket id is read from the hidden
                        // "OrderType" column.
                        int ticketId = Convert.ToInt32(OrderGrid.SelectedRows[0].Cells["OrderType"].Value);
                        if (MessageBox.Show(StringTable.Get(2108544303) + id + StringTable.Get(2108544475) + symbol + StringTable.Get(2108555000), StringTable.Get(2108554610), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                        {
                            return;
                        }
                        
                        OrderInfo cmd = new OrderInfo();
                        cmd.AcceptedAd = DateTime.Now;
                        cmd.Symbol = symbol;
                        cmd.OrderTypeReal = MOMS.Comm.Common.TradeType.CancelOrder;
                        cmd.Id = id;
                        cmd.TicketId = ticketId;
                        this.presenter.PlaceOrder(cmd);
                    }
                    else
                    {
                        MessageBox.Show("Authorisation error: You do not have rights to cancel order. Please contact your administrator.", "Invalid Authorisation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }

    public sealed partial class OrderData
    {
        public string Symbol;
        public OrderSource Source;
        public double Price;
        public OrderKind Kind;
        public string Reference;
        public string Comment;
        public int Quantity;
        public OrderConverter.OrderAction Action;
        public string Account;
        public string Description;
        public DateTime OpenedAt;
        public DateTime ClosedAt;
        public OrderConverter.OrderState State;

    }
    public sealed partial class OrderConverter
    {
        public OrderConverter()
        {
        }
    }
}
