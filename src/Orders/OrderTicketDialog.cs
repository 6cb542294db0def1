// The Trade > Order ticket dialog: a new order (symbol, side, quantity, price, market or limit).
// A market order goes out as TradeType.Buy / TradeType.Sell, a limit order as TradeType.LimitOrder; an optional take profit
// and stop loss (empty = 0 = none) go with it.
using System;
using System.Globalization;
using System.Windows.Forms;
using MOMS.Comm.Common;

public class OrderTicketDialog : Form
{
    internal ComboBox SymbolBox;
    internal ComboBox SideBox;
    internal TextBox QuantityBox;
    internal TextBox PriceBox;
    internal ComboBox TypeBox;
    internal TextBox TakeProfitBox;
    internal TextBox StopLossBox;
    internal Button OkButton;
    internal Button DismissButton;

    /// <summary>
    /// The symbol list is only a set of suggestions; SymbolBox is an editable combo box, so any
    /// symbol can be typed. A null monitor leaves the list empty.
    /// </summary>
    public OrderTicketDialog(StatusMonitor monitor)
    {
        this.InitializeComponent();
        if (monitor != null)
        {
            foreach (string symbol in monitor.GetSymbols())
            {
                this.SymbolBox.Items.Add(symbol);
            }
        }
    }

    private void InitializeComponent()
    {
        this.SymbolBox = new ComboBox();
        this.SideBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        this.SideBox.Items.AddRange(new object[] { BuySell.Buy, BuySell.Sell });
        this.SideBox.SelectedIndex = 0;
        this.QuantityBox = new TextBox { Text = "1" };
        this.PriceBox = new TextBox();
        this.TypeBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        this.TypeBox.Items.AddRange(new object[] { "Market", "Limit" });
        this.TypeBox.SelectedIndex = 0;
        this.TakeProfitBox = new TextBox();
        this.StopLossBox = new TextBox();
        this.OkButton = new Button { Text = "Place" };
        this.OkButton.Click += new EventHandler(this.OnOkClick);
        this.DismissButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        DialogLayout.Build(this, "Order ticket", new object[]
            {
                "Symbol", this.SymbolBox, "Side", this.SideBox, "Quantity", this.QuantityBox, "Order type", this.TypeBox,
                "Limit price", this.PriceBox, "Take profit", this.TakeProfitBox, "Stop loss", this.StopLossBox
            }, this.OkButton, this.DismissButton);
    }

    /// <summary>
    /// Index 1 is "Limit" in TypeBox's item order; index 0 is "Market".
    /// </summary>
    private bool IsLimit
    {
        get { return this.TypeBox.SelectedIndex == 1; }
    }

    // A take-profit / stop-loss box: 0 (none) when empty, null when not a number of 0 or more.
    private static decimal? Level(TextBox box)
    {
        decimal level;
        if (box.Text.Trim().Length == 0)
        {
            return 0m;
        }
        // Examples: "2.5" gives 2.5, while "-1" and "abc" give null, which OnOkClick reports as an
        // error.
        return decimal.TryParse(box.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out level) && level >= 0m ? level : (decimal?)null;
    }

    public void SetSymbol(string symbol)
    {
        this.SymbolBox.Text = symbol;
    }

    /// <summary>
    /// Expects the entries that OnOkClick has already checked: Parse and Level(...).Value throw on
    /// bad text. A market order gets price 0, and Id and TicketId stay 0.
    /// </summary>
    public OrderInfo CreateOrder()
    {
        BuySell side = (BuySell)this.SideBox.SelectedItem;
        OrderInfo order = new OrderInfo();
        order.Symbol = this.SymbolBox.Text.Trim();
        order.OrderType = side;
        order.Quantity = int.Parse(this.QuantityBox.Text, CultureInfo.CurrentCulture);
        order.Price = this.IsLimit ? decimal.Parse(this.PriceBox.Text, CultureInfo.CurrentCulture) : 0m;
        order.TP = Level(this.TakeProfitBox).Value;
        order.SL = Level(this.StopLossBox).Value;
        // A limit order goes out as LimitOrder whatever the side. A market Sell goes out as
        // TradeType.Sell, and a market Buy as TradeType.Buy.
        order.OrderTypeReal = this.IsLimit ? TradeType.LimitOrder : side == BuySell.Buy ? TradeType.Buy : TradeType.Sell;
        order.AcceptedAd = DateTime.Now;
        return order;
    }

    /// <summary>
    /// Checks the symbol, then the quantity, then the limit price (only for limit orders), then TP
    /// and SL. Only the first problem is shown. The dialog closes with OK only when every check
    /// passes.
    /// </summary>
    private void OnOkClick(object sender, EventArgs e)
    {
        int quantity;
        decimal price;
        string error = null;
        if (this.SymbolBox.Text.Trim().Length == 0)
        {
            error = "Enter a symbol.";
        }
        else if (!int.TryParse(this.QuantityBox.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out quantity) || quantity <= 0)
        {
            error = "The quantity must be a whole number above 0.";
        }
        else if (this.IsLimit && (!decimal.TryParse(this.PriceBox.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out price) || price <= 0m))
        {
            error = "A limit order needs a price above 0.";
        }
        else if (Level(this.TakeProfitBox) == null || Level(this.StopLossBox) == null)
        {
            error = "Take profit and stop loss must be empty or a number of 0 or more.";
        }
        if (error != null)
        {
            MessageBox.Show(error, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        this.DialogResult = DialogResult.OK;
    }
}
