/*
 * Shows one symbol's sell and buy quote as a fixed-size card with two side-by-side panels. Either
 * constructor builds the controls, moves each side's price, volume and arrow controls onto that
 * side's picture box, and starts both panels on the "Gren" image. The quote constructor also fills
 * in prices and volumes and stores the prices as the previous ones. UpdateSell and UpdateBuy then
 * compare each new rounded price with the stored one to pick the colour, arrow and panel image.
 * Each also splits the price text for display and stores the price for the next call.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class QuoteCard : System.Windows.Forms.UserControl
{
    #region Member Variables

    /// <summary>
    /// Last buy price shown. Zero, as left by the symbol-only constructor, means there is no
    /// earlier price, so the next UpdateBuy shows no change.
    /// </summary>
    private double pBidPreviousPrice;
    /// <summary>
    /// Last sell price shown. Zero means there is no earlier price, so the next UpdateSell shows no
    /// change.
    /// </summary>
    private double pOfferPreviousPrice;
    internal System.Windows.Forms.PictureBox buyArrow;
    internal System.Windows.Forms.Label buyVolume;
    internal System.Windows.Forms.Label buyFraction;
    internal System.Windows.Forms.PictureBox buyPanel;
    internal System.Windows.Forms.Label buyWhole;
    internal System.Windows.Forms.ImageList arrowImages;
    internal System.Windows.Forms.Label sellVolume;
    internal System.Windows.Forms.PictureBox sellArrow;
    internal System.Windows.Forms.Label sellFraction;
    internal System.Windows.Forms.PictureBox sellPanel;
    internal System.Windows.Forms.ImageList trendImages;
    internal System.Windows.Forms.Label sellWhole;
    internal System.Windows.Forms.Label buyCaption;
    internal System.Windows.Forms.Label buyHeader;
    internal System.Windows.Forms.Label buyBackground;
    internal System.Windows.Forms.Label sellCaption;
    internal System.Windows.Forms.Label sellHeader;
    internal System.Windows.Forms.Label sellBackground;
    internal System.Windows.Forms.Label symbolLabel;
    private IContainer components = null;
    #endregion

    #region Constructors


    /// <summary>
    /// creates new watch quote panel with symbol name
    /// please give proper symbol name do not make empty constructor
    /// </summary>
    /// <param name="symbol">Name of symbol</param>
    public QuoteCard(string symbol)
    {
        InitializeComponent();
        symbolLabel.Text = symbol;
        // Location is relative to the parent, so after this reparenting the coordinates set in
        // InitializeComponent place these controls inside sellPanel. The transparent back colours
        // then show the panel's image behind the text instead of the card.
        sellVolume.Parent = sellPanel;
        sellWhole.Parent = sellPanel;
        sellFraction.Parent = sellPanel;
        sellArrow.Parent = sellPanel;

        sellWhole.BackColor = System.Drawing.Color.Transparent;

        sellFraction.BackColor = System.Drawing.Color.Transparent;
        sellArrow.BackColor = System.Drawing.Color.Transparent;
        sellVolume.BackColor = System.Drawing.Color.Transparent;


        buyVolume.Parent = buyPanel;
        buyWhole.Parent = buyPanel;
        buyFraction.Parent = buyPanel;
        buyArrow.Parent = buyPanel;

        buyWhole.BackColor = System.Drawing.Color.Transparent;
        buyFraction.BackColor = System.Drawing.Color.Transparent;
        buyArrow.BackColor = System.Drawing.Color.Transparent;
        buyVolume.BackColor = System.Drawing.Color.Transparent;

        // Both sides start on the neutral image until the first update replaces it.
        buyPanel.Image = trendImages.Images["Gren"];
        sellPanel.Image = trendImages.Images["Gren"];
    }

    /// <summary>
    /// Creates new QuoteCard panel using a single quote
    /// </summary>
    /// <param name="t">quote to show</param>
    public QuoteCard(AlertScheduler.Quote t)
    {
        InitializeComponent();

        symbolLabel.Text = t.Symbol;
        pOfferPreviousPrice = t.Sell;
        pBidPreviousPrice = t.Buy;

        // Pads to at least six characters and splits off the last two. For example, 12.5 becomes "
        // 12.5", giving whole "  12" and fraction " 5" once dots turn into spaces. A longer value
        // such as 1.2345 splits into "1 23" and "45".
        string sell = t.Sell.ToString().PadLeft(6, ' ');
        string sellLast = sell.Substring(sell.Length - 2);
        string sellBegining = sell.Substring(0, sell.Length - 2);
        sellWhole.Text = sellBegining.Replace('.', ' ');
        sellFraction.Text = sellLast.Replace('.', ' ');
        sellVolume.Text = t.SellVolume.ToString();

        string buy = t.Buy.ToString().PadLeft(6, ' ');
        string buyLast = buy.Substring(buy.Length - 2);
        string buyBegining = buy.Substring(0, buy.Length - 2);
        buyWhole.Text = buyBegining.Replace('.', ' ');
        buyFraction.Text = buyLast.Replace('.', ' ');
        buyVolume.Text = t.BuyVolume.ToString();

        sellVolume.Parent = sellPanel;
        sellWhole.Parent = sellPanel;
        sellFraction.Parent = sellPanel;
        sellArrow.Parent = sellPanel;

        sellWhole.BackColor = System.Drawing.Color.Transparent;

        sellFraction.BackColor = System.Drawing.Color.Transparent;
        sellArrow.BackColor = System.Drawing.Color.Transparent;
        sellVolume.BackColor = System.Drawing.Color.Transparent;

        buyVolume.Parent = buyPanel;
        buyWhole.Parent = buyPanel;
        buyFraction.Parent = buyPanel;
        buyArrow.Parent = buyPanel;

        buyWhole.BackColor = System.Drawing.Color.Transparent;
        buyFraction.BackColor = System.Drawing.Color.Transparent;
        buyArrow.BackColor = System.Drawing.Color.Transparent;
        buyVolume.BackColor = System.Drawing.Color.Transparent;

        buyPanel.Image = trendImages.Images["Gren"];
        sellPanel.Image = trendImages.Images["Gren"];
    }

    #endregion

    #region Event Handlers

    private void OnResize(object sender, EventArgs e)
    {
        // Any resize snaps the card back to the size set in InitializeComponent, so every card
        // keeps the same footprint for QuoteGrid's row layout.
        Width = 281;
        Height = 112;
    }

    #endregion

    #region Methods

    /// <summary>
    /// gets Offer price
    /// </summary> 
    /// <returns>Offer Price</returns>
    public double GetLastSell()
    {
        // Returns the price stored by the last UpdateSell or by the quote constructor; it is
        // rounded to four places when it came from UpdateSell.
        return pOfferPreviousPrice;

    }

    /// <summary>
    /// gets Bid Price
    /// </summary>
    /// <returns>Bid Price</returns>
    public double GetLastBuy()
    {
        return this.pBidPreviousPrice;
    }


    /// <summary>
    /// Gets the quantity shown on the sell side
    /// </summary>
    /// <returns>Returns sell side quantity</returns>
    public int ReadSellVolume()
    {
        // Parses the label text back with the current culture, as ToString wrote it, then rounds
        // to the nearest whole number with halves going to even. For example, 1500.7 gives 1501
        // and 2.5 gives 2; empty text gives 0.
        return string.IsNullOrEmpty(sellVolume.Text) ? 0 : Convert.ToInt32(Convert.ToDouble(sellVolume.Text));
    }

    /// <summary>
    /// Gets the quantity shown on the buy side
    /// </summary>
    /// <returns>Returns buy side quantity</returns>
    public int ReadBuyVolume()
    {
        return string.IsNullOrEmpty(buyVolume.Text) ? 0 : Convert.ToInt32(Convert.ToDouble(buyVolume.Text));
    }


    /// <summary>
    /// Updates sell panel of watch panel
    /// </summary>
    /// <param name="sell">Sell Price</param>
    /// <param name="sellSize">Sell Qty</param>
    public void UpdateSell(double sell, double sellSize)
    {
        // Rounding first means both the stored price and the comparison use four decimals, so
        // moves smaller than that step count as no change.
        sell = Math.Round(sell, 4);

        double difference = 0;
        // With no earlier price the difference stays zero, so the first update after the
        // symbol-only constructor shows the neutral look rather than a rise.
        if (pOfferPreviousPrice > 0)
        {
            difference = (sell - pOfferPreviousPrice);
        }

        // Stored before drawing, so the next call compares against this price.
        pOfferPreviousPrice = sell;


        // Unchanged gives a blue fraction, no arrow and the neutral panel. A rise gives lime,
        // arrowImages[0] and "upArrow", and a fall gives white, arrowImages[1] and "downArrow". A
        // NaN difference matches none of the branches and leaves the previous look in place.
        if (difference == 0)
        {
            sellFraction.ForeColor = Color.RoyalBlue;
            sellArrow.Image = null;
            sellPanel.Image = trendImages.Images["Gren"];
        }
        else if (difference > 0)
        {
            sellFraction.ForeColor = Color.Lime;
            sellArrow.Image = arrowImages.Images[0];
            sellPanel.Image = trendImages.Images["upArrow"];
        }
        else if (difference < 0)
        {
            sellFraction.ForeColor = System.Drawing.Color.White;
            sellArrow.Image = arrowImages.Images[1];
            sellPanel.Image = trendImages.Images["downArrow"];
        }


        string newPrice = Convert.ToString(sell);

        // Same split as the quote constructor: the last two characters go to the large fraction
        // label and the rest to the small whole label, with dots shown as spaces.
        if (newPrice.Length < 6)
        {
            newPrice = newPrice.PadLeft(6, ' ');
        }

        string newPriceLastPart = newPrice.Substring(newPrice.Length - 2);
        string newPriceFrontPart = newPrice.Substring(0, newPrice.Length - 2);

        sellWhole.Text = newPriceFrontPart.Replace('.', ' ');
        sellFraction.Text = newPriceLastPart.Replace('.', ' ');

        // This text is what ReadSellVolume parses back.
        sellVolume.Text = sellSize.ToString();
    }


    /// <summary>
    /// Updates buy panel of watch panel
    /// </summary>
    /// <param name="buy">Buy Price</param>
    /// <param name="buySize">Buy Qty</param>
    public void UpdateBuy(double buy, double buySize)
    {
        // Mirrors UpdateSell for the buy side, reading and updating pBidPreviousPrice instead.
        buy = Math.Round(buy, 4);

        double difference = 0;
        if (pBidPreviousPrice > 0)
        {
            difference = (buy - pBidPreviousPrice);
        }

        pBidPreviousPrice = buy;


        if (difference == 0)
        {
            buyPanel.Image = trendImages.Images["Gren"];
            buyFraction.ForeColor = System.Drawing.Color.RoyalBlue;
            buyArrow.Image = null;
        }
        else if (difference > 0)
        {
            buyPanel.Image = trendImages.Images["upArrow"];
            buyFraction.ForeColor = System.Drawing.Color.Lime;
            buyArrow.Image = arrowImages.Images[0];
        }
        else if (difference < 0)
        {               
            buyPanel.Image = trendImages.Images["downArrow"];
            buyFraction.ForeColor = System.Drawing.Color.White;
            buyArrow.Image = arrowImages.Images[1];
        }


        string newPrice = Convert.ToString(buy);
        if (newPrice.Length < 6)
        {
            newPrice = newPrice.PadLeft(6, ' ');
        }

        string newPriceLastPart = newPrice.Substring(newPrice.Length - 2);
        string newPriceFrontPart = newPrice.Substring(0, newPrice.Length - 2);

        buyWhole.Text = newPriceFrontPart.Replace('.', ' ');
        buyFraction.Text = newPriceLastPart.Replace('.', ' ');

        buyVolume.Text = buySize.ToString();     
    }

    #endregion

    #region Control Methods

    /// <summary>
    /// Disposing the container also disposes both image lists created with it, before the base
    /// control is disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the child controls and loads both image lists from the resources. It gives the
    /// trendImages entries the keys "upArrow", "downArrow" and "Gren" that the update methods look
    /// up, and sizes the card at 281 by 112.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuoteCard));
        this.buyArrow = new System.Windows.Forms.PictureBox();
        this.buyVolume = new System.Windows.Forms.Label();
        this.buyFraction = new System.Windows.Forms.Label();
        this.buyPanel = new System.Windows.Forms.PictureBox();
        this.buyWhole = new System.Windows.Forms.Label();
        this.arrowImages = new System.Windows.Forms.ImageList(this.components);
        this.sellVolume = new System.Windows.Forms.Label();
        this.sellArrow = new System.Windows.Forms.PictureBox();
        this.sellFraction = new System.Windows.Forms.Label();
        this.sellPanel = new System.Windows.Forms.PictureBox();
        this.trendImages = new System.Windows.Forms.ImageList(this.components);
        this.sellWhole = new System.Windows.Forms.Label();
        this.buyCaption = new System.Windows.Forms.Label();
        this.buyHeader = new System.Windows.Forms.Label();
        this.buyBackground = new System.Windows.Forms.Label();
        this.sellCaption = new System.Windows.Forms.Label();
        this.sellHeader = new System.Windows.Forms.Label();
        this.sellBackground = new System.Windows.Forms.Label();
        this.symbolLabel = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(this.buyArrow)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.buyPanel)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.sellArrow)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.sellPanel)).BeginInit();
        this.SuspendLayout();

        // buyArrow
        this.buyArrow.BackColor = System.Drawing.Color.Transparent;
        this.buyArrow.Location = new System.Drawing.Point(106, 11);
        this.buyArrow.Name = "buyArrow";
        this.buyArrow.Size = new System.Drawing.Size(27, 29);
        this.buyArrow.TabIndex = 46;
        this.buyArrow.TabStop = false;

        // buyVolume
        this.buyVolume.BackColor = System.Drawing.Color.Transparent;
        this.buyVolume.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.buyVolume.ForeColor = System.Drawing.Color.White;
        this.buyVolume.Location = new System.Drawing.Point(10, 35);
        this.buyVolume.Name = "buyVolume";
        this.buyVolume.Size = new System.Drawing.Size(123, 19);
        this.buyVolume.TabIndex = 45;
        this.buyVolume.Text = "";
        this.buyVolume.TextAlign = System.Drawing.ContentAlignment.TopCenter;

        // buyFraction
        this.buyFraction.BackColor = System.Drawing.Color.Transparent;
        this.buyFraction.Font = new System.Drawing.Font("", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.buyFraction.ForeColor = System.Drawing.Color.RoyalBlue;
        this.buyFraction.Location = new System.Drawing.Point(44, 9);
        this.buyFraction.Name = "buyFraction";
        this.buyFraction.Size = new System.Drawing.Size(55, 31);
        this.buyFraction.TabIndex = 44;
        this.buyFraction.Text = "";
        this.buyFraction.TextAlign = System.Drawing.ContentAlignment.TopCenter;

        // buyPanel
        this.buyPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
        this.buyPanel.Location = new System.Drawing.Point(142, 41);
        this.buyPanel.Name = "buyPanel";
        this.buyPanel.Size = new System.Drawing.Size(137, 52);
        this.buyPanel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.buyPanel.TabIndex = 42;
        this.buyPanel.TabStop = false;

        // buyWhole
        this.buyWhole.BackColor = System.Drawing.Color.Transparent;
        this.buyWhole.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.buyWhole.ForeColor = System.Drawing.Color.White;
        this.buyWhole.Location = new System.Drawing.Point(5, 8);
        this.buyWhole.Name = "buyWhole";
        this.buyWhole.Size = new System.Drawing.Size(46, 16);
        this.buyWhole.TabIndex = 43;
        this.buyWhole.Text = "";
        this.buyWhole.TextAlign = System.Drawing.ContentAlignment.TopCenter;

        // arrowImages
        this.arrowImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("arrowImages.ImageStream")));
        this.arrowImages.TransparentColor = System.Drawing.Color.Fuchsia;
        this.arrowImages.Images.SetKeyName(0, "");
        this.arrowImages.Images.SetKeyName(1, "");

        // sellVolume
        this.sellVolume.BackColor = System.Drawing.Color.Transparent;
        this.sellVolume.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.sellVolume.ForeColor = System.Drawing.Color.White;
        this.sellVolume.Location = new System.Drawing.Point(10, 35);
        this.sellVolume.Name = "sellVolume";
        this.sellVolume.Size = new System.Drawing.Size(123, 19);
        this.sellVolume.TabIndex = 40;
        this.sellVolume.Text = "";
        this.sellVolume.TextAlign = System.Drawing.ContentAlignment.TopCenter;

        // sellArrow
        this.sellArrow.BackColor = System.Drawing.Color.Transparent;
        this.sellArrow.Location = new System.Drawing.Point(106, 11);
        this.sellArrow.Name = "sellArrow";
        this.sellArrow.Size = new System.Drawing.Size(27, 29);
        this.sellArrow.TabIndex = 41;
        this.sellArrow.TabStop = false;

        // sellFraction
        this.sellFraction.BackColor = System.Drawing.Color.Transparent;
        this.sellFraction.Font = new System.Drawing.Font("", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.sellFraction.ForeColor = System.Drawing.Color.RoyalBlue;
        this.sellFraction.Location = new System.Drawing.Point(44, 9);
        this.sellFraction.Name = "sellFraction";
        this.sellFraction.Size = new System.Drawing.Size(55, 31);
        this.sellFraction.TabIndex = 39;
        this.sellFraction.Text = "";
        this.sellFraction.TextAlign = System.Drawing.ContentAlignment.TopCenter;

        // sellPanel
        this.sellPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
        this.sellPanel.Location = new System.Drawing.Point(2, 41);
        this.sellPanel.Name = "sellPanel";
        this.sellPanel.Size = new System.Drawing.Size(137, 52);
        this.sellPanel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.sellPanel.TabIndex = 37;
        this.sellPanel.TabStop = false;

        // trendImages
        this.trendImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("trendImages.ImageStream")));
        this.trendImages.TransparentColor = System.Drawing.Color.Transparent;
        this.trendImages.Images.SetKeyName(0, "upArrow");
        this.trendImages.Images.SetKeyName(1, "downArrow");
        this.trendImages.Images.SetKeyName(2, "Gren");

        // sellWhole
        this.sellWhole.BackColor = System.Drawing.Color.Transparent;
        this.sellWhole.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.sellWhole.ForeColor = System.Drawing.Color.White;
        this.sellWhole.Location = new System.Drawing.Point(5, 8);
        this.sellWhole.Name = "sellWhole";
        this.sellWhole.Size = new System.Drawing.Size(46, 16);
        this.sellWhole.TabIndex = 38;
        this.sellWhole.Text = "";
        this.sellWhole.TextAlign = System.Drawing.ContentAlignment.TopCenter;

        // buyCaption
        this.buyCaption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
        this.buyCaption.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.buyCaption.ForeColor = System.Drawing.Color.Silver;
        this.buyCaption.Location = new System.Drawing.Point(142, 94);
        this.buyCaption.Name = "buyCaption";
        this.buyCaption.Size = new System.Drawing.Size(137, 18);
        this.buyCaption.TabIndex = 36;
        this.buyCaption.Text = "";
        this.buyCaption.TextAlign = System.Drawing.ContentAlignment.TopCenter;

        // buyHeader
        this.buyHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
        this.buyHeader.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.buyHeader.ForeColor = System.Drawing.Color.Silver;
        this.buyHeader.Location = new System.Drawing.Point(142, 22);
        this.buyHeader.Name = "buyHeader";
        this.buyHeader.Size = new System.Drawing.Size(137, 18);
        this.buyHeader.TabIndex = 35;
        this.buyHeader.Text = "";
        this.buyHeader.TextAlign = System.Drawing.ContentAlignment.TopCenter;

        // buyBackground
        this.buyBackground.BackColor = System.Drawing.Color.Black;
        this.buyBackground.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.buyBackground.ForeColor = System.Drawing.Color.White;
        this.buyBackground.Location = new System.Drawing.Point(141, 21);
        this.buyBackground.Name = "buyBackground";
        this.buyBackground.Size = new System.Drawing.Size(139, 91);
        this.buyBackground.TabIndex = 34;
        this.buyBackground.TextAlign = System.Drawing.ContentAlignment.TopCenter;

        // sellCaption
        this.sellCaption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
        this.sellCaption.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.sellCaption.ForeColor = System.Drawing.Color.Silver;
        this.sellCaption.Location = new System.Drawing.Point(2, 94);
        this.sellCaption.Name = "sellCaption";
        this.sellCaption.Size = new System.Drawing.Size(137, 18);
        this.sellCaption.TabIndex = 33;
        this.sellCaption.Text = "";
        this.sellCaption.TextAlign = System.Drawing.ContentAlignment.TopCenter;

        // sellHeader
        this.sellHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
        this.sellHeader.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.sellHeader.ForeColor = System.Drawing.Color.Silver;
        this.sellHeader.Location = new System.Drawing.Point(2, 22);
        this.sellHeader.Name = "sellHeader";
        this.sellHeader.Size = new System.Drawing.Size(137, 18);
        this.sellHeader.TabIndex = 32;
        this.sellHeader.Text = "";
        this.sellHeader.TextAlign = System.Drawing.ContentAlignment.TopCenter;

        // sellBackground
        this.sellBackground.BackColor = System.Drawing.Color.Black;
        this.sellBackground.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.sellBackground.ForeColor = System.Drawing.Color.White;
        this.sellBackground.Location = new System.Drawing.Point(1, 21);
        this.sellBackground.Name = "sellBackground";
        this.sellBackground.Size = new System.Drawing.Size(139, 91);
        this.sellBackground.TabIndex = 31;
        this.sellBackground.TextAlign = System.Drawing.ContentAlignment.TopCenter;

        // symbolLabel
        this.symbolLabel.BackColor = System.Drawing.Color.Black;
        this.symbolLabel.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.symbolLabel.ForeColor = System.Drawing.Color.White;
        this.symbolLabel.Location = new System.Drawing.Point(1, 1);
        this.symbolLabel.Name = "symbolLabel";
        this.symbolLabel.Size = new System.Drawing.Size(279, 19);
        this.symbolLabel.TabIndex = 30;
        this.symbolLabel.Text = "";
        this.symbolLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;

        // QuoteCard
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
        this.Controls.Add(this.buyArrow);
        this.Controls.Add(this.buyVolume);
        this.Controls.Add(this.buyFraction);
        this.Controls.Add(this.buyPanel);
        this.Controls.Add(this.buyWhole);
        this.Controls.Add(this.sellVolume);
        this.Controls.Add(this.sellArrow);
        this.Controls.Add(this.sellFraction);
        this.Controls.Add(this.sellPanel);
        this.Controls.Add(this.sellWhole);
        this.Controls.Add(this.buyCaption);
        this.Controls.Add(this.buyHeader);
        this.Controls.Add(this.buyBackground);
        this.Controls.Add(this.sellCaption);
        this.Controls.Add(this.sellHeader);
        this.Controls.Add(this.sellBackground);
        this.Controls.Add(this.symbolLabel);
        this.Name = "QuoteCard";
        this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.Size = new System.Drawing.Size(281, 112);
        this.Resize += new System.EventHandler(this.OnResize);
        ((System.ComponentModel.ISupportInitialize)(this.buyArrow)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.buyPanel)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.sellArrow)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.sellPanel)).EndInit();
        this.ResumeLayout(false);
    }

    #endregion
}
