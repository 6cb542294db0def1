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
    internal ToolStripMenuItem PlaceOrderMenuItem;
    internal ToolStripMenuItem OpenChartMenuItem;
    internal NContextMenu RowMenu;
    internal NCommand RowMenuCommand;
    internal Timer RefreshTimer;
    private IContainer components = null;
    private readonly Service service = new Service();
    private readonly OrdersPresenter presenter;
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
    private int selectedRowIndex;
    private string lastResult;
    private readonly CultureInfo usCulture = new CultureInfo(@"en-US");
    private readonly Random random = new Random();
    private int lastSelectedRow = 0;

    public OrdersView2(MainForm e, StatusMonitor x)
    {
        this.InitializeComponent();
        this.presenter = new OrdersPresenter(this);
        this.asyncOperation = AsyncOperationManager.CreateOperation(null);
        this.mainForm = e;
        this.statusMonitor = x;
        this.LoadOrders("12344", "12345");

        OrderGrid.AllowUserToResizeColumns = true;

        foreach (DataGridViewColumn cColumn in OrderGrid.Columns)
        {
            cColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        if (OrderGrid.Rows.Count == 0)
        {
            OpenChartMenuItem.Enabled = false;
            PlaceOrderMenuItem.Enabled = false;
        }

        this.OrderGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.Black;
        this.OrderGrid.ColumnHeadersDefaultCellStyle.ForeColor = ColorTranslator.FromHtml("#FFD700");

        this.OrderGrid.DefaultCellStyle.BackColor = Color.Black;
        this.OrderGrid.BackgroundColor = Color.Black;
        OrderGrid.DefaultCellStyle.SelectionBackColor = ColorTranslator.FromHtml("#FFFFFF");

        OrderGrid.DefaultCellStyle.SelectionForeColor = Color.Black; 
            this.OrderGrid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
    }

    protected override void Dispose(bool e)
    {
        if (e && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(e);
    }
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
        this.PlaceOrderMenuItem = new ToolStripMenuItem();
        this.RefreshButton = new NButton();
        this.CancelButton = new NButton();
        this.CloseButton = new NButton();
        this.SubmitButton = new NButton();
        this.RowMenu = new NContextMenu();
        this.RowMenuCommand = new NCommand();
        this.RefreshTimer = new Timer(this.components);
        ((Control)this.MainPanel).SuspendLayout();
        ((ISupportInitialize)this.HeaderGrouper).BeginInit();
        ((ISupportInitialize)this.OrderGrid).BeginInit();
        this.GridContextMenu.SuspendLayout();
        base.SuspendLayout();
        ((Control)this.MainPanel).Controls.Add(this.HeaderGrouper);
        ((Control)this.MainPanel).Controls.Add(this.OrderGrid);
        ((Control)this.MainPanel).Controls.Add(this.RefreshButton);
        ((Control)this.MainPanel).Controls.Add(this.CancelButton);
        ((Control)this.MainPanel).Controls.Add(this.CloseButton);
        ((Control)this.MainPanel).Controls.Add(this.SubmitButton);
        this.MainPanel.Dock = DockStyle.Fill;
        this.MainPanel.FillInfo.FillStyle = FillStyle.Solid;
        ((Control)this.MainPanel).Location = new Point(0, 0);
        ((Control)this.MainPanel).Name = "pnlMain";
        this.MainPanel.Palette.Scheme = ColorScheme.XP;
        ((Control)this.MainPanel).Size = new Size(0x485, 0x188);
        ((Control)this.MainPanel).TabIndex = 2;
        ((Control)this.MainPanel).Text = "nUIPanel1";
        this.HeaderGrouper.FooterItem.ContentAlign = ContentAlignment.MiddleCenter;
        this.HeaderGrouper.FooterItem.Text = string.Empty;
        this.HeaderGrouper.HeaderItem.Text = "SELLAVIA Order Status";
        ((Control)this.HeaderGrouper).Location = new Point(0x202, 80);
        ((Control)this.HeaderGrouper).Name = "ngOrders";
        this.HeaderGrouper.Palette.Scheme = ColorScheme.XP;
        ((Control)this.HeaderGrouper).Size = new Size(0x267, 0x2e);
        ((Control)this.HeaderGrouper).TabIndex = 0x3f;
        ((Control)this.HeaderGrouper).Text = "SELLAVIA Order Status";
        ((Control)this.HeaderGrouper).Visible = false;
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
        this.GridContextMenu.Items.AddRange(new ToolStripItem[] { this.OpenChartMenuItem, this.PlaceOrderMenuItem });
        this.GridContextMenu.Name = "cmOrd";
        this.GridContextMenu.Size = new Size(0x87, 0x30);
        this.OpenChartMenuItem.Name = "tsSend";
        this.OpenChartMenuItem.Size = new Size(0x86, 0x16);
        this.OpenChartMenuItem.Text = "Fill Order";
        this.OpenChartMenuItem.Click += new EventHandler(OpenChartMenuItem_Click);
        this.PlaceOrderMenuItem.Name = "tsCancel";
        this.PlaceOrderMenuItem.Size = new Size(0x86, 0x16);
        this.PlaceOrderMenuItem.Text = "Cancel Order";
        this.PlaceOrderMenuItem.Click += new EventHandler(PlaceOrderMenuItem_Click);
        ((Control)this.RefreshButton).Location = new Point(-1, 0x70);
        ((Control)this.RefreshButton).Name = "btnGPL";
        this.RefreshButton.Palette.Scheme = ColorScheme.XP;
        ((Control)this.RefreshButton).Size = new Size(80, 0x19);
        ((Control)this.RefreshButton).TabIndex = 0x41;
        ((Control)this.RefreshButton).Text = "GPLORD";
        this.RefreshButton.UseVisualStyleBackColor = false;
        ((Control)this.RefreshButton).Visible = false;
        ((Control)this.RefreshButton).Click += new EventHandler(RefreshButton_Click);
        ((Control)this.CancelButton).Location = new Point(0x73, 0x8b);
        ((Control)this.CancelButton).Name = "btnGPO";
        this.CancelButton.Palette.Scheme = ColorScheme.XP;
        ((Control)this.CancelButton).Size = new Size(80, 0x19);
        ((Control)this.CancelButton).TabIndex = 0x42;
        ((Control)this.CancelButton).Text = "GPORD";
        this.CancelButton.UseVisualStyleBackColor = false;
        ((Control)this.CancelButton).Visible = false;
        ((Control)this.CancelButton).Click += new EventHandler(CancelButton_Click);
        ((Control)this.CloseButton).Location = new Point(0x159, 0x95);
        ((Control)this.CloseButton).Name = "btnGAL";
        this.CloseButton.Palette.Scheme = ColorScheme.XP;
        ((Control)this.CloseButton).Size = new Size(80, 0x19);
        ((Control)this.CloseButton).TabIndex = 0x45;
        ((Control)this.CloseButton).Text = "Reload";
        this.CloseButton.UseVisualStyleBackColor = false;
        ((Control)this.CloseButton).Visible = false;
        ((Control)this.CloseButton).Click += new EventHandler(CloseButton_Click);
        ((Control)this.SubmitButton).Location = new Point(0xeb, 0x8b);
        ((Control)this.SubmitButton).Name = "btnGPC";
        this.SubmitButton.Palette.Scheme = ColorScheme.XP;
        ((Control)this.SubmitButton).Size = new Size(80, 0x19);
        ((Control)this.SubmitButton).TabIndex = 0x43;
        ((Control)this.SubmitButton).Text = "DCLEAR";
        this.SubmitButton.UseVisualStyleBackColor = false;
        ((Control)this.SubmitButton).Visible = false;
        ((Control)this.SubmitButton).Click += new EventHandler(SubmitButton_Click);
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
        ((Control)this.MainPanel).ResumeLayout(false);
        ((ISupportInitialize)this.HeaderGrouper).EndInit();
        ((ISupportInitialize)this.OrderGrid).EndInit();
        this.GridContextMenu.ResumeLayout(false);
        base.ResumeLayout(false);
    }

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
    private void WriteInfo(string message, object[] args)
    {
        MessageBox.Show(string.Format(message, args));
    }
    private void SetControlsEnabled(bool x)
    {
        foreach (Control cont in this.MainPanel.Controls)
        {
            if (cont.Name != "btnReload" && cont.Name != "btUpdate")
            {
                ((Control)cont).Enabled = x;
            }
        }
        OpenChartMenuItem.Enabled = true;
        PlaceOrderMenuItem.Enabled = true;
        Application.DoEvents();
    }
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
            
            this.OpenChartMenuItem.Enabled = true;
        }
    }
    private void PlaceOrderMenuItem_Click(object e, EventArgs x)
    {
        try
        {
            if (this.selectedRowIndex < this.OrderGrid.Rows.Count)
            {
                this.OrderGrid.Rows[this.selectedRowIndex].Selected = true;
                if (this.PlaceOrderMenuItem.Enabled)
                {
                    if ((this.mainForm != null) && (this.statusMonitor != null))
                    {
                        if (this.statusMonitor.IsConnected && this.mainForm.IsAuthenticated)
                        {
                            int id = Convert.ToInt32(this.OrderGrid.SelectedRows[0].Cells["OrderId"].Value);
                            string symbol = LocaleCodeMapper.ToShortCode(Convert.ToString(this.OrderGrid.SelectedRows[0].Cells["sCode"].Value));
                            int ticketId = Convert.ToInt32(this.OrderGrid.SelectedRows[0].Cells["OrderType"].Value);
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

    private void OpenChartMenuItem_Click(object e, EventArgs x)
    {
        string str;
        if (OrderGrid.Rows.Count <= 0 || selectedRowIndex >= OrderGrid.Rows.Count) return;

        this.OrderGrid.Rows[this.selectedRowIndex].Selected = true;
        if (!this.OpenChartMenuItem.Enabled)
            return;
        str = System.Convert.ToString(OrderGrid.SelectedRows[0].Cells["sCode"].Value);
        M4.Properties.Settings.Default.Symbol = str;
        mainForm.OpenChartFromSelection();
    }
    //主窗口缩放时，调整下单界面大小
    private void OrdersView2_Resize(object e, EventArgs x)
    {
        try
        {
            HeaderGrouper.Width = Width - 9 - HeaderGrouper.Left;
        }
        catch (Exception)
        {
        }
    }
    public void Reset()
    {
    }
    public void LoadOrders(string AccountID, string AccountName)
    {
        try
        {
            new ConfigLoader();

            string response;
            string[] a;

            try
            {
                string strRequest = string.Format(QueryTemplates.OrdersQuery, AppConfig.SiteId, mainForm.TraderId, AccountID, AccountName);
                response = new HttpRequester().Get(strRequest);
            }
            catch (Exception) { MessageBox.Show("Exception found in retreiving Order.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); return; }

            string[] strResults = response.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            lastResult = strResults[0];

            if (lastResult == "success")
            {
                if (strResults.Length > 2)
                {
                    OrderGrid.Rows.Clear();
                    for (int i = 2; i < strResults.Length; i++)
                    {
                        a = strResults[i].Split(('|'));
                        string strOrg_order_id = a[0];
                        string org_acc_id = a[1];
                        string org_ticket_id = a[2];
                        DateTime satTime = DateTime.Parse(a[4], usCulture);
                        string shetr_code = LocaleCodeMapper.ToLongCode(a[5]);
                        string sOrderType = OrderConverter.ToText((BuySell)Int32.Parse(a[6]));
                        double dPrice = Double.Parse(a[7], usCulture);
                        double dQty = Double.Parse(a[8], usCulture);
                        double dMatchedQty = Double.Parse(a[9], usCulture);
                        double dQtyMatched = Double.Parse(a[10], usCulture);
                        double dQtyLeft = Double.Parse(a[11], usCulture);
                        double dNexttradestamp = Double.Parse(a[12], usCulture);

                        OrderGrid.Rows.Add(new object[] { 
                            strOrg_order_id, org_acc_id, org_ticket_id, satTime, shetr_code, sOrderType, 
                            dPrice, dQty, dMatchedQty, dQtyMatched, dQtyLeft, dNexttradestamp });
                    }
                    SetControlsEnabled(true);
                }
                else
                {
                    if (OrderGrid.Rows.Count > 0)
                        OrderGrid.Rows.Clear();
                }

                if (lastSelectedRow >= 0 && lastSelectedRow < OrderGrid.Rows.Count)
                {
                    OrderGrid.Rows[lastSelectedRow].Selected = true;
                }

            }
        }
        catch (Exception) { MessageBox.Show("Exception found in retreiving Order.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); }
    }
    private void RefreshMarketData()
    {
        UpdateMarketPrice();
        UpdateMarketValue();
        UpdateIndexSummary();
    }
    private void UpdateMarketValue()
    {
        foreach (DataGridViewRow row in this.OrderGrid.Rows)
        {
            OrderConverter.OrderState code = OrderConverter.ParseState(Convert.ToString(row.Cells["colStatus"].Value));
            if ((code != OrderConverter.OrderState.Filled) && (code != OrderConverter.OrderState.Rejected) && (code != OrderConverter.OrderState.Cancelled))
            {
                double num = 0.0;
                double num2 = 0.0;
                double num3 = DecimalHelper.Format(row.Cells["MarketPrice"].Value);
                double num4 = DecimalHelper.Format(row.Cells["colCumQty"].Value);
                int num5 = (int)Math.Round((double)DecimalHelper.ToDecimal(row.Cells["colQty"].Value));
                if (row.Cells["colSide"].Value.ToString() == "Open")
                {
                    if ((num3 != 0.0) && (num4 != 0.0))
                    {
                        num = num3 - num4;
                        num2 = Math.Round((double)((num3 / num4) - 1.0), 4) * 100.0;
                    }
                }
                else if (row.Cells["colSide"].Value.ToString() == "Close")
                {
                    if ((num3 != 0.0) && (num4 != 0.0))
                    {
                        num = num4 - num3;
                        num2 = Math.Round((double)((num4 / num3) - 1.0), 4) * 100.0;
                    }
                }
                else
                {
                    num = 0.0;
                    num2 = 0.0;
                }
                if (num > 0.0)
                {
                    row.Cells["MarketValue"].Style.ForeColor = Color.Green;
                    row.Cells["Return"].Style.ForeColor = Color.Green;
                }
                else if (num < 0.0)
                {
                    row.Cells["MarketValue"].Style.ForeColor = Color.Red;
                    row.Cells["Return"].Style.ForeColor = Color.Red;
                }
                else
                {
                    row.Cells["MarketValue"].Style.ForeColor = Color.DarkBlue;
                    row.Cells["Return"].Style.ForeColor = Color.DarkBlue;
                }
                row.Cells["MarketValue"].Value = DecimalHelper.Format((double)(num * num5));
                row.Cells["Return"].Value = Convert.ToString(Math.Round(num2, 2)) + " %";
            }
        }
    }
    private void UpdateIndexSummary()
    {
        try
        {
            string request1 = string.Format(QueryTemplates.AccountSummaryQuery, AppConfig.SiteId, mainForm.TraderId);

            string strAccum1 = new HttpRequester().Get(request1);
            if (strAccum1 != string.Empty)
            {
                string[] sdata1 = strAccum1.Split(('|'));
                if (sdata1.Length == 8)
                    MainForm.StatusHeaderText = string.Format("Hang Seng Index: {0} ({4})\r \r{1}\r{2}\rHS China Enterprises Index: {3} ({4})\rHS China Enterprises Futures ({7})\r\rShanghai 180 Index\r{5} ({6})", sdata1[0], sdata1[1], sdata1[2], sdata1[3], sdata1[4], sdata1[5], sdata1[6], sdata1[7]);

            }
        }
        catch (Exception) { }

    }
    private void UpdateMarketPrice()
    {
        foreach (DataGridViewRow row in this.OrderGrid.Rows)
        {
            string str = Convert.ToString(row.Cells["sCode"].Value);
            BuySell side = (row.Cells["colSide"].Value.ToString() == "Open") ? BuySell.Buy : BuySell.Sell;
            OrderConverter.OrderState code = OrderConverter.ParseState(Convert.ToString(row.Cells["colStatus"].Value));
            if ((code == OrderConverter.OrderState.PartiallyFilled) || (code == OrderConverter.OrderState.Filled))
            {
                row.Cells["MarketPrice"].Value = DecimalHelper.Format(QueryTemplates.GetCurrentPrice(str, side));
            }
        }
    }

    public double GetLastPrice(string sCode)
    {
        double mkPrc = 0;
        return mkPrc;
    }
    public double FetchPrice(string sCode)
    {
        string mkPrc = string.Empty;

        try
        {
            string request = string.Format(StringTable.Get(2108544870), sCode);

            string sPrice = new HttpRequester().Get(request).Replace('[', ' ').Replace(']', ' ');
            PriceQuote acc = QueryTemplates.ParseQuote(sPrice);
            mkPrc = acc.GetPrice();
        }
        catch (Exception)
        {
        }
        double dPrice = CharCodes.IsNumeric(mkPrc) ? Convert.ToDouble(mkPrc) : 0.0;
        return dPrice;
    }
    private void RefreshTimer_Tick(object e, EventArgs x)
    {
    }
    public string GenerateRandomCode()
    {
        string key;
        string allowchar = "";
        for (int i = 1; i <= 15; ++i)
        {
            if (random.NextDouble() > 0.5)
            {
                do
                {
                    key = Convert.ToString((char)(((int)Math.Round(random.NextDouble() * 25) + ((int)'A'))));
                }
                while (StringTable.Get(2108545015).IndexOf(key) > -1);
                allowchar += key;
            }
            else
            {
                do
                {
                    key = Convert.ToString((char)(((int)Math.Round(random.NextDouble() * 9) + ((int)'0'))));
                }
                while (StringTable.Get(2108545015).IndexOf(key) > -1);
                allowchar += key;
            }
        }

        return allowchar;
    }

    //更新下单记录界面
    public void UpsertOrder(string key, OrderConverter.OrderState orgStatus, string msg, System.DateTime t, OrderConverter.OrderAction bs, int handsize, double nPrice, OrderData.OrderKind oDur, OrderData.OrderSource oOrdf, double stopOrderPrice)
    {
        string openMsg;
        openMsg = (oDur != OrderData.OrderKind.Normal) ? OrderData.ToText(oDur) + ", Trigger: " + Convert.ToString(stopOrderPrice) + ", " + OrderData.ToText(oOrdf) : OrderData.ToText(oDur) + ", " + OrderData.ToText(oOrdf);

        if (DateTime.Compare(t, DateTime.MinValue) == 0 || DateTime.Compare(t, Convert.ToDateTime("1900/1/1 0:00:00")) == 0)
            t = System.DateTime.Now;

        int i;
        for (i = 0; i <= OrderGrid.Rows.Count - 1; ++i)
        {
            if (OrderGrid.Rows[i].Cells["OrderId"].Value.ToString().ToLower() != key.ToLower())
                continue;

            if (orgStatus != OrderConverter.OrderState.Unchanged)
                OrderGrid.Rows[i].Cells["colStatus"].Value = OrderConverter.ToText(orgStatus);

            if (msg != string.Empty)
                OrderGrid.Rows[i].Cells["sCode"].Value = msg;

            if (bs != OrderConverter.OrderAction.None)
                OrderGrid.Rows[i].Cells["colSide"].Value = OrderConverter.ToText(bs);

            if (handsize != 0)
                OrderGrid.Rows[i].Cells["colQty"].Value = handsize;

            if (nPrice != 0)
                OrderGrid.Rows[i].Cells["colCumQty"].Value = nPrice;

            LogOrderUpdate(key, orgStatus, msg, t, bs, handsize, nPrice, oDur, oOrdf, stopOrderPrice);

            string stOrd = OrderConverter.ToText(orgStatus);
            MainForm hal = mainForm;
            hal.QueueSend(StringTable.Get(2108544949) + stOrd + StringTable.Get(2108544593) + msg + StringTable.Get(2108555204));

            return;
        }

        try
        {
            if ((i > OrderGrid.Rows.Count - 1))
            {
                OrderGrid.Rows.Add(key, OrderConverter.ToText(orgStatus), openMsg, t, msg, OrderConverter.ToText(bs), handsize, nPrice);

                switch (bs)
                {
                    case OrderConverter.OrderAction.Buy:
                        mainForm.QueueSend(StringTable.Get(2108544637) + Convert.ToString(handsize) + StringTable.Get(2108544534) + msg + StringTable.Get(2108555204));
                        break;
                    case OrderConverter.OrderAction.Sell:
                        mainForm.QueueSend(StringTable.Get(2108544571) + Convert.ToString(handsize) + StringTable.Get(2108544723) + msg + StringTable.Get(2108555204));
                        break;
                }

            }
        }
        catch (Exception) { }
        RefreshMarketData();
    }
    private void LogOrderUpdate(string key, OrderConverter.OrderState orgStatus, string msg, System.DateTime t, OrderConverter.OrderAction bs, int handsize, double nPrice, OrderData.OrderKind oDur, OrderData.OrderSource oOrdf, double indexofSO)
    {
        string str = StringTable.Get(2108544754) + Convert.ToString(t) + StringTable.Get(2108544741) + msg + StringTable.Get(2108544663) + key;
        string str2 = key + StringTable.Get(2108544663) + OrderConverter.ToText(orgStatus) + StringTable.Get(2108544663) + msg + StringTable.Get(2108544663) + Convert.ToString(t) + StringTable.Get(2108544663) + OrderConverter.ToText(bs) + StringTable.Get(2108544663) + Convert.ToString(handsize) + StringTable.Get(2108544663) + Convert.ToString(nPrice) + StringTable.Get(2108544663) + OrderData.ToText(oDur) + StringTable.Get(2108544663) + OrderData.ToText(oOrdf) + StringTable.Get(2108544663) + Convert.ToString(indexofSO);
        try
        {
        }
        catch (Exception)
        {
        }
    }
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
    private void RefreshButton_Click(object e, EventArgs x)
    {
    }
    private void CancelButton_Click(object e, EventArgs x)
    {
    }
    private void SubmitButton_Click(object e, EventArgs x)
    {
    }
    private void CloseButton_Click(object e, EventArgs x)
    {
    }
    private void OrderGrid_CellClick(object e, DataGridViewCellEventArgs x)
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

    private void OrderGrid_CellContentDoubleClick(object e, DataGridViewCellEventArgs x)
    {
    }

    private void OrderGrid_CellDoubleClick(object e, DataGridViewCellEventArgs x)
    {
        try
        {
            if (PlaceOrderMenuItem.Enabled)
            {
                if ((mainForm != null) && (statusMonitor != null))
                {
                    if (statusMonitor.IsConnected && mainForm.IsAuthenticated)
                    {
                        int id = Convert.ToInt32(OrderGrid.SelectedRows[0].Cells["OrderId"].Value);
                        string symbol = LocaleCodeMapper.ToShortCode(Convert.ToString(OrderGrid.SelectedRows[0].Cells["sCode"].Value));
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
