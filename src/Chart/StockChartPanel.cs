/*
 * Hosts one stock chart built on the StockChartX ActiveX control and keeps side state the control
 * does not hold: indicator and line-study records, queued live bars, step-close trend lines and
 * attached expert advisors. Bars arrive through AlertScheduler subscription callbacks, from the
 * active Excel sheet, or one at a time through OnBarReceived. OnBarReceived queues bars while the
 * user draws or a chart dialog is open, and replays them on the first later bar after the
 * mouse-hold timer clears IsRedrawPending. Chart events keep the record lists and the range slider
 * in step with the control, and most methods also flip commands on MainForm.Instance, so a panel
 * expects that form to exist. Curve fits run through DockManager and post every control change
 * back with AsyncHelper, using the operation created at startup. A side panel shows either that
 * analysis or a Twitter feed, whose OAuth PIN is read out of an embedded browser page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using AxSTOCKCHARTXLib;
using M4.Properties;
using Nevron.GraphicsCore;
using Nevron.UI;
using Nevron.UI.WinForm.Controls;
using Excel = Microsoft.Office.Interop.Excel;

////////////////////////////////////////////////////////
// Main chart using StockChartX ActiveX control.      //
// This class is a user control used for all charts.  //
////////////////////////////////////////////////////////
public sealed partial class StockChartPanel : UserControl, DataFeed2, IChartHost, IDisposable
{
    /// <summary>
    /// Value written into points that have no data: blank extra Excel cells, the padding of step
    /// series, and the extra series on each new live bar. ExportToExcel writes 0 in its place.
    /// </summary>
    private const double NoValue = -987654321.0;
    /// <summary>
    /// Win32 system-command message and its restore code, sent by ImportFromExcel to bring the
    /// panel's window back when it is minimized.
    /// </summary>
    private const int WmSysCommand = 0x0112;
    private const int ScRestore = 0xF120;
    /// <summary>
    /// Flags passed to PlaySound, together with the alert sound path, in OnBuyAlert and
    /// OnSellAlert.
    /// </summary>
    private const int PlaySoundFlags = 0x00020001;

    /// <summary>
    /// The ActiveX chart itself; every series, drawing and visible range lives in it, and its
    /// events feed the record lists kept in this class.
    /// </summary>
    internal AxStockChartX Chart;
    internal NContextMenu DrawingContextMenu;
    internal NCommand DeleteObjectCommand;
    internal NContextMenu SeriesContextMenu;
    internal NCommand IndicatorDialogCommand;
    internal NCommand RemoveSeriesCommand;
    /// <summary>
    /// Re-enabled on each mouse button release; its Tick clears IsRedrawPending unless a chart
    /// dialog is open, and can end paused mode, after which queued live bars are replayed.
    /// </summary>
    internal Timer MouseHoldTimer;
    internal NContextMenu ChartContextMenu;

    private Button expertAdvisorButton;
    private ImageList closeButtonImages;
    private Panel tweetsPanel;
    internal NButton LoadTweetsButton;
    internal NButton CloseTweetsButton;
    private PictureBox twitterPicture;
    private Panel tweetActionsPanel;
    private Label tweetUserNameLabel;
    private PictureBox tweetProfilePicture;
    private FlowLayoutPanel tweetsFlowPanel;
    private CheckBox automaticTweetCheckBox;
    private TextBox tweetMessageBox;
    internal NButton PostTweetButton;
    private Label charCountLabel;
    private Timer pinBlinkTimer;
    private Panel twitterPinPanel;
    private Label twitterStepLabel;
    private Button submitPinButton;
    private TextBox pinTextBox;
    private PictureBox pinPicture;
    private WebBrowser twitterBrowser;

    private NCommand addIndicatorCommand;
    private NCommand periodicityCommand;
    private NCommand minuteCommand;
    private NCommand fiveMinuteCommand;
    private NCommand fifteenMinuteCommand;
    private NCommand hourCommand;
    private NCommand fourHourCommand;
    private NCommand dayCommand;
    private NCommand weekCommand;
    private NCommand monthCommand;
    private NCommand twoMinuteCommand;

    private TableLayoutPanel chartLayoutPanel;
    private NHRangeSlider rangeSlider;
    private NCommand scrollFirstCommand;
    private NCommand scrollLastCommand;
    private Panel analysisPanel;
    internal NButton CancelButton;
    internal NButton CloseButton;
    /// <summary>
    /// Gauge in the analysis panel, set up in InitializeComponent to run from -100 to 100 over a
    /// 270-degree arc starting at 135 degrees. It is red from -100 to 0 and green from 0 to 100,
    /// with major ticks every 50; RenderState.ShowScore sets it to the score times 100.
    /// </summary>
    private ChartSettings signalGenerator;
    private NRichTextBox analysisTextBox;
    /// <summary>
    /// Source of history subscriptions, chart-file names, chart menus and the warning log; it stays
    /// null for the parameterless constructor, so LoadHistory and Reload do nothing then.
    /// </summary>
    private AlertScheduler scheduler;
    public int Version;
    private System.Drawing.Color defaultBackColor;
    /// <summary>
    /// Set by mouse presses and by ShowDialog, cleared by OnHideDialog and by MouseHoldTimer; while
    /// it is true, OnBarReceived queues bars instead of drawing them.
    /// </summary>
    public bool IsRedrawPending;
    /// <summary>
    /// Keeps OnMouseHoldTick from clearing IsRedrawPending or stopping its timer while a chart
    /// dialog is up.
    /// </summary>
    private bool dialogOpen;
    /// <summary>
    /// Set when an item's context menu opens on right click, so the following right-button release
    /// does not also open the general chart menu.
    /// </summary>
    private bool contextMenuShown;
    /// <summary>
    /// Price under the mouse, and below it the record index under the mouse, both updated on every
    /// mouse move; they place new lines and the step-mode chart menu.
    /// </summary>
    private double mouseValue;
    private int mouseRecord;
    /// <summary>
    /// Name and drawing type of the item last right-clicked; the context-menu commands act on these
    /// two values.
    /// </summary>
    private string selectedObjectName;
    private int selectedObjectType;
    /// <summary>
    /// Static, so shared by every panel. While one panel replays its queued bars it is true, and
    /// OnBarReceived in any panel skips its per-bar slider sync and redraw.
    /// </summary>
    private static bool updatesSuspended;
    /// <summary>
    /// Created in InitializeLicense; the curve-fit code passes it to every AsyncHelper.Run call it
    /// uses to touch controls.
    /// </summary>
    private System.ComponentModel.AsyncOperation asyncOperation;
    /// <summary>
    /// Paused mode keeps menus enabled and remembers the object count at the moment of pausing;
    /// OnMouseHoldTick leaves paused mode once that count changes and the user is not editing.
    /// </summary>
    private bool paused;
    private int pausedObjectCount;
    private bool disposed;
    private bool stepCurveActive;

    private IContainer components = null;
    /// <summary>
    /// Names of the two step series made by CreateStepSeries; OnBarReceived appends a blank point
    /// to each on every new bar so they keep the price series' record count.
    /// </summary>
    private readonly List<string> stepSeriesNames = new List<string>();
    /// <summary>
    /// Request token read from the authorize URL in ShowTweets and exchanged, together with the
    /// PIN, in OnSubmitPinClick.
    /// </summary>
    private string requestToken = string.Empty;
    /// <summary>
    /// Set by Release and Dispose; from then on OnBarReceived, alerts and notifications return
    /// early, and a queued-bar replay stops partway.
    /// </summary>
    public bool IsDisposing = false;
    public ChartRequest ChartRequestState = null;
    /// <summary>
    /// When false, OnBarReceived drops every incoming bar.
    /// </summary>
    public bool IsLive = true;
    /// <summary>
    /// Filled with one name per EnumSeriesEvent; GetSeriesNames and ExportToExcel clear it and wait
    /// until it holds Chart.SeriesCount names.
    /// </summary>
    private List<string> seriesNames = new List<string>();
    private readonly List<HorizontalLineRecord> horizontalLines = new List<HorizontalLineRecord>();
    /// <summary>
    /// Live bars held back while the user edits or IsRedrawPending is set; they are replayed in
    /// arrival order at the start of the next OnBarReceived call that is allowed to draw.
    /// </summary>
    private readonly List<QueuedBar> queuedBars = new List<QueuedBar>();
    private DateTime lastUpdate = DateTime.MinValue;
    /// <summary>
    /// Step-close lines with the names of their arrow and text objects; OnTrendLinePenetration
    /// labels each one once, and ClearStepCloses removes their objects.
    /// </summary>
    private List<TrendLineRecord> trendLines = new List<TrendLineRecord>();
    private M4.modulusfe.platform.Service platformService = new M4.modulusfe.platform.Service();
    /// <summary>
    /// One record per indicator the chart reported through IndicatorInitialized, keyed by indicator
    /// ID, so RestoreIndicator can rebuild it with the same parameters, panel and styles.
    /// </summary>
    private List<IndicatorRecord> indicators = new List<IndicatorRecord>();
    /// <summary>
    /// One record per user drawing, keyed by name and updated on every UserDrawingComplete event;
    /// RestoreLineStudy recreates drawings from these records.
    /// </summary>
    private List<LineStudyRecord> lineStudies = new List<LineStudyRecord>();
    private readonly List<string> stepFiles = new List<string>();
    /// <summary>
    /// OHLCV copy of all chart records, rebuilt by CollectAnalysisBars before a step analysis
    /// starts.
    /// </summary>
    private readonly List<ModulusFE.APR.Ohlcv> analysisBars = new List<ModulusFE.APR.Ohlcv>();
    /// <summary>
    /// Expert advisors attached to this chart; OnBarReceived feeds every live bar to each entry's
    /// two alerts.
    /// </summary>
    public List<ExpertAdvisorEntry> ExpertAdvisors = new List<ExpertAdvisorEntry>();
    private ExpertAdvisorDialog expertAdvisorDialog = null;
    /// <summary>
    /// curveFitRunning blocks a second RunCurveFit until RunCurveFitCore's finally clears it;
    /// curveFitStarted lets OnCancelClick rerun only after a first run has begun.
    /// </summary>
    private bool curveFitRunning = false;
    private bool curveFitStarted = false;
    /// <summary>
    /// Experts chosen in the dialog of an earlier run; a rerun without the dialog hands them to the
    /// new runner.
    /// </summary>
    private List<M4.ExpertAdvisor> selectedExperts = null;
    private ExpertAdvisorRunner runner = null;
    private static CultureInfo chartCulture = new CultureInfo("en-US");

  //-------------------------------------------------------- Initialization part
    // This constructor is used for a live chart.
    public StockChartPanel()
    {
      // Initialization.
      InitializeComponent();
      // License and async operation are set first. ResetMenus then enumerates indicators into the
      // menus and hides the chart until data arrives, and HookCommands wires the context-menu
      // commands.
      InitializeLicense();
      ResetMenus();
      HookCommands();
    }

    // Builds a chart from the active Excel worksheet.
    public StockChartPanel(StatusMonitor e)
    {
      // Initialization.
      InitializeComponent();
      InitializeLicense();
      // The monitor is kept in the scheduler field, and the request gets a new DataSource; no
      // subscription is made, because the bars come from ImportFromExcel.
      scheduler = e;
      ChartRequestState = new ChartRequest();
      ChartRequestState.Source = new DataSource();
      // The theme is applied before the import, which then sets its own up and down colors when it
      // succeeds.
      ApplyTheme(MainForm.Instance.SelectedTheme);
      ImportFromExcel();
      HookCommands();
    }

    // This constructor is used for an historical chart.
    // It loads the bars through the scheduler.
    public StockChartPanel(AlertScheduler e, ChartRequest x, bool y)
    {
      // Initialization.
      scheduler = e;
      InitializeComponent();
      InitializeLicense();
      ResetMenus();
      ChartRequestState = x;
      // When y is true, no bars are requested and the context-menu commands are not hooked;
      // HookCommands is public, so it can be called afterwards.
      if (!y)
      {
        // Subscribes with the request; the bars come back in OnBarsLoaded.
        LoadHistory();
        HookCommands();
      }
      ApplyTheme(MainForm.Instance.SelectedTheme);
    }

    /// <summary>
    /// Creates every child control and wires its events between SuspendLayout and ResumeLayout, so
    /// layout runs once at the end. The chart's ActiveX state and the slider's range are read from
    /// the panel's resources, and all chart events are attached to handlers in this class here.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StockChartPanel));
      this.DrawingContextMenu = new NContextMenu();
      this.DeleteObjectCommand = new NCommand();
      this.SeriesContextMenu = new NContextMenu();
      this.IndicatorDialogCommand = new NCommand();
      this.RemoveSeriesCommand = new NCommand();
      this.MouseHoldTimer = new System.Windows.Forms.Timer(this.components);
      this.ChartContextMenu = new NContextMenu();
      this.addIndicatorCommand = new NCommand();
      this.periodicityCommand = new NCommand();
      this.minuteCommand = new NCommand();
      this.twoMinuteCommand = new NCommand();
      this.fiveMinuteCommand = new NCommand();
      this.fifteenMinuteCommand = new NCommand();
      this.hourCommand = new NCommand();
      this.fourHourCommand = new NCommand();
      this.dayCommand = new NCommand();
      this.weekCommand = new NCommand();
      this.monthCommand = new NCommand();
      this.scrollFirstCommand = new NCommand();
      this.scrollLastCommand = new NCommand();
      this.closeButtonImages = new System.Windows.Forms.ImageList(this.components);
      this.tweetsPanel = new System.Windows.Forms.Panel();
      this.tweetsFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.tweetUserNameLabel = new System.Windows.Forms.Label();
      this.tweetProfilePicture = new System.Windows.Forms.PictureBox();
      this.tweetActionsPanel = new System.Windows.Forms.Panel();
      this.charCountLabel = new System.Windows.Forms.Label();
      this.PostTweetButton = new NButton();
      this.tweetMessageBox = new System.Windows.Forms.TextBox();
      this.automaticTweetCheckBox = new System.Windows.Forms.CheckBox();
      this.CloseTweetsButton = new NButton();
      this.twitterPicture = new System.Windows.Forms.PictureBox();
      this.LoadTweetsButton = new NButton();
      this.pinBlinkTimer = new System.Windows.Forms.Timer(this.components);
      this.twitterPinPanel = new System.Windows.Forms.Panel();
      this.twitterStepLabel = new System.Windows.Forms.Label();
      this.submitPinButton = new System.Windows.Forms.Button();
      this.pinTextBox = new System.Windows.Forms.TextBox();
      this.pinPicture = new System.Windows.Forms.PictureBox();
      this.twitterBrowser = new System.Windows.Forms.WebBrowser();
      this.expertAdvisorButton = new System.Windows.Forms.Button();
      this.Chart = new AxStockChartX();
      this.chartLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.rangeSlider = new NHRangeSlider();
      this.analysisPanel = new System.Windows.Forms.Panel();
      this.CancelButton = new NButton();
      this.CloseButton = new NButton();
      this.signalGenerator = new ChartSettings();
      this.analysisTextBox = new NRichTextBox();
      this.tweetsPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.tweetProfilePicture)).BeginInit();
      this.tweetActionsPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.twitterPicture)).BeginInit();
      this.twitterPinPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pinPicture)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.Chart)).BeginInit();
      this.chartLayoutPanel.SuspendLayout();
      this.analysisPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // DrawingContextMenu
      // 
      this.DrawingContextMenu.Commands.AddRange(new NCommand[] {
            this.DeleteObjectCommand});
      this.DeleteObjectCommand.Properties.Text = "Delete Object";
      // 
      // SeriesContextMenu
      // 
      this.SeriesContextMenu.Commands.AddRange(new NCommand[] {
            this.IndicatorDialogCommand,
            this.RemoveSeriesCommand});
      this.IndicatorDialogCommand.Properties.Text = "Edit Object";
      this.RemoveSeriesCommand.Properties.Text = "Delete Object";
      // 
      // MouseHoldTimer
      // 
      this.MouseHoldTimer.Tick += new System.EventHandler(this.OnMouseHoldTick);
      //
      // ChartContextMenu
      //
      this.ChartContextMenu.Commands.AddRange(new NCommand[] {
            this.addIndicatorCommand, this.periodicityCommand, this.scrollFirstCommand, this.scrollLastCommand });
      this.addIndicatorCommand.Properties.Text = "Edit indicator";
      this.periodicityCommand.Commands.AddRange(new NCommand[] {
            this.minuteCommand,
            this.twoMinuteCommand,
            this.fiveMinuteCommand,
            this.fifteenMinuteCommand,
            this.hourCommand,
            this.fourHourCommand,
            this.dayCommand,
            this.weekCommand,
            this.monthCommand});
      this.periodicityCommand.Properties.Text = "Indicators";
      this.minuteCommand.Properties.Text = "Minute";
      this.minuteCommand.Click += new CommandEventHandler(this.OnOneMinuteClick);
      this.twoMinuteCommand.Properties.Text = "2-Minute";
      this.twoMinuteCommand.Click += new CommandEventHandler(this.OnFiveMinutesClick);
      this.fiveMinuteCommand.Properties.Text = "5-Minute";
      this.fiveMinuteCommand.Click += new CommandEventHandler(this.OnFiveMinutesClick);
      this.fifteenMinuteCommand.Properties.Text = "15-Minute";
      this.fifteenMinuteCommand.Click += new CommandEventHandler(this.OnFifteenMinutesClick);
      this.hourCommand.Properties.Text = "Hour";
      this.hourCommand.Click += new CommandEventHandler(this.OnOneHourClick);
      this.fourHourCommand.Properties.Text = "4-Hour";
      this.fourHourCommand.Click += new CommandEventHandler(this.OnFourHoursClick);
      this.dayCommand.Properties.Text = "Day";
      this.dayCommand.Click += new CommandEventHandler(this.OnOneDayClick);
      this.weekCommand.Properties.Text = "Week";
      this.weekCommand.Click += new CommandEventHandler(this.OnOneWeekClick);
      this.monthCommand.Properties.Text = "Month";
      this.monthCommand.Click += new CommandEventHandler(this.OnOneMonthClick);
      this.scrollFirstCommand.Properties.Text = "Delete all indicators";
      this.scrollFirstCommand.Click += new CommandEventHandler(this.OnScrollFirstClick);
      this.scrollLastCommand.Properties.Text = "Edit curve-fit";
      this.scrollLastCommand.Click += new CommandEventHandler(this.OnScrollLastClick);
      // 
      // closeButtonImages
      // 
      this.closeButtonImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ahb.ImageStream")));
      this.closeButtonImages.TransparentColor = System.Drawing.Color.Transparent;
      this.closeButtonImages.Images.SetKeyName(0, "close_up.png");
      this.closeButtonImages.Images.SetKeyName(1, "close_over.png");
      this.closeButtonImages.Images.SetKeyName(2, "close_down.png");
      // 
      // tweetsPanel
      // 
      this.tweetsPanel.BackColor = System.Drawing.Color.White;
      this.tweetsPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.tweetsPanel.Controls.Add(this.tweetsFlowPanel);
      this.tweetsPanel.Controls.Add(this.tweetUserNameLabel);
      this.tweetsPanel.Controls.Add(this.tweetProfilePicture);
      this.tweetsPanel.Controls.Add(this.tweetActionsPanel);
      this.tweetsPanel.Location = new System.Drawing.Point(835, 0);
      this.tweetsPanel.Name = "pnTweets";
      this.tweetsPanel.Size = new System.Drawing.Size(376, 476);
      this.tweetsPanel.TabIndex = 64;
      this.tweetsPanel.Visible = false;
      // 
      // tweetsFlowPanel
      // 
      this.tweetsFlowPanel.AutoScroll = true;
      this.tweetsFlowPanel.BackColor = System.Drawing.Color.White;
      this.tweetsFlowPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.tweetsFlowPanel.Location = new System.Drawing.Point(13, 71);
      this.tweetsFlowPanel.Name = "flpTweets";
      this.tweetsFlowPanel.Size = new System.Drawing.Size(347, 180);
      this.tweetsFlowPanel.TabIndex = 19;
      // 
      // tweetUserNameLabel
      // 
      this.tweetUserNameLabel.AutoSize = true;
      this.tweetUserNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.tweetUserNameLabel.Location = new System.Drawing.Point(73, 28);
      this.tweetUserNameLabel.Name = "lblTweetUserName";
      this.tweetUserNameLabel.Size = new System.Drawing.Size(242, 17);
      this.tweetUserNameLabel.TabIndex = 18;
      this.tweetUserNameLabel.Text = "Latest Traded Price Tweet: GOOG @ 619.42";
      // 
      // tweetProfilePicture
      // 
      this.tweetProfilePicture.Location = new System.Drawing.Point(16, 12);
      this.tweetProfilePicture.Name = "pctTweetProfilePicture";
      this.tweetProfilePicture.Size = new System.Drawing.Size(51, 47);
      this.tweetProfilePicture.TabIndex = 17;
      this.tweetProfilePicture.TabStop = false;
      // 
      // tweetActionsPanel
      // 
      this.tweetActionsPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this.tweetActionsPanel.Controls.Add(this.charCountLabel);
      this.tweetActionsPanel.Controls.Add(this.PostTweetButton);
      this.tweetActionsPanel.Controls.Add(this.tweetMessageBox);
      this.tweetActionsPanel.Controls.Add(this.automaticTweetCheckBox);
      this.tweetActionsPanel.Controls.Add(this.CloseTweetsButton);
      this.tweetActionsPanel.Controls.Add(this.twitterPicture);
      this.tweetActionsPanel.Controls.Add(this.LoadTweetsButton);
      this.tweetActionsPanel.Location = new System.Drawing.Point(3, 268);
      this.tweetActionsPanel.Name = "pnTweetActions";
      this.tweetActionsPanel.Size = new System.Drawing.Size(368, 204);
      this.tweetActionsPanel.TabIndex = 4;
      // 
      // charCountLabel
      // 
      this.charCountLabel.AutoSize = true;
      this.charCountLabel.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
      this.charCountLabel.Location = new System.Drawing.Point(13, 52);
      this.charCountLabel.Name = "lblNbChars";
      this.charCountLabel.Size = new System.Drawing.Size(0, 12);
      this.charCountLabel.TabIndex = 21;
      // 
      // PostTweetButton
      // 
      this.PostTweetButton.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.PostTweetButton.Enabled = false;
      this.PostTweetButton.Location = new System.Drawing.Point(302, 15);
      this.PostTweetButton.Name = "btnTweetSend";
      this.PostTweetButton.Palette.Scheme = ColorScheme.Orange;
      this.PostTweetButton.Size = new System.Drawing.Size(55, 19);
      this.PostTweetButton.TabIndex = 9;
      this.PostTweetButton.Text = "Send";
      this.PostTweetButton.UseVisualStyleBackColor = false;
      this.PostTweetButton.Click += new System.EventHandler(this.OnPostTweetClick);
      // 
      // tweetMessageBox
      // 
      this.tweetMessageBox.Location = new System.Drawing.Point(10, 3);
      this.tweetMessageBox.MaxLength = 140;
      this.tweetMessageBox.Multiline = true;
      this.tweetMessageBox.Name = "tweetMessageBox";
      this.tweetMessageBox.Size = new System.Drawing.Size(285, 44);
      this.tweetMessageBox.TabIndex = 8;
      this.tweetMessageBox.TextChanged += new System.EventHandler(this.OnTweetTextChanged);
      // 
      // automaticTweetCheckBox
      // 
      this.automaticTweetCheckBox.AutoSize = true;
      this.automaticTweetCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.automaticTweetCheckBox.Location = new System.Drawing.Point(110, 52);
      this.automaticTweetCheckBox.Name = "chkAutomaticTweet";
      this.automaticTweetCheckBox.Size = new System.Drawing.Size(210, 16);
      this.automaticTweetCheckBox.TabIndex = 12;
      this.automaticTweetCheckBox.Text = "Automatically tweet my traded prices";
      this.automaticTweetCheckBox.UseVisualStyleBackColor = true;
      this.automaticTweetCheckBox.CheckedChanged += new System.EventHandler(this.OnAutomaticTweetChanged);
      // 
      // CloseTweetsButton
      // 
      this.CloseTweetsButton.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.CloseTweetsButton.Location = new System.Drawing.Point(178, 152);
      this.CloseTweetsButton.Name = "btnUseAtsfTweets";
      this.CloseTweetsButton.Palette.Scheme = ColorScheme.Orange;
      this.CloseTweetsButton.Size = new System.Drawing.Size(66, 19);
      this.CloseTweetsButton.TabIndex = 13;
      this.CloseTweetsButton.Text = "Close";
      this.CloseTweetsButton.UseVisualStyleBackColor = false;
      this.CloseTweetsButton.Click += new System.EventHandler(this.OnCloseTweetsClick);
      // 
      // twitterPicture
      // 
      this.twitterPicture.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.twitterPicture.Image = ButtonImages.TwitterImage();
      this.twitterPicture.Location = new System.Drawing.Point(9, 135);
      this.twitterPicture.Name = "pictureBox14";
      this.twitterPicture.Size = new System.Drawing.Size(100, 66);
      this.twitterPicture.TabIndex = 3;
      this.twitterPicture.TabStop = false;
      // 
      // LoadTweetsButton
      // 
      this.LoadTweetsButton.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.LoadTweetsButton.Location = new System.Drawing.Point(252, 152);
      this.LoadTweetsButton.Name = "btnClearTweets";
      this.LoadTweetsButton.Palette.Scheme = ColorScheme.Orange;
      this.LoadTweetsButton.Size = new System.Drawing.Size(66, 19);
      this.LoadTweetsButton.TabIndex = 14;
      this.LoadTweetsButton.Text = "Clear";
      this.LoadTweetsButton.UseVisualStyleBackColor = false;
      this.LoadTweetsButton.Click += new System.EventHandler(this.OnLoadTweetsClick);
      // 
      // pinBlinkTimer
      // 
      this.pinBlinkTimer.Enabled = true;
      this.pinBlinkTimer.Interval = 700;
      this.pinBlinkTimer.Tick += new System.EventHandler(this.OnPinBlinkTick);
      // 
      // twitterPinPanel
      // 
      this.twitterPinPanel.BackColor = System.Drawing.Color.FromArgb(192, 222, 237);
      this.twitterPinPanel.Controls.Add(this.twitterStepLabel);
      this.twitterPinPanel.Controls.Add(this.submitPinButton);
      this.twitterPinPanel.Controls.Add(this.pinTextBox);
      this.twitterPinPanel.Controls.Add(this.pinPicture);
      this.twitterPinPanel.Location = new System.Drawing.Point(291, 337);
      this.twitterPinPanel.Name = "pnCompleteTwitterAuthentication";
      this.twitterPinPanel.Size = new System.Drawing.Size(306, 51);
      this.twitterPinPanel.TabIndex = 68;
      this.twitterPinPanel.Visible = false;
      // 
      // twitterStepLabel
      // 
      this.twitterStepLabel.AutoSize = true;
      this.twitterStepLabel.BackColor = System.Drawing.Color.Transparent;
      this.twitterStepLabel.ForeColor = System.Drawing.Color.Black;
      this.twitterStepLabel.Location = new System.Drawing.Point(45, 21);
      this.twitterStepLabel.Name = "lblTwitter3";
      this.twitterStepLabel.Size = new System.Drawing.Size(23, 12);
      this.twitterStepLabel.TabIndex = 16;
      this.twitterStepLabel.Text = "3. ";
      // 
      // submitPinButton
      // 
      this.submitPinButton.Location = new System.Drawing.Point(186, 18);
      this.submitPinButton.Name = "btnSubmitPin";
      this.submitPinButton.Size = new System.Drawing.Size(74, 18);
      this.submitPinButton.TabIndex = 15;
      this.submitPinButton.Text = "Submit";
      this.submitPinButton.UseVisualStyleBackColor = true;
      this.submitPinButton.Click += new System.EventHandler(this.OnSubmitPinClick);
      // 
      // pinTextBox
      // 
      this.pinTextBox.Location = new System.Drawing.Point(75, 18);
      this.pinTextBox.Name = "txtPin";
      this.pinTextBox.Size = new System.Drawing.Size(103, 21);
      this.pinTextBox.TabIndex = 14;
      // 
      // pinPicture
      // 
      this.pinPicture.Image = ButtonImages.PinImage();
      this.pinPicture.Location = new System.Drawing.Point(32, 6);
      this.pinPicture.Name = "pictureBox1";
      this.pinPicture.Size = new System.Drawing.Size(243, 42);
      this.pinPicture.TabIndex = 17;
      this.pinPicture.TabStop = false;
      this.pinPicture.Visible = false;
      // 
      // twitterBrowser
      // 
      this.twitterBrowser.Location = new System.Drawing.Point(4, 2);
      this.twitterBrowser.MinimumSize = new System.Drawing.Size(20, 18);
      this.twitterBrowser.Name = "wbTwitterAuthentication";
      this.twitterBrowser.ScrollBarsEnabled = false;
      this.twitterBrowser.Size = new System.Drawing.Size(77, 58);
      this.twitterBrowser.TabIndex = 69;
      this.twitterBrowser.Visible = false;
      this.twitterBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.OnBrowserDocumentCompleted);
      // 
      // expertAdvisorButton
      // 
      this.expertAdvisorButton.BackgroundImage = ButtonImages.ExpertAdvisorButtonImage();
      this.expertAdvisorButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
      this.expertAdvisorButton.FlatAppearance.BorderSize = 2;
      this.expertAdvisorButton.ForeColor = System.Drawing.Color.FromArgb(255, 255, 192);
      this.expertAdvisorButton.Location = new System.Drawing.Point(331, 15);
      this.expertAdvisorButton.Name = "btnEa";
      this.expertAdvisorButton.Size = new System.Drawing.Size(57, 45);
      this.expertAdvisorButton.TabIndex = 62;
      this.expertAdvisorButton.UseVisualStyleBackColor = true;
      this.expertAdvisorButton.Visible = false;
      this.expertAdvisorButton.Click += new System.EventHandler(this.OnExpertAdvisorButtonClick);
      // 
      // Chart
      // 
      this.Chart.Enabled = true;
      this.Chart.Location = new System.Drawing.Point(162, 31);
      this.Chart.Name = "ags";
      this.Chart.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("ags.OcxState")));
      this.Chart.Size = new System.Drawing.Size(194, 114);
      this.Chart.TabIndex = 1;
      this.Chart.MouseMoveEvent += new _DStockChartXEvents_MouseMoveEventHandler(this.OnChartMouseMove);
      this.Chart.PaintEvent += new _DStockChartXEvents_PaintEventHandler(this.OnChartPaint);
      this.Chart.Scroll += new System.EventHandler(this.OnChartScroll);
      this.Chart.ItemRightClick += new _DStockChartXEvents_ItemRightClickEventHandler(this.OnItemRightClick);
      this.Chart.Zoom += new System.EventHandler(this.OnChartZoom);
      this.Chart.OnLButtonDown += new System.EventHandler(this.OnLeftButtonDown);
      this.Chart.OnLButtonUp += new System.EventHandler(this.OnLeftButtonUp);
      this.Chart.ShowDialog += new System.EventHandler(this.OnShowDialog);
      this.Chart.HideDialog += new System.EventHandler(this.OnHideDialog);
      this.Chart.EnumIndicator += new _DStockChartXEvents_EnumIndicatorEventHandler(this.OnEnumIndicator);
      this.Chart.ClickEvent += new System.EventHandler(this.OnChartClick);
      this.Chart.OnRButtonDown += new System.EventHandler(this.OnRightButtonDown);
      this.Chart.OnRButtonUp += new System.EventHandler(this.OnRightButtonUp);
      this.Chart.EnumSeriesEvent += new _DStockChartXEvents_EnumSeriesEventHandler(this.OnEnumSeries);
      this.Chart.SeriesMoved += new _DStockChartXEvents_SeriesMovedEventHandler(this.OnSeriesMoved);
      this.Chart.UserDrawingComplete += new _DStockChartXEvents_UserDrawingCompleteEventHandler(this.OnUserDrawingComplete);
      this.Chart.TrendLinePenetration += new _DStockChartXEvents_TrendLinePenetrationEventHandler(this.OnTrendLinePenetration);
      this.Chart.IndicatorInitialized += new _DStockChartXEvents_IndicatorInitializedEventHandler(this.OnIndicatorInitialized);
      // 
      // chartLayoutPanel
      // 
      this.chartLayoutPanel.ColumnCount = 1;
      this.chartLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.chartLayoutPanel.Controls.Add(this.rangeSlider, 0, 1);
      this.chartLayoutPanel.Location = new System.Drawing.Point(16, 114);
      this.chartLayoutPanel.Name = "tableLayoutPanel1";
      this.chartLayoutPanel.RowCount = 2;
      this.chartLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.chartLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
      this.chartLayoutPanel.Size = new System.Drawing.Size(471, 316);
      this.chartLayoutPanel.TabIndex = 70;
      this.chartLayoutPanel.Resize += new System.EventHandler(this.OnLayoutResize);
      // 
      // rangeSlider
      // 
      this.rangeSlider.Dock = System.Windows.Forms.DockStyle.Fill;
      this.rangeSlider.LargeChange = 10d;
      this.rangeSlider.Location = new System.Drawing.Point(3, 301);
      this.rangeSlider.Maximum = 100d;
      this.rangeSlider.Minimum = 0d;
      this.rangeSlider.MinimumSize = new System.Drawing.Size(40, 17);
      this.rangeSlider.Name = "rsChart";
      this.rangeSlider.Palette.BlendStyle = BlendStyle.Glossy;
      this.rangeSlider.Palette.Scheme = ColorScheme.GlossyBlue;
      this.rangeSlider.Range = (NRange1DD)resources.GetObject(StringTable.Get(2108550197));
      this.rangeSlider.Size = new System.Drawing.Size(465, 17);
      this.rangeSlider.SmallChange = 1d;
      this.rangeSlider.TabIndex = 73;
      this.rangeSlider.Text = "rangeSlider1";
      this.rangeSlider.Value = 0d;
      this.rangeSlider.ValueChanged += new RangeSliderEventHandler(this.OnRangeValueChanged);
      this.rangeSlider.RangeChanged += new RangeSliderEventHandler(this.OnRangeChanged);
      // 
      // analysisPanel
      // 
      this.analysisPanel.Controls.Add(this.CancelButton);
      this.analysisPanel.Controls.Add(this.CloseButton);
      this.analysisPanel.Controls.Add(this.signalGenerator);
      this.analysisPanel.Controls.Add(this.analysisTextBox);
      this.analysisPanel.Location = new System.Drawing.Point(422, 4);
      this.analysisPanel.Name = "panel1";
      this.analysisPanel.Size = new System.Drawing.Size(376, 476);
      this.analysisPanel.TabIndex = 71;
      this.analysisPanel.Visible = false;
      // 
      // CancelButton
      // 
      this.CancelButton.Location = new System.Drawing.Point(188, 249);
      this.CancelButton.Name = "btnViewAnalysisSendEmail";
      this.CancelButton.Palette.Scheme = ColorScheme.Orange;
      this.CancelButton.Size = new System.Drawing.Size(66, 19);
      this.CancelButton.TabIndex = 2;
      this.CancelButton.Text = "Clear";
      this.CancelButton.UseVisualStyleBackColor = false;
      this.CancelButton.Visible = false;
      this.CancelButton.Click += new System.EventHandler(this.OnCancelClick);
      // 
      // CloseButton
      // 
      this.CloseButton.Location = new System.Drawing.Point(114, 249);
      this.CloseButton.Name = "btnViewAnalysisClose";
      this.CloseButton.Palette.Scheme = ColorScheme.Orange;
      this.CloseButton.Size = new System.Drawing.Size(66, 19);
      this.CloseButton.TabIndex = 0;
      this.CloseButton.Text = "Close";
      this.CloseButton.UseVisualStyleBackColor = false;
      this.CloseButton.Visible = false;
      this.CloseButton.Click += new System.EventHandler(this.OnCloseClick);
      // 
      // signalGenerator
      // 
      signalGenerator.SetBaseArcColor(Color.Gray);
      signalGenerator.SetBaseArcRadius(130);
      signalGenerator.SetBaseArcStart(135);
      signalGenerator.SetBaseArcSweep(270);
      signalGenerator.SetBaseArcWidth(2);
      signalGenerator.SetCapIndex(0);
      signalGenerator.SetCapColors(new Color[5] { Color.Black, Color.Black, Color.Black, Color.Black, Color.Black });
      signalGenerator.SetCapPosition(new Point(115, 90));
      signalGenerator.SetCapPositions(new Point[5] {
           new Point(115, 90),
           new Point(100, 200),
           new Point(10, 10),
           new Point(10, 10),
           new Point(10, 10) });
      signalGenerator.SetCapTexts(new string[5] {
           "DMI-Minus",
           "DMI-Plus",
           string.Empty,
           string.Empty,
           string.Empty });
      signalGenerator.SetCapText("DMI-Minus");
      signalGenerator.SetCenter(new Point(170, 170));
      signalGenerator.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
      signalGenerator.Location = new Point(15, -3);
      signalGenerator.SetMaxValue(100f);
      signalGenerator.SetMinValue(-100f);
      signalGenerator.Name = "signalGenerator";
      signalGenerator.SetNeedleColorKind(ChartSettings.NeedleColorKind.Custom);
      signalGenerator.SetNeedleCustomColor(Color.Gold);
      signalGenerator.SetNeedleRadius(130);
      signalGenerator.SetNeedleType(0);
      signalGenerator.SetNeedleWidth(4);
      signalGenerator.SetRangeIndex(1);
      signalGenerator.SetRangeColor(Color.LimeGreen);
      signalGenerator.SetRangeEnabled(true);
      signalGenerator.SetRangeEnd(100f);
      signalGenerator.SetRangeInnerRadius(100);
      signalGenerator.SetRangeOuterRadius(130);
      signalGenerator.SetRangeColors(new Color[5] {
           Color.FromArgb(255, 72, 72),
           Color.LimeGreen,
           SystemColors.Control,
           SystemColors.Control,
           SystemColors.Control });
      signalGenerator.SetRangesEnabled(new bool[5] { true, true, false, false, false });
      signalGenerator.SetRangeEnds(new float[5] { 0, 100f, 0, 0, 0 });
      signalGenerator.SetRangeInnerRadii(new int[5] { 100, 100, 70, 70, 70 });
      signalGenerator.SetRangeOuterRadii(new int[5] { 130, 130, 80, 80, 80 });
      signalGenerator.SetRangeStarts(new float[5] { -100f, 0, 0, 0, 0 });
      signalGenerator.SetRangeStart(0f);
      signalGenerator.SetInterLineColor(Color.Black);
      signalGenerator.SetInterLineInnerRadius(130);
      signalGenerator.SetInterLineOuterRadius(140);
      signalGenerator.SetInterLineWidth(2);
      signalGenerator.SetMajorLineColor(Color.Black);
      signalGenerator.SetMajorLineInnerRadius(130);
      signalGenerator.SetMajorLineOuterRadius(142);
      signalGenerator.SetMajorStep(50f);
      signalGenerator.SetMajorLineWidth(3);
      signalGenerator.SetMinorLineColor(Color.Gray);
      signalGenerator.SetMinorLineInnerRadius(130);
      signalGenerator.SetMinorLineCount(9);
      signalGenerator.SetMinorLineOuterRadius(140);
      signalGenerator.SetMinorLineWidth(1);
      signalGenerator.SetNumbersColor(Color.Black);
      signalGenerator.SetNumbersFormat(null);
      signalGenerator.SetNumbersRadius(160);
      signalGenerator.SetNumbersRotation(0);
      signalGenerator.SetNumbersStart(0);
      signalGenerator.SetNumbersStep(1);
      signalGenerator.Size = new Size(347, 272);
      signalGenerator.TabIndex = 22;
      signalGenerator.Text = "signalGenerator";
      signalGenerator.SetValue(0f);
      signalGenerator.Visible = false;
      // 
      // analysisTextBox
      // 
      this.analysisTextBox.Location = new System.Drawing.Point(3, 287);
      this.analysisTextBox.Name = "ViewAnalysisTextBox";
      this.analysisTextBox.Size = new System.Drawing.Size(370, 133);
      this.analysisTextBox.TabIndex = 2;
      // 
      // StockChartPanel
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.analysisPanel);
      this.Controls.Add(this.chartLayoutPanel);
      this.Controls.Add(this.Chart);
      this.Controls.Add(this.twitterPinPanel);
      this.Controls.Add(this.twitterBrowser);
      this.Controls.Add(this.tweetsPanel);
      this.Controls.Add(this.expertAdvisorButton);
      this.Name = "Chart";
      this.Size = new System.Drawing.Size(1220, 484);
      this.Resize += new System.EventHandler(this.OnPanelResize);
      this.tweetsPanel.ResumeLayout(false);
      this.tweetsPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.tweetProfilePicture)).EndInit();
      this.tweetActionsPanel.ResumeLayout(false);
      this.tweetActionsPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.twitterPicture)).EndInit();
      this.twitterPinPanel.ResumeLayout(false);
      this.twitterPinPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pinPicture)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.Chart)).EndInit();
      this.chartLayoutPanel.ResumeLayout(false);
      this.analysisPanel.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    public bool IsPaused()
    {
      return paused;
    }

    public void SetPaused(bool e)
    {
      paused = e;

      if (paused)
      {
        // paused is already true at this point, so EnableMenus turns this false into true and all
        // menus stay enabled.
        EnableMenus(false);
        // Snapshot that OnMouseHoldTick compares against; any later change in the object count,
        // seen while the user is not editing, ends paused mode.
        pausedObjectCount = Chart.GetObjectCount(STOCKCHARTXLib.ObjectType.otAll);
      }
      else
      {
        EnableMenus(true);
      }
    }

    private void InitializeLicense()
    {
      Chart.License = "YOUR-STOCKCHARTX-LICENSE-KEY";
      // Kept for the AsyncHelper.Run calls made by the curve-fit code.
      asyncOperation = AsyncHelper.CreateOperation();
    }

    /// <summary>
    /// Adds the click handlers on each call, so calling it twice makes each menu command run its
    /// handler twice.
    /// </summary>
    public void HookCommands()
    {
      IndicatorDialogCommand.Click += new CommandEventHandler(this.OnEditIndicatorClick);
      DeleteObjectCommand.Click += new CommandEventHandler(this.OnDeleteObjectClick);
      RemoveSeriesCommand.Click += new CommandEventHandler(this.OnRemoveSeriesClick);
    }

    private void ResetMenus()
    {
      // Set the type of the chart to the first entry.
      ((NComboBox)MainForm.Instance.symbolCombo.HostedControl).SelectedIndex = 0;
      // Check menu items.
      MainForm.Instance.ToggleYGridCommand.Checked = true; // Gridlines.
      MainForm.Instance.ToggleHorizontalSeparatorsCommand.Checked = true; // Bars Separators.
      MainForm.Instance.ToggleThreeDCommand.Checked = true; // 3D Effect.

      // Hide the chart, enable menu items.
      Chart.Visible = false;
      EnableMenus(false);
      MainForm.Instance.ExportTemplateCommand.Enabled = false;
      MainForm.Instance.newChartCommand.Enabled = true;

      MainForm.Instance.periodCombo.Items.Clear();
      // Clears periodCombo first so entries are not doubled; EnumIndicators then raises
      // OnEnumIndicator once per indicator, which refills the combo and the edit-indicator
      // submenu.
      Chart.EnumIndicators();
      ((NComboBox)MainForm.Instance.periodCombo.HostedControl).SelectedIndex = 0;

      // Pumps pending window messages so the menu changes and enumerated entries are processed
      // before the constructor goes on.
      System.Windows.Forms.Application.DoEvents();
    }

    public void Release()
    {
      // Set before disposing so that live bars, alerts and notifications arriving from now on are
      // ignored.
      IsDisposing = true; // This chart is about to be destroyed, there will be no
                          // more relocations.
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
      IsDisposing = true; // This chart is about to be destroyed, there will be no
                          // more relocations.
      if (!disposed)
      {
        // disposed guards against repeat calls. The chart and components are disposed only on an
        // explicit dispose, not from the finalizer, where managed objects may already be
        // finalized.
        if (disposing)
        {
          Chart.Dispose();
          if (components != null)
          {
            components.Dispose();
          }
        }
        disposed = true;
        base.Dispose(disposing);
      }
    }

    ~StockChartPanel()
    {
      Dispose(false);
    }

    public void LoadChart(string e)
    {
      // Load the chart data from a file.
      Chart.LoadFile(e);
      Chart.ForcePaint();

      EnableMenus(true);                              // Enable menu items.

      // Copies the loaded file's Darvas, separator, 3D, scale and grid settings onto MainForm's
      // toggle commands so the menus show the file's state.
      MainForm.Instance.ToggleDarvasBoxesCommand.Checked = Chart.DarvasBoxes;   // Darvas boxes.
      MainForm.Instance.ToggleHorizontalSeparatorsCommand.Checked = Chart.HorizontalSeparators;// Bars separators.
      MainForm.Instance.ToggleThreeDCommand.Checked = Chart.ThreeDStyle;   // 3D Effect.
      MainForm.Instance.ToggleLogScaleCommand.Checked = Chart.ScaleType ==
                        STOCKCHARTXLib.ScaleType.stSemiLogScale;// Log scale.
      MainForm.Instance.ToggleXGridCommand.Checked = Chart.XGrid;         // X-Grid.
      MainForm.Instance.ToggleYGridCommand.Checked = Chart.YGrid;         // Y-Grid.
      // Show the chart.
      Chart.Visible = true;

      EnableMenus(true);                              // Enable menu items.

      // Log scale is unchecked and disabled when the minimum of the low series (the key
      // CollectAnalysisBars reads as Low) is below 1, for example 0.85. Otherwise log scale is
      // only enabled and keeps its checked state.
      if (Chart.GetMinValue(Chart.Symbol + StringTable.Get(2108553910)) < 1)
      {
        MainForm.Instance.ToggleLogScaleCommand.Checked = false;
        MainForm.Instance.ToggleLogScaleCommand.Enabled = false;
      }
      else
      {
        MainForm.Instance.ToggleLogScaleCommand.Enabled = true;
      }
    }

    public void SaveChart(string e)
    {
      // With step-close lines present, ClearStepCloses first asks whether to remove their objects;
      // they stay on the chart if the user cancels.
      if (trendLines.Count > 0)
      {
        ClearStepCloses();
      }
      // An empty path opens the save dialog; a cancelled dialog returns an empty name, and then
      // nothing is saved.
      if (e.Length == 0)
      {
        e = PromptSavePath();
      }
      if (e != string.Empty)
      {
        Chart.SaveFile(e);
      }
    }

    // Launch csv file with indicator values.
    public void ExportToExcel()
    {
      // Check data size.
      if (Chart.RecordCount < 3)
      {
        MessageBox.Show(
          "Not enough data to export to Excel.",
          "IChartical",
          MessageBoxButtons.OK,
          MessageBoxIcon.Error);
        return;
      }

      MainForm.Instance.SetStatusText("Exporting " + Chart.Symbol + "...");
      Cursor = Cursors.WaitCursor;

      // Reload all the series.
      seriesNames.Clear();
      // EnumSeries answers through OnEnumSeries events; the loop sleeps 100 ms and pumps messages
      // until one name per series has arrived.
      Chart.EnumSeries();
      // Wait for the results.
      while (seriesNames.Count < Chart.SeriesCount)
      {
        System.Threading.Thread.Sleep(100);
        System.Windows.Forms.Application.DoEvents();
      }

      // Header row: DateTime, then five columns built from the symbol and StringTable suffixes,
      // then one column for each extra series.
      var csv = "DateTime,";
      csv += Chart.Symbol + StringTable.Get(2108551054);
      csv += Chart.Symbol + StringTable.Get(2108551044);
      csv += Chart.Symbol + StringTable.Get(2108551098);
      csv += Chart.Symbol + StringTable.Get(2108551088);
      csv += Chart.Symbol + StringTable.Get(2108551078);

      // Only series at enumeration positions 4 to Count-2 become extra columns; with 9 series that
      // is positions 4, 5, 6 and 7.
      for (int j = 4; j <= seriesNames.Count - 2; j++)
      {
        csv += "," + seriesNames[j];
      }
      csv += "\n";

      // Write each series value in j-th column.
      for (int i = 1; i <= Chart.RecordCount; i++)
      {
        // Records are 1-based; each row's date is record i's Julian date on one price series,
        // turned back into text by the chart.
        string dateTime = Chart.FromJulianDate(Chart.GetJDate(Chart.Symbol + StringTable.Get(2108553534), i));
        // When the chart description contains the literal yyyyMMdd after its first character, the
        // date text is cut at the first occurrence of a StringTable separator.
        if (GetChartFileName().IndexOf("yyyyMMdd") > 0)
        {
          dateTime = dateTime.Substring(0, dateTime.IndexOf(StringTable.Get(2108549437)));
        }
        csv += dateTime + ",";
        csv += Convert.ToString(Chart.GetValue(Chart.Symbol + StringTable.Get(2108553870), i)) + ",";
        csv += Convert.ToString(Chart.GetValue(Chart.Symbol + StringTable.Get(2108553858), i)) + ",";
        csv += Convert.ToString(Chart.GetValue(Chart.Symbol + StringTable.Get(2108553910), i)) + ",";
        csv += Convert.ToString(Chart.GetValue(Chart.Symbol + StringTable.Get(2108553534), i)) + ",";
        csv += Convert.ToString(Chart.GetValue(Chart.Symbol + StringTable.Get(2108553899), i));

        for (int j = 4; j <= seriesNames.Count - 2; j++)
        {
          double val = Chart.GetValue(seriesNames[j], i);
          // Missing points are written as 0, so each row keeps a numeric cell in every column.
          if (val == NoValue)
          {
            val = 0;
          }
          csv += "," + Convert.ToString(val);
        }
        csv += "\n";
      }
      string chartsFolderPath = Application.StartupPath + StringTable.Get(2108550781);
      string filePath = chartsFolderPath + Chart.Symbol + StringTable.Get(2108550764);
      Directory.CreateDirectory(chartsFolderPath);
      // An earlier export of the same symbol is replaced. If it cannot be deleted, for example
      // because it is still open, the new file gets a unique name with the current tick count
      // instead.
      if (File.Exists(filePath))
      {
        // Delete file if it exists.
        try
        {
          File.Delete(filePath);
        }
        catch (Exception)
        {
          filePath = chartsFolderPath + Chart.Symbol + "-" + Convert.ToString(DateTime.Now.Ticks) + StringTable.Get(2108550764);
        }
      }
      StreamWriter sw = new StreamWriter(filePath);
      sw.Write(csv);
      sw.Close();
      // Opens the CSV with the program the shell associates with its extension.
      Process.Start(filePath);
      Cursor = Cursors.Arrow;
      MainForm.Instance.SetStatusText(string.Empty);
    }

    public bool IsDate(object e)
    {
      DateTime dt;

      // True when the value's text parses as a date in the current culture; a null value throws on
      // ToString.
      return DateTime.TryParse(e.ToString(), out dt);
    }

    /// <summary>
    /// Reads one cell relative to a region start, with offsets counted from 1: start row 5, column
    /// 2, rowOffset 3, columnOffset 2 reads cell (7, 3). Any failure, including an empty cell whose
    /// Value is null, yields an empty string.
    /// </summary>
    private static string ReadCell(
      Excel.Worksheet sheet,
      int row,
      int column,
      int rowOffset,
      int columnOffset)
    {
      string z = string.Empty;
      // Get the cell value.
      Excel.Range cell;
      try
      {
        cell = (Excel.Range)sheet.Cells[row + rowOffset - 1, column + columnOffset - 1];
        z = ((System.Object)cell.Value).ToString();
      }
      catch
      {
      }
      return z;
    }

    // This function imports data from an Excel workbook.
    public void ImportFromExcel()
    {
      // Check if Excel is installed.
      Excel.Application excel;
      try
      {
        // Attaches to an Excel instance that is already running; if none is registered,
        // GetActiveObject throws and the user is warned.
        excel = (Excel.Application)Marshal.GetActiveObject(StringTable.Get(2108550681));
      }
      catch (Exception)
      {
        MessageBox.Show(StringTable.Get(2108550657),
          "IChartical",
          MessageBoxButtons.OK,
          MessageBoxIcon.Warning);
        return;
      }

      if (excel == null)
      {
        MessageBox.Show(
          "Microsoft Excel is not loaded.\nClose Microsoft Excel first.",
          "IChartical",
          MessageBoxButtons.OK,
          MessageBoxIcon.Error);
        return;
      }

      Excel.Worksheet sheet = (Excel.Worksheet)excel.ActiveSheet;

      if (sheet == null)
      {
        MessageBox.Show(
          "Microsoft Excel file is not selected.",
          "IChartical",
          MessageBoxButtons.OK,
          MessageBoxIcon.Error);
        return;
      }

      // Get current symbol.
      Chart.Symbol = sheet.Name;
      // The symbol is the sheet name with a StringTable piece removed and everything from the
      // first dash cut off; a sheet named ABC-daily gives ABC when the removed piece does not
      // occur in it.
      Chart.Symbol = Chart.Symbol.Replace(StringTable.Get(2108547442), string.Empty);
      var dashPos = Chart.Symbol.IndexOf("-");
      if (dashPos > -1)
      {
        Chart.Symbol = Chart.Symbol.Substring(0, dashPos);
      }

      /////////////////////
      // Select the region.
      // Make Excel visible.
      excel.Visible = true;

      // InputBox for range of region.
      Excel.Range region = excel.InputBox(
          StringTable.Get(2108547434),
          StringTable.Get(2108551190),
          System.Type.Missing,
          System.Type.Missing, System.Type.Missing, System.Type.Missing,
          System.Type.Missing, 8) as Excel.Range;
      // A cancelled range selection leaves region null, and the import stops before the chart is
      // touched.
      if (region == null)
      {
        return;
      }

      /////////////////////
      // Date format:
      int
        row = region.Offset[System.Type.Missing, System.Type.Missing].Row,   // Start Row
        col = region.Offset[System.Type.Missing, System.Type.Missing].Column; // Start Column
      Excel.Range firstCell;
      string dateFormat;

      // The top-left cell of the selection must hold a date, so a selection that starts on a text
      // header row is rejected here.
      firstCell = (Excel.Range)sheet.Cells[row, col];
      dateFormat = ((System.Object)firstCell.Value).ToString();
      if (IsDate(dateFormat) == false)
      {
        // Date is not in valid format.
        Chart.Visible = false;
        MessageBox.Show(
          StringTable.Get(2108547466),
          StringTable.Get(2108547147),
          MessageBoxButtons.OK,
          MessageBoxIcon.Error);
        return;
      }

      // At least four columns are needed: a date and three value columns.
      if (region.Columns.Count < 4)
      {
        Chart.Visible = false;
        MessageBox.Show(
          StringTable.Get(2108547187),
          StringTable.Get(2108547147),
          MessageBoxButtons.OK,
          MessageBoxIcon.Error);
        return;
      }

      /////////////////////
      // Prepare the chart.

      EnableMenus(false);
      // Hide the chart.
      Chart.Visible = false;
      // All existing series are removed, so the import replaces whatever the chart showed before.
      Chart.RemoveAllSeries();

      // Add OHLC series.
      int panelIndex = Chart.AddChartPanel();
      // The four bar series share one new panel and are filled from columns 2 to 5, in the order
      // they are added.
      Chart.AddSeries(Chart.Symbol + StringTable.Get(2108553870),
        STOCKCHARTXLib.SeriesType.stStockBarChart, panelIndex);
      Chart.AddSeries(Chart.Symbol + StringTable.Get(2108553858),
        STOCKCHARTXLib.SeriesType.stStockBarChart, panelIndex);
      Chart.AddSeries(Chart.Symbol + StringTable.Get(2108553910),
        STOCKCHARTXLib.SeriesType.stStockBarChart, panelIndex);
      Chart.AddSeries(Chart.Symbol + StringTable.Get(2108553534),
        STOCKCHARTXLib.SeriesType.stStockBarChart, panelIndex);
      Chart.set_SeriesColor(Chart.Symbol + StringTable.Get(2108553534),
        ColorTranslator.ToOle(Color.Green));

      // The volume series and its own panel are added only when exactly six columns were selected.
      if (region.Columns.Count == 6)
      {
        // Add volume series.
        panelIndex = Chart.AddChartPanel();
        Chart.AddSeries(Chart.Symbol + StringTable.Get(2108553899),
          STOCKCHARTXLib.SeriesType.stVolumeChart, panelIndex);
        Chart.set_SeriesColor(Chart.Symbol + StringTable.Get(2108553899),
          ColorTranslator.ToOle(Color.Blue));
        Chart.set_SeriesWeight(Chart.Symbol + StringTable.Get(2108553899), 3);
        // PanelY1 of panel 1 is set to 80% of the chart height, for example 400 for a 500-pixel
        // chart.
        Chart.set_PanelY1(1, (int)(Chart.Height * 0.8));
      }

      // Add other data series in new panels.
      int columnCount = region.Columns.Count - 6;
      // Each column past the sixth gets a line series in a new panel, named with a prefix and its
      // column number: 8 columns give series 7 and 8. With fewer than six columns the count is
      // negative and nothing is added.
      for (int j = 1; j <= columnCount; j++)
      {
        panelIndex = Chart.AddChartPanel();
        Chart.AddSeries(StringTable.Get(2108547108) + (j + 6),
          STOCKCHARTXLib.SeriesType.stLineChart, panelIndex);
      }

      //////////////////
      // Import the data.
      double currentJDateForEvent = 0;
      double myvalue;

      // Set status.
      Cursor = Cursors.WaitCursor;
      MainForm.Instance.SetStatusText("Importing " + Chart.Symbol + "...");
      System.Windows.Forms.Application.DoEvents();

      // Check whether the rows are in ascending order or not.
      DateTime first, second;
      // Order is judged from the first two data rows only. If the second date is later, rows are
      // read top-down, otherwise bottom-up, so values are appended oldest first; equal or
      // unparsable dates fall to the bottom-up branch.
      DateTime.TryParse(ReadCell(sheet, row, col, 1, 1), out first);
      DateTime.TryParse(ReadCell(sheet, row, col, 2, 1), out second);

      // Row and column counts of the selection bound both loops: d1 rows and d2 columns.
      int d1 = region.Offset[System.Type.Missing,
        System.Type.Missing].Rows.Count,
        d2 = region.Offset[System.Type.Missing,
        System.Type.Missing].Columns.Count;

      if (second > first) // Ascending order
      {
        for (int i = 1; i <= d1; i++) // For each record.
        {
          for (int j = 1; j <= d2; j++) // For each column.
          {
            if (j == 1)
            {
              // Retrieve date.
              dateFormat = ReadCell(sheet, row, col, i, 1);
              DateTime dt;
              DateTime.TryParse(dateFormat, out dt);
              // Time comes from the cell, but any hour of 0 is replaced by 12:00:00; this covers
              // date-only cells and also times such as 00:30.
              int h = dt.Hour, m = dt.Minute, s = dt.Second;
              if (dt.Hour == 0)
              {
                // Set date to midday if time is not available.
                h = 12; m = 0; s = 0;
              }

              currentJDateForEvent = Chart.ToJulianDate(dt.Year, dt.Month, dt.Day, h, m, s);
            }
            else
            {
              // Retrieve data and append.
              double.TryParse(ReadCell(sheet, row, col, i, j), out myvalue);
              // The column number picks the target series. Unparsable text appends 0, because
              // TryParse leaves myvalue at 0.
              switch (j)
              {
                case 2:
                  // Append based on OHLC sequence.
                  Chart.AppendValue(Chart.Symbol + StringTable.Get(2108553870),
                    currentJDateForEvent, myvalue);
                  break;
                case 3:
                  Chart.AppendValue(Chart.Symbol + StringTable.Get(2108553858),
                    currentJDateForEvent, myvalue);
                  break;
                case 4:
                  Chart.AppendValue(Chart.Symbol + StringTable.Get(2108553910),
                    currentJDateForEvent, myvalue);
                  break;
                case 5:
                  Chart.AppendValue(Chart.Symbol + StringTable.Get(2108553534),
                    currentJDateForEvent, myvalue);
                  break;
                case 6:
                  Chart.AppendValue(Chart.Symbol + StringTable.Get(2108553899),
                    currentJDateForEvent, myvalue);
                  break;
                default:
                  // And values for other series.
                  var stringValue = ReadCell(sheet, row, col, i, j);
                  // Empty cells in extra columns append NoValue instead of the parsed 0.
                  if (string.IsNullOrEmpty(stringValue))
                  {
                    myvalue = NoValue;
                  }
                  Chart.AppendValue(StringTable.Get(2108547108) + j,
                    currentJDateForEvent, myvalue);
                  break;
              }
            }
          } // for each column.
        } // for each row.
      }
      else
      {
        // Same column handling as the ascending branch, but walking the rows from last to first.
        for (int i = d1; i >= 1; i--) // For each record.
        {
          for (int j = 1; j <= d2; j++) // For each column.
          {
            if (j == 1)
            {
              // Retrieve date.
              dateFormat = ReadCell(sheet, row, col, i, 1);
              DateTime dt;
              DateTime.TryParse(dateFormat, out dt);
              int h = dt.Hour, m = dt.Minute, s = dt.Second;
              if (dt.Hour == 0)
              {
                // Set date to midday if time is not available.
                h = 12; m = 0; s = 0;
              }
              currentJDateForEvent = Chart.ToJulianDate(
                dt.Year, dt.Month, dt.Day, h, m, s);
            }
            else
            {
              // Retrieve data and append.
              double.TryParse(ReadCell(sheet, row, col, i, j), out myvalue);
              switch (j)
              {
                case 2:
                  // Append based on OHLC sequence.
                  Chart.AppendValue(Chart.Symbol + StringTable.Get(2108553870),
                    currentJDateForEvent, myvalue);
                  break;
                case 3:
                  Chart.AppendValue(Chart.Symbol + StringTable.Get(2108553858),
                    currentJDateForEvent, myvalue);
                  break;
                case 4:
                  Chart.AppendValue(Chart.Symbol + StringTable.Get(2108553910),
                    currentJDateForEvent, myvalue);
                  break;
                case 5:
                  Chart.AppendValue(Chart.Symbol + StringTable.Get(2108553534),
                    currentJDateForEvent, myvalue);
                  break;
                case 6:
                  Chart.AppendValue(Chart.Symbol + StringTable.Get(2108553899),
                    currentJDateForEvent, myvalue);
                  break;
                default:
                  // And values for other series.
                  if (string.IsNullOrEmpty(ReadCell(sheet, row, col, i, j)))
                  {
                    myvalue = NoValue;
                  }
                  Chart.AppendValue(StringTable.Get(2108547108) + j,
                    currentJDateForEvent, myvalue);
                  break;
              }
            }
          } // for each column.
        } // for each row.
      }

      MainForm.Instance.SetStatusText(string.Empty);
      Cursor = Cursors.Arrow;

      EnableMenus(true);                     // Enable menu items.

      // These fixed colors replace the theme colors set by the constructor.
      Chart.ThreeDStyle = true;               // 3D Bars.
      Chart.UpColor = Color.Green;            // Up-color.
      Chart.DownColor = Color.Red;            // Down-color.
      Chart.DisplayTitles = true;             // Show title.
      Chart.Update();                         // Refresh.

      // Same log-scale rule as LoadChart: a low series minimum under 1.0 unchecks and disables the
      // log-scale command.
      if (Chart.GetMinValue(Chart.Symbol + StringTable.Get(2108553910)) < 1.0)
      {
        MainForm.Instance.ToggleLogScaleCommand.Checked = false;
        MainForm.Instance.ToggleLogScaleCommand.Enabled = false;
      }
      else
      {
        MainForm.Instance.ToggleLogScaleCommand.Enabled = true;
      }

      // Show the chart.
      Chart.Visible = true;
      // Brings the panel's window forward: it is shown if hidden, restored with a system-command
      // message if minimized, and then asked for the foreground.
      if (!NativeFileWriter.IsWindowVisible(Handle))
      {
        NativeFileWriter.ShowWindow(Handle, 5);
      }
      if (NativeFileWriter.IsIconic(Handle))
      {
        NativeFileWriter.SendMessage(Handle, WmSysCommand, ScRestore, IntPtr.Zero);
      }
      NativeFileWriter.SetForegroundWindow(Handle);
    }

    /////////////////////////////
    // Various chart-related methods.

    // This function adds an indicator to the chart.
    public void AddIndicator(string e, int x)
    {
      // If there's not enough data for indicator.
      if (Chart.RecordCount <= 2) return;

      // Indicators need at least three records. The first indicator of a type keeps the name e;
      // when k already exist, a separator and k+1 are appended, so a second one becomes e +
      // separator + 2.
      string indicatorName = string.Empty;

      // Name the indicator.
      int currentIndicatorCountOfGivenType =
        Chart.GetIndicatorCountByType((STOCKCHARTXLib.Indicator)x);
      if (currentIndicatorCountOfGivenType > 0)
      {
        indicatorName = StringTable.Get(2108549437) + (currentIndicatorCountOfGivenType + 1);
      }

      // Use pane for indicator according to indicator type.
      int panelIndex = UsesMainPanel(e) ? 0 : Chart.AddChartPanel();

      // Add the indicator.
      Chart.AddIndicatorSeries((STOCKCHARTXLib.Indicator)x,
                             e + indicatorName, panelIndex, true);

      // The indicator went on panel 0 when UsesMainPanel matched its name, otherwise onto a
      // freshly added panel; Update then redraws.
      Chart.Update();                       // Refresh.
    }

    private bool UsesMainPanel(string e)
    {
      IndicatorFilter filter = new IndicatorFilter();
      filter.Name = e;
      string[] nameParts = {
                            StringTable.Get(2108547269),
                            StringTable.Get(2108547317),
                            StringTable.Get(2108547306),
                            StringTable.Get(2108547227),
                            StringTable.Get(2108547211),
                            StringTable.Get(2108547254),
                            StringTable.Get(2108547234),
                            StringTable.Get(2108547917),
                            StringTable.Get(2108547962),
                            StringTable.Get(2108547946),
                            StringTable.Get(2108547866),
                            StringTable.Get(2108547845)
                           };
      // True when filter.Contains accepts any of the twelve StringTable name parts; the filter
      // carries the indicator name.
      return nameParts.Any(filter.Contains);
    }

    // This method returns the indicators of the chart.
    public List<IndicatorRecord> GetIndicators()
    {
      // Returns the list itself, not a copy as GetLineStudies does.
      return indicators;
    }

    public void RestoreIndicator(IndicatorRecord e)
    {
      try
      {
        // Recreates a saved indicator; any failure abandons the remaining steps without notice.
        Chart.AddIndicatorSeries(e.Type, e.Key, e.Panel, false);
        for (int i = 0; i < e.Parameters.Count; i++)
        {
          if (e.Parameters[i] is string)
          {
            // Property i+1 gets parameter i by its boxed type (string, short or double; other
            // types are skipped). String values have a StringTable placeholder replaced by the
            // current symbol.
            Chart.set_IndPropStr(e.Key, (short)(i + 1), ((string)e.Parameters[i]).Replace(StringTable.Get(2108547897), Chart.Symbol));
          }
          else if (e.Parameters[i] is short)
          {
            Chart.set_IndPropInt(e.Key, (short)(i + 1), (short)e.Parameters[i]);
          }
          else if (e.Parameters[i] is double)
          {
            Chart.set_IndPropDbl(e.Key, (short)(i + 1), (double)e.Parameters[i]);
          }
        }

        Chart.Update();

        foreach (SeriesStyleRecord sw in e.SeriesStyles)
        {
          Chart.set_SeriesColor(sw.SeriesName, sw.Color);
          Chart.set_SeriesStyle(sw.SeriesName, sw.Style);
          Chart.set_SeriesWeight(sw.SeriesName, sw.Weight);
        }
      }
      catch
      {
      }
    }

    // Delete all indicators.
    public void RemoveAllIndicators()
    {
      // Removes each recorded indicator's series from the chart, iterating a copy; the indicators
      // list itself is left unchanged here.
      foreach (IndicatorRecord indicator in indicators.ToList())
      {
        Chart.RemoveSeries(indicator.Key);
      }
    }

    private void OnIndicatorInitialized(object sender, _DStockChartXEvents_IndicatorInitializedEvent e)
    {
      IndicatorInitMatcher matcher = new IndicatorInitMatcher();
      matcher.Event = e;
      // A known ID has its parameters re-read in their stored types and its series styles
      // refreshed; an unknown ID gets a new record built from the event's parameter-type and
      // series-name arrays.
      IndicatorRecord indicator = indicators.FirstOrDefault(matcher.Matches);
      if (indicator != null)
      {
        for (int i = 0; i < indicator.Parameters.Count; i++)
        {
          if (indicator.Parameters[i] is string)
          {
            indicator.Parameters[i] = Chart.get_IndPropStr(matcher.Event.indicatorID, (short)(i + 1));
          }
          else if (indicator.Parameters[i] is short)
          {
            indicator.Parameters[i] = Chart.get_IndPropInt(matcher.Event.indicatorID, (short)(i + 1));
          }
          else if (indicator.Parameters[i] is double)
          {
            indicator.Parameters[i] = Chart.get_IndPropDbl(matcher.Event.indicatorID, (short)(i + 1));
          }
        }
        for (int i = 0; i < indicator.SeriesStyles.Count; i++)
        {
          indicator.SeriesStyles[i].Color = Chart.get_SeriesColor(indicator.SeriesStyles[i].SeriesName);
          indicator.SeriesStyles[i].Style = Chart.get_SeriesStyle(indicator.SeriesStyles[i].SeriesName);
          indicator.SeriesStyles[i].Weight = Chart.get_SeriesWeight(indicator.SeriesStyles[i].SeriesName);
        }
      }
      else
      {
        indicator = new IndicatorRecord();
        indicator.Key = matcher.Event.indicatorID;
        indicator.Type = Chart.GetIndicatorType(matcher.Event.indicatorID);
        indicator.Panel = Chart.GetPanelBySeriesName(matcher.Event.indicatorID);

        int index = 0;
        // Type codes pick the getter: 2–7 read strings, 25–30, 32 and 33 read doubles, and the
        // other listed codes read ints. A code outside all cases adds nothing but still advances
        // index, so later parameters keep their property numbers.
        foreach (object parameterType in (Array)matcher.Event.parametersTypes)
        {
          switch ((int)parameterType)
          {
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
              indicator.Parameters.Add(Chart.get_IndPropStr(matcher.Event.indicatorID, (short)(index + 1)));
              break;
            case 0:
            case 1:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
            case 16:
            case 17:
            case 18:
            case 19:
            case 20:
            case 21:
            case 22:
            case 23:
            case 24:
            case 31:
            case 34:
            case 35:
              indicator.Parameters.Add(Chart.get_IndPropInt(matcher.Event.indicatorID, (short)(index + 1)));
              break;
            case 25:
            case 26:
            case 27:
            case 28:
            case 29:
            case 30:
            case 32:
            case 33:
              indicator.Parameters.Add(Chart.get_IndPropDbl(matcher.Event.indicatorID, (short)(index + 1)));
              break;
          }
          index++;
        }

        foreach (object seriesName in (Array)matcher.Event.seriesNames)
        {
          SeriesStyleRecord style = new SeriesStyleRecord();
          style.SeriesName = (string)seriesName;
          style.Color = Chart.get_SeriesColor((string)seriesName);
          style.Style = Chart.get_SeriesStyle((string)seriesName);
          style.Weight = Chart.get_SeriesWeight((string)seriesName);
          indicator.SeriesStyles.Add(style);
        }
        indicators.Add(indicator);
      }
    }

    private void OnSeriesMoved(object sender, _DStockChartXEvents_SeriesMovedEvent e)
    {
      SeriesMoveMatcher matcher = new SeriesMoveMatcher();
      matcher.Event = e;
      IndicatorRecord indicator = indicators.FirstOrDefault(matcher.Matches);
      // When a recorded indicator is moved to another panel, its Panel follows, so a later restore
      // puts it back there.
      if (indicator != null)
      {
        indicator.Panel = matcher.Event.toPanel;
      }
    }

    public void RestoreLineStudy(LineStudyRecord e)
    {
      try
      {
        // Recreates a drawing from its stored coordinates and style; failures are ignored.
        Chart.CreateLineStudy(e.Key, e.Series, (int)e.Type, e.X1, e.Y1, e.X2, e.Y2, e.Selectable, e.Text, e.Color, e.LineStyle, e.LineWidth, e.ZOrder);
      }
      catch
      {
      }
    }

    public void RemoveAllLineStudies()
    {
      // Removes every recorded drawing from the chart, iterating a copy; the records themselves
      // are kept.
      foreach (LineStudyRecord study in lineStudies.ToList())
      {
        Chart.RemoveObject(study.Type, study.Key);
      }
    }

    public List<LineStudyRecord> GetLineStudies()
    {
      // Returns a copy, so callers can change it without affecting the records.
      return lineStudies.ToList();
    }

    private void OnUserDrawingComplete(object sender, _DStockChartXEvents_UserDrawingCompleteEvent e)
    {
      DrawingCompleteMatcher matcher = new DrawingCompleteMatcher();
      matcher.Event = e;
      // An existing name only gets its coordinates updated; a new name gets a full record with
      // style and text.
      LineStudyRecord study = lineStudies.FirstOrDefault(matcher.Matches);
      if (study != null)
      {
        study.X1 = matcher.Event.x1;
        study.Y1 = matcher.Event.y1;
        study.X2 = matcher.Event.x2;
        study.Y2 = matcher.Event.y2;
      }
      else
      {
        LineStudyRecord added = new LineStudyRecord();
        added.Key = matcher.Event.name;
        added.Type = matcher.Event.drawingType;
        added.X1 = matcher.Event.x1;
        added.Y1 = matcher.Event.y1;
        added.X2 = matcher.Event.x2;
        added.Y2 = matcher.Event.y2;
        added.Selectable = matcher.Event.selectable;
        added.Text = matcher.Event.text;
        added.Color = matcher.Event.color;
        added.LineStyle = matcher.Event.lineStyle;
        added.LineWidth = matcher.Event.lineWidth;
        added.ZOrder = matcher.Event.zOrder;
        lineStudies.Add(added);
      }
    }

    private void OnOneMinuteClick(object sender, CommandEventArgs e)
    {
      LoadPeriodicity(HistoryPeriodicity.h1Minute);
    }

    private void OnFiveMinutesClick(object sender, CommandEventArgs e)
    {
      LoadPeriodicity(HistoryPeriodicity.h5Minutes);
    }

    private void OnFifteenMinutesClick(object sender, CommandEventArgs e)
    {
      LoadPeriodicity(HistoryPeriodicity.h15Minutes);
    }

    private void OnOneHourClick(object sender, CommandEventArgs e)
    {
      LoadPeriodicity(HistoryPeriodicity.h1Hour);
    }

    private void OnFourHoursClick(object sender, CommandEventArgs e)
    {
      LoadPeriodicity(HistoryPeriodicity.h4Hours);
    }

    private void OnOneDayClick(object sender, CommandEventArgs e)
    {
      LoadPeriodicity(HistoryPeriodicity.h1Day);
    }

    private void OnOneWeekClick(object sender, CommandEventArgs e)
    {
      LoadPeriodicity(HistoryPeriodicity.h1Week);
    }

    private void OnOneMonthClick(object sender, CommandEventArgs e)
    {
      LoadPeriodicity(HistoryPeriodicity.h1Month);
    }

    private void LoadPeriodicity(HistoryPeriodicity e)
    {
      // Defaults to Minutely, 1; the switch maps the chosen period, for example h4Hours to Hourly
      // with interval 4.
      HistoryRequest2 request = new HistoryRequest2();
      request.Owner = this;
      request.Periodicity = M4.DataServer.Periodicity.Minutely;
      request.Interval = 1;
      switch (e)
      {
        case HistoryPeriodicity.h1Minute:
          request.Periodicity = M4.DataServer.Periodicity.Minutely;
          request.Interval = 1;
          break;
        case HistoryPeriodicity.h5Minutes:
          request.Periodicity = M4.DataServer.Periodicity.Minutely;
          request.Interval = 5;
          break;
        case HistoryPeriodicity.h15Minutes:
          request.Periodicity = M4.DataServer.Periodicity.Minutely;
          request.Interval = 15;
          break;
        case HistoryPeriodicity.h30Minutes:
          request.Periodicity = M4.DataServer.Periodicity.Minutely;
          request.Interval = 30;
          break;
        case HistoryPeriodicity.h1Hour:
          request.Periodicity = M4.DataServer.Periodicity.Hourly;
          request.Interval = 1;
          break;
        case HistoryPeriodicity.h4Hours:
          request.Periodicity = M4.DataServer.Periodicity.Hourly;
          request.Interval = 4;
          break;
        case HistoryPeriodicity.h1Day:
          request.Periodicity = M4.DataServer.Periodicity.Daily;
          request.Interval = 1;
          break;
        case HistoryPeriodicity.h1Week:
          request.Periodicity = M4.DataServer.Periodicity.Weekly;
          request.Interval = 1;
          break;
        case HistoryPeriodicity.h1Month:
          request.Periodicity = M4.DataServer.Periodicity.Monthly;
          request.Interval = 1;
          break;
      }
      // A trade session is started for this panel and stored on the request before subscribing.
      request.Session = TradeSession.Start(this);
      // A new request keeps the current source and bar count; ChartRequestState itself is not
      // changed, and the loaded bars go to request.OnBarsLoaded.
      ChartRequest x = new ChartRequest();
      x.Source = ChartRequestState.Source;
      x.Periodicity = request.Periodicity;
      x.Interval = request.Interval;
      x.BarCount = ChartRequestState.BarCount;
      scheduler.Subscribe(this, x, request.OnBarsLoaded);
    }

    private void SetBarStyle(bool e)
    {
      string symbol = Chart.Symbol;
      Chart.PriceStyle = STOCKCHARTXLib.PriceStyle.psStandard;
      // true makes the four price series candles, false makes them bars, under the standard price
      // style.
      STOCKCHARTXLib.SeriesType type = e ? STOCKCHARTXLib.SeriesType.stCandleChart : STOCKCHARTXLib.SeriesType.stStockBarChart;
      Chart.set_SeriesType(symbol + StringTable.Get(2108553870), type);
      Chart.set_SeriesType(symbol + StringTable.Get(2108553858), type);
      Chart.set_SeriesType(symbol + StringTable.Get(2108553910), type);
      Chart.set_SeriesType(symbol + StringTable.Get(2108553534), type);
      Chart.Update();
    }

    public void SetPriceStyle(string e)
    {
      // Export-template is disabled first and re-enabled only for the four styles that also get
      // ChartStyleApplier with the symbol combo's text; a null or unmatched name changes nothing
      // else.
      MainForm.Instance.ExportTemplateCommand.Enabled = false;
      if (e == null)
      {
        return;
      }
      if (e == StringTable.Get(2108547884))
      {
        SetBarStyle(true);
      }
      else if (e == StringTable.Get(2108548060))
      {
        SetBarStyle(false);
      }
      else if (e == StringTable.Get(2108548041))
      {
        Chart.PriceStyle = STOCKCHARTXLib.PriceStyle.psPointAndFigure;
        MainForm.Instance.ExportTemplateCommand.Enabled = true;
        new ChartStyleApplier().Apply(Chart, MainForm.Instance.symbolCombo.HostedControl.Text);
      }
      else if (e == StringTable.Get(2108548083))
      {
        Chart.PriceStyle = STOCKCHARTXLib.PriceStyle.psRenko;
        MainForm.Instance.ExportTemplateCommand.Enabled = true;
        new ChartStyleApplier().Apply(Chart, MainForm.Instance.symbolCombo.HostedControl.Text);
      }
      else if (e == StringTable.Get(2108548071))
      {
        Chart.PriceStyle = STOCKCHARTXLib.PriceStyle.psKagi;
        MainForm.Instance.ExportTemplateCommand.Enabled = true;
        new ChartStyleApplier().Apply(Chart, MainForm.Instance.symbolCombo.HostedControl.Text);
      }
      else if (e == StringTable.Get(2108547996))
      {
        Chart.PriceStyle = STOCKCHARTXLib.PriceStyle.psThreeLineBreak;
        MainForm.Instance.ExportTemplateCommand.Enabled = true;
        new ChartStyleApplier().Apply(Chart, MainForm.Instance.symbolCombo.HostedControl.Text);
      }
      else if (e == StringTable.Get(2108547973))
      {
        Chart.PriceStyle = STOCKCHARTXLib.PriceStyle.psEquiVolume;
      }
      else if (e == StringTable.Get(2108548020))
      {
        Chart.PriceStyle = STOCKCHARTXLib.PriceStyle.psEquiVolumeShadow;
      }
      else if (e == StringTable.Get(2108547676))
      {
        Chart.PriceStyle = STOCKCHARTXLib.PriceStyle.psCandleVolume;
      }
      else if (e == StringTable.Get(2108547656))
      {
        Chart.PriceStyle = STOCKCHARTXLib.PriceStyle.psHeikinAshi;
      }
    }

    private void OnAddHorizontalLine(object sender, CommandEventArgs e)
    {
      // Draws a level at the mouse price from record 0 to the last record in the current panel,
      // named with a tick count so each name is unique. It is watched against the close series, so
      // crossings raise TrendLinePenetration.
      string name = StringTable.Get(2108547702) + DateTime.Now.Ticks;
      Chart.DrawTrendLine((int)Chart.CurrentPanel, mouseValue, 0, mouseValue, Chart.RecordCount, name);
      Chart.AddTrendLineWatch(name, Chart.Symbol + StringTable.Get(2108553534));
      Chart.set_ObjectColor(name, (uint)ColorTranslator.ToOle(Chart.ChartForeColor));
      Chart.Update();
    }

    private void OnAddVerticalLine(object sender, CommandEventArgs e)
    {
      string name = StringTable.Get(2108547690) + DateTime.Now.Ticks;
      // Draws a vertical line at the record under the mouse, in the volume series' panel, with
      // both y values set to NoValue.
      Chart.DrawTrendLine(Chart.GetPanelBySeriesName(Chart.Symbol + StringTable.Get(2108553899)), NoValue, mouseRecord, NoValue, mouseRecord, name);
      Chart.set_ObjectColor(name, (uint)ColorTranslator.ToOle(Chart.ChartForeColor));
    }

    public void EnableMenus(bool e)
    {
      try
      {
        // In paused mode the requested state is overridden and every command is enabled; any
        // exception while setting commands is swallowed.
        if (IsPaused())
        {
          e = true;
        }
        MainForm.Instance.SaveChartCommand.Enabled = e;
        MainForm.Instance.symbolCombo.Enabled = e;
        MainForm.Instance.periodCombo.Enabled = e;
        MainForm.Instance.ZoomUserDefinedCommand.Enabled = e;
        MainForm.Instance.ResetZoomChartCommand.Enabled = e;
        MainForm.Instance.ScrollLeftOnceCommand.Enabled = e;
        MainForm.Instance.LoadGeneralTemplateCommand.Enabled = e;
        MainForm.Instance.ScrollRightOnceCommand.Enabled = e;
        MainForm.Instance.ToggleLayersCommand.Enabled = e;
        MainForm.Instance.ChartDefaultsCommand.Enabled = e;
        MainForm.Instance.SaveGeneralTemplateCommand.Enabled = e;
        MainForm.Instance.PrintSetupCommand.Enabled = e;
        MainForm.Instance.PrintChartCommand.Enabled = e;
        MainForm.Instance.ToggleThreeDCommand.Enabled = e;
        MainForm.Instance.ToggleLogScaleCommand.Enabled = e;
        MainForm.Instance.ToggleHorizontalSeparatorsCommand.Enabled = e;
        MainForm.Instance.ToggleXGridCommand.Enabled = e;
        MainForm.Instance.ToggleYGridCommand.Enabled = e;
        MainForm.Instance.ToggleDarvasBoxesCommand.Enabled = e;
        MainForm.Instance.ColorsMenu.Enabled = e;
        MainForm.Instance.ObjectsMenu.Enabled = e;
        MainForm.Instance.ZoomCustomCommand.Enabled = e;
        MainForm.Instance.ResetZoomCommand.Enabled = e;
        MainForm.Instance.LoadTemplateCommand.Enabled = e;
        MainForm.Instance.ScrollLeftCommand.Enabled = e;
        MainForm.Instance.ScrollRightCommand.Enabled = e;
        // Export-template stays off under the standard price style and otherwise follows e.
        if (Chart.PriceStyle == STOCKCHARTXLib.PriceStyle.psStandard)
        {
          MainForm.Instance.ExportTemplateCommand.Enabled = false;
        }
        else
        {
          MainForm.Instance.ExportTemplateCommand.Enabled = e;
        }
        MainForm.Instance.ShowExpertAdvisorCommand.Enabled = e;
        MainForm.Instance.ResetChartLayoutCommand.Enabled = e;
        MainForm.Instance.ShowSettingsCommand.Enabled = e;
        MainForm.Instance.NavigationMenu.Enabled = e;
      }
      catch
      {
      }
    }

    private void OnEditIndicatorClick(object sender, CommandEventArgs e)
    {
      // Opens the chart's own dialog for the selected key; its ShowDialog and HideDialog events
      // hold live drawing meanwhile.
      Chart.ShowIndicatorDialog(Chart.SelectedKey);
    }

    private void OnDeleteObjectClick(object sender, CommandEventArgs e)
    {
      // Removes the line-study record with the right-clicked name, then the object itself.
      lineStudies.RemoveAll(IsSelectedObject);
      Chart.RemoveObject((STOCKCHARTXLib.DrawingType)selectedObjectType, selectedObjectName);
    }

    private void OnRemoveSeriesClick(object sender, CommandEventArgs e)
    {
      DialogResult result = MessageBox.Show(StringTable.Get(2108547614), StringTable.Get(2108547593), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
      // Any answer other than No removes the right-clicked series.
      if (result != DialogResult.No)
      {
        Chart.RemoveSeries(selectedObjectName);
      }
    }

    public void ClearAll()
    {
      DialogResult result = MessageBox.Show(StringTable.Get(2108547642), StringTable.Get(2108547593), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
      // After Yes, forgets all line-study and indicator records, clears drawings, removes each
      // recorded horizontal line, and then removes the two step series.
      if (result == DialogResult.Yes)
      {
        lineStudies.Clear();
        indicators.Clear();
        Chart.ClearDrawings();
        foreach (HorizontalLineRecord line in horizontalLines)
        {
          Chart.RemoveHorizontalLine(line.Panel, line.Value);
        }
        horizontalLines.Clear();
        Chart.RemoveSeries(StringTable.Get(2108549476));
        Chart.RemoveSeries(StringTable.Get(2108549394));
      }
    }

    private void OnLayoutResize(object sender, EventArgs e)
    {
      // Fits the chart over the layout panel and leaves its bottom row for the slider: a 316-pixel
      // panel with a 17-pixel slider gives a 299-pixel chart.
      Chart.Left = chartLayoutPanel.Left;
      Chart.Top = chartLayoutPanel.Top;
      Chart.Width = chartLayoutPanel.Width;
      Chart.Height = chartLayoutPanel.Height - rangeSlider.Height;
    }

    private void OnPanelResize(object sender, EventArgs e)
    {
      // Keeps a 2-pixel margin. A visible analysis panel wins over the tweets panel and hides it;
      // the side panel docks right at full height, so a width of 1220 with a 376 panel leaves 840
      // for the chart.
      chartLayoutPanel.Top = 2;
      chartLayoutPanel.Left = 2;
      chartLayoutPanel.Height = this.Height - 4;
      if (analysisPanel.Visible)
      {
        tweetsPanel.Visible = false;
        analysisPanel.Height = this.Height;
        analysisPanel.Left = this.Width - analysisPanel.Width;
        analysisTextBox.Height = this.Height - analysisTextBox.Top;
        chartLayoutPanel.Width = this.Width - analysisPanel.Width - 4;
      }
      else if (tweetsPanel.Visible)
      {
        analysisPanel.Visible = false;
        tweetsPanel.Height = this.Height;
        tweetsPanel.Left = this.Width - tweetsPanel.Width;
        tweetsFlowPanel.Height = this.Height - tweetsFlowPanel.Top - tweetActionsPanel.Height - 4;
        chartLayoutPanel.Width = this.Width - tweetsPanel.Width - 4;
      }
      else
      {
        chartLayoutPanel.Width = this.Width - 4;
      }
      if (twitterBrowser.Visible)
      {
        twitterBrowser.Top = chartLayoutPanel.Top;
        twitterBrowser.Left = chartLayoutPanel.Left;
        twitterBrowser.Width = chartLayoutPanel.Width;
        twitterBrowser.Height = chartLayoutPanel.Height;
        twitterPinPanel.Left = twitterBrowser.Width / 2 - twitterPinPanel.Width / 2;
      }
      PositionExpertAdvisorButton();
    }

    private void OnEnumIndicator(object sender, _DStockChartXEvents_EnumIndicatorEvent e)
    {
      IndicatorEventArgsHolder holder = new IndicatorEventArgsHolder();
      holder.Event = e;
      holder.Owner = this;
      MainForm.Instance.periodCombo.Items.Add(QueryTemplates.SplitWords(holder.Event.indicatorName));
      string name = holder.Event.indicatorName.ToLower();
      // Image 10 when the lower-cased name contains any of three StringTable strings, otherwise 9;
      // the submenu command's click goes to a holder that carries this event.
      if (name.IndexOf(StringTable.Get(2108547807)) == -1 &&
          name.IndexOf(StringTable.Get(2108547795)) == -1 &&
          name.IndexOf(StringTable.Get(2108547784)) == -1)
      {
        MainForm.Instance.periodCombo.Items[MainForm.Instance.periodCombo.Items.Count - 1].ImageIndex = 9;
      }
      else
      {
        MainForm.Instance.periodCombo.Items[MainForm.Instance.periodCombo.Items.Count - 1].ImageIndex = 10;
      }
      NCommandProperties properties = new NCommandProperties();
      properties.Text = QueryTemplates.SplitWords(holder.Event.indicatorName);
      NCommand command = new NCommand(properties);
      command.Click += new CommandEventHandler(holder.OnClick);
      addIndicatorCommand.Commands.Add(command);
    }

    public List<string> GetSeriesNames()
    {
      // Blocks, sleeping 100 ms and pumping messages, until OnEnumSeries has delivered
      // Chart.SeriesCount names; returns the shared list, which the next call clears.
      seriesNames.Clear();
      Chart.EnumSeries();
      while (seriesNames.Count < Chart.SeriesCount)
      {
        System.Threading.Thread.Sleep(100);
        System.Windows.Forms.Application.DoEvents();
      }
      return seriesNames;
    }

    private void OnEnumSeries(object sender, _DStockChartXEvents_EnumSeriesEvent e)
    {
      seriesNames.Add(e.name);
    }

    private void OnItemRightClick(object sender, _DStockChartXEvents_ItemRightClickEvent e)
    {
      // Cursor position offset by the panel's Left and Top gives the point passed to Show.
      Point point = new Point(Cursor.Position.X + this.Left, Cursor.Position.Y + this.Top);
      selectedObjectName = e.name;
      selectedObjectType = (int)e.drawingType;
      int drawingType = selectedObjectType;
      if (drawingType == (int)STOCKCHARTXLib.DrawingType.stSeries)
      {
        // Series whose names contain the symbol plus a StringTable suffix get no menu. Other
        // series get the series menu, and drawing types 0–23 except static text get the delete
        // menu.
        if (selectedObjectName.IndexOf(Chart.Symbol + StringTable.Get(2108547442)) <= -1)
        {
          contextMenuShown = true;
          SeriesContextMenu.Show(this, point);
          Chart.Update();
        }
      }
      else if (drawingType >= 0 && drawingType <= 23 && drawingType != (int)STOCKCHARTXLib.DrawingType.stStaticText)
      {
        contextMenuShown = true;
        DrawingContextMenu.Show(this, point);
      }
    }

    private void OnChartMouseMove(object sender, _DStockChartXEvents_MouseMoveEvent e)
    {
      mouseValue = Chart.GetYValueByPixel(e.y);
      mouseRecord = e.record;
    }

    private void OnRightButtonDown(object sender, EventArgs e)
    {
      contextMenuShown = false;
      IsRedrawPending = true;
    }

    private void OnRightButtonUp(object sender, EventArgs e)
    {
      // Opens the general chart menu only when no item menu opened and nothing is selected, and
      // restarts the hold timer so that IsRedrawPending is cleared later.
      if (!contextMenuShown)
      {
        if (Chart.SelectedKey != string.Empty)
        {
          return;
        }
        Point point = new Point(Cursor.Position.X + this.Left, Cursor.Position.Y + this.Top);
        ChartContextMenu.Show(this, point);
        MouseHoldTimer.Enabled = true;
      }
    }

    private void OnChartClick(object sender, EventArgs e)
    {
      UpdateBackColors();
    }

    public void OnTimeChanged(DateTime e)
    {
    }

    // This function returns current chart name.
    public string GetChartFileName()
    {
      // The name is the scheduler's description of the current request.
      return scheduler.DescribeRequest(ChartRequestState);
    }

    // This function asks the user whether to save the chart or not.
    public bool ConfirmDiscardChanges()
    {
      try
      {
        // Asks only for a changed, visible chart. Returns false only on Cancel; No, a finished or
        // cancelled save, and any exception all let the caller go on.
        if (Chart.Changed && Chart.Visible)
        {
          string tmp;
          if (scheduler != null)
          {
            tmp = StringTable.Get(2108547820) + GetChartFileName() + StringTable.Get(2108547808);
          }
          else
          {
            tmp = StringTable.Get(2108547730);
          }

          var result = MessageBox.Show(tmp,
            StringTable.Get(2108554610),
            MessageBoxButtons.YesNoCancel,
            MessageBoxIcon.Question);

          if (result == DialogResult.Cancel)
          {
            return false;
          }
          if (result == DialogResult.No)
          {
            return true;
          }

          string path = ShowSaveFileDialog(string.Empty);
          if (!string.IsNullOrEmpty(path))
          {
            Chart.SaveFile(path);
          }
          return true;
        }
      }
      catch (Exception)
      {
        return true;
      }
      return true;
    }

    // Sets the scaling based on the price range; this fixes base rendering issue.
    private void UpdateTickSize()
    {
      double high = Chart.GetMaxValue(Chart.Symbol + StringTable.Get(2108553858));
      double low = Chart.GetMinValue(Chart.Symbol + StringTable.Get(2108553910));
      // Minimum Y tick is 0.05 when the highest high minus the lowest low is under 1, otherwise
      // 0.25: high 10.4 and low 9.8 give 0.6, so 0.05.
      Chart.YScaleMinTick = high - low < 1 ? .05 : .25;
    }

    public void ApplyTheme(string e)
    {
      // Up and down colors are parsed from HTML color strings held in StringTable.
      Chart.UpColor = ColorTranslator.FromHtml(StringTable.Get(2108547765));
      Chart.DownColor = ColorTranslator.FromHtml(StringTable.Get(2108547751));
    }

    // This function returns the path of the file to be opened.
    public string PromptOpenPath()
    {
      return ShowOpenFileDialog(string.Empty);
    }

    // This function returns the path of the file to be opened.
    public string ShowOpenFileDialog(string e)
    {
      OpenFileDialog dialog = new OpenFileDialog();
      dialog.Filter = string.IsNullOrEmpty(e) ?
        StringTable.Get(2108548441) : e;
      dialog.Title = StringTable.Get(2108548475);
      dialog.CheckFileExists = true;
      dialog.InitialDirectory =
        Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

      dialog.ShowDialog();

      // FileName is empty when the user cancels, which callers treat as no choice.
      return dialog.FileName;
    }

    // This function returns the path of the file to be saved.
    public string PromptSavePath()
    {
      return ShowSaveFileDialog(string.Empty);
    }

    // This function returns the path of the file to be saved.
    public string ShowSaveFileDialog(string e)
    {
      SaveFileDialog dialog = new SaveFileDialog();
      dialog.Filter = string.IsNullOrEmpty(e) ?
        StringTable.Get(2108548441) : e;
      dialog.Title = StringTable.Get(2108548464);
      dialog.CheckFileExists = false;
      dialog.InitialDirectory =
        Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

      dialog.ShowDialog();

      return dialog.FileName;
    }

    // This function lets the user pick a color with a dialog.
    public System.Drawing.Color PickColor()
    {
      ColorDialog x = new ColorDialog();
      x.ShowDialog();
      x.Dispose();

      // The color is read after Dispose; a cancelled dialog returns the dialog's current color.
      return x.Color;
    }

    // This function lets users save the current chart as an image file.
    public void SaveChartImage()
    {
      // The last four characters of the chosen name are replaced by a bitmap extension and the
      // chart is saved there, then converted to a PNG beside it. A name without a four-character
      // extension loses its last characters.
      string e;

      // Show a dialog to get the file name.
      e = ShowSaveFileDialog(StringTable.Get(2108548453));
      if (string.IsNullOrEmpty(e))
      {
        return;
      }
      // Replace the extension.
      e = e.Substring(0, e.Length - 4) + StringTable.Get(2108548366);
      Chart.SaveChartBitmap(e);

      // Create a png file.
      string e2 = e.Substring(0, e.Length - 4) + StringTable.Get(2108548355);
      ConvertToPng(e, e2);
    }

    // This function saves a png file using a bmp file.
    private static void ConvertToPng(string e, string x)
    {
      try
      {
        Bitmap bitmap = new Bitmap(e);
        bitmap.Save(x, ImageFormat.Png);
        // The bitmap is disposed before the delete, because GDI+ keeps the source file open while
        // the Bitmap lives; any failure leaves the files as they are.
        bitmap.Dispose();
        File.Delete(e);
      }
      catch (Exception)
      {
      }
    }

    // This method returns series values stored in bars.
    public M4.DataServer.Bar[] ReadBarsFromChart()
    {
      List<M4.DataServer.Bar> bars = new List<M4.DataServer.Bar>();
      int record_count;
      string sym_nme;

      sym_nme = Chart.Symbol;
      record_count = Chart.RecordCount;

      for (int i = 1; i <= record_count; i++)
      {
        M4.DataServer.Bar e;
        // Records are read 1-based; a record whose date or values cannot be read is skipped, so
        // the array can be shorter than RecordCount.
        try
        {
          e = new M4.DataServer.Bar();

          e.Date = Convert.ToDateTime(Chart.FromJulianDate(Chart.GetJDate(
            sym_nme + StringTable.Get(2108554899), i)));

          e.Open = Chart.GetValue(sym_nme +
            StringTable.Get(2108554886), i);

          e.High = Chart.GetValue(sym_nme +
            StringTable.Get(2108554938), i);

          e.Low = Chart.GetValue(sym_nme +
            StringTable.Get(2108554926), i);

          e.Close = Chart.GetValue(sym_nme +
            StringTable.Get(2108554899), i);

          e.Volume = Chart.GetValue(sym_nme +
            StringTable.Get(2108554915), i);

          bars.Add(e);
        }
        catch (Exception)
        { }
      }
      return bars.ToArray();
    }

    private void LoadBars(IList<M4.DataServer.Bar> e, int x)
    {
      List<double> bs = new List<double>();
      List<double> bt = new List<double>();
      List<double> bu = new List<double>();
      List<double> bv = new List<double>();
      List<double> bw = new List<double>();
      List<double> bx = new List<double>();

      for (int i = 0; i < e.Count; i++)
      {
        bs.Add(Chart.ToJulianDate(e[i].Date.Year, e[i].Date.Month,
                     e[i].Date.Day, e[i].Date.Hour, e[i].Date.Minute, e[i].Date.Second));
        bt.Add(e[i].Open);
        bu.Add(e[i].High);
        bv.Add(e[i].Low);
        bw.Add(e[i].Close);
        bx.Add(e[i].Volume);
      }

      // One AddOHLCV call takes parallel arrays of Julian dates, open, high, low, close and
      // volume, built from the bars in list order.
      Chart.AddOHLCV(ChartRequestState.Source.Symbol,
       bs.ToArray(),
       bt.ToArray(),
       bu.ToArray(),
       bv.ToArray(),
       bw.ToArray(),
       bx.ToArray(), x);

      // Intraday labels are used when the periodicity orders below Daily.
      Chart.RealTimeXLabels = ChartRequestState.Periodicity < M4.DataServer.Periodicity.Daily;
      UpdateTickSize();
      // Shows the last 100 records: with 250 loaded, the first visible record is 150.
      if (Chart.RecordCount > 100)
      {
        Chart.FirstVisibleRecord = Chart.RecordCount - 100;
      }
      // Runs after the visible range is set, so the slider matches it.
      SyncRangeSlider();
      Chart.Update();
      if (Chart.GetMinValue(Chart.Symbol + StringTable.Get(2108553910)) < 1.00)
      {
        MainForm.Instance.ToggleLogScaleCommand.Checked = false;
        MainForm.Instance.ToggleLogScaleCommand.Enabled = false;
      }
      else
      {
        MainForm.Instance.ToggleLogScaleCommand.Enabled = true;
      }

      // Day markers are added for every periodicity except Daily and Weekly.
      if (ChartRequestState.Periodicity != M4.DataServer.Periodicity.Daily && ChartRequestState.Periodicity != M4.DataServer.Periodicity.Weekly)
      {
        AddDaySeparators(e);
      }

      // Show chart.
      Chart.Visible = true;
      EnableMenus(true);
      Chart.Update();
    }

    public void Reload(System.Action<bool> e)
    {
      ReloadCallbackHolder holder = new ReloadCallbackHolder();
      holder.Callback = e;
      holder.Owner = this;
      // Subscribes again with the current request and passes the result to the callback through
      // the holder; without a scheduler nothing happens and the callback is never called.
      if (scheduler != null)
      {
        scheduler.Subscribe(this, ChartRequestState, holder.OnBarsLoaded);
      }
    }

    // Load the history of the chart.
    private void LoadHistory()
    {
      if (scheduler != null)
      {
        scheduler.Subscribe(this, ChartRequestState, OnBarsLoaded);
      }
    }

    // Marks the first bar of each day.
    private void AddDaySeparators(IList<M4.DataServer.Bar> e)
    {
      for (int i = 1; i < e.Count; i++)
      {
        // Adds a non-selectable symbol at each bar index whose day differs from the previous bar,
        // named by the day number: bars on the 2nd and then the 3rd add one named 3 at the first
        // bar of the 3rd.
        if (e[i].Date.Day != e[i - 1].Date.Day)
        {
          Chart.AddSymbolObject(0, 0, i, STOCKCHARTXLib.SymbolType.soSymbolObject,
            Convert.ToString(e[i].Date.Day), StringTable.Get(2108548408));
          Chart.set_ObjectSelectable(STOCKCHARTXLib.ObjectType.otSymbolObject,
            Convert.ToString(e[i].Date.Day), false);
        }
      }
    }

    public ChartRequest CloneChartRequest()
    {
      ChartRequest z = new ChartRequest();
      // Copies the four fields into a new request; Source is the same object, not a copy.
      z.Source = ChartRequestState.Source;
      z.Periodicity = ChartRequestState.Periodicity;
      z.Interval = ChartRequestState.Interval;
      z.BarCount = ChartRequestState.BarCount;
      return (z);
    }

    public void SetLastBarTime(
     string e,
     DateTime x,
     double y,
     long @as)
    {
    }

    public void OnBarReceived(
      string symbol,
      M4.DataServer.Periodicity periodicity,
      int interval,
      M4.DataServer.Bar bar,
      bool isNew)
    {
      // Only bars for this chart's periodicity and interval are used, and only while the chart is
      // live and not disposing; the symbol is not checked.
      if (IsLive == false || IsDisposing == true || periodicity != ChartRequestState.Periodicity || interval != ChartRequestState.Interval) return;

      // While the user edits or a redraw is pending, the bar is queued with its flag and drawn
      // later.
      if (Chart.UserEditing || IsRedrawPending)
      {
        var queued = new QueuedBar();
        queued.Symbol = symbol;
        queued.Periodicity = periodicity;
        queued.Bar = bar;
        queued.IsNew = isNew;
        queuedBars.Add(queued);
        return;
      }

      // The first drawable bar after a hold replays the queue. updatesSuspended makes each nested
      // call skip this block and its own refresh, so the chart updates once at the end; the lock
      // is re-entered by those nested calls on the same thread.
      if (queuedBars.Count > 0)
      {
        lock (queuedBars)
        {
          if (updatesSuspended == false)
          {
            updatesSuspended = true; // Disable updates.
            foreach (QueuedBar queued in queuedBars)
            {
              // Replays use this call's interval, which already matched the chart's.
              OnBarReceived(queued.Symbol, queued.Periodicity, interval, queued.Bar, queued.IsNew);
              // Disposing during a replay stops it and leaves the queue uncleared.
              if (IsDisposing == true)          // Chart no longer needed.
              {
                updatesSuspended = false;
                return;
              }
            }
            queuedBars.Clear();                 // Delete bars.
            updatesSuspended = false;           // Enable updates.
            Chart.Update();                     // Refresh chart.
          }
        }
      }

      // A new bar appends one point to each of the five price series, and a NoValue point to each
      // step series and to one more StringTable-named series, so all of them keep the same record
      // count.
      if (isNew)
      {
        // Append bar.
        double jdate = Chart.ToJulianDate(
          bar.Date.Year,
          bar.Date.Month,
          bar.Date.Day,
          bar.Date.Hour,
          bar.Date.Minute,
          bar.Date.Second);

        Chart.AppendValue(ChartRequestState.Source.Symbol + StringTable.Get(2108553870), jdate, bar.Open);
        Chart.AppendValue(ChartRequestState.Source.Symbol + StringTable.Get(2108553858), jdate, bar.High);
        Chart.AppendValue(ChartRequestState.Source.Symbol + StringTable.Get(2108553910), jdate, bar.Low);
        Chart.AppendValue(ChartRequestState.Source.Symbol + StringTable.Get(2108553534), jdate, bar.Close);
        Chart.AppendValue(ChartRequestState.Source.Symbol + StringTable.Get(2108553899), jdate, bar.Volume);

        foreach (string seriesName in stepSeriesNames)
          Chart.AppendValue(seriesName, jdate, NoValue);

        Chart.AppendValue(StringTable.Get(2108553491), jdate, NoValue);
      }
      else
      {
        // An update edits the last record: its values are written at that record's current date,
        // and then the record's date is moved to the bar's time.
        var jdate = Chart.GetJDate(
          ChartRequestState.Source.Symbol + StringTable.Get(2108553534), Chart.RecordCount);

        // Edit bar.
        Chart.EditValue(ChartRequestState.Source.Symbol + StringTable.Get(2108553870), jdate, bar.Open);
        Chart.EditValue(ChartRequestState.Source.Symbol + StringTable.Get(2108553858), jdate, bar.High);
        Chart.EditValue(ChartRequestState.Source.Symbol + StringTable.Get(2108553910), jdate, bar.Low);
        Chart.EditValue(ChartRequestState.Source.Symbol + StringTable.Get(2108553534), jdate, bar.Close);
        Chart.EditValue(ChartRequestState.Source.Symbol + StringTable.Get(2108553899), jdate, bar.Volume);

        jdate = Chart.ToJulianDate(
          bar.Date.Year,
          bar.Date.Month,
          bar.Date.Day,
          bar.Date.Hour,
          bar.Date.Minute,
          bar.Date.Second);
        Chart.EditJDate(Chart.RecordCount, jdate);
      }

      // During a replay, the slider sync and refresh wait until the whole queue is done.
      if (updatesSuspended == false)
      {
        SyncRangeSlider();
        Chart.Update(); // Refresh chart.
      }

      // Each advisor's primary and secondary alert also receive the bar, but only when the alert
      // already holds a record; an update edits the alert's last record at that record's own date.
      for (int i = 0; i < ExpertAdvisors.Count; i++)
      {
        double recordDate = 0;
        double open = 0;
        double high = 0;
        double low = 0;
        double close = 0;
        int volume = 0;
        TradeScriptLib.Alert alert = ExpertAdvisors[i].PrimaryAlert;

        if (alert.GetRecordByIndex(alert.RecordCount, ref recordDate, ref open, ref high, ref low, ref close, ref volume))
        {
          if (isNew)
          {
            alert.AppendRecord(
              Chart.ToJulianDate(bar.Date.Year, bar.Date.Month, bar.Date.Day, bar.Date.Hour, bar.Date.Minute, bar.Date.Second),
              bar.Open, bar.High, bar.Low, bar.Close, (int)bar.Volume);
          }
          else
          {
            alert.EditRecord(recordDate, bar.Open, bar.High, bar.Low, bar.Close, (int)bar.Volume);
          }
        }

        alert = ExpertAdvisors[i].SecondaryAlert;

        if (alert.GetRecordByIndex(alert.RecordCount, ref recordDate, ref open, ref high, ref low, ref close, ref volume))
        {
          if (isNew)
          {
            alert.AppendRecord(
              Chart.ToJulianDate(bar.Date.Year, bar.Date.Month, bar.Date.Day, bar.Date.Hour, bar.Date.Minute, bar.Date.Second),
              bar.Open, bar.High, bar.Low, bar.Close, (int)bar.Volume);
          }
          else
          {
            alert.EditRecord(recordDate, bar.Open, bar.High, bar.Low, bar.Close, (int)bar.Volume);
          }
        }
      }
    }

    // Return chart's HWND.
    public IntPtr GetWindowHandle()
    {
      // Checks IsHandleCreated first, because reading Handle would create the window.
      return this.IsHandleCreated ? this.Handle : IntPtr.Zero;
    }

    private void OnLeftButtonDown(object sender, EventArgs e)
    {
      IsRedrawPending = true;
    }

    private void OnLeftButtonUp(object sender, EventArgs e)
    {
      MouseHoldTimer.Enabled = true;
    }

    private void OnHideDialog(object sender, EventArgs e)
    {
      IsRedrawPending = false;
      dialogOpen = false;
    }

    private void OnShowDialog(object sender, EventArgs e)
    {
      IsRedrawPending = true;
      dialogOpen = true;
    }

    private void OnMouseHoldTick(object sender, EventArgs e)
    {
      // Leaves paused mode when the object count changed since pausing and no drawing is being
      // edited.
      if (IsPaused() && Chart.GetObjectCount(STOCKCHARTXLib.ObjectType.otAll) != pausedObjectCount && !Chart.UserEditing)
      {
        SetPaused(false);
      }

      // While a chart dialog is open the timer keeps running; otherwise it clears IsRedrawPending
      // and stops itself, letting the next live bar flush the queue.
      if (dialogOpen)
      {
        return;
      }

      IsRedrawPending = false;
      MouseHoldTimer.Enabled = false;
    }

    // Sets the back color of the other charts.
    public void UpdateBackColors()
    {
      var tabbedDocumentCount = 0;

      var documents = MainForm.Instance.dockManager.DocumentManager.Documents;
      for (var i = 0; i < documents.Length; i++)
      {
        var nuiDocument = documents[i];
        // Only documents whose client is named Chart count; InitializeComponent gives this control
        // that name.
        if (nuiDocument.Client.Name != "Chart")
        {
          continue;
        }

        var chartPanel = (StockChartPanel)nuiDocument.Client;
        chartPanel.BackColor = MainForm.Instance.BackColor;
        if (chartPanel.Visible)
        {
          tabbedDocumentCount++;
        }
      }
      // When more than one chart panel is visible, this panel takes defaultBackColor instead of
      // the main form's color.
      if (tabbedDocumentCount > 1)
      {
        BackColor = defaultBackColor;
      }
    }

    public void SyncMenus()
    {
      // Copies the chart's current toggles onto MainForm's commands; errors are ignored.
      try
      {
        // Advanced features.
        MainForm.Instance.ToggleXGridCommand.Checked = Chart.XGrid;         // X-Grid.
        MainForm.Instance.ToggleYGridCommand.Checked = Chart.YGrid;         // Y-Grid.
        MainForm.Instance.ToggleHorizontalSeparatorsCommand.Checked = Chart.HorizontalSeparators;
        MainForm.Instance.ToggleThreeDCommand.Checked = Chart.ThreeDStyle;   // 3D.
        MainForm.Instance.ToggleDarvasBoxesCommand.Checked = Chart.DarvasBoxes;   // Darvas boxes.
        MainForm.Instance.ToggleLogScaleCommand.Checked = Chart.ScaleType ==
                             STOCKCHARTXLib.ScaleType.stSemiLogScale;// Log scale.
      }
      catch (Exception)
      {
      }
    }

    private void OnChartPaint(object sender, _DStockChartXEvents_PaintEvent e)
    {
      // On every paint, the close value of the last record is shown as the last tick of the close
      // series.
      Chart.ShowLastTick(
        Chart.Symbol + StringTable.Get(2108553534),
        Chart.GetValue(Chart.Symbol + StringTable.Get(2108553534),
                      Chart.RecordCount));
    }

    private bool CollectAnalysisBars()
    {
      analysisBars.Clear();

      // Add data to array.
      for (int i = 1; i <= Chart.RecordCount; i++)
      {
        var d = Chart.GetJDate(
                Chart.Symbol + StringTable.Get(2108553534), i);

        DateTime currentDateTime;
        // Dates come back through text; an unparsable one leaves DateTime.MinValue, and volume is
        // truncated to int. The method returns false only when the chart has no records.
        DateTime.TryParse(Chart.FromJulianDate(d), out currentDateTime);

        ModulusFE.APR.Ohlcv bar = new ModulusFE.APR.Ohlcv();
        bar.Date = currentDateTime;
        bar.Open = Chart.GetValue(Chart.Symbol + StringTable.Get(2108553870), i);
        bar.High = Chart.GetValue(Chart.Symbol + StringTable.Get(2108553858), i);
        bar.Low = Chart.GetValue(Chart.Symbol + StringTable.Get(2108553910), i);
        bar.Close = Chart.GetValue(Chart.Symbol + StringTable.Get(2108553534), i);
        bar.Volume = (int)Chart.GetValue(Chart.Symbol + StringTable.Get(2108553899), i);

        analysisBars.Add(bar);
      }

      return analysisBars.Count > 0;
    }

    private void StartStepAnalysis(string e, string x, System.Drawing.Color y)
    {
      TradeMarkerRequest request = new TradeMarkerRequest();
      request.ProgramPath = e;
      request.ProgramName = x;
      request.Color = y;
      request.Owner = this;

      // Show delayed dialog.
      Popup popup = new Popup();
      popup.SetAlignment(System.Drawing.ContentAlignment.BottomLeft);
      popup.SetTopMost(true);
      popup.SetOwner(this);
      popup.SetCancelVisible(true);

      // Runs request.Run through DockManager behind a top-most, cancellable popup anchored
      // bottom-left.
      DockManager.RunStepAnalysis(popup, request.Run, () => { });
    }

    private void RemoveStepFile(string e)
    {
      // Removes only the first matching path.
      for (int i = 0; i <= stepFiles.Count - 1; i++)
      {
        if (stepFiles[i] == e)
        {
          stepFiles.RemoveAt(i);
          break;
        }
      }
    }

    private void CreateStepSeries(string e, Color x)
    {
      // Remove pre-existing series.
      foreach (var v in stepSeriesNames)
      {
        Chart.RemoveSeries(v);
      }

      // Old step series are removed, drawings cleared and zoom reset before the two new line
      // series are added to panel 0 in color x.
      Chart.ClearDrawings();
      Chart.ResetZoom();
      Chart.ForcePaint();

      stepFiles.Clear();
      stepSeriesNames.Clear();
      stepSeriesNames.Add(StringTable.Get(2108549476));
      stepSeriesNames.Add(StringTable.Get(2108549394));
      stepFiles.Add(e);

      // Create two new series.
      Chart.AddSeries(StringTable.Get(2108549476), STOCKCHARTXLib.SeriesType.stLineChart, 0);
      Chart.AddSeries(StringTable.Get(2108549394), STOCKCHARTXLib.SeriesType.stLineChart, 0);

      Chart.set_SeriesColor(StringTable.Get(2108549476), ColorTranslator.ToOle(x));
      Chart.set_SeriesColor(StringTable.Get(2108549394), ColorTranslator.ToOle(x));

      // Add blank data.
      for (int i = 1; i <= Chart.RecordCount; i++)
      {
        double jdate;

        // Each step series gets a NoValue point at every price record's date, so its record count
        // matches the price series.
        jdate = Chart.GetJDate(Chart.Symbol + StringTable.Get(2108553534), i);
        Chart.AppendValue(StringTable.Get(2108549476), jdate, NoValue);
        Chart.AppendValue(StringTable.Get(2108549394), jdate, NoValue);
      }

      Chart.Update();
    }

    // This function activates step curve fit mode.
    public void StartStepCurveFit()
    {
      if (stepCurveActive == true)
      {
        MessageBox.Show(
          StringTable.Get(2108548390),
          StringTable.Get(2108548601),
          MessageBoxButtons.OK,
          MessageBoxIcon.Warning);
        return;
      }

      // Refuses more than 5000 records: 5001 is refused and 5000 is allowed.
      if (Chart.RecordCount > 5000)
      {
        MessageBox.Show(
          StringTable.Get(2108548578),
          StringTable.Get(2108554540),
          MessageBoxButtons.OK,
          MessageBoxIcon.Warning);
        return;
      }

      ProgramPickerDialog picker = new ProgramPickerDialog();
      string e = picker.PickProgram();

      if (e == string.Empty)
      {
        return;
      }

      string dataFileName;

      dataFileName = e;
      // The data name is the part after the last StringTable separator, with another StringTable
      // piece removed.
      int slashPos = e.LastIndexOf(StringTable.Get(2108548179));
      dataFileName = dataFileName.Substring(slashPos + 1).Replace(StringTable.Get(2108548171), string.Empty);

      if (CollectAnalysisBars() == false)
      {
        MessageBox.Show(
          StringTable.Get(2108548220),
          StringTable.Get(2108554540),
          MessageBoxButtons.OK,
          MessageBoxIcon.Error);
        return;
      }

      StartStepAnalysis(e, dataFileName, Color.Blue);
    }

    private void OnSingleModeClick(object sender, CommandEventArgs e)
    {
      ShowChartMenu(ChartModeKind.Single);
    }

    private void OnDoubleModeClick(object sender, CommandEventArgs e)
    {
      ShowChartMenu(ChartModeKind.Double);
    }

    private void OnClearStepClosesClick(object sender, CommandEventArgs e)
    {
      ClearStepCloses();
    }

    private void ShowChartMenu(ChartModeKind e)
    {
      // Works only under the standard price style.
      if (Chart.PriceStyle != STOCKCHARTXLib.PriceStyle.psStandard)
      {
        MessageBox.Show(
          StringTable.Get(2108548100),
          StringTable.Get(2108554540),
          MessageBoxButtons.OK,
          MessageBoxIcon.Warning);
        return;
      }

      ChartMenuHolder holder = new ChartMenuHolder();
      holder.Owner = this;
      holder.Menu = scheduler.CreateChartMenu();
      if (holder.Menu == null)
      {
        return;
      }
      holder.Menu.Prepare(ChartRequestState.Source, e);
      // The menu is prepared for this source and mode and placed 50 px left of and 20 px above the
      // mouse point.
      holder.Menu.Left = Chart.GetXPixel(mouseRecord - Chart.FirstVisibleRecord) - 50;
      holder.Menu.Top = Chart.GetYPixel(0, mouseValue) - 20;
      // Pulled back inside the layout panel: with a right edge of 800, width 200 and left 700, it
      // moves to 600.
      if (holder.Menu.Left + holder.Menu.Width > chartLayoutPanel.Left + chartLayoutPanel.Width)
      {
        holder.Menu.Left = chartLayoutPanel.Left + chartLayoutPanel.Width - holder.Menu.Width;
      }
      if (holder.Menu.Top + holder.Menu.Height > chartLayoutPanel.Top + chartLayoutPanel.Height)
      {
        holder.Menu.Top = chartLayoutPanel.Top + chartLayoutPanel.Height - holder.Menu.Height;
      }
      Controls.Add(holder.Menu);
      holder.Menu.Visible = true;
      holder.Menu.BringToFront();
      // Accept and cancel go to the holder, which carries this panel as its Owner.
      holder.Menu.SetAcceptedCallback(new Action<ChartMode>(holder.OnAccepted));
      holder.Menu.SetCancelledCallback(new Action(holder.OnCancelled));
    }

    public void ClearStepCloses()
    {
      // After OK, each step-close record's line, arrow, text and rectangle objects are removed and
      // the list is emptied; Cancel keeps everything.
      if (MessageBox.Show(
        StringTable.Get(2108548347),
        StringTable.Get(2108548949),
        MessageBoxButtons.OKCancel,
        MessageBoxIcon.Question) == DialogResult.OK)
      {
        // Remove additional stuff.
        for (int i = 0; i <= trendLines.Count - 1; i++)
        {
          // Remove extra vertical bars.
          Chart.RemoveObject(STOCKCHARTXLib.DrawingType.stLine, trendLines[i].LineName);
          // Remove arrows.
          Chart.RemoveObject(STOCKCHARTXLib.DrawingType.stArrow, trendLines[i].ArrowName);
          // Remove text.
          Chart.RemoveObject(STOCKCHARTXLib.DrawingType.stText, trendLines[i].TextName);
          // The rectangle is removed by the same name as the text.
          Chart.RemoveObject(STOCKCHARTXLib.DrawingType.stRectangle, trendLines[i].TextName);
        }

        trendLines.Clear();
      }
    }

    private void OnTrendLinePenetration(
      object e,
      _DStockChartXEvents_TrendLinePenetrationEvent x)
    {
      // Check if the step close has been reached.
      int trendLinePtr = -1;

      for (int i = 0; i <= trendLines.Count - 1; i++)
      {
        if (trendLines[i].LineName != x.trendLineName)
        {
          continue;
        }

        trendLinePtr = i; break;
      }

      // Reacts only when the close series crosses a recorded step-close line that has not yet been
      // labeled.
      if (x.seriesName == Chart.Symbol + StringTable.Get(2108553534))
      {
        if (trendLinePtr != -1) // Found step close.
        {
          if (trendLines[trendLinePtr].Labeled == false) // Not previously labeled.
          {
            int x1, y1;
            string txtname;

            trendLines[trendLinePtr].Labeled = true;
            // Pixel position of the line's record and price, relative to the first visible record
            // at the time of the crossing.
            x1 = Chart.GetXPixel(trendLines[trendLinePtr].Record - Chart.FirstVisibleRecord);
            y1 = Chart.GetYPixel(0, trendLines[trendLinePtr].Mode.Price);
            // Object names carry the 1-based position of the record in trendLines; the prefix
            // depends on whether the mode is Single.
            txtname = (trendLines[trendLinePtr].Mode.Kind == ChartModeKind.Single ? StringTable.Get(2108549144) : StringTable.Get(2108549226)) +
                      (trendLinePtr + 1).ToString();

            Chart.AddSymbolObject(0, trendLines[trendLinePtr].Mode.Price, Chart.RecordCount,
              STOCKCHARTXLib.SymbolType.soBuySymbolObject, txtname,
              (trendLines[trendLinePtr].Mode.Kind == ChartModeKind.Single ?
               StringTable.Get(2108548978) :
               StringTable.Get(2108548933) + trendLines[trendLinePtr].Mode.Price));

            Chart.set_ObjectSelectable(
              trendLines[trendLinePtr].Mode.Kind == ChartModeKind.Single ?
               STOCKCHARTXLib.ObjectType.otBuySymbolObject : STOCKCHARTXLib.ObjectType.otSellSymbolObject,
              txtname, false);

            trendLines[trendLinePtr].TextName = txtname;
            Chart.RemoveObject(STOCKCHARTXLib.DrawingType.stArrow,
              trendLines[trendLinePtr].ArrowName);

            Chart.AddStaticText(0,
                              trendLines[trendLinePtr].Mode.Kind != ChartModeKind.Single ?
                               StringTable.Get(2108549127) +
                               trendLines[trendLinePtr].Mode.Label +
                               StringTable.Get(2108548960) +
                               Math.Round(trendLines[trendLinePtr].Mode.Price, 4) :
                               StringTable.Get(2108549144),
                              StringTable.Get(2108549144) +
                              (trendLinePtr + 1) +
                              StringTable.Get(2108549594),
                              (uint)ColorTranslator.ToOle(System.Drawing.Color.Green),
                              false,
                              x1,
                              y1);
          }
        }
      }
    }

    private void PositionExpertAdvisorButton()
    {
      try
      {
        expertAdvisorButton.Top = 4;
        // Places the advisor button 4 px from the top and 5 px left of the right drawing space:
        // width 1220, space 60 and button 57 give left 1098.
        expertAdvisorButton.Left = Width - Chart.RightDrawingSpacePixels - expertAdvisorButton.Width - 5;
      }
      catch (Exception)
      {
      }
    }

    // Remove an Expert Advisor.
    public void RemoveExpertAdvisor(M4.ExpertAdvisor e)
    {
      ExpertAdvisorEntry entry = FindExpertAdvisor(e.Name);
      if (entry == null) return;

      ExpertAdvisors.Remove(entry);
      // The button is hidden once the last advisor is removed.
      expertAdvisorButton.Visible = ExpertAdvisors.Count != 0;
    }

    // Pops up a buy alert window.
    private void OnBuyAlert(string e, string x)
    {
      ExpertAdvisorEntry entry;

      if (IsDisposing == true) return;
      entry = FindExpertAdvisor(x);

      if (entry == null) return;
      // At most one buy popup per advisor every 5 seconds: after one at 10:00:00, a signal at
      // 10:00:03 is dropped and one at 10:00:05 is shown; playback errors for the sound are
      // ignored.
      if (!(DateTime.Now.Subtract(entry.LastBuyAlert).TotalSeconds >= 5 ||
        entry.LastBuyAlert == DateTime.MinValue)) return;
      entry.LastBuyAlert = DateTime.Now;

      ShowNotification(entry.Advisor.Name, entry.Advisor.ParseMessage(M4.ExpertAdvisor.OrderSide.Buy));

      try
      {
        NativeFileWriter.PlaySound(Application.StartupPath +
                StringTable.Get(2108548875), 0, PlaySoundFlags);
      }
      catch (Exception)
      {
      }
    }

    // Pops up a sell alert window.
    private void OnSellAlert(string e, string x)
    {
      ExpertAdvisorEntry entry;

      if (IsDisposing == true) return;
      entry = FindExpertAdvisor(x);

      if (entry == null) return;
      // Same 5-second throttle as buy alerts, tracked separately in LastSellAlert.
      if (!(DateTime.Now.Subtract(entry.LastSellAlert).TotalSeconds >= 5 ||
        entry.LastSellAlert == DateTime.MinValue)) return;
      entry.LastSellAlert = DateTime.Now;

      ShowNotification(entry.Advisor.Name, entry.Advisor.ParseMessage(M4.ExpertAdvisor.OrderSide.Sell));

      try
      {
        NativeFileWriter.PlaySound(Application.StartupPath +
                StringTable.Get(2108548902), 0, PlaySoundFlags);
      }
      catch (Exception)
      {
      }
    }

    // Logs a warning message.
    private void ShowWarning(string e, string x, string y)
    {
      // Logs a warning built from StringTable text with x and y into the scheduler's messages.
      scheduler.Messages.Add(
          StringTable.Get(2108549056) +
          x + StringTable.Get(2108549112) + y,
        LogCategories.MessageSeverity.Warning);
    }

    public ExpertAdvisorEntry FindExpertAdvisor(string e)
    {
      NameMatcher matcher = new NameMatcher();
      matcher.Name = e;
      // First entry whose advisor name equals e, or null when none does.
      return ExpertAdvisors.Find(matcher.Matches);
    }

    public bool HasExpertAdvisor(string e)
    {
      return FindExpertAdvisor(e) != null;
    }

    // Remove all Expert Advisors.
    public void RemoveAllExpertAdvisors()
    {
      ExpertAdvisors.Clear();
      expertAdvisorButton.Visible = false;
    }

    private void OnExpertAdvisorButtonClick(
      object e,
      System.EventArgs x)
    {
      ExpertAdvisorDialog dialog = new ExpertAdvisorDialog(MainForm.Instance.ExpertAdvisors, this);
      dialog.ShowDialog(MainForm.Instance);
    }

    internal void ShowNotification(string text, string message)
    {
      if (IsDisposing)
      {
        return;
      }

      NPopupNotify notify;
      notify = new NPopupNotify();

      // Skin shape comes from an embedded bitmap whose magenta pixels are transparent; the text
      // lists the advisor name, symbol, current time and message.
      Stream shapeStream = GetType().Assembly.GetManifestResourceStream(StringTable.Get(2108549004));
      Bitmap shape = new Bitmap(shapeStream);
      shapeStream.Close();

      notify.Shape = shape;
      notify.PredefinedStyle = PredefinedPopupStyle.Skinned;
      notify.ShapeTransparentColor = Color.Magenta;
      notify.Caption.ButtonSize = new NSize(17, 17);
      notify.Caption.ButtonsMargins = new NPadding(347, 2, 18, 363);
      notify.CaptionBounds = new Rectangle(0, 0, 366, 20);
      notify.MoveableBounds = new Rectangle(0, 0, 366, 20);
      notify.ContentBounds = new Rectangle(5, 24, 361, 150);

      notify.Content.Text =
        StringTable.Get(2108549029) +
          text + StringTable.Get(2108548722) +
          this.ChartRequestState.Source.Symbol + StringTable.Get(2108548707) +
          DateTime.Now + StringTable.Get(2108548632) +
          message;

      NUIItemImageSet closeButton = notify.CloseButtonImageSet;
      closeButton.NormalImage = closeButtonImages.Images[0];
      closeButton.HotImage = closeButtonImages.Images[1];
      closeButton.PressedImage = closeButtonImages.Images[2];

      PopupAnimation animations;

      animations = PopupAnimation.None;
      animations |= PopupAnimation.Slide;
      animations |= PopupAnimation.Fade;
      notify.AutoHide = false;
      // VisibleSpan of 120000 ms is two minutes; the popup slides and fades in over 20 steps 10 ms
      // apart and does not auto-hide.
      notify.VisibleSpan = 120000;
      notify.Opacity = 255;
      notify.Animation = animations;
      notify.AnimationDirection = PopupAnimationDirection.Automatic;
      notify.VisibleOnMouseOver = true;
      notify.FullOpacityOnMouseOver = true;
      notify.AnimationInterval = 10;
      notify.AnimationSteps = 20;
      notify.Palette.Copy(NUIManager.Palette);
      notify.Show();
    }

    // Load historical data and run CurveFit.
    public void RunCurveFit()
    {
      RunCurveFit(true);
    }

    public void RunCurveFit(bool showForm)
    {
      // Refuses while a fit is running; curveFitRunning is set before RunCurveFitCore starts and
      // cleared in its finally.
      if (curveFitRunning)
      {
        MessageBox.Show(
                StringTable.Get(2108548608),
                StringTable.Get(2108548811),
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        return;
      }

      runner = new ExpertAdvisorRunner();

      // The form is only shown on user action, not when the curve fit is reloaded.
      if (showForm)
      {
        expertAdvisorDialog = new ExpertAdvisorDialog(MainForm.Instance.ExpertAdvisors);
        expertAdvisorDialog.SetRunner(runner);
        AsyncHelper.Run(asyncOperation, () => expertAdvisorDialog.ShowDialog(MainForm.Instance));
      }
      else
      {
        // Without the dialog, the runner reuses the experts from the previous run.
        runner.Experts = selectedExperts;
      }

      Popup popup = new Popup();
      popup.SetAlignment(System.Drawing.ContentAlignment.BottomLeft);
      popup.SetTopMost(true);
      popup.SetOwner(this);
      popup.SetCancelVisible(true);

      // Set just before handing RunCurveFitCore to DockManager.
      curveFitRunning = true;
      DockManager.RunCurveFit(popup, RunCurveFitCore, () => { });

      selectedExperts = runner.Experts; // store selected experts in chart object

      curveFitStarted = true;
    }

    // Abort CurveFit.
    private void OnCancelClick(object sender, System.EventArgs e)
    {
      // Does nothing before the first fit; afterwards it resets the report text and the gauge to 0
      // and reruns without the dialog.
      if (!curveFitStarted) return;

      analysisTextBox.Text = StringTable.Get(2108548853);
      this.signalGenerator.SetValue(0f);
      // Discard data and run again.
      RunCurveFit(false);
    }

    private void OnCloseClick(
      object e,
      System.EventArgs x)
    {
      analysisPanel.Visible = false;
      CloseButton.Visible = false;
      CancelButton.Visible = false;
      signalGenerator.Visible = false;
      // The chart area gets the full width minus the 4-pixel margin.
      this.chartLayoutPanel.Width = this.Width - 4;
    }

    public void ShowTweets()
    {
      Application.DoEvents();
      // The checkbox reflects the stored setting, compared against one StringTable value.
      automaticTweetCheckBox.Checked = Settings.Default.TweetTrades == StringTable.Get(2108548836);
      tweetsPanel.Height = this.Height;
      tweetsPanel.Left = this.Width - tweetsPanel.Width;
      chartLayoutPanel.Width = this.Width - tweetsPanel.Width - 4;
      tweetsFlowPanel.Height = this.Height - tweetsFlowPanel.Top - tweetActionsPanel.Height - 4;
      tweetActionsPanel.Top = this.Height - tweetActionsPanel.Height - 4;
      tweetsPanel.Visible = true;

      if (!string.IsNullOrEmpty(Settings.Default.oauth_token))
      {
        LoadDisplayName();
        LoadTweets();
        twitterBrowser.Visible = false;
        twitterPinPanel.Visible = false;
        Chart.Visible = true;
      }
      else
      {
        var twitterAccount = new OAuthClient();
        var uri = new Uri(twitterAccount.GetAuthorizeUrl());
        // Without a stored token, sign-in starts: the request token is read from the authorize
        // URL's query, and the URL is shown in the browser over the chart area while posting and
        // loading stay disabled.
        requestToken = HttpUtility.ParseQueryString(uri.Query)[StringTable.Get(2108548764)];
        twitterBrowser.DocumentText = StringTable.Get(2108548746) + uri.ToString() +
            StringTable.Get(2108545195);
        LoadTweetsButton.Enabled = false;
        PostTweetButton.Enabled = false;
        twitterBrowser.Top = chartLayoutPanel.Top;
        twitterBrowser.Left = chartLayoutPanel.Left;
        twitterBrowser.Width = chartLayoutPanel.Width;
        twitterBrowser.Height = chartLayoutPanel.Height;
        twitterBrowser.Visible = true;
        Chart.Visible = false;
      }
    }

    private void LoadDisplayName()
    {
      var twitterAccount = new OAuthClient();
      string z;
      twitterAccount.SetToken(Settings.Default.oauth_token);
      twitterAccount.SetTokenSecret(Settings.Default.oauth_secret);

      var test = StringTable.Get(2108546011);
      z = string.Empty;
      try
      {
        z = twitterAccount.Send(OAuthClient.HttpMethodKind.GET, test, string.Empty);
      }
      catch (Exception)
      {
        return;
      }
      // The display name is cut between two StringTable markers, skipping 13 characters from the
      // first marker's start; a failed request, or a marker that is missing or at position 0,
      // keeps the stored name.
      var index = z.IndexOf(StringTable.Get(2108546019));
      if (index <= 0) return;
      z = z.Substring(index + 13);
      index = z.IndexOf(StringTable.Get(2108545935));
      if (index <= 0) return;
      Settings.Default.display_name = z.Substring(0, index).Trim();
      Settings.Default.Save();
    }

    private XmlDocument GetUserTimeline(string screenName, int count)
    {
      XmlDocument timeline;
      if (string.IsNullOrEmpty(Settings.Default.oauth_token))
      {
        timeline = null;
      }
      else
      {
        // Asks for at least one status.
        if (count < 1)
          count = 1;
        var twitterAccount = new OAuthClient();

        twitterAccount.SetToken(Settings.Default.oauth_token);
        twitterAccount.SetTokenSecret(Settings.Default.oauth_secret);
        string tmp = StringTable.Get(2108545978) + count.ToString() + StringTable.Get(2108545663) + screenName;
        string result = string.Empty;
        result = twitterAccount.Send(OAuthClient.HttpMethodKind.GET, tmp, string.Empty);
        var xd = new XmlDocument();
        // No resolver, so external references in the response are not loaded; request and parse
        // errors reach the caller.
        xd.XmlResolver = null;
        xd.LoadXml(result);
        timeline = xd;
      }
      return timeline;
    }

    private void OnCloseTweetsClick(
      object e,
      System.EventArgs x)
    {
      // Hide Tweets.
      tweetsPanel.Visible = false;
      // Only the chart's width is set here; the layout panel keeps its width until the next
      // resize.
      Chart.Width = this.Width - 4;
      if (twitterBrowser.Visible == true)
      {
        twitterBrowser.Top = chartLayoutPanel.Top;
        twitterBrowser.Left = chartLayoutPanel.Left;
        twitterBrowser.Width = chartLayoutPanel.Width;
        twitterBrowser.Height = chartLayoutPanel.Height;
        twitterPinPanel.Left = twitterBrowser.Width / 2 - twitterPinPanel.Width / 2;
      }
    }

    private void OnLoadTweetsClick(
      object e,
      System.EventArgs x)
    {
      LoadTweets();
    }

    private void OnBrowserDocumentCompleted(
      object e,
      System.Windows.Forms.WebBrowserDocumentCompletedEventArgs x)
    {
      string document =
        twitterBrowser.Document.Body.OuterHtml.ToLower();
      int i;

      // Scrapes the PIN from the lower-cased page body: the text 13 characters past a start
      // marker, up to one character before an end marker, trimmed. The page is ignored if either
      // marker is missing or at position 0.
      i = document.IndexOf(StringTable.Get(2108545643));
      if (i <= 0)
      {
        return;
      }

      document = document.Substring(i + 13);
      i = document.IndexOf(StringTable.Get(2108545560));

      if (i <= 0)
      {
        return;
      }

      // Finding the PIN shows the PIN panel, with its picture blinking.
      pinTextBox.Text =
        document.Substring(0, i - 1).Trim();
      pinPicture.Visible = true;
      twitterPinPanel.Visible = true;
    }

    private void OnSubmitPinClick(
      object e,
      System.EventArgs x)
    {
      if (pinTextBox.Text.Trim().Length < 1)
      {
        return;
      }
      var twitterAccount = new OAuthClient();
      twitterAccount.SetToken(requestToken);
      try
      {
        twitterAccount.GetAccessToken(requestToken, pinTextBox.Text.Trim());
      }
      catch (Exception)
      {
        MessageBox.Show(StringTable.Get(2108545547),
                        StringTable.Get(2108554540),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
        return;
      }
      // A non-empty secret means the exchange worked; the token pair is saved before the name and
      // timeline load. Either way, the browser is hidden and the buttons are enabled.
      if (twitterAccount.GetTokenSecret().Length > 0)
      {
        Settings.Default.oauth_token = twitterAccount.GetToken();
        Settings.Default.oauth_secret = twitterAccount.GetTokenSecret();
        Settings.Default.Save();
        LoadDisplayName();
        LoadTweets();
        twitterPinPanel.Visible = false;
      }
      twitterBrowser.Visible = false;
      twitterPinPanel.Visible = false;
      Chart.Visible = true;
      LoadTweetsButton.Enabled = true;
      PostTweetButton.Enabled = true;
    }

    private void LoadTweets()
    {
      LoadDisplayName();
      Application.DoEvents();

      PostTweetButton.Enabled = true;
      LoadTweetsButton.Visible = true;

      XmlDocument x;

      try
      {
        // Loads the last 20 statuses of the stored display name; a failed fetch disables posting
        // and hides the load button.
        x = GetUserTimeline(Settings.Default.display_name, 20);
      }
      catch (Exception)
      {
        MessageBox.Show(
          StringTable.Get(2108545583),
          StringTable.Get(2108554540),
          MessageBoxButtons.OK,
          MessageBoxIcon.Error);
        PostTweetButton.Enabled = false;
        LoadTweetsButton.Visible = false;
        return;
      }

      string tweetMessage = string.Empty;
      string tweetDate = string.Empty;
      string userName = string.Empty;
      string pictureUrl = string.Empty;
      // Latest tweet should be displayed in the header.
      bool firstRecord = true;

      tweetsFlowPanel.Controls.Clear();

      if (x == null)
      {
        return;
      }

      if (x.SelectNodes("//status") == null)
      {
        return;
      }

      foreach (XmlNode xmlNode in x.SelectNodes("//status"))
      {
        // Prepare the header tweet.
        if (firstRecord)
        {
          // These XPaths start with //, so they search the whole document, not only this status;
          // the header always shows the document's first user name and picture.
          var nodeList = xmlNode.SelectNodes("//user/screen_name");
          userName = nodeList.Item(0).InnerText;
          var selectNodes = xmlNode.SelectNodes("//user/profile_image_url");
          pictureUrl = selectNodes.Item(0).InnerText;
          firstRecord = false;
          tweetProfilePicture.LoadAsync(pictureUrl);
          tweetUserNameLabel.Text = userName + StringTable.Get(2108545718);
        }

        var xmlNodeList1 = xmlNode.SelectNodes("text");
        tweetMessage = xmlNodeList1.Item(0).InnerText;
        var xmlNodeList2 = xmlNode.SelectNodes("created_at");
        tweetDate = xmlNodeList2.Item(0).InnerText;

        tweetsFlowPanel.Controls.Add(new PositionRowControl(tweetMessage, tweetDate));
      }
      PostTweetButton.Enabled = true;
    }

    private void OnTweetTextChanged(
      object e,
      System.EventArgs x)
    {
      // Remaining characters out of 140: a 100-character message shows 40.
      charCountLabel.Text = (140 - tweetMessageBox.Text.Length).ToString();
    }

    private void OnAutomaticTweetChanged(
      object e,
      System.EventArgs x)
    {
      // Stores one of two StringTable values; Settings.Save is not called here.
      Settings.Default.TweetTrades = automaticTweetCheckBox.Checked ?
        StringTable.Get(2108548836) : StringTable.Get(2108546374);
    }

    private void OnPostTweetClick(
      object e,
      System.EventArgs x)
    {
      // Posts through the main form, then reloads the timeline.
      MainForm.Instance.PostOAuthRequest(tweetMessageBox.Text);
      LoadTweets();
    }

    private void OnPinBlinkTick(
      object e,
      System.EventArgs x)
    {
      // Toggles every 700 ms, as set in InitializeComponent.
      pinPicture.Visible = !pinPicture.Visible;
    }

    private void SyncRangeSlider()
    {
      // Slider handlers are detached while its limits become 1 to RecordCount, so changes to the
      // limits cannot push a range back into the chart.
      rangeSlider.RangeChanged -= new RangeSliderEventHandler(this.OnRangeChanged);
      rangeSlider.ValueChanged -= new RangeSliderEventHandler(this.OnRangeValueChanged);
      rangeSlider.Minimum = 1;
      rangeSlider.Maximum = Chart.RecordCount;
      rangeSlider.RangeChanged += new RangeSliderEventHandler(this.OnRangeChanged);
      rangeSlider.ValueChanged += new RangeSliderEventHandler(this.OnRangeValueChanged);
      // Handlers are re-attached before the range is set to the visible records; ApplyRange then
      // returns at once, because nothing differs.
      rangeSlider.Range = new NRange1DD(Chart.FirstVisibleRecord, Chart.LastVisibleRecord);
      rangeSlider.Refresh();
    }

    private void OnRangeChanged(object sender, RangeSliderEventArgs e)
    {
      ApplyRange();
    }

    private void OnRangeValueChanged(object sender, RangeSliderEventArgs e)
    {
      ApplyRange();
    }

    private void ApplyRange()
    {
      int begin;
      int end;

      begin = (int)Math.Round(rangeSlider.Range.Begin);
      end = (int)Math.Round(rangeSlider.Range.End);

      // Slider values are rounded to records and applied only when they differ from the chart's
      // visible range.
      if (begin == Chart.FirstVisibleRecord && end == Chart.LastVisibleRecord)
      {
        return;
      }
      // Zoom and Scroll handlers are detached while the range is applied, so the chart's own
      // events do not resync the slider and loop back.
      Chart.Zoom -= new EventHandler(this.OnChartZoom);
      Chart.Scroll -= new EventHandler(this.OnChartScroll);
      Chart.FirstVisibleRecord = begin;
      Chart.LastVisibleRecord = end;
      Chart.ForcePaint();
      rangeSlider.Refresh();
      Chart.Zoom += new EventHandler(this.OnChartZoom);
      Chart.Scroll += new EventHandler(this.OnChartScroll);
    }

    private void OnChartZoom(object sender, EventArgs e)
    {
      SyncRangeSlider();
    }

    private void OnChartScroll(object sender, EventArgs e)
    {
      SyncRangeSlider();
    }

    private void OnScrollFirstClick(object sender, CommandEventArgs e)
    {
      int visibleRecordCount = Chart.VisibleRecordCount;
      // Jumps to the start and keeps the window size: 80 visible records become 1 to 81.
      Chart.FirstVisibleRecord = 1;
      Chart.LastVisibleRecord = visibleRecordCount + 1;
      SyncRangeSlider();
      Chart.Update();
    }

    private void OnScrollLastClick(object sender, CommandEventArgs e)
    {
      int visibleRecordCount;
      visibleRecordCount = Chart.VisibleRecordCount;
      Chart.LastVisibleRecord = Chart.RecordCount;
      // Jumps to the end: 500 records with 80 visible show 420 to 500; when there are no more
      // records than visible ones, the view starts at 1.
      Chart.FirstVisibleRecord = Chart.RecordCount - visibleRecordCount <= 0 ? 1 : Chart.RecordCount - visibleRecordCount;
      SyncRangeSlider();
      Chart.Update();
    }

    private bool IsSelectedObject(LineStudyRecord e)
    {
      return e.Key == selectedObjectName;
    }

    private void OnBarsLoaded(AlertScheduler.BarResult e)
    {
      // Failed loads are ignored.
      if (e.Failed)
      {
        return;
      }
      BarsLoadedHandler handler = new BarsLoadedHandler();
      handler.Owner = this;
      handler.Bars = e.Bars;
      // Results with fewer than two bars are dropped; otherwise Merge runs on the UI thread
      // through BeginInvoke.
      if (handler.Bars.Count >= 2)
      {
        BeginInvoke(new Action(handler.Merge));
      }
    }

    private void RunCurveFitCore(ExpertAdvisorMessage e)
    {
      UpdateContext context = new UpdateContext();
      context.Message = e;
      context.Owner = this;
      try
      {
        RenderState state = new RenderState();
        state.Context = context;
        state.IsFirst = true;
        // Progress callbacks set the range on their first call, report each step and read
        // cancellation from the popup.
        runner.Progress += new ExpertAdvisorRunner.ProgressHandler(state.OnProgress);
        context.Message.SetText(StringTable.Get(2108546430));
        context.Message.SetCaption(StringTable.Get(2108546407));
        context.Message.SetRange(0, runner.StepCount());
        // Runs the fit for this panel with 10 as the runner's second argument.
        state.Result = runner.Run(this, 10);
        // Every control change after the run goes through AsyncHelper.Run: the report, the
        // analysis panel docked right with the text box filling below, tweets hidden, and buttons
        // and gauge shown.
        AsyncHelper.Run(asyncOperation, new Action(state.ShowReport));
        AsyncHelper.Run(asyncOperation, () => analysisPanel.Height = this.Height);
        AsyncHelper.Run(asyncOperation, () => analysisPanel.Left = this.Width - analysisPanel.Width);
        // This sets the width of the chart area.
        AsyncHelper.Run(asyncOperation, () => chartLayoutPanel.Width = this.Width - analysisPanel.Width - 4);
        AsyncHelper.Run(asyncOperation, () => analysisTextBox.Height = this.Height - analysisTextBox.Top);
        // Same color as the main form.
        AsyncHelper.Run(asyncOperation, () => analysisPanel.BackColor = MainForm.Instance.BackColor);
        AsyncHelper.Run(asyncOperation, () => analysisTextBox.ReadOnly = true);
        AsyncHelper.Run(asyncOperation, () => analysisPanel.Visible = true);
        // Hide Twitter pane if visible.
        AsyncHelper.Run(asyncOperation, () => tweetsPanel.Visible = false);
        AsyncHelper.Run(asyncOperation, () => chartLayoutPanel.Left = 0);
        AsyncHelper.Run(asyncOperation, () => CloseButton.Visible = true);
        AsyncHelper.Run(asyncOperation, () => CancelButton.Visible = true);
        AsyncHelper.Run(asyncOperation, () => signalGenerator.Visible = true);
        AsyncHelper.Run(asyncOperation, new Action(state.ShowScore));
      }
      catch (Exception ex)
      {
        FailureReporter reporter = new FailureReporter();
        reporter.Context = context;
        reporter.Error = ex;
        AsyncHelper.Run(asyncOperation, new Action(reporter.Show));
      }
      finally
      {
        // Always cleared, even after a failure reported by FailureReporter, so a new fit can
        // start.
        curveFitRunning = false;
      }
    }

    private sealed partial class IndicatorFilter
    {
      public string Name;
    }

    private sealed partial class HistoryRequest2
    {
      public M4.DataServer.Periodicity Periodicity;
      public int Interval;
      public TradeSession Session;
      public StockChartPanel Owner;

      internal sealed class HistoryBarsHolder
      {
        public HistoryRequest2 Request;
        public List<M4.DataServer.Bar> Bars;
      }
    }

    private sealed partial class IndicatorEventArgsHolder
    {
      public StockChartPanel Owner;
      public _DStockChartXEvents_EnumIndicatorEvent Event;
    }

    private sealed partial class BarsLoadedHandler
    {
      public List<M4.DataServer.Bar> Bars;
      public StockChartPanel Owner;
    }

    private sealed partial class ReloadCallbackHolder
    {
      public StockChartPanel Owner;
      public System.Action<bool> Callback;

      internal sealed class ReloadCallbackState
      {
        public ReloadCallbackHolder Holder;
        public AlertScheduler.BarResult Result;
      }
    }

    private sealed partial class TradeMarkerRequest
    {
      public StockChartPanel Owner;
      public string ProgramPath;
      public string ProgramName;
      public System.Drawing.Color Color;

      internal sealed class TradeMarkerPayload
      {
        public ExpertAdvisorMessage Message;
      }

      internal sealed class TradeMarkerState
      {
        public TradeMarkerPayload Payload;
        public TradeMarkerRequest Request;
        public bool Cancelled;
      }

      internal sealed class TradeMarkerFailure
      {
        public TradeMarkerPayload Payload;
        public TradeMarkerRequest Request;
        public Exception Error;
      }
    }

    private sealed partial class ChartMenuHolder
    {
      public ChartMenu Menu;
      public StockChartPanel Owner;
    }

    private sealed class NameMatcher
    {
      public string Name;

      /// <summary>
      /// Predicate for List.Find that matches entries by advisor name.
      /// </summary>
      public bool Matches(ExpertAdvisorEntry e)
      {
        return e.Advisor.Name == Name;
      }
    }

    private sealed class IndicatorInitMatcher
    {
      public _DStockChartXEvents_IndicatorInitializedEvent Event;

      public bool Matches(IndicatorRecord e)
      {
        // Matches recorded indicators whose key equals the event's indicator ID.
        return e.Key == Event.indicatorID;
      }
    }

    private sealed class UpdateContext
    {
      public ExpertAdvisorMessage Message;
      public StockChartPanel Owner;
    }

    private sealed class FailureReporter
    {
      public UpdateContext Context;
      public Exception Error;

      public void Show()
      {
        // Shows the failed run's exception message under a StringTable text.
        MessageBox.Show(
          StringTable.Get(2108549340) + Environment.NewLine + Error.Message,
          StringTable.Get(2108549273),
          MessageBoxButtons.OK,
          MessageBoxIcon.Error);
      }
    }

    private sealed class RenderState
    {
      public UpdateContext Context;
      public bool IsFirst;
      public ExpertAdvisorRunner.Result Result;

      public void OnProgress(object sender, int total, int current, ref bool cancel)
      {
        // Only the first progress callback sets the range from total.
        if (IsFirst)
        {
          IsFirst = false;
          Context.Message.SetRange(0, total);
        }
        Context.Message.SetValue(current);
        cancel = Context.Message.IsCancelled();
      }

      public void ShowReport()
      {
        Context.Owner.analysisTextBox.Rtf = Result.Report;
      }

      public void ShowScore()
      {
        // Score times 100, truncated to int: 0.427 gives 42 on the -100 to 100 gauge.
        Context.Owner.signalGenerator.SetValue((int)(Result.Score * 100.0));
      }
    }

    private sealed class SeriesMoveMatcher
    {
      public _DStockChartXEvents_SeriesMovedEvent Event;

      public bool Matches(IndicatorRecord e)
      {
        return e.Key == Event.name;
      }
    }

    private sealed class DrawingCompleteMatcher
    {
      public _DStockChartXEvents_UserDrawingCompleteEvent Event;

      public bool Matches(LineStudyRecord e)
      {
        return e.Key == Event.name;
      }
    }

    private sealed class QueuedBar
    {
      /// <summary>
      /// A bar held back by OnBarReceived with its symbol, periodicity and new-or-update flag; the
      /// interval is not kept.
      /// </summary>
      public M4.DataServer.Bar Bar;
      public M4.DataServer.Periodicity Periodicity;
      public string Symbol;
      public bool IsNew;
    }

    private sealed class TrendLineRecord
    {
      /// <summary>
      /// Record is the chart record used for the label's x pixel; Labeled stops a second label on
      /// the same line.
      /// </summary>
      public ChartMode Mode;
      public int Record;
      public string LineName;
      public string ArrowName;
      public string TextName;
      public bool Labeled;
    }

    public sealed class ExpertAdvisorEntry
    {
      public M4.ExpertAdvisor Advisor = null;
      public TradeScriptLib.Alert PrimaryAlert = null;
      public TradeScriptLib.Alert SecondaryAlert = null;
      public int Counter = 0;
      /// <summary>
      /// DateTime.MinValue means no alert of that side has been shown yet.
      /// </summary>
      public DateTime LastBuyAlert = DateTime.MinValue;
      public DateTime LastSellAlert = DateTime.MinValue;
    }

    private sealed class HorizontalLineRecord
    {
      /// <summary>
      /// Panel and level that ClearAll passes to RemoveHorizontalLine.
      /// </summary>
      public int Panel = 0;
      public double Value = 0d;
    }
}
