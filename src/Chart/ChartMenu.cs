/*
 * Lets the user enter a label and a price inside a chart and hands them back as a ChartMode. A
 * caller calls Prepare with the data source and kind, registers the accept and cancel callbacks,
 * and shows the control. OK and Cancel both hide it again before calling their callback. The kind
 * given to Prepare is carried unchanged into the ChartMode that OK produces.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public enum ChartModeKind
{
    Single,
    Double
}

// A step close chosen in the chart menu: its kind, its label and its price.
public class ChartMode
{
    public ChartMode(ChartModeKind kind, string label, double price)
    {
        Kind = kind;
        Label = label;
        Price = price;
    }

    public ChartModeKind Kind { get; private set; }
    public string Label { get; private set; }
    public double Price { get; private set; }
}

// Small in-chart menu asking for the label and price of a step close.
public class ChartMenu : UserControl
{
    private readonly Label titleLabel = new Label();
    private readonly TextBox labelBox = new TextBox();
    private readonly NumericUpDown priceBox = new NumericUpDown();
    private readonly Button okButton = new Button();
    private readonly Button cancelButton = new Button();
    /// <summary>
    /// Set by Prepare; before any Prepare call it is Single, the enum's zero value.
    /// </summary>
    private ChartModeKind kind;
    private Action<ChartMode> accepted;
    private Action closed;

    public ChartMenu()
    {
        BorderStyle = BorderStyle.FixedSingle;
        BackColor = SystemColors.Info;
        Size = new Size(180, 100);
        titleLabel.SetBounds(4, 4, 170, 16);
        labelBox.SetBounds(4, 24, 170, 20);
        priceBox.SetBounds(4, 48, 170, 20);
        // Four decimals and a range of plus or minus 1,000,000,000 bound what the price box
        // accepts; the decimal value becomes a double on OK.
        priceBox.DecimalPlaces = 4;
        priceBox.Minimum = -1000000000m;
        priceBox.Maximum = 1000000000m;
        okButton.SetBounds(4, 72, 80, 22);
        okButton.Text = "OK";
        cancelButton.SetBounds(94, 72, 80, 22);
        cancelButton.Text = "Cancel";
        // Hiding comes first, so the control is already hidden when the callback runs; a callback
        // that was never set is skipped.
        okButton.Click += (s, e) =>
        {
            Visible = false;
            if (accepted != null) accepted(new ChartMode(kind, labelBox.Text, (double)priceBox.Value));
        };
        cancelButton.Click += (s, e) =>
        {
            Visible = false;
            if (closed != null) closed();
        };
        Controls.AddRange(new Control[] { titleLabel, labelBox, priceBox, okButton, cancelButton });
    }

    public void Prepare(DataSource s, ChartModeKind k)
    {
        kind = k;
        // The title joins the symbol and the kind's name, e.g. "ABC - Double", and the label box
        // starts with the symbol.
        titleLabel.Text = s.Symbol + " - " + k;
        labelBox.Text = s.Symbol;
    }

    public void SetAcceptedCallback(Action<ChartMode> a)
    {
        accepted = a;
    }

    public void SetCancelledCallback(Action a)
    {
        closed = a;
    }
}
