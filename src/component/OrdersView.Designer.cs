partial class OrdersView
{
    private System.ComponentModel.IContainer components = null;
    internal Nevron.UI.WinForm.Controls.NUIPanel ContentPanel;
    internal Nevron.UI.WinForm.Controls.NGrouper InfoGrouper;
    internal Nevron.UI.WinForm.Controls.NButton ModifyButton;
    internal Nevron.UI.WinForm.Controls.NButton CloseAllButton;
    internal Nevron.UI.WinForm.Controls.NButton OpenLimitButton;
    internal System.Windows.Forms.ContextMenuStrip GridContextMenu;
    internal System.Windows.Forms.ToolStripMenuItem SelectSymbolMenuItem;
    private System.Windows.Forms.ToolStripMenuItem OpenLimitMenuItem;
    private System.Windows.Forms.ToolStripMenuItem OpenMarketMenuItem;
    private System.Windows.Forms.ToolStripMenuItem AttachTakeProfitMenuItem;
    private System.Windows.Forms.ToolStripMenuItem AttachStopLossMenuItem;
    internal Nevron.UI.WinForm.Controls.NContextMenu NuiContextMenu;
    internal Nevron.UI.WinForm.Controls.NCommand ContextCommand;
    public System.Windows.Forms.Timer RefreshTimer;
    internal GridView OrdersGrid;
    internal Nevron.UI.WinForm.Controls.NButton CancelOrderButton;
    private System.Windows.Forms.DataGridViewTextBoxColumn AccountColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn TraderIdColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn TicketIdColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn TimeColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn SymbolColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn SideColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn QuantityColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn MarginColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn StopLossColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn TakeProfitColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn PriceColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn CurrentPriceColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn ProfitLossColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn BankReferenceColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn AccountIdColumn;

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
        this.components = new System.ComponentModel.Container();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle34 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle31 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle32 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle33 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle35 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle36 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle37 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle38 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle39 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle40 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle41 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle42 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle43 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle44 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle45 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle46 = new System.Windows.Forms.DataGridViewCellStyle();
        this.ContentPanel = new Nevron.UI.WinForm.Controls.NUIPanel();
        this.InfoGrouper = new Nevron.UI.WinForm.Controls.NGrouper();
        this.GridContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.SelectSymbolMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.OpenLimitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.OpenMarketMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.AttachTakeProfitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.AttachStopLossMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.OpenLimitButton = new Nevron.UI.WinForm.Controls.NButton();
        this.CloseAllButton = new Nevron.UI.WinForm.Controls.NButton();
        this.CancelOrderButton = new Nevron.UI.WinForm.Controls.NButton();
        this.ModifyButton = new Nevron.UI.WinForm.Controls.NButton();
        this.NuiContextMenu = new Nevron.UI.WinForm.Controls.NContextMenu();
        this.ContextCommand = new Nevron.UI.WinForm.Controls.NCommand();
        this.RefreshTimer = new System.Windows.Forms.Timer(this.components);
        this.OrdersGrid = new GridView();
        this.AccountColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.TraderIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.TicketIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.TimeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.SymbolColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.SideColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.QuantityColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.MarginColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.StopLossColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.TakeProfitColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.PriceColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.CurrentPriceColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.ProfitLossColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.BankReferenceColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.AccountIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.ContentPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.InfoGrouper)).BeginInit();
        this.GridContextMenu.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.OrdersGrid)).BeginInit();
        this.SuspendLayout();
        // 
        // ContentPanel
        // 
        this.ContentPanel.Controls.Add(this.InfoGrouper);
        this.ContentPanel.Controls.Add(this.OrdersGrid);
        this.ContentPanel.Controls.Add(this.OpenLimitButton);
        this.ContentPanel.Controls.Add(this.CloseAllButton);
        this.ContentPanel.Controls.Add(this.CancelOrderButton);
        this.ContentPanel.Controls.Add(this.ModifyButton);
        this.ContentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.ContentPanel.FillInfo.FillStyle = Nevron.UI.WinForm.Controls.FillStyle.Solid;
        this.ContentPanel.Location = new System.Drawing.Point(0, 0);
        this.ContentPanel.Name = "nuiPanelOrders";
        this.ContentPanel.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.VS;
        this.ContentPanel.Size = new System.Drawing.Size(1157, 180);
        this.ContentPanel.TabIndex = 2;
        this.ContentPanel.Text = "Orders";
        // 
        // InfoGrouper
        // 
        this.InfoGrouper.FooterItem.ContentAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.InfoGrouper.FooterItem.Text = "";
        this.InfoGrouper.HeaderItem.Text = "Orders";
        this.InfoGrouper.Location = new System.Drawing.Point(514, 80);
        this.InfoGrouper.Name = "nGrouperOrders";
        this.InfoGrouper.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.VS;
        this.InfoGrouper.Size = new System.Drawing.Size(615, 46);
        this.InfoGrouper.TabIndex = 63;
        this.InfoGrouper.Text = "Orders";
        this.InfoGrouper.Visible = false;
        // 
        // GridContextMenu
        // 
        this.GridContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SelectSymbolMenuItem,
            this.OpenLimitMenuItem,
            this.OpenMarketMenuItem,
            this.AttachTakeProfitMenuItem,
            this.AttachStopLossMenuItem});
        this.GridContextMenu.Name = "ordersAdminGridContextMenu";
        this.GridContextMenu.Size = new System.Drawing.Size(125, 114);
        // 
        // SelectSymbolMenuItem
        // 
        this.SelectSymbolMenuItem.Name = "toolStripMenuItemChart";
        this.SelectSymbolMenuItem.Size = new System.Drawing.Size(124, 22);
        this.SelectSymbolMenuItem.Text = "Chart";
        this.SelectSymbolMenuItem.Click += new System.EventHandler(this.OnChartMenuClick);
        // 
        // OpenLimitMenuItem
        // 
        this.OpenLimitMenuItem.Name = "toolStripMenuItemOpenLimit";
        this.OpenLimitMenuItem.Size = new System.Drawing.Size(124, 22);
        this.OpenLimitMenuItem.Text = "Open Limit";
        this.OpenLimitMenuItem.Click += new System.EventHandler(this.OnOpenLimitClick);
        // 
        // OpenMarketMenuItem
        // 
        this.OpenMarketMenuItem.Name = "toolStripMenuItemOpenMarket";
        this.OpenMarketMenuItem.Size = new System.Drawing.Size(124, 22);
        this.OpenMarketMenuItem.Text = "Open Market";
        this.OpenMarketMenuItem.Click += new System.EventHandler(this.OnOpenMarketClick);
        // 
        // AttachTakeProfitMenuItem
        // 
        this.AttachTakeProfitMenuItem.Name = "toolStripMenuItemModify";
        this.AttachTakeProfitMenuItem.Size = new System.Drawing.Size(124, 22);
        this.AttachTakeProfitMenuItem.Text = "Attach TP";
        this.AttachTakeProfitMenuItem.Click += new System.EventHandler(this.OnAttachTakeProfitClick);
        // 
        // AttachStopLossMenuItem
        // 
        this.AttachStopLossMenuItem.Name = "toolStripMenuItemCloseMarket";
        this.AttachStopLossMenuItem.Size = new System.Drawing.Size(124, 22);
        this.AttachStopLossMenuItem.Text = "Attach SL";
        this.AttachStopLossMenuItem.Click += new System.EventHandler(this.OnAttachStopLossClick);
        // 
        // OpenLimitButton
        // 
        this.OpenLimitButton.Location = new System.Drawing.Point(-1, 112);
        this.OpenLimitButton.Name = "nButtonOpenLimit";
        this.OpenLimitButton.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.VS;
        this.OpenLimitButton.Size = new System.Drawing.Size(80, 25);
        this.OpenLimitButton.TabIndex = 65;
        this.OpenLimitButton.Text = "Open Limit";
        this.OpenLimitButton.UseVisualStyleBackColor = false;
        this.OpenLimitButton.Visible = false;
        this.OpenLimitButton.Click += new System.EventHandler(this.OnOpenLimitButtonClick);
        // 
        // CloseAllButton
        // 
        this.CloseAllButton.Location = new System.Drawing.Point(115, 139);
        this.CloseAllButton.Name = "nButtonCloseAll";
        this.CloseAllButton.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.VS;
        this.CloseAllButton.Size = new System.Drawing.Size(80, 25);
        this.CloseAllButton.TabIndex = 66;
        this.CloseAllButton.Text = "CloseAll";
        this.CloseAllButton.UseVisualStyleBackColor = false;
        this.CloseAllButton.Visible = false;
        this.CloseAllButton.Click += new System.EventHandler(this.OnCloseAllButtonClick);
        // 
        // CancelOrderButton
        // 
        this.CancelOrderButton.Location = new System.Drawing.Point(345, 149);
        this.CancelOrderButton.Name = "nButtonCancel";
        this.CancelOrderButton.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.VS;
        this.CancelOrderButton.Size = new System.Drawing.Size(80, 25);
        this.CancelOrderButton.TabIndex = 69;
        this.CancelOrderButton.Text = "Cancel";
        this.CancelOrderButton.UseVisualStyleBackColor = false;
        this.CancelOrderButton.Visible = false;
        this.CancelOrderButton.Click += new System.EventHandler(this.OnCancelOrderButtonClick);
        // 
        // ModifyButton
        // 
        this.ModifyButton.Location = new System.Drawing.Point(235, 139);
        this.ModifyButton.Name = "nButtonModify";
        this.ModifyButton.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.VS;
        this.ModifyButton.Size = new System.Drawing.Size(80, 25);
        this.ModifyButton.TabIndex = 67;
        this.ModifyButton.Text = "Modify";
        this.ModifyButton.UseVisualStyleBackColor = false;
        this.ModifyButton.Visible = false;
        this.ModifyButton.Click += new System.EventHandler(this.OnModifyButtonClick);
        // 
        // NuiContextMenu
        // 
        this.NuiContextMenu.Commands.AddRange(new Nevron.UI.WinForm.Controls.NCommand[] {
            this.ContextCommand});
        this.NuiContextMenu.MenuOptions.ColumnOnLeft = false;
        // 
        // ContextCommand
        // 
        this.ContextCommand.Properties.Text = "Modify Order";
        // 
        // RefreshTimer
        // 
        this.RefreshTimer.Interval = 3000;
        this.RefreshTimer.Tick += new System.EventHandler(this.OnRefreshTimerTick);
        // 
        // OrdersGrid
        // 
        this.OrdersGrid.AllowUserToAddRows = false;
        this.OrdersGrid.AllowUserToDeleteRows = false;
        this.OrdersGrid.AllowUserToResizeColumns = false;
        this.OrdersGrid.AllowUserToResizeRows = false;
        this.OrdersGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        this.OrdersGrid.BackgroundColor = System.Drawing.Color.Black;
        this.OrdersGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        dataGridViewCellStyle34.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle34.BackColor = System.Drawing.Color.Black;
        dataGridViewCellStyle34.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        dataGridViewCellStyle34.ForeColor = System.Drawing.Color.White;
        dataGridViewCellStyle34.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle34.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle34.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        this.OrdersGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle34;
        this.OrdersGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.AccountColumn,
            this.TraderIdColumn,
            this.TicketIdColumn,
            this.TimeColumn,
            this.SymbolColumn,
            this.SideColumn,
            this.QuantityColumn,
            this.MarginColumn,
            this.StopLossColumn,
            this.TakeProfitColumn,
            this.PriceColumn,
            this.CurrentPriceColumn,
            this.ProfitLossColumn,
            this.BankReferenceColumn,
            this.AccountIdColumn});
        this.OrdersGrid.ContextMenuStrip = this.GridContextMenu;
        dataGridViewCellStyle31.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle31.BackColor = System.Drawing.SystemColors.Window;
        dataGridViewCellStyle31.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        dataGridViewCellStyle31.ForeColor = System.Drawing.SystemColors.ControlText;
        dataGridViewCellStyle31.SelectionBackColor = System.Drawing.SystemColors.ButtonShadow;
        dataGridViewCellStyle31.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle31.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        this.OrdersGrid.DefaultCellStyle = dataGridViewCellStyle31;
        this.OrdersGrid.Dock = System.Windows.Forms.DockStyle.Fill;
        this.OrdersGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
        this.OrdersGrid.EnableHeadersVisualStyles = false;
        this.OrdersGrid.GridColor = System.Drawing.SystemColors.ControlDarkDark;
        this.OrdersGrid.Location = new System.Drawing.Point(0, 0);
        this.OrdersGrid.MultiSelect = false;
        this.OrdersGrid.Name = "ordersAdminGrid";
        this.OrdersGrid.ReadOnly = true;
        dataGridViewCellStyle32.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle32.BackColor = System.Drawing.SystemColors.Control;
        dataGridViewCellStyle32.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        dataGridViewCellStyle32.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle32.SelectionBackColor = System.Drawing.SystemColors.ButtonShadow;
        dataGridViewCellStyle32.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle32.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        this.OrdersGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle32;
        this.OrdersGrid.RowHeadersVisible = false;
        this.OrdersGrid.RowHeadersWidth = 4;
        this.OrdersGrid.RowTemplate.Height = 23;
        this.OrdersGrid.RowTemplate.ReadOnly = true;
        this.OrdersGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        this.OrdersGrid.Size = new System.Drawing.Size(1155, 178);
        this.OrdersGrid.TabIndex = 30;
        this.OrdersGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnGridCellClick);
        this.OrdersGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnGridCellContentClick);
        this.OrdersGrid.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnGridCellContentDoubleClick);
        this.OrdersGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnGridCellDoubleClick);
        this.OrdersGrid.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.OnGridRowStateChanged);
        this.OrdersGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnGridMouseUp);
        // 
        // AccountColumn
        // 
        dataGridViewCellStyle33.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.AccountColumn.DefaultCellStyle = dataGridViewCellStyle33;
        this.AccountColumn.HeaderText = "Account";
        this.AccountColumn.Name = "AccountId";
        this.AccountColumn.ReadOnly = true;
        // 
        // TraderIdColumn
        // 
        this.TraderIdColumn.HeaderText = "TraderID";
        this.TraderIdColumn.Name = "TraderID";
        this.TraderIdColumn.ReadOnly = true;
        this.TraderIdColumn.Visible = false;
        // 
        // TicketIdColumn
        // 
        this.TicketIdColumn.HeaderText = "TicketID";
        this.TicketIdColumn.Name = "TicketID";
        this.TicketIdColumn.ReadOnly = true;
        this.TicketIdColumn.Visible = false;
        // 
        // TimeColumn
        // 
        dataGridViewCellStyle35.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.TimeColumn.DefaultCellStyle = dataGridViewCellStyle35;
        this.TimeColumn.HeaderText = "Time";
        this.TimeColumn.Name = "Time";
        this.TimeColumn.ReadOnly = true;
        // 
        // SymbolColumn
        // 
        dataGridViewCellStyle36.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.SymbolColumn.DefaultCellStyle = dataGridViewCellStyle36;
        this.SymbolColumn.HeaderText = "Symbol";
        this.SymbolColumn.Name = "Symbol";
        this.SymbolColumn.ReadOnly = true;
        this.SymbolColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
        // 
        // SideColumn
        // 
        dataGridViewCellStyle37.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.SideColumn.DefaultCellStyle = dataGridViewCellStyle37;
        this.SideColumn.HeaderText = "Side";
        this.SideColumn.Name = "Side";
        this.SideColumn.ReadOnly = true;
        // 
        // QuantityColumn
        // 
        dataGridViewCellStyle38.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.QuantityColumn.DefaultCellStyle = dataGridViewCellStyle38;
        this.QuantityColumn.HeaderText = "Quantity";
        this.QuantityColumn.Name = "Lots";
        this.QuantityColumn.ReadOnly = true;
        // 
        // MarginColumn
        // 
        dataGridViewCellStyle39.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.MarginColumn.DefaultCellStyle = dataGridViewCellStyle39;
        this.MarginColumn.HeaderText = "Margin";
        this.MarginColumn.Name = "Margin";
        this.MarginColumn.ReadOnly = true;
        // 
        // StopLossColumn
        // 
        dataGridViewCellStyle40.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.StopLossColumn.DefaultCellStyle = dataGridViewCellStyle40;
        this.StopLossColumn.HeaderText = "Sl";
        this.StopLossColumn.Name = "SL";
        this.StopLossColumn.ReadOnly = true;
        // 
        // TakeProfitColumn
        // 
        dataGridViewCellStyle41.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.TakeProfitColumn.DefaultCellStyle = dataGridViewCellStyle41;
        this.TakeProfitColumn.HeaderText = "Tp";
        this.TakeProfitColumn.Name = "TP";
        this.TakeProfitColumn.ReadOnly = true;
        // 
        // PriceColumn
        // 
        dataGridViewCellStyle42.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.PriceColumn.DefaultCellStyle = dataGridViewCellStyle42;
        this.PriceColumn.HeaderText = "Price";
        this.PriceColumn.Name = "Price";
        this.PriceColumn.ReadOnly = true;
        // 
        // CurrentPriceColumn
        // 
        dataGridViewCellStyle43.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.CurrentPriceColumn.DefaultCellStyle = dataGridViewCellStyle43;
        this.CurrentPriceColumn.HeaderText = "C.Price";
        this.CurrentPriceColumn.Name = "ExchangeMiddle";
        this.CurrentPriceColumn.ReadOnly = true;
        // 
        // ProfitLossColumn
        // 
        dataGridViewCellStyle44.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.ProfitLossColumn.DefaultCellStyle = dataGridViewCellStyle44;
        this.ProfitLossColumn.HeaderText = "Pl";
        this.ProfitLossColumn.Name = "PL";
        this.ProfitLossColumn.ReadOnly = true;
        // 
        // BankReferenceColumn
        // 
        dataGridViewCellStyle45.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.BankReferenceColumn.DefaultCellStyle = dataGridViewCellStyle45;
        this.BankReferenceColumn.HeaderText = "FedBankRef";
        this.BankReferenceColumn.Name = "FedBankRef";
        this.BankReferenceColumn.ReadOnly = true;
        this.BankReferenceColumn.Visible = false;
        // 
        // AccountIdColumn
        // 
        dataGridViewCellStyle46.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.AccountIdColumn.DefaultCellStyle = dataGridViewCellStyle46;
        this.AccountIdColumn.HeaderText = "AccoID";
        this.AccountIdColumn.Name = "AccountID";
        this.AccountIdColumn.ReadOnly = true;
        // 
        // OrdersView
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.ContentPanel);
        this.Name = "OrdersView";
        this.Size = new System.Drawing.Size(1157, 180);
        this.Resize += new System.EventHandler(this.OnViewResize);
        this.ContentPanel.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.InfoGrouper)).EndInit();
        this.GridContextMenu.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.OrdersGrid)).EndInit();
        this.ResumeLayout(false);
    }
}
