/*
 * Holds a list of QuoteCard controls, rebuilds it from symbol names or quotes, and arranges the
 * cards left to right in rows that wrap at the grid's width. Incoming ticks are routed to every
 * card whose symbol label matches, which updates that card's sell and buy sides.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using M4.DataServer;

public sealed class QuoteGrid : System.Windows.Forms.UserControl
{
    #region Member Variables

    private MainForm mainForm;
    internal System.Windows.Forms.Timer refreshTimer;
    /// <summary>
    /// Every card here is also a child control of the grid; the populate methods dispose and
    /// replace them together.
    /// </summary>
    public readonly List<QuoteCard> Cards = new List<QuoteCard>();
    readonly Random rand = new Random();
    private IContainer components = null;

    #endregion

    #region Constructors

    public QuoteGrid(MainForm mainForm)
    {
        InitializeComponent();
        this.mainForm = mainForm;
    }

    #endregion

    #region Symbol Related Methods

    /// <summary>
    /// Replaces the shown cards with one card per symbol name
    /// </summary>
    /// <param name="symbols">symbol names</param>
    public void PopulateFromNames(List<string> symbols)
    {
        // Disposing each old card also removes it from the grid's controls before the list is
        // cleared.
        for (int i = 0; i < Cards.Count; i++)
        {
            if (Cards[i] != null)
                Cards[i].Dispose();
        }
        Cards.Clear();

        for (int i = 0; i < symbols.Count; i++)
        {
            QuoteCard card = new QuoteCard(symbols[i]);
            card.Parent = this;
            card.Visible = true;
            Cards.Add(card);
        }
        // Called directly because adding cards does not resize the grid; without it the new cards
        // would all sit at the top-left corner.
        OnResize(this, EventArgs.Empty);
    }

    /// <summary>
    /// Replaces the shown cards with one card per quote
    /// </summary>
    /// <param name="quotes">quotes to show</param>
    public void PopulateFromQuotes(List<AlertScheduler.Quote> quotes)
    {
        for (int i = 0; i < Cards.Count; i++)
        {
            if (Cards[i] != null)
                Cards[i].Dispose();
        }
        Cards.Clear();

        for (int i = 0; i < quotes.Count; i++)
        {
            QuoteCard card = new QuoteCard(quotes[i]);
            card.Parent = this;
            card.Visible = true;
            Cards.Add(card);
        }
        OnResize(this, EventArgs.Empty);
    }

    #endregion

    #region Event Handlers


    void OnResize(object sender, EventArgs e)
    {
        int left = 0;
        int top = 0;

        foreach (QuoteCard card in Cards)
        {
            // Wraps to a new row when the card would pass the right edge. For example, at width
            // 616 with 281-wide cards, the first two go at 0 and 281, and the third starts the
            // next row at left 0, top 112.
            if (left + card.Width > this.Width)
            {
                top += card.Height;
                left = 0;
            }
            card.Left = left;
            card.Top = top;

            left += card.Width;
        }
    }


    /// <summary>
    /// searches the card based on its symbol which is given as parameter
    /// </summary>
    /// <param name="symbol">which card to search</param>
    /// <returns>card which contains given symbol name</returns>
    public QuoteCard FindCard(string symbol)
    {
        for (short i = 0; i < Cards.Count; i++)
        {
            QuoteCard card = Cards[i];
            // Exact, case-sensitive match on the label text; the first match wins, and null means
            // no card has the symbol.
            if (card.symbolLabel.Text == symbol)
                return card;
        }
        return null;
    }


    /// <summary>
    ///     Updates the card controls of the ticked symbol
    /// </summary>
    /// <param name="tick">Product</param>
    public void UpdateSymbol(string symbol, Tick tick)
    {
        for (int i = 0; i < Cards.Count; i++)
        {
            QuoteCard card = Cards[i];
            // Case-insensitive match that keeps looping, so every card with that symbol is
            // updated.
            if (card.symbolLabel.Text.ToUpper() == tick.Symbol.Symbol.ToUpper())
            {
                card.UpdateSell(tick.Sell, tick.Low);         // updating sell panels
                card.UpdateBuy(tick.Buy, tick.High);          // updating buy panels
            }
        }

    }

    void UpdateTicks(object sender, EventArgs e)
    {
        // The timer starts at 500 ms from InitializeComponent; its first tick sets the interval to
        // 3000 ms, and the handler does nothing else.
        refreshTimer.Interval = 3000;
    }

    #endregion

    #region Control Methods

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
        this.refreshTimer = new System.Windows.Forms.Timer(this.components);
        this.SuspendLayout();

        // refreshTimer
        this.refreshTimer.Enabled = true;
        this.refreshTimer.Interval = 500;
        this.refreshTimer.Tick += new System.EventHandler(this.UpdateTicks);

        // QuoteGrid
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.Black;
        this.Name = "TradeWatch";
        this.Size = new System.Drawing.Size(616, 325);

        this.Resize += new System.EventHandler(this.OnResize);

        this.ResumeLayout(false);
    }

    #endregion
}
