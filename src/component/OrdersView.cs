/*
 * Shows a trader's orders in a grid filled from a text response fetched over HTTP, and keeps that
 * grid current on a 3-second schedule. It also turns menu and double-click actions on the selected
 * row into OrderInfo requests, which it passes to the presenter. The constructor does the first
 * full load with LoadOrders and sets the account summary. After that, each refresh runs SyncRows,
 * which calls BuildOrdersTable. If the server's order count differs from the grid's row count,
 * BuildOrdersTable rebuilds the grid and asks the owning form's other two views to reload;
 * otherwise SyncRows copies the returned values into rows with matching keys. The row indices kept
 * in selectedRowIndex and contextRowIndex link the click handlers to the reload and menu code.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using M4;
using MOMS.Comm.Common;
using MOMS.OMS.Presenters;
using MOMS.SampleClient.Views;
using Timer = System.Windows.Forms.Timer;

public sealed partial class OrdersView : UserControl,
    IOrdersView
{
    #region Private Fields
    
    private Thread syncThread;

    /// <summary>
    /// Receives every order the handlers build, through PlaceOrder; it is created with this view as
    /// its IOrdersView, so it can call back into LogInfo and LogError.
    /// </summary>
    private readonly OrdersPresenter presenter;

    /// <summary>
    /// AsyncOperationManager.CreateOperation captures the synchronization context of the thread
    /// that runs the constructor, which is the UI thread when the control is created there.
    /// </summary>
    private readonly AsyncOperation asyncOperation;

    private readonly M4.modulusfe.platform.Service platformService = new M4.modulusfe.platform.Service();

    /// <summary>
    /// Fixed en-US culture for every DateTime.Parse and double.Parse of server fields, so a field
    /// such as "1.2345" reads as 1.2345 even when the user's regional settings use a comma as the
    /// decimal separator.
    /// </summary>
    private readonly CultureInfo culture = new CultureInfo("en-US");

    /// <summary>
    /// One shared generator for GenerateRandomId; making a new Random on each call could seed
    /// several instances from the same clock tick and repeat the same sequence.
    /// </summary>
    private readonly Random random = new Random();

    /// <summary>
    /// Row last picked by a cell click; LoadOrders reselects it after rebuilding the grid, but only
    /// while it is still within 0..Rows.Count-1, so a shrunken list simply loses the selection.
    /// </summary>
    private int selectedRowIndex = 0;
    
    private readonly MainForm mainForm;
    
    private readonly StatusMonitor statusMonitor;

    /// <summary>
    /// Row under the last right-click that hit a cell; OnChartMenuClick and OnConfirmClose select
    /// it again before reading SelectedRows[0], so their action targets the row the menu was opened
    /// on.
    /// </summary>
    private int contextRowIndex;

    /// <summary>
    /// First record of the latest orders response; both LoadOrders and BuildOrdersTable parse the
    /// remaining records only when it equals the expected status string.
    /// </summary>
    private string responseStatus;

    private double lastPrice;

    private string lastMessage;

    #endregion

    #region Constructors and Destructors
    
    public OrdersView(MainForm owner, StatusMonitor monitor)
    {
        // Must run first because it creates OrdersGrid, the menu items and the components
        // container that the rest of the constructor uses.
        InitializeComponent();
        // These colors override the designer's cell styles; for example the designer's
        // DefaultCellStyle back color is the system window color and becomes black here.
        this.OrdersGrid.BackgroundColor = Color.Black;
        this.OrdersGrid.DefaultCellStyle.BackColor = Color.Black;
        this.OrdersGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.Black;
        // Header text color and selection color are parsed from HTML color strings held in the
        // string table.
        this.OrdersGrid.ColumnHeadersDefaultCellStyle.ForeColor = ColorTranslator.FromHtml(StringTable.Get(2108544337));
        this.OrdersGrid.DefaultCellStyle.SelectionBackColor = ColorTranslator.FromHtml(StringTable.Get(2108544323));
        this.OrdersGrid.DefaultCellStyle.SelectionForeColor = Color.White;
        this.OrdersGrid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.presenter = new OrdersPresenter(this);
        this.asyncOperation = AsyncOperationManager.CreateOperation(null);
        // mainForm must be assigned before LoadOrders and RefreshAccountSummary run, because both
        // read mainForm.TraderId to build their URLs.
        this.mainForm = owner;
        this.statusMonitor = monitor;
        // Both query arguments come from the same string-table entry; SyncRows and SyncRowsSafe
        // pass this same pair, so the timed refresh queries the same order set as this first load.
        this.LoadOrders(StringTable.Get(2108548836), StringTable.Get(2108548836));
        this.RefreshAccountSummary();
        // Overrides the designer, which turned column resizing off.
        this.OrdersGrid.AllowUserToResizeColumns = true;
        foreach (DataGridViewColumn dataGridViewColumn in this.OrdersGrid.Columns)
        {
            // Sorting would reorder rows; keeping server order means the stored row indices keep
            // pointing at the same orders between refreshes.
            dataGridViewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
        }
        // If the first load produced no rows (empty list or failed request), all five menu items
        // start disabled; a later LoadOrders that finds orders calls SetControlsEnabled, which
        // turns them back on.
        bool isEmpty = this.OrdersGrid.Rows.Count == 0;
        if (isEmpty)
        {
            this.SelectSymbolMenuItem.Enabled = false;
            this.OpenMarketMenuItem.Enabled = false;
            this.OpenLimitMenuItem.Enabled = false;
            this.AttachTakeProfitMenuItem.Enabled = false;
            this.AttachStopLossMenuItem.Enabled = false;
        }
        // System.Timers.Timer raises Elapsed on a thread-pool thread; setting SynchronizingObject
        // to this control makes it marshal each Elapsed through the control, so OnRefreshElapsed
        // can touch the grid. Adding the timer to components ties its disposal to the designer's
        // Dispose.
        System.Timers.Timer timer = new System.Timers.Timer(3000.0);
        timer.Elapsed += this.OnRefreshElapsed;
        timer.SynchronizingObject = this;
        timer.Enabled = true;
        this.components.Add(timer);
    }

    #endregion

    #region Public Methods and Operators

    public void RefreshView()
    {
    }

    public void ReportStatus(string status)
    {
    }

    /// <summary>
    /// Rebuilds the grid from the orders query. The response is split into records on a separator
    /// string with empty entries dropped. Record 0 is the status, record 1 is skipped, and records
    /// 2 onward are orders with pipe-separated fields 0..15. For example, a response that yields 5
    /// records becomes 3 grid rows.
    /// </summary>
    public void LoadOrders(string filter, string option)
    {
        try
        {
            new ConfigLoader();
            string response;
            try
            {
                // The URL is built from the site id, the owning form's trader id and the two
                // arguments.
                string url = string.Format(QueryTemplates.OrdersQuery, AppConfig.SiteId, this.mainForm.TraderId,
                                           filter, option);
                response = new HttpRequester().Get(url);
            }
            catch (Exception ex)
            {
                // A failed request shows a warning and returns before the grid is touched, so the
                // old rows stay visible.
                MessageBox.Show(StringTable.Get(2108544508), StringTable.Get(2108554540), MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                return;
            }
            string[] data = response.Split(new string[]
                {
                    StringTable.Get(2108552590)
                }, StringSplitOptions.RemoveEmptyEntries);
            // An empty response gives an empty array, and data[0] then throws; the outer catch
            // shows the same warning as a failed request.
            this.responseStatus = data[0];
            if (this.responseStatus == StringTable.Get(2108544413))
            {
                // Three or more records means at least one order line; with only the status record
                // and the skipped record, the else branch below empties the grid.
                if (data.Length > 2)
                {
                    // The grid is cleared only once replacement data has arrived; if a later
                    // record fails to parse, the rows added before it remain and the outer catch
                    // shows the warning.
                    this.OrdersGrid.Rows.Clear();
                    // Starts at 2 because records 0 and 1 are not order lines. Field 3 is not
                    // read.
                    for (int i = 2; i < data.Length; i++)
                    {
                        string[] array = data[i].Split(new char[]
                            {
                                '|'
                            });
                        string account = array[0];
                        string traderId = array[1];
                        string ticketId = array[2];
                        // Dates and numbers all parse with the fixed culture; any malformed field
                        // throws and ends the whole load at that record.
                        DateTime time = DateTime.Parse(array[4],
                                                        this.culture);
                        // The grid holds the long symbol form; handlers that send orders convert
                        // it back with ToShortCode.
                        string tradeSymb = LocaleCodeMapper.ToLongCode(array[5]);
                        // Field 6 is an integer code cast to BuySell, then shown as text; later
                        // code compares that text with string-table entries to recover the side.
                        string side = OrderHelpers.ToText((BuySell)int.Parse(array[6]));
                        double quantity = double.Parse(array[7],
                                                   this.culture);
                        double margin = double.Parse(array[8],
                                                    this.culture);
                        double stopLoss = double.Parse(array[9],
                                                    this.culture);
                        double takeProfit = double.Parse(array[10],
                                                    this.culture);
                        double price = double.Parse(array[11],
                                                    this.culture);
                        double currentPrice = double.Parse(
                                array[12],
                                this.culture);
                        double profit = double.Parse(array[13],
                                                    this.culture);
                        double bankReference = double.Parse(array[14],
                                                    this.culture);
                        double accountId = double.Parse(array[15],
                                                    this.culture);
                        DataGridViewRowCollection rows = this.OrdersGrid.Rows;
                        // The value order must match the designer's column order (Account,
                        // TraderID, TicketID, Time, Symbol, Side, Lots, Margin, SL, TP, Price,
                        // ExchangeMiddle, PL, FedBankRef, AccountID); adding or moving a column in
                        // the designer means changing this array too.
                        object[] values = new object[]
                        {
                            account,
                            traderId,
                            ticketId,
                            time,
                            tradeSymb,
                            side,
                            quantity,
                            margin,
                            stopLoss,
                            takeProfit,
                            price,
                            currentPrice,
                            profit,
                            bankReference,
                            accountId
                        };
                        rows.Add(values);
                    }
                    // Re-enables the panel's controls and the context menu items that the
                    // constructor may have disabled.
                    this.SetControlsEnabled(true);
                }
                else
                {
                    if (this.OrdersGrid.Rows.Count > 0)
                    {
                        this.OrdersGrid.Rows.Clear();
                    }
                }
                // Restores the user's last clicked row after the rebuild, if that index still
                // exists.
                if ((this.selectedRowIndex >= 0) && (this.selectedRowIndex < this.OrdersGrid.Rows.Count))
                {
                    this.OrdersGrid.Rows[this.selectedRowIndex].Selected = true;
                }
            }
        }
        catch (Exception ex2)
        {
            // Any parse or index failure ends here with the same warning; rows already added in
            // this pass stay in the grid.
            MessageBox.Show(StringTable.Get(2108544508), StringTable.Get(2108554540), MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation);
        }
    }

    /// <summary>
    /// Fetches the same orders query and decides between a full reload and a light update. If the
    /// grid's row count differs from the number of order lines (records minus 2), it calls
    /// LoadOrders and returns a table with no rows. Otherwise it returns one row per order holding
    /// six values. For example, with 3 grid rows, 6 records trigger a reload, while 5 records yield
    /// a 3-row table.
    /// </summary>
    public DataTable BuildOrdersTable(string filter, string option)
    {
        DataTable dataTable = new DataTable(StringTable.Get(2108544404));
        DataColumn dataColumn = new DataColumn(StringTable.Get(2108544393));
        dataTable.Columns.Add(dataColumn);
        dataColumn = new DataColumn(StringTable.Get(2108544443));
        dataTable.Columns.Add(dataColumn);
        dataColumn = new DataColumn(StringTable.Get(2108544434));
        dataTable.Columns.Add(dataColumn);
        dataColumn = new DataColumn(StringTable.Get(2108544425));
        dataTable.Columns.Add(dataColumn);
        dataColumn = new DataColumn(StringTable.Get(2108544089));
        dataTable.Columns.Add(dataColumn);
        dataColumn = new DataColumn(StringTable.Get(2108544073));
        dataTable.Columns.Add(dataColumn);
        try
        {
            // Starts empty so that a failed request, whose exception is discarded, splits into
            // zero records; records[0] then throws, the outer catch swallows it, and the caller
            // gets the six columns with no rows.
            string response = string.Empty;
            try
            {
                string url = string.Format(QueryTemplates.OrdersQuery, AppConfig.SiteId, this.mainForm.TraderId, filter, option);
                response = new HttpRequester().Get(url);
            }
            catch (Exception ex)
            {
            }
            string[] records = response.Split(new string[]
                {
                    StringTable.Get(2108552590)
                }, StringSplitOptions.RemoveEmptyEntries);
            this.responseStatus = records[0];
            if (this.responseStatus == StringTable.Get(2108544413))
            {
                // A count mismatch means orders were added or removed on the server, so matching
                // by key is not enough and the grid is rebuilt.
                if (this.OrdersGrid.Rows.Count != records.Length - 2)
                {
                    this.LoadOrders(StringTable.Get(2108548836), StringTable.Get(2108548836));
                    // Positions and history are reloaded only when the owning form and both of
                    // those views exist.
                    if (this.mainForm != null && this.mainForm.PositionsView != null && this.mainForm.HistoryView != null)
                    {
                        this.mainForm.PositionsView.LoadOrders(StringTable.Get(2108544123), StringTable.Get(2108544123));
                        this.mainForm.HistoryView.LoadOrders(StringTable.Get(2108544115), StringTable.Get(2108544123));
                    }
                }
                else
                {
                    // With exactly two records and an empty grid, the counts match (0 = 0), and
                    // this check skips the loop.
                    if (records.Length > 2)
                    {
                        for (int i = 2; i < records.Length; i++)
                        {
                            string[] fields = records[i].Split(new char[]
                                {
                                    '|'
                                });
                            string account = fields[0];
                            string traderId = fields[1];
                            string ticketId = fields[2];
                            string reserved = fields[3];
                            // Parsed the same way as in LoadOrders, except that the symbol is kept
                            // in the server's form.
                            DateTime time = DateTime.Parse(fields[4], this.culture);
                            string tradeSymb = fields[5];
                            string side = OrderHelpers.ToText((BuySell)int.Parse(fields[6]));
                            double quantity = double.Parse(fields[7], this.culture);
                            double margin = double.Parse(fields[8], this.culture);
                            double stopLoss = double.Parse(fields[9], this.culture);
                            double takeProfit = double.Parse(fields[10], this.culture);
                            double price = double.Parse(fields[11], this.culture);
                            double currentPrice = double.Parse(fields[12], this.culture);
                            double profit = double.Parse(fields[13], this.culture);
                            double bankReference = double.Parse(fields[14], this.culture);
                            double accountId = double.Parse(fields[15], this.culture);
                            // Only six fields go into the table; SyncRows and SyncRowsSafe copy
                            // these into the matching grid row.
                            DataRow dataRow = dataTable.NewRow();
                            dataRow[StringTable.Get(2108544393)] = account;
                            dataRow[StringTable.Get(2108544443)] = stopLoss;
                            dataRow[StringTable.Get(2108544434)] = takeProfit;
                            dataRow[StringTable.Get(2108544425)] = price;
                            dataRow[StringTable.Get(2108544089)] = currentPrice;
                            dataRow[StringTable.Get(2108544073)] = profit;
                            dataTable.Rows.Add(dataRow);
                        }
                    }
                }
                return dataTable;
            }
        }
        catch (Exception ex2)
        {
        }
        return dataTable;
    }

    public double GetQuote(string symbol)
    {
        return 0.0;
    }

    public double FetchQuote(string symbol)
    {
        string priceText = string.Empty;
        try
        {
            string url = string.Format(StringTable.Get(2108544870), symbol);
            string response = new HttpRequester().Get(url).Replace('[', ' ').Replace(']', ' ');
            PriceQuote quote = QueryTemplates.ParseQuote(response);
            priceText = quote.GetPrice();
        }
        catch (Exception ex)
        {
        }
        return CharCodes.IsNumeric(priceText) ? Convert.ToDouble(priceText) : 0.0;
    }

    /// <summary>
    /// Builds a 15-character id. For each character a coin flip chooses between an uppercase letter
    /// and a digit. Round(x*25+65) spans 65..90 ('A'..'Z') and Round(x*9+48) spans 48..57
    /// ('0'..'9'); the end characters get half as wide a range as the others. For example, x = 0.5
    /// gives 77.5, which Math.Round's to-even rule makes 78, 'N'.
    /// </summary>
    public string GenerateRandomId()
    {
        string character;
        string id = string.Empty;
        for (int i = 1; i <= 15; i++)
        {
            if (this.random.NextDouble() > 0.5)
            {
                character = Convert.ToString((char)Math.Round(this.random.NextDouble() * 25.0 + 65.0));
                while (true)
                {
                    // Characters found in the string-table exclusion list are drawn again; that
                    // list must leave at least one letter and one digit allowed, or this loop
                    // never ends.
                    if (StringTable.Get(2108545015).IndexOf(character) <= -1)
                    {
                        break;
                    }
                    character = Convert.ToString((char)Math.Round(this.random.NextDouble() * 25.0 + 65.0));
                }
                id += character;
            }
            else
            {
                character = Convert.ToString((char)Math.Round(this.random.NextDouble() * 9.0 + 48.0));
                while (true)
                {
                    if (StringTable.Get(2108545015).IndexOf(character) <= -1)
                    {
                        break;
                    }
                    character = Convert.ToString((char)Math.Round(this.random.NextDouble() * 9.0 + 48.0));
                }
                id += character;
            }
        }
        return id;
    }

    /// <summary>
    /// Updates the grid row whose id cell matches orderId, ignoring case, or appends a new row if
    /// none matches. On update, only arguments that differ from their "no value" defaults overwrite
    /// cells: status other than Limit_Order, a non-empty symbol, kind other than Market, quantity
    /// other than 0, and price other than 0.0. A call with quantity 0 and price 0.0 therefore keeps
    /// the row's existing quantity and price.
    /// </summary>
    public void UpsertOrderRow(string orderId, OrderHelpers.OrderStatus status, string symbol, DateTime time,
                    OrderHelpers.OrderKind kind, int quantity, double price, OrderRecord.ExecutionType execution,
                    OrderRecord.TradeDirection direction, double executionPrice)
    {
        // TradeIn descriptions join execution and direction with one separator; every other
        // execution type also includes executionPrice between two other separators.
        string description = execution == OrderRecord.ExecutionType.TradeIn ? OrderRecord.ToText(execution) + StringTable.Get(2108549437) + OrderRecord.ToText(direction) : OrderRecord.ToText(execution) +
                        StringTable.Get(2108544999) + Convert.ToString(executionPrice) +
                        StringTable.Get(2108544926) + OrderRecord.ToText(direction);
        // A missing time, DateTime.MinValue or the fixed date from the string table, is replaced
        // with the current local time.
        if (DateTime.Compare(time, DateTime.MinValue) == 0 ||
                    DateTime.Compare(time, Convert.ToDateTime(StringTable.Get(2108544917))) == 0)
        {
            time = DateTime.Now;
        }
        for (int i = 0; i <= this.OrdersGrid.Rows.Count - 1; i++)
        {
            // Both sides are lowercased, so "ab12" and "AB12" count as the same order; the first
            // match wins.
            if (this.OrdersGrid.Rows[i].Cells[StringTable.Get(2108544899)].Value.ToString().ToLower() ==
                        orderId.ToLower())
            {
                if (status != OrderHelpers.OrderStatus.Limit_Order)
                {
                    this.OrdersGrid.Rows[i].Cells[StringTable.Get(2108544107)].Value = OrderHelpers.ToText(status);
                }
                if (symbol != string.Empty)
                {
                    this.OrdersGrid.Rows[i].Cells[StringTable.Get(2108547897)].Value = symbol;
                }
                if (kind != OrderHelpers.OrderKind.Market)
                {
                    this.OrdersGrid.Rows[i].Cells[StringTable.Get(2108544881)].Value = OrderHelpers.ToText(kind);
                }
                if (quantity != 0)
                {
                    this.OrdersGrid.Rows[i].Cells[StringTable.Get(2108544007)].Value = quantity;
                }
                if (price != 0.0)
                {
                    this.OrdersGrid.Rows[i].Cells[StringTable.Get(2108544019)].Value = price;
                }
                // The update path speaks the new status and returns early, so it does not run
                // UpdateRows; prices and colors for that row change on the next refresh.
                this.BuildLogLine(orderId, status, symbol, time, kind, quantity, price, execution, direction, executionPrice);
                this.mainForm.SpeakWords(StringTable.Get(2108544949) + OrderHelpers.ToText(status) + StringTable.Get(2108544593) + symbol +
                                StringTable.Get(2108555204));
                return;
            }
        }
        try
        {
            // Rows.Add with values fills the grid's columns positionally in designer order, so
            // these eight values land in the first eight columns; any exception here is discarded
            // and UpdateRows still runs.
            this.OrdersGrid.Rows.Add(orderId, OrderHelpers.ToText(status), description, time, symbol, OrderHelpers.ToText(kind), quantity, price);
            // Only Buy and Sell kinds are announced; other kinds are added without speech.
            switch (kind)
            {
                case OrderHelpers.OrderKind.Buy:
                    this.mainForm.SpeakWords(StringTable.Get(2108544637) + Convert.ToString(quantity) + StringTable.Get(2108544534) + symbol +
                                    StringTable.Get(2108555204));
                    break;
                case OrderHelpers.OrderKind.Sell:
                    this.mainForm.SpeakWords(StringTable.Get(2108544571) + Convert.ToString(quantity) + StringTable.Get(2108544723) + symbol +
                                    StringTable.Get(2108555204));
                    break;
            }
        }
        catch (Exception ex)
        {
        }
        this.UpdateRows();
    }

    /// <summary>
    /// Explicit interface member; the presenter's info messages appear as a message box through
    /// ShowLogMessage.
    /// </summary>
    void MOMS.SampleClient.Views.IOrdersView.LogInfo(string format, object[] args)
    {
        this.ShowLogMessage(format, args);
    }

    void MOMS.SampleClient.Views.IOrdersView.LogError(string format, object[] args)
    {
        this.LogErrorMessage(format, args);
    }
    
    /// <summary>
    /// Prices are refreshed first so that ColorRows compares against the latest current price; the
    /// account summary comes last.
    /// </summary>
    private void UpdateRows()
    {
        this.UpdateCurrentPrices();
        this.ColorRows();
        this.RefreshAccountSummary();
    }

    /// <summary>
    /// Colors two cells of each row by the sign of a per-unit profit. If the side text equals the
    /// Buy entry, profit is current minus entry price; otherwise it is entry minus current. For
    /// example, a buy at 1.2000 with current 1.2050 gives +0.0050 (green); the same numbers on a
    /// sell give −0.0050 (red).
    /// </summary>
    private void ColorRows()
    {
        foreach (DataGridViewRow dataGridViewRow in OrdersGrid.Rows)
        {
            OrderHelpers.OrderStatus status =
                OrderHelpers.ParseStatus(Convert.ToString(dataGridViewRow.Cells[StringTable.Get(2108544107)].Value));
            // Rows with these three statuses keep whatever colors they already have.
            if (status == OrderHelpers.OrderStatus.Attach_SL || status == OrderHelpers.OrderStatus.Market_Order ||
                        status == OrderHelpers.OrderStatus.Close_Market) continue;

            double profit = 0.0;
            double currentPrice = DecimalHelper.Format(dataGridViewRow.Cells[StringTable.Get(2108544030)].Value);
            double price = DecimalHelper.Format(dataGridViewRow.Cells[StringTable.Get(2108544019)].Value);
            int quantity = (int) Math.Round((double) DecimalHelper.ToDecimal(dataGridViewRow.Cells[StringTable.Get(2108544007)].Value));
            // If either price is 0.0, profit stays 0.0 and the row is shown dark blue, the same as
            // a break-even order.
            if (currentPrice != 0.0 && price != 0.0)
            {
                profit = Convert.ToString(dataGridViewRow.Cells[StringTable.Get(2108544881)].Value) == StringTable.Get(2108546305)
                          ? currentPrice - price
                          : price - currentPrice;
            }
            if (profit > 0.0)
            {
                dataGridViewRow.Cells[StringTable.Get(2108544061)].Style.ForeColor = Color.Green;
                dataGridViewRow.Cells[StringTable.Get(2108544044)].Style.ForeColor = Color.Green;
            }
            else
            {
                if (profit < 0.0)
                {
                    dataGridViewRow.Cells[StringTable.Get(2108544061)].Style.ForeColor = Color.Red;
                    dataGridViewRow.Cells[StringTable.Get(2108544044)].Style.ForeColor = Color.Red;
                }
                else
                {
                    dataGridViewRow.Cells[StringTable.Get(2108544061)].Style.ForeColor = Color.DarkBlue;
                    dataGridViewRow.Cells[StringTable.Get(2108544044)].Style.ForeColor = Color.DarkBlue;
                }
            }
        }
    }
    
    /// <summary>
    /// Sets the owning form's static status header from the account summary query. Only a response
    /// of exactly eight pipe-separated fields is used, each filling one placeholder of the
    /// string-table format; for example, "a|b|c|d|e|f|g|h" has 8 fields. Any other field count, an
    /// empty response or an exception leaves the header unchanged.
    /// </summary>
    private void RefreshAccountSummary()
    {
        try
        {
            string url = string.Format(QueryTemplates.AccountSummaryQuery, AppConfig.SiteId,
                                        this.mainForm.TraderId);
            string response = new HttpRequester().Get(url);
            if (response != string.Empty)
            {
                string[] fields = response.Split(new char[]
                    {
                        '|'
                    });
                if (fields.Length == 8)
                {
                    string format = StringTable.Get(2108544218);
                    object[] array = new object[8];
                    array[0] = fields[0];
                    array[1] = fields[1];
                    array[2] = fields[2];
                    array[3] = fields[3];
                    array[4] = fields[4];
                    array[5] = fields[5];
                    array[6] = fields[6];
                    array[7] = fields[7];
                    MainForm.StatusHeaderText = string.Format(format, array);
                }
            }
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Writes a fresh current price into each row from QueryTemplates.GetCurrentPrice, using the
    /// row's symbol and side. Rows whose status is Attach_TP or Attach_SL keep their price. This
    /// method has no try block, so every row needs a non-null value in its side cell, or the
    /// exception reaches the caller.
    /// </summary>
    private void UpdateCurrentPrices()
    {
        foreach (DataGridViewRow dataGridViewRow in OrdersGrid.Rows)
        {
            string symbol = Convert.ToString(dataGridViewRow.Cells[StringTable.Get(2108551979)].Value);
            BuySell side = dataGridViewRow.Cells[StringTable.Get(2108544881)].Value.ToString() == StringTable.Get(2108546305)
                                            ? BuySell.Buy
                                            : BuySell.Sell;
            OrderHelpers.OrderStatus status =
                OrderHelpers.ParseStatus(Convert.ToString(dataGridViewRow.Cells[StringTable.Get(2108544107)].Value));
            // A non-short-circuit & on two bools gives the same result as && here, because both
            // sides are plain comparisons.
            if (status != OrderHelpers.OrderStatus.Attach_TP & status != OrderHelpers.OrderStatus.Attach_SL)
            {
                dataGridViewRow.Cells[StringTable.Get(2108544030)].Value =
                    DecimalHelper.Format(QueryTemplates.GetCurrentPrice(symbol, side));
            }
        }
    }

    #endregion
    
    #region Private Methods

    /// <summary>
    /// Because of SynchronizingObject, this runs on the UI thread even though the timer is
    /// System.Timers.Timer.
    /// </summary>
    private void OnRefreshElapsed(object sender, ElapsedEventArgs e)
    {
        this.SyncRows();
    }

    /// <summary>
    /// Runs one refresh pass. When BuildOrdersTable has just rebuilt the grid, the table it returns
    /// is empty, so the copy loop changes nothing this tick. Otherwise each grid row is matched to
    /// table rows by key, and five values are copied: three under the same column names and two
    /// into differently named grid cells. The nested loops make this rows × table rows comparisons,
    /// and any exception abandons the rest of the pass silently.
    /// </summary>
    private void SyncRows()
    {
        try
        {
            DataTable table = this.BuildOrdersTable(StringTable.Get(2108548836), StringTable.Get(2108548836));
            for (int i = 0; i <= this.OrdersGrid.Rows.Count - 1; i++)
            {
                string rowKey = Convert.ToString(this.OrdersGrid.Rows[i].Cells[StringTable.Get(2108544979)].Value);
                for (int j = 0; j < table.Rows.Count; j++)
                {
                    string tableKey = Convert.ToString(table.Rows[j][StringTable.Get(2108544979)]);
                    if (rowKey == tableKey)
                    {
                        this.OrdersGrid.Rows[i].Cells[StringTable.Get(2108544443)].Value = table.Rows[j][StringTable.Get(2108544443)];
                        this.OrdersGrid.Rows[i].Cells[StringTable.Get(2108544434)].Value = table.Rows[j][StringTable.Get(2108544434)];
                        this.OrdersGrid.Rows[i].Cells[StringTable.Get(2108544425)].Value = table.Rows[j][StringTable.Get(2108544425)];
                        this.OrdersGrid.Rows[i].Cells[StringTable.Get(2108544030)].Value = table.Rows[j][StringTable.Get(2108544089)];
                        this.OrdersGrid.Rows[i].Cells[StringTable.Get(2108544965)].Value = table.Rows[j][StringTable.Get(2108544073)];
                    }
                }
            }
            // The account summary is refreshed on every pass, even when no row matched.
            this.RefreshAccountSummary();
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Loops forever with a 3-second pause and has no exit, so whatever thread runs it keeps
    /// running until that thread or the process ends.
    /// </summary>
    private void SyncLoop()
    {
        while (true)
        {
            Thread.Sleep(3000);
            this.SyncRowsSafe();
        }
    }

    /// <summary>
    /// Does the same pass as SyncRows but copies only the current price and the profit. When called
    /// off the UI thread, it re-enters itself through Control.Invoke, which blocks until the
    /// UI-thread call finishes, and then returns.
    /// </summary>
    private void SyncRowsSafe()
    {
        try
        {
            if (this.OrdersGrid.InvokeRequired)
            {
                this.Invoke(new SyncRowsHandler(this.SyncRowsSafe));
                return;
            }
            DataTable table = this.BuildOrdersTable(StringTable.Get(2108548836), StringTable.Get(2108548836));
            for (int i = 0; i <= this.OrdersGrid.Rows.Count - 1; i++)
            {
                string rowKey = Convert.ToString(this.OrdersGrid.Rows[i].Cells[StringTable.Get(2108544979)].Value);
                for (int j = 0; j < table.Rows.Count; j++)
                {
                    string tableKey = Convert.ToString(table.Rows[j][StringTable.Get(2108544979)]);
                    if (rowKey == tableKey)
                    {
                        this.OrdersGrid.Rows[i].Cells[StringTable.Get(2108544030)].Value = table.Rows[j][StringTable.Get(2108544089)];
                        this.OrdersGrid.Rows[i].Cells[StringTable.Get(2108544965)].Value = table.Rows[j][StringTable.Get(2108544073)];
                    }
                }
            }
            this.RefreshAccountSummary();
            // Pumps pending window messages so that the grid repaints before control returns to
            // the caller.
            Application.DoEvents();
        }
        catch (Exception ex)
        {
        }
    }
    
    private void BuildLogLine(string orderId, OrderHelpers.OrderStatus status, string symbol, DateTime time,
                     OrderHelpers.OrderKind kind, int quantity, double price, OrderRecord.ExecutionType execution,
                     OrderRecord.TradeDirection direction, double executionPrice)
    {
        string text = StringTable.Get(2108544754) + Convert.ToString(time) +
                        StringTable.Get(2108544741) + symbol +
                        StringTable.Get(2108544663) + orderId;
    
        text = orderId + StringTable.Get(2108544663) + OrderHelpers.ToText(status) +
                StringTable.Get(2108544663) + symbol +
                StringTable.Get(2108544663) + Convert.ToString(time) +
                StringTable.Get(2108544663) + OrderHelpers.ToText(kind) +
                StringTable.Get(2108544663) + Convert.ToString(quantity) +
                StringTable.Get(2108544663) + Convert.ToString(price) +
                StringTable.Get(2108544663) + OrderRecord.ToText(execution) +
                StringTable.Get(2108544663) + OrderRecord.ToText(direction) +
                StringTable.Get(2108544663) + Convert.ToString(executionPrice);
    }

    /// <summary>
    /// Sets Enabled on every control in the content panel except the two whose names come from the
    /// string table. The five context menu items are turned on whatever value enabled has.
    /// </summary>
    private void SetControlsEnabled(Boolean enabled)
    {
        try
        {
            foreach (Control co in ContentPanel.Controls)
            {
                if (co.Name != StringTable.Get(2108544373) &&
                        co.Name != StringTable.Get(2108544354))
                            co.Enabled = enabled;
            };
            this.SelectSymbolMenuItem.Enabled = true;
            this.OpenMarketMenuItem.Enabled = true;
            this.OpenLimitMenuItem.Enabled = true;
            this.AttachTakeProfitMenuItem.Enabled = true;
            this.AttachStopLossMenuItem.Enabled = true;
            Application.DoEvents();
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// On a right-button release over a non-empty grid, picks the row the context menu will act on.
    /// It then enables Attach TP and Attach SL only when the values those handlers would send are
    /// above zero. For example, a TP cell of "0" disables Attach TP, and "1.25" enables it. Other
    /// buttons do nothing.
    /// </summary>
    private void OnGridMouseUp(object sender, MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Right && this.OrdersGrid.RowCount > 0)
        {
            DataGridView.HitTestInfo hitTestInfo = this.OrdersGrid.HitTest(e.X, e.Y);
            // A click on a cell selects that row and records it; a click on blank space or a
            // header falls back to the current selection, and with no selection the menu item
            // states stay as they were.
            if (hitTestInfo.Type == DataGridViewHitTestType.Cell)
            {
                string text = this.OrdersGrid.Rows[hitTestInfo.RowIndex].Cells[StringTable.Get(2108551979)].Value.ToString();
                this.contextRowIndex = hitTestInfo.RowIndex;
                this.OrdersGrid.Rows[this.contextRowIndex].Selected = true;
            }
            else
            {
                if (this.OrdersGrid.SelectedRows.Count == 0)
                {
                    return;
                }
                string text = this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108551979)].Value.ToString();
            }
            this.SelectSymbolMenuItem.Enabled = true;
            // decimal.Parse uses the current culture and throws on empty or non-numeric text;
            // MouseUp has no catch around it.
            if (decimal.Parse(this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544262)].Value.ToString()) <=
                            0m)
            {
                this.AttachTakeProfitMenuItem.Enabled = false;
            }
            else
            {
                this.AttachTakeProfitMenuItem.Enabled = true;
            }
            if (decimal.Parse(this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544271)].Value.ToString()) <=
                            0m)
            {
                this.AttachStopLossMenuItem.Enabled = false;
            }
            else
            {
                this.AttachStopLossMenuItem.Enabled = true;
            }
        }
    }

    /// <summary>
    /// Asks for confirmation, then sends a CancelOrder request for the right-clicked row's ticket,
    /// with the symbol converted back to its short form. The upper-bound check guards against the
    /// row having disappeared since the right-click.
    /// </summary>
    private void OnConfirmClose(object sender, EventArgs e)
    {
        if (this.contextRowIndex < this.OrdersGrid.Rows.Count)
        {
            this.OrdersGrid.Rows[this.contextRowIndex].Selected = true;
            string ticketId = this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544317)].Value.ToString();
            string symbol = Convert.ToString(this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108551979)].Value);
            if (MessageBox.Show(StringTable.Get(2108544303) + ticketId + StringTable.Get(2108544475) + symbol +
                                StringTable.Get(2108555000), StringTable.Get(2108554610), MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Question) == DialogResult.OK)
            {
                OrderInfo orderInfo = new OrderInfo();
                orderInfo.Symbol = LocaleCodeMapper.ToShortCode(symbol);
                // The ticket cell must hold an integer string; Convert.ToInt32 throws on anything
                // else.
                orderInfo.TicketId = Convert.ToInt32(ticketId);
                orderInfo.OrderTypeReal = MOMS.Comm.Common.TradeType.CancelOrder;
                orderInfo.AcceptedAd = DateTime.Now;
                this.presenter.PlaceOrder(orderInfo);
            }
        }
    }

    /// <summary>
    /// Puts the selected row's symbol into the application settings' Symbol and asks the owning
    /// form to open a chart from it. The context row is reselected first, so the chart follows the
    /// row that was right-clicked. Exceptions are swallowed.
    /// </summary>
    private void OnChartMenuClick(object sender, EventArgs e)
    {
        try
        {
            this.OrdersGrid.Rows[this.contextRowIndex].Selected = true;
            if (this.SelectSymbolMenuItem.Enabled)
            {
                if (this.OrdersGrid.Rows.Count <= 0)
                {
                    MessageBox.Show(StringTable.Get(2108544463));
                    return;
                }
                string symbol = Convert.ToString(this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108551979)].Value);
                M4.Properties.Settings.Default.Symbol = symbol;
                this.mainForm.OpenChartFromSelection();
            }
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Keeps the grouper's right edge 9 pixels inside the control. For example, a width of 1157
    /// with Left 514 gives 1157 − 9 − 514 = 634.
    /// </summary>
    private void OnViewResize(object sender, EventArgs e)
    {
        try
        {
            this.InfoGrouper.Width = Width - 9 - this.InfoGrouper.Left;
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// The designer's Windows Forms timer runs the same pass as the System.Timers.Timer set up in
    /// the constructor.
    /// </summary>
    private void OnRefreshTimerTick(object sender, EventArgs e)
    {
        this.SyncRows();
    }

    private void LogErrorMessage(string format, object[] args)
    {
    }

    /// <summary>
    /// The format string must have no placeholder beyond args.Length − 1, or string.Format throws
    /// FormatException.
    /// </summary>
    private void ShowLogMessage(string format, object[] args)
    {
        MessageBox.Show(string.Format(format, args));
    }

    /// <summary>
    /// Opens a limit-order ticket prefilled from the selected row and sends the result only if the
    /// dialog is not cancelled. With a null owning form or monitor, nothing happens at all. When
    /// not connected or not authenticated, an error box is shown instead.
    /// </summary>
    private void OnOpenLimitClick(object sender, EventArgs e)
    {
        try
        {
            if (this.mainForm != null && this.statusMonitor != null)
            {
                if (this.statusMonitor.IsConnected && this.mainForm.IsAuthenticated)
                {
                    string text = this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544317)].Value.ToString();
                    using (OrderTicketForm ticket = new OrderTicketForm())
                    {
                        // Apply is overloaded by argument type: string for the long symbol,
                        // decimal for the current price, bool for the side flag, int for the
                        // ticket id and TradeType for the order type; the short symbol is written
                        // to the order directly.
                        ticket.GetOrder().Symbol =
                            LocaleCodeMapper.ToShortCode(
                                Convert.ToString(
                                    this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108551979)].Value));
                        ticket.Apply(
                            Convert.ToString(this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108551979)].Value));
                        ticket.ApplyQuantity(
                            Convert.ToDecimal(
                                this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544007)].Value));
                        ticket.Apply(
                            Convert.ToDecimal(
                                this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544030)].Value));
                        // The side text is compared as stored, while OnOpenMarketClick lowercases
                        // it first; both compare against the same string-table entry.
                        ticket.Apply(
                            Convert.ToString(this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544881)].Value) ==
                                StringTable.Get(2108543515));
                        ticket.Apply(
                            Convert.ToInt32(
                                this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544655)].Value));
                        ticket.Apply(MOMS.Comm.Common.TradeType.LimitOrder);
                        if (ticket.ShowDialog() != DialogResult.Cancel)
                        {
                            this.presenter.PlaceOrder(ticket.GetOrder());
                        }
                        // Returning from inside the using block still disposes the ticket form,
                        // and it skips the not-connected message below.
                        return;
                    }
                }
                MessageBox.Show(StringTable.Get(2108544642), StringTable.Get(2108551105), MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
            }
        }
        catch (Exception ex)
        {
            // Any exception, such as an empty SelectedRows, is shown to the user with its message.
            MessageBox.Show(ex.Message, StringTable.Get(2108551105), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }

    /// <summary>
    /// Same prefill and send flow as OnOpenLimitClick, but uses ModifyOrderForm with
    /// TradeType.MarketOrder; exceptions are swallowed rather than shown.
    /// </summary>
    private void OnOpenMarketClick(object sender, EventArgs e)
    {
        try
        {
            if (this.mainForm != null && this.statusMonitor != null)
            {
                if (this.statusMonitor.IsConnected && this.mainForm.IsAuthenticated)
                {
                    string text = this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544317)].Value.ToString();
                    using (ModifyOrderForm form = new ModifyOrderForm())
                    {
                        form.GetOrder().Symbol =
                            LocaleCodeMapper.ToShortCode(
                                Convert.ToString(
                                    this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108551979)].Value));
                        form.Apply(Convert.ToString(this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108551979)].Value));
                        form.ApplyQuantity(
                            Convert.ToDecimal(
                                this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544007)].Value));
                        form.Apply(
                            Convert.ToDecimal(
                                this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544030)].Value));
                        form.Apply(
                            Convert.ToString(
                                this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544881)].Value).ToLower() ==
                                StringTable.Get(2108543515));
                        form.Apply(
                            Convert.ToInt32(
                                this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544655)].Value));
                        form.Apply(MOMS.Comm.Common.TradeType.MarketOrder);
                        if (form.ShowDialog() != DialogResult.Cancel)
                        {
                            this.presenter.PlaceOrder(form.GetOrder());
                        }
                        return;
                    }
                }
                MessageBox.Show(StringTable.Get(2108544642), StringTable.Get(2108551105), MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
            }
        }
        catch (Exception ex)
        {
        }
    }

    private void OnOpenLimitButtonClick(object sender, EventArgs e)
    {
    }

    private void OnCloseAllButtonClick(object sender, EventArgs e)
    {
    }

    private void OnModifyButtonClick(object sender, EventArgs e)
    {
    }

    private void OnCancelOrderButtonClick(object sender, EventArgs e)
    {
    }

    private void OnGridCellContentClick(object sender, DataGridViewCellEventArgs e)
    {
    }

    private void OnGridRowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
    {
    }

    /// <summary>
    /// Records the selected row's index so that the next LoadOrders can select the same row again.
    /// </summary>
    private void OnGridCellClick(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            if (this.OrdersGrid.SelectedRows.Count > 0)
            {
                selectedRowIndex = OrdersGrid.SelectedRows[0].Index;
            }
        }
        catch (Exception ex)
        {
        }
    }

    private void OnGridCellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
    }

    /// <summary>
    /// Double-clicking a row opens the same limit-order ticket as OnOpenLimitClick, except that the
    /// short symbol is not written to the order before the Apply calls.
    /// </summary>
    private void OnGridCellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            if (this.mainForm != null && this.statusMonitor != null)
            {
                if (this.statusMonitor.IsConnected && this.mainForm.IsAuthenticated)
                {
                    string text = this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544317)].Value.ToString();
                    using (OrderTicketForm ticket = new OrderTicketForm())
                    {
                        ticket.Apply(
                            Convert.ToString(this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108551979)].Value));
                        ticket.ApplyQuantity(
                            Convert.ToDecimal(
                                this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544007)].Value));
                        ticket.Apply(
                            Convert.ToDecimal(
                                this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544030)].Value));
                        ticket.Apply(
                            Convert.ToString(this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544881)].Value) ==
                                StringTable.Get(2108543515));
                        ticket.Apply(
                            Convert.ToInt32(
                                this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544655)].Value));
                        ticket.Apply(MOMS.Comm.Common.TradeType.LimitOrder);
                        if (ticket.ShowDialog() != DialogResult.Cancel)
                        {
                            this.presenter.PlaceOrder(ticket.GetOrder());
                        }
                        return;
                    }
                }
                MessageBox.Show(StringTable.Get(2108544642), StringTable.Get(2108551105), MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, StringTable.Get(2108551105), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }

    /// <summary>
    /// After confirmation, sends a MarketOrder OrderInfo for the selected row, carrying the row's
    /// TP value and SL 0. The side is Sell when the lowercased side text equals the string-table
    /// entry, and Buy otherwise. Quantity comes from a double cell through Convert.ToInt32, which
    /// rounds half to even: 2.5 becomes 2 and 3.5 becomes 4.
    /// </summary>
    private void OnAttachTakeProfitClick(object sender, EventArgs e)
    {
        try
        {
            if (this.mainForm != null && this.statusMonitor != null)
            {
                if (this.statusMonitor.IsConnected && this.mainForm.IsAuthenticated)
                {
                    if (MessageBox.Show(StringTable.Get(2108544689), StringTable.Get(2108553674), MessageBoxButtons.OKCancel,
                                            MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544317)].Value.ToString();
                        OrderInfo orderInfo = new OrderInfo();
                        orderInfo.Symbol =
                            LocaleCodeMapper.ToShortCode(
                                Convert.ToString(
                                    this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108551979)].Value));
                        orderInfo.Quantity =
                            Convert.ToInt32(
                                this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544007)].Value);
                        // The row's current price, not its entry price, is sent as Price.
                        orderInfo.Price =
                            Convert.ToDecimal(
                                this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544030)].Value);
                        orderInfo.OrderType = Convert.ToString(
                                this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544881)].Value).ToLower() ==
                                        StringTable.Get(2108543506)
                                    ? BuySell.Sell
                                    : BuySell.Buy;
                        orderInfo.TicketId =
                            Convert.ToInt32(
                                this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544655)].Value);
                        orderInfo.OrderTypeReal = MOMS.Comm.Common.TradeType.MarketOrder;
                        orderInfo.AcceptedAd = DateTime.Now;
                        orderInfo.TP =
                            Convert.ToDecimal(
                                this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544262)].Value);
                        orderInfo.SL = 0m;
                        this.presenter.PlaceOrder(orderInfo);
                    }
                    // Returning after the prompt, whatever the answer, keeps the not-connected
                    // message below from appearing.
                    return;
                }
                MessageBox.Show(StringTable.Get(2108544642), StringTable.Get(2108551105), MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
            }
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Mirror of OnAttachTakeProfitClick: SL comes from the row and TP is sent as 0, with the same
    /// side, quantity rounding and price rules.
    /// </summary>
    private void OnAttachStopLossClick(object sender, EventArgs e)
    {
        try
        {
            if (this.mainForm != null && this.statusMonitor != null)
            {
                if (this.statusMonitor.IsConnected && this.mainForm.IsAuthenticated)
                {
                    if (MessageBox.Show(StringTable.Get(2108541272), StringTable.Get(2108553674), MessageBoxButtons.OKCancel,
                                            MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544317)].Value.ToString();
                        OrderInfo orderInfo = new OrderInfo();
                        orderInfo.Symbol =
                            LocaleCodeMapper.ToShortCode(
                                Convert.ToString(
                                    this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108551979)].Value));
                        orderInfo.Quantity =
                            Convert.ToInt32(
                                this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544007)].Value);
                        orderInfo.Price =
                            Convert.ToDecimal(
                                this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544030)].Value);
                        orderInfo.OrderType = Convert.ToString(
                                this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544881)].Value).ToLower() ==
                                        StringTable.Get(2108543506)
                                    ? BuySell.Sell
                                    : BuySell.Buy;
                        orderInfo.TicketId =
                            Convert.ToInt32(
                                this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544655)].Value);
                        orderInfo.OrderTypeReal = MOMS.Comm.Common.TradeType.MarketOrder;
                        orderInfo.SL =
                            Convert.ToDecimal(
                                this.OrdersGrid.SelectedRows[0].Cells[StringTable.Get(2108544271)].Value);
                        orderInfo.TP = 0m;
                        orderInfo.AcceptedAd = DateTime.Now;
                        this.presenter.PlaceOrder(orderInfo);
                    }
                    return;
                }
                MessageBox.Show(StringTable.Get(2108544642), StringTable.Get(2108551105), MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
            }
        }
        catch (Exception ex)
        {
        }
    }

    #endregion

    #region Nested Types

    public sealed partial class OrderRecord
    {
        #region Fields

        public string Symbol;

        public TradeDirection Side;

        public double Price;

        public ExecutionType Execution;

        public string Account;

        public string Comment;

        public int Quantity;

        public OrderHelpers.OrderKind Kind;

        public string Reference;

        public string Note;

        public DateTime CreatedAt;

        public DateTime AcceptedAt;

        public OrderHelpers.OrderStatus Status;

        #endregion
    }

    public sealed partial class OrderHelpers
    {
    }

    /// <summary>
    /// Parameterless delegate so that SyncRowsSafe can pass itself to Control.Invoke.
    /// </summary>
    private delegate void SyncRowsHandler();

    #endregion
}
