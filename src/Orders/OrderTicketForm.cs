// The order form the Orders panel opens on a row (Open Limit, double-click): shows the applied
// symbol, quantity, price, side, ticket and order type, lets the user edit them and returns the edited order.
using System;
using System.Windows.Forms;
using MOMS.Comm.Common;

public class OrderTicketForm : Form
{
    /// <summary>
    /// One order object serves the form's whole life. GetOrder returns the same instance each time,
    /// and its Symbol is taken from the box only while it is still empty.
    /// </summary>
    private readonly OrderInfo order = new OrderInfo();
    internal TextBox SymbolBox;
    internal ComboBox SideBox;
    internal NumericUpDown QuantityBox;
    internal NumericUpDown PriceBox;
    internal ComboBox TypeBox;
    internal TextBox TicketBox;
    internal Button OkButton;
    internal Button DismissButton;

    public OrderTicketForm()
    {
        this.InitializeComponent();
    }

    private void InitializeComponent()
    {
        this.SymbolBox = new TextBox { ReadOnly = true };
        this.SideBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        this.SideBox.Items.AddRange(new object[] { BuySell.Buy, BuySell.Sell });
        this.SideBox.SelectedIndex = 0;
        this.QuantityBox = new NumericUpDown { Maximum = 1000000m };
        this.PriceBox = new NumericUpDown { Maximum = 1000000000m, DecimalPlaces = 5 };
        this.TypeBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        this.TypeBox.Items.AddRange(new object[] { TradeType.MarketOrder, TradeType.LimitOrder });
        this.TypeBox.SelectedIndex = 0;
        this.TicketBox = new TextBox { ReadOnly = true, Text = "0" };
        this.OkButton = new Button { Text = "OK" };
        this.OkButton.Click += new EventHandler(this.OnOkClick);
        this.DismissButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        DialogLayout.Build(this, "Order", new object[]
            {
                "Symbol", this.SymbolBox, "Side", this.SideBox, "Quantity", this.QuantityBox, "Price", this.PriceBox,
                "Order type", this.TypeBox, "Ticket", this.TicketBox
            }, this.OkButton, this.DismissButton);
    }

    public void Apply(string symbol)
    {
        this.SymbolBox.Text = symbol;
    }

    public void Apply(decimal price)
    {
        // Keeps the value in the box's range, 0 to 1000000000; for example -5 becomes 0. Setting a
        // value outside the range would throw.
        this.PriceBox.Value = Math.Max(this.PriceBox.Minimum, Math.Min(this.PriceBox.Maximum, price));
    }

    public void Apply(bool buy)
    {
        this.SideBox.SelectedItem = buy ? BuySell.Buy : BuySell.Sell;
    }

    public void Apply(int ticketId)
    {
        this.TicketBox.Text = ticketId.ToString();
    }

    public void Apply(TradeType type)
    {
        // TypeBox starts with only MarketOrder and LimitOrder, so other types such as
        // TradeType.Buy are added before they are selected.
        if (!this.TypeBox.Items.Contains(type))
        {
            this.TypeBox.Items.Add(type);
        }
        this.TypeBox.SelectedItem = type;
    }

    public void ApplyQuantity(decimal quantity)
    {
        // Math.Round on a decimal rounds halves to the even number, so 2.5 becomes 2, and the
        // result is then kept within 0 to 1000000.
        this.QuantityBox.Value = Math.Max(this.QuantityBox.Minimum, Math.Min(this.QuantityBox.Maximum, Math.Round(quantity)));
    }

    /// <summary>
    /// Reads the edited fields into the shared order. TicketId comes from the read-only box that
    /// Apply(int) fills, and Id is never set here.
    /// </summary>
    public OrderInfo GetOrder()
    {
        if (string.IsNullOrEmpty(this.order.Symbol))
        {
            this.order.Symbol = this.SymbolBox.Text.Trim();
        }
        this.order.OrderType = (BuySell)this.SideBox.SelectedItem;
        this.order.Quantity = (int)this.QuantityBox.Value;
        this.order.Price = this.PriceBox.Value;
        this.order.OrderTypeReal = (TradeType)this.TypeBox.SelectedItem;
        this.order.TicketId = int.Parse(this.TicketBox.Text);
        this.order.AcceptedAd = DateTime.Now;
        return this.order;
    }

    private void OnOkClick(object sender, EventArgs e)
    {
        // Quantity must be above 0. The price must be above 0 only when the selected type is
        // LimitOrder.
        if (this.QuantityBox.Value <= 0m || (TradeType)this.TypeBox.SelectedItem == TradeType.LimitOrder && this.PriceBox.Value <= 0m)
        {
            MessageBox.Show("Enter a quantity, and a price for a limit order.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        this.DialogResult = DialogResult.OK;
    }
}
