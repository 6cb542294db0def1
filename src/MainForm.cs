/*
 * Main window of a charting and order-entry client: it builds the menus, toolbars and docking
 * layout, sends each menu command to the active chart or to a new document, and carries the
 * presenter's callbacks onto the UI thread. On load it shows a modal login dialog and creates the
 * status monitor. It passes that monitor to the order views and to most panels opened from the
 * menus, requests a first chart, then starts a ping chain and a reconnect loop on background
 * threads. Background results reach the UI through UpdateUIComponent (posting to the context
 * captured at construction), Invoke, or BeginInvoke from short-lived threads. Document events keep
 * ActiveChart in step with the focused chart document, and closing the form saves window placement
 * before ending the process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using Nevron.UI.WinForm.Docking;
using MOMS.Comm.Common;
using MOMS.Comm.Server;
using MOMS.SampleClient.Presenters;
using MOMS.SampleClient.Views;
using M4;
using M4.DataServer;

public sealed partial class MainForm : NForm, IMainView
{
    #region Designer fields
    private System.ComponentModel.IContainer components;
    internal ImageList commandImages;
    internal ImageList menuImages;
    internal ImageList comboImages;
    internal ImageList toolbarImages;
    /// <summary>
    /// Runs speechWorker_DoWork off the UI thread; SpeakWords waits for it to go idle before
    /// starting another run, because a busy BackgroundWorker refuses RunWorkerAsync.
    /// </summary>
    internal BackgroundWorker speechWorker;
    private NCommandBarsManager commandBarsManager;
    private NMenuBar mainMenuBar;
    private NCommand fileMenu;
    private NCommand chartMenu;
    private NCommand toolsMenu;
    public NCommand NavigationMenu;
    public NCommand ObjectsMenu;
    private NCommand helpMenu;
    private NCommand openWorkspaceCommand;
    public NCommand OpenChartCommand;
    public NCommand newChartCommand;
    private NCommand aboutCommand;
    public NCommand SaveChartCommand;
    public NCommand ExportChartCommand;
    public NCommand PrintSetupCommand;
    public NCommand PrintChartCommand;
    private NCommand exitCommand;
    public NCommand ColorsMenu;
    private NCommand foreColorCommand;
    private NCommand backColorCommand;
    private NCommand gridColorCommand;
    private NCommand upColorCommand;
    private NCommand themeMenu;
    public NCommand ToggleLogScaleCommand;
    public NCommand ToggleXGridCommand;
    public NCommand ToggleYGridCommand;
    public NCommand ToggleHorizontalSeparatorsCommand;
    public NCommand ToggleThreeDCommand;
    public NCommand ToggleDarvasBoxesCommand;
    private NCommand logPageCommand;
    private NCommand tickViewCommand;
    private NCommand downColorCommand;
    private NCommand gradientTopCommand;
    private NCommand gradientBottomCommand;
    private NCommand firstThemeCommand;
    private NCommand secondThemeCommand;
    private NCommand thirdThemeCommand;
    private NCommand fourthThemeCommand;
    private NCommand openChartWindowCommand;
    private NCommand scriptAlertCommand;
    private NCommand screenerCommand;
    public NCommand ZoomCustomCommand;
    public NCommand ResetZoomCommand;
    public NCommand ScrollLeftCommand;
    public NCommand ScrollRightCommand;
    public NCommand LoadTemplateCommand;
    public NCommand ExportTemplateCommand;
    private NCommand addTextCommand;
    private NCommand buySymbolCommand;
    private NCommand sellSymbolCommand;
    private NCommand exitSymbolCommand;
    private NCommand trendLineCommand;
    private NCommand ellipseCommand;
    private NCommand fibonacciArcsCommand;
    private NCommand fibonacciRetracementsCommand;
    private NCommand fibonacciFanCommand;
    private NCommand tironeLevelsCommand;
    private NCommand fibonacciTimeZonesCommand;
    private NCommand quadrantLinesCommand;
    private NCommand raffRegressionCommand;
    private NCommand errorChannelCommand;
    private NCommand rectangleCommand;
    private NCommand freehandCommand;
    private NCommand speedLinesCommand;
    private NCommand helpPageCommand;
    private NCommand helpCommand;
    private NStatusBar statusBar;
    private NDockingToolbar symbolToolbar;
    private NCommand symbolLabelCommand;
    /// <summary>
    /// Its text is parsed as a chart price style in symbolCombo_Click and passed to
    /// ChartStyleApplier by the export command; MainForm_Load selects index 0.
    /// </summary>
    public NComboBoxCommand symbolCombo;
    private NCommand periodLabelCommand;
    /// <summary>
    /// Its text and selected index are handed to AddIndicator on the active chart; MainForm_Load
    /// selects index 0.
    /// </summary>
    public NComboBoxCommand periodCombo;
    private NDockingToolbar chartToolbar;
    public NCommand ZoomUserDefinedCommand;
    public NCommand ResetZoomChartCommand;
    public NCommand ScrollLeftOnceCommand;
    public NCommand ScrollRightOnceCommand;
    public NCommand LoadGeneralTemplateCommand;
    public NCommand ToggleLayersCommand;
    public NCommand saveWorkspaceCommand;
    public NCommand SaveGeneralTemplateCommand;
    public NStatusBarPanel PositionStatusPanel;
    private NCommand alertsCommand;
    private NCommand polylineCommand;
    private NStatusBarPanel messageStatusPanel;
    public NCommand ExpertAdvisorsMenu;
    private ImageList drawingImages;
    public NCommand ShowExpertAdvisorCommand;
    private NCommand manageExpertsCommand;
    private NCommand newExpertCommand;
    private NRichTextLabel noticeLabel;
    internal NDockManager dockManager;
    private NCommand homePageCommand;
    public NCommand ResetChartLayoutCommand;
    private NCalculatorDropDown calculatorDropDown;
    public NCommand ShowSettingsCommand;
    public NCommand ChartDefaultsCommand;
    private NCommand indicatorsCommand;
    private NCommand detachChartCommand;
    /// <summary>
    /// Enabled in InitializeComponent with a 5000 ms interval, so it ticks from construction on;
    /// each tick sends a keep-alive through the presenter once a socket exists.
    /// </summary>
    internal System.Windows.Forms.Timer refreshTimer;
    private NCommand restoreLayoutCommand;
    private NCommand tradeMenu;
    private NCommand orderTicketCommand;
    private NCommand webMenu;
    private NCommand reportsMenu;
    private NCommand linksMenu;
    private NCommand firstPageCommand;
    private NCommand secondPageCommand;
    private NCommand thirdPageCommand;
    private NCommand fourthPageCommand;
    private NCommand tradeReportCommand;
    private NCommand firstLinkCommand;
    private NCommand secondLinkCommand;
    private NCommand queryMenu;
    private NCommand pagedQueryCommand;
    private NCommand oneMinuteCommand;
    private NCommand fiveMinuteCommand;
    private NCommand fifteenMinuteCommand;
    private NCommand thirtyMinuteCommand;
    private NCommand hourlyCommand;
    private NCommand dailyCommand;
    private NCommand weeklyCommand;
    private NCommand monthlyCommand;
    private NCommand changePasswordCommand;
    #endregion

    #region Attribute
    /// <summary>
    /// The connection settings live in static fields, so every MainForm instance and the IMainView
    /// properties below read and write the same values.
    /// </summary>
    public static IPAddress CurrentServerAddress;
    public static Int32 CurrentServerPort;
    public static String CurrentTraderId;
    public static String CurrentTraderPassword;
    /// <summary>
    /// Created in the constructor with this form as its view; handlers call it for orders, password
    /// changes, keep-alives and reconnects.
    /// </summary>
    public readonly MainPresenter Presenter;
    /// <summary>
    /// Captures the synchronization context that is current while the constructor runs, which is
    /// the UI thread's; UpdateUIComponent posts presenter callbacks through it.
    /// </summary>
    public readonly AsyncOperation UiOperation;
    /// <summary>
    /// Passed as the status text to UpdateStatusSafe after each ping; nothing in this file assigns
    /// it.
    /// </summary>
    public static String StatusHeaderText;
    /// <summary>
    /// Rebuilt after every ping from lastPingText and averagePingText.
    /// </summary>
    public static String PingSummaryText;
    /// <summary>
    /// Created at the end of MainForm_Load, which saves the freshly built docking layout to
    /// layoutFileName straight away; restoreLayoutCommand_Click loads that snapshot back. It is
    /// null until load completes.
    /// </summary>
    NDockingFrameworkState layoutState;
    string layoutFileName;
    public OrdersView OrdersView;
    public OrdersView2 PositionsView;
    public OrdersView3 HistoryView;
    /// <summary>
    /// Set in the constructor and again by ShowConnectionDialog if still null; the login dialog is
    /// owned by it.
    /// </summary>
    public static MainForm Instance;
    public static String ServiceSite;
    /// <summary>
    /// Refreshed at the end of ApplyColorScheme with the global palette just applied.
    /// </summary>
    public static Nevron.UI.WinForm.Controls.NPalette ActivePalette;
    public ColorScheme SelectedColorScheme;
    public String SelectedTheme;
    /// <summary>
    /// Replaced by LoadExpertAdvisors; if loading throws ExpertLoadException the previous list
    /// stays.
    /// </summary>
    public System.Collections.Generic.List<ExpertAdvisor> ExpertAdvisors;
    /// <summary>
    /// Assigned when a document whose client has the chart name becomes active. Nothing in this
    /// file resets it to null, and every chart command checks it only for null.
    /// </summary>
    public StockChartPanel ActiveChart;
    private NDocumentManager documentManager;
    /// <summary>
    /// Client name of the previously active document, compared in OnActiveDocumentChanged.
    /// </summary>
    private string currentName;
    /// <summary>
    /// Set when a document is inserted and, after a close, when the next one is activated;
    /// CloseCurrentDocument removes this document.
    /// </summary>
    private NUIDocument activeDocument;
    /// <summary>
    /// Set by OnDocumentClosing so that the next DocumentActivated event records the newly active
    /// document; OnDocumentActivate clears it again.
    /// </summary>
    private bool isActiveChanged;
    /// <summary>
    /// Created in MainForm_Load and null before then, so handlers that pass or call it rely on load
    /// having run. FormClosing shuts it down and sets it back to null.
    /// </summary>
    private StatusMonitor monitor;
    /// <summary>
    /// Created first in the constructor, before InitializeComponent; GetAsyncOperation runs its
    /// work through it.
    /// </summary>
    private System.ComponentModel.AsyncOperation realTimeOperation;
    /// <summary>
    /// The single quote grid document; null until tickViewCommand_Click opens it, and OnTick drops
    /// ticks while it is null.
    /// </summary>
    public QuoteGrid TickView;
    private NDockingPanel monitorPanel;
    private NDockingPanel spareDockingPanel1;
    private NDockingPanel ordersPanel;
    private NDockingPanel positionsPanel;
    private NDockingPanel historyPanel;
    private NDockingPanel spareDockingPanel2;
    private NDockingPanel spareDockingPanel3;
    /// <summary>
    /// Login dialog from the last ShowConnectionDialog call; SendPing reads its host and port text,
    /// and HandleAuthenticated hides it.
    /// </summary>
    public static LoginForm ActiveConnectionDialog;
    /// <summary>
    /// Only starts the ping chain: after the first SendAsync this thread ends, and later pings run
    /// on thread-pool threads.
    /// </summary>
    private Thread pingThread;
    private Thread messageShowThread;
    /// <summary>
    /// Filled by ShowErrorMessage and read by ShowMessage on the UI thread; a later error can
    /// overwrite it before the queued message is shown.
    /// </summary>
    private String messageText;
    /// <summary>
    /// Code part of an error argument; empty when the argument has no marker. ShowMessage compares
    /// it against one specific code.
    /// </summary>
    private String messageCode;
    /// <summary>
    /// Dialog opened by ShowOrderResult; ShowOrderFilled updates its label and enables its confirm
    /// button while it is open.
    /// </summary>
    private OrderConfirmForm orderConfirmForm;
    /// <summary>
    /// Snapshot built from the last order answer in LogInfoOrder and read by ShowOrderResult on the
    /// UI thread.
    /// </summary>
    private PlaceOrderAnswer lastPlaceOrderAns;
    private Thread placeOrderThread;
    /// <summary>
    /// Active document captured by RequestActivePeriod before it decides whether a period button
    /// applies.
    /// </summary>
    public NUIDocument CurrentDocument;
    /// <summary>
    /// Passed as the ping user state and set after each completed ping; nothing in this file waits
    /// on it.
    /// </summary>
    AutoResetEvent waiter = new AutoResetEvent(false);
    /// <summary>
    /// One Ping instance serves the whole chain. Each new SendAsync is issued only from the
    /// completion of the previous one, which matters because Ping rejects a second async request
    /// while one is in flight.
    /// </summary>
    Ping pingSender = new Ping();
    /// <summary>
    /// Written on the UI thread by the Handle callbacks and read by ReconnectLoop on its own
    /// thread; while it is false the loop retries every 7 seconds.
    /// </summary>
    public bool IsAuthenticated = false;
    /// <summary>
    /// Guards MainForm_Load so that only one reconnect thread is started; the loop runs while this
    /// is true.
    /// </summary>
    bool reconnectStarted = false;
    /// <summary>
    /// Text of the last round-trip time, or a fixed text when the ping timed out.
    /// </summary>
    private string lastPingText = StringTable.Get(2108546374);
    private string averagePingText = StringTable.Get(2108546374);
    /// <summary>
    /// Keeps the loss counters as text: the ping handler parses the part before the first space as
    /// 'lost/sent', so the format written back must stay parseable.
    /// </summary>
    private string lossStatsText = StringTable.Get(2108536795);
    /// <summary>
    /// Running 'sum|count' of successful round-trip times, kept as text and parsed again on each
    /// ping to compute the average.
    /// </summary>
    private string pingTotals = StringTable.Get(2108536780);
    /// <summary>
    /// Number of pings in a row that timed out or failed; any reply under 10000 ms resets it to 0.
    /// </summary>
    public int ConsecutiveTimeouts = 0;
    /// <summary>
    /// False once ConsecutiveTimeouts reaches 12; passed to UpdateStatusSafe as the status flag.
    /// </summary>
    public bool IsLatencyGood = true;
    public static string ServiceUser = StringTable.Get(2108536770);
    public static string ServicePassword = StringTable.Get(2108536824);
    public static string localizedTextThree = StringTable.Get(2108536809);
    public static string LogPageUrl = StringTable.Get(2108536800);
    #endregion

    #region Construction
    /// <summary>
    /// Builds the designer UI, keeps the form hidden, hooks the document manager events that keep
    /// ActiveChart and activeDocument current, and creates the presenter. Login, the monitor and
    /// the docking layout wait for MainForm_Load.
    /// </summary>
    public MainForm()
    {
        // Created before InitializeComponent, so GetAsyncOperation always has an operation to run
        // through.
        realTimeOperation = AsyncHelper.CreateOperation();
        InitializeComponent();
        // Keeps the form hidden until MainForm_Load has done its setup and its maximize handling
        // shows it.
        base.Visible = false;

        // Cached after InitializeComponent, which creates dockManager.
        documentManager = this.dockManager.DocumentManager;

        // Set before the presenter is built, so code that reaches the form through Instance finds
        // it from here on.
        Instance = this;
        this.dockManager.DocumentStyle.TabAlign = Nevron.UI.WinForm.Controls.TabAlign.Top;
        this.dockManager.DocumentStyle.StripButtons = DocumentStripButtons.Maximize | DocumentStripButtons.List;
        // Attach to the document manager events
        documentManager.ActiveDocumentChanged += new Nevron.UI.WinForm.Controls.DocumentEventHandler(this.OnActiveDocumentChanged);
        // DocumentActivated is acted on only after a close, while ActiveDocumentChanged handles
        // ordinary switching.
        documentManager.DocumentActivated += new Nevron.UI.WinForm.Controls.DocumentEventHandler(this.OnDocumentActivate);
        // DocumentClosing can cancel the close: OnDocumentClosing does so for charts with Version
        // above 0 and for two fixed documents.
        documentManager.DocumentClosing += new Nevron.UI.WinForm.Controls.DocumentCancelEventHandler(this.OnDocumentClosing);
        documentManager.DocumentInserted += new Nevron.UI.WinForm.Controls.DocumentEventHandler(this.OnDocumentInserted);
        // The presenter receives this form as its IMainView and calls back through the Handle
        // methods and IMainView members below, which marshal to the UI thread themselves where
        // needed.
        Presenter = new MainPresenter(this);
        // Must run on the UI thread, because the operation posts to whatever synchronization
        // context is current here.
        UiOperation = AsyncOperationManager.CreateOperation(null);
    }

    #endregion

    /// <summary>
    /// Disposes the designer container, which owns the image lists, command bars manager, dock
    /// manager and refresh timer created with it.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Designer
    /// <summary>
    /// Designer-built UI: creates every command, nests them into the menu bar and two toolbars,
    /// loads images and texts from the form resources, wires each Click to its handler, and enables
    /// refreshTimer at 5000 ms. Several commands start hidden through Properties.Visible = false,
    /// and BeginInit/EndInit bracket the components that support them so their settings apply
    /// together.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
        this.commandImages = new ImageList(this.components);
        this.menuImages = new ImageList(this.components);
        this.comboImages = new ImageList(this.components);
        this.toolbarImages = new ImageList(this.components);
        this.speechWorker = new BackgroundWorker();
        this.commandBarsManager = new NCommandBarsManager(this.components);
        this.mainMenuBar = new NMenuBar();
        this.fileMenu = new NCommand();
        this.openWorkspaceCommand = new NCommand();
        this.OpenChartCommand = new NCommand();
        this.newChartCommand = new NCommand();
        this.aboutCommand = new NCommand();
        this.saveWorkspaceCommand = new NCommand();
        this.SaveChartCommand = new NCommand();
        this.ExportChartCommand = new NCommand();
        this.SaveGeneralTemplateCommand = new NCommand();
        this.restoreLayoutCommand = new NCommand();
        this.PrintSetupCommand = new NCommand();
        this.PrintChartCommand = new NCommand();
        this.changePasswordCommand = new NCommand();
        this.exitCommand = new NCommand();
        this.chartMenu = new NCommand();
        this.ColorsMenu = new NCommand();
        this.foreColorCommand = new NCommand();
        this.backColorCommand = new NCommand();
        this.gridColorCommand = new NCommand();
        this.upColorCommand = new NCommand();
        this.downColorCommand = new NCommand();
        this.gradientTopCommand = new NCommand();
        this.gradientBottomCommand = new NCommand();
        this.themeMenu = new NCommand();
        this.firstThemeCommand = new NCommand();
        this.secondThemeCommand = new NCommand();
        this.thirdThemeCommand = new NCommand();
        this.fourthThemeCommand = new NCommand();
        this.ToggleLogScaleCommand = new NCommand();
        this.ToggleXGridCommand = new NCommand();
        this.ToggleYGridCommand = new NCommand();
        this.ToggleHorizontalSeparatorsCommand = new NCommand();
        this.ToggleThreeDCommand = new NCommand();
        this.ToggleDarvasBoxesCommand = new NCommand();
        this.logPageCommand = new NCommand();
        this.tickViewCommand = new NCommand();
        this.toolsMenu = new NCommand();
        this.openChartWindowCommand = new NCommand();
        this.scriptAlertCommand = new NCommand();
        this.screenerCommand = new NCommand();
        this.alertsCommand = new NCommand();
        this.NavigationMenu = new NCommand();
        this.ZoomCustomCommand = new NCommand();
        this.ResetZoomCommand = new NCommand();
        this.ScrollLeftCommand = new NCommand();
        this.ScrollRightCommand = new NCommand();
        this.LoadTemplateCommand = new NCommand();
        this.ExportTemplateCommand = new NCommand();
        this.indicatorsCommand = new NCommand();
        this.detachChartCommand = new NCommand();
        this.ObjectsMenu = new NCommand();
        this.addTextCommand = new NCommand();
        this.buySymbolCommand = new NCommand();
        this.sellSymbolCommand = new NCommand();
        this.exitSymbolCommand = new NCommand();
        this.trendLineCommand = new NCommand();
        this.drawingImages = new ImageList(this.components);
        this.ellipseCommand = new NCommand();
        this.fibonacciArcsCommand = new NCommand();
        this.fibonacciRetracementsCommand = new NCommand();
        this.fibonacciFanCommand = new NCommand();
        this.tironeLevelsCommand = new NCommand();
        this.fibonacciTimeZonesCommand = new NCommand();
        this.quadrantLinesCommand = new NCommand();
        this.raffRegressionCommand = new NCommand();
        this.errorChannelCommand = new NCommand();
        this.rectangleCommand = new NCommand();
        this.freehandCommand = new NCommand();
        this.speedLinesCommand = new NCommand();
        this.polylineCommand = new NCommand();
        this.ExpertAdvisorsMenu = new NCommand();
        this.ShowExpertAdvisorCommand = new NCommand();
        this.manageExpertsCommand = new NCommand();
        this.newExpertCommand = new NCommand();
        this.ResetChartLayoutCommand = new NCommand();
        this.ShowSettingsCommand = new NCommand();
        this.ChartDefaultsCommand = new NCommand();
        this.tradeMenu = new NCommand();
        this.orderTicketCommand = new NCommand();
        this.webMenu = new NCommand();
        this.firstPageCommand = new NCommand();
        this.secondPageCommand = new NCommand();
        this.thirdPageCommand = new NCommand();
        this.fourthPageCommand = new NCommand();
        this.reportsMenu = new NCommand();
        this.tradeReportCommand = new NCommand();
        this.linksMenu = new NCommand();
        this.firstLinkCommand = new NCommand();
        this.secondLinkCommand = new NCommand();
        this.queryMenu = new NCommand();
        this.pagedQueryCommand = new NCommand();
        this.helpMenu = new NCommand();
        this.helpPageCommand = new NCommand();
        this.homePageCommand = new NCommand();
        this.helpCommand = new NCommand();
        this.symbolToolbar = new NDockingToolbar();
        this.symbolLabelCommand = new NCommand();
        this.symbolCombo = new NComboBoxCommand();
        this.periodLabelCommand = new NCommand();
        this.periodCombo = new NComboBoxCommand();
        this.chartToolbar = new NDockingToolbar();
        this.ZoomUserDefinedCommand = new NCommand();
        this.ResetZoomChartCommand = new NCommand();
        this.ScrollLeftOnceCommand = new NCommand();
        this.ScrollRightOnceCommand = new NCommand();
        this.LoadGeneralTemplateCommand = new NCommand();
        this.ToggleLayersCommand = new NCommand();
        this.oneMinuteCommand = new NCommand();
        this.fiveMinuteCommand = new NCommand();
        this.fifteenMinuteCommand = new NCommand();
        this.thirtyMinuteCommand = new NCommand();
        this.hourlyCommand = new NCommand();
        this.dailyCommand = new NCommand();
        this.weeklyCommand = new NCommand();
        this.monthlyCommand = new NCommand();
        this.calculatorDropDown = new NCalculatorDropDown();
        this.statusBar = new NStatusBar();
        this.PositionStatusPanel = new NStatusBarPanel();
        this.messageStatusPanel = new NStatusBarPanel();
        this.noticeLabel = new NRichTextLabel();
        this.dockManager = new NDockManager(this.components);
        this.refreshTimer = new System.Windows.Forms.Timer(this.components);
        ((System.ComponentModel.ISupportInitialize)(this.commandBarsManager)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.calculatorDropDown.Calculator)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.PositionStatusPanel)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.messageStatusPanel)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.noticeLabel)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
        this.SuspendLayout();
        // 
        // commandImages
        // 
        this.commandImages.ImageStream = ((ImageListStreamer)(resources.GetObject(StringTable.Get(2108551467))));
        this.commandImages.TransparentColor = Color.White;
        this.commandImages.Images.SetKeyName(0, StringTable.Get(2108536705));
        this.commandImages.Images.SetKeyName(1, StringTable.Get(2108536740));
        this.commandImages.Images.SetKeyName(2, StringTable.Get(2108536393));
        this.commandImages.Images.SetKeyName(3, StringTable.Get(2108536437));
        // 
        // menuImages
        // 
        this.menuImages.ImageStream = ((ImageListStreamer)(resources.GetObject(StringTable.Get(2108536421))));
        this.menuImages.TransparentColor = Color.Fuchsia;
        this.menuImages.Images.SetKeyName(0, StringTable.Get(2108536437));
        this.menuImages.Images.SetKeyName(1, StringTable.Get(2108536328));
        this.menuImages.Images.SetKeyName(2, StringTable.Get(2108536377));
        this.menuImages.Images.SetKeyName(3, StringTable.Get(2108536362));
        this.menuImages.Images.SetKeyName(4, StringTable.Get(2108536536));
        this.menuImages.Images.SetKeyName(5, StringTable.Get(2108536520));
        this.menuImages.Images.SetKeyName(6, StringTable.Get(2108536562));
        this.menuImages.Images.SetKeyName(7, StringTable.Get(2108536546));
        this.menuImages.Images.SetKeyName(8, StringTable.Get(2108536467));
        this.menuImages.Images.SetKeyName(9, StringTable.Get(2108536452));
        // 
        // comboImages
        // 
        this.comboImages.ImageStream = ((ImageListStreamer)(resources.GetObject(StringTable.Get(2108536500))));
        this.comboImages.TransparentColor = Color.Fuchsia;
        this.comboImages.Images.SetKeyName(0, StringTable.Get(2108536467));
        this.comboImages.Images.SetKeyName(1, StringTable.Get(2108533079));
        this.comboImages.Images.SetKeyName(2, StringTable.Get(2108533118));
        this.comboImages.Images.SetKeyName(3, StringTable.Get(2108533102));
        this.comboImages.Images.SetKeyName(4, StringTable.Get(2108533013));
        this.comboImages.Images.SetKeyName(5, StringTable.Get(2108532995));
        this.comboImages.Images.SetKeyName(6, StringTable.Get(2108533036));
        this.comboImages.Images.SetKeyName(7, StringTable.Get(2108533207));
        this.comboImages.Images.SetKeyName(8, StringTable.Get(2108533244));
        this.comboImages.Images.SetKeyName(9, StringTable.Get(2108533229));
        this.comboImages.Images.SetKeyName(10, StringTable.Get(2108533145));
        // 
        // toolbarImages
        // 
        this.toolbarImages.ImageStream = ((ImageListStreamer)(resources.GetObject(StringTable.Get(2108533129))));
        this.toolbarImages.TransparentColor = Color.Fuchsia;
        this.toolbarImages.Images.SetKeyName(0, StringTable.Get(2108533164));
        this.toolbarImages.Images.SetKeyName(1, StringTable.Get(2108532829));
        this.toolbarImages.Images.SetKeyName(2, StringTable.Get(2108532811));
        this.toolbarImages.Images.SetKeyName(3, StringTable.Get(2108532860));
        this.toolbarImages.Images.SetKeyName(4, StringTable.Get(2108532844));
        this.toolbarImages.Images.SetKeyName(5, StringTable.Get(2108532761));
        this.toolbarImages.Images.SetKeyName(6, StringTable.Get(2108536546));
        this.toolbarImages.Images.SetKeyName(7, StringTable.Get(2108532740));
        this.toolbarImages.Images.SetKeyName(8, StringTable.Get(2108536467));
        this.toolbarImages.Images.SetKeyName(9, StringTable.Get(2108532787));
        this.toolbarImages.Images.SetKeyName(10, StringTable.Get(2108532950));
        this.toolbarImages.Images.SetKeyName(11, StringTable.Get(2108532932));
        this.toolbarImages.Images.SetKeyName(12, StringTable.Get(2108532977));
        this.toolbarImages.Images.SetKeyName(13, StringTable.Get(2108532892));
        this.toolbarImages.Images.SetKeyName(14, StringTable.Get(2108532871));
        this.toolbarImages.Images.SetKeyName(15, StringTable.Get(2108532913));
        this.toolbarImages.Images.SetKeyName(16, StringTable.Get(2108533597));
        this.toolbarImages.Images.SetKeyName(17, StringTable.Get(2108533575));
        this.toolbarImages.Images.SetKeyName(18, StringTable.Get(2108533622));
        this.toolbarImages.Images.SetKeyName(19, StringTable.Get(2108533605));
        this.toolbarImages.Images.SetKeyName(20, StringTable.Get(2108533523));
        this.toolbarImages.Images.SetKeyName(21, StringTable.Get(2108533505));
        this.toolbarImages.Images.SetKeyName(22, StringTable.Get(2108533551));
        this.toolbarImages.Images.SetKeyName(23, StringTable.Get(2108533724));
        this.toolbarImages.Images.SetKeyName(24, StringTable.Get(2108533704));
        // 
        // speechWorker
        // 
        this.speechWorker.DoWork += new DoWorkEventHandler(this.speechWorker_DoWork);
        // 
        // commandBarsManager
        // 
        this.commandBarsManager.ImageList = this.commandImages;
        this.commandBarsManager.ParentControl = this;
        this.commandBarsManager.Toolbars.Add(this.mainMenuBar);
        this.commandBarsManager.Toolbars.Add(this.symbolToolbar);
        this.commandBarsManager.Toolbars.Add(this.chartToolbar);
        // 
        // mainMenuBar
        // 
        resources.ApplyResources(this.mainMenuBar, StringTable.Get(2108533747));
        this.mainMenuBar.AutoDropDownDelay = false;
        this.mainMenuBar.BackgroundType = BackgroundType.Transparent;
        this.mainMenuBar.Commands.AddRange(new NCommand[] {
            this.fileMenu,
            this.chartMenu,
            this.toolsMenu,
            this.NavigationMenu,
            this.ObjectsMenu,
            this.ExpertAdvisorsMenu,
            this.tradeMenu,
            this.webMenu,
            this.reportsMenu,
            this.linksMenu,
            this.queryMenu,
            this.helpMenu});
        this.mainMenuBar.DefaultCommandStyle = CommandStyle.Text;
        this.mainMenuBar.DefaultLocation = new Point(0, 0);
        this.mainMenuBar.HasPendantCommand = false;
        this.mainMenuBar.Name = StringTable.Get(2108533747);
        this.mainMenuBar.PrefferedRowIndex = 0;
        this.mainMenuBar.RowIndex = 0;
        this.mainMenuBar.ShowTooltips = false;
        // 
        // fileMenu
        // 
        this.fileMenu.Commands.AddRange(new NCommand[] {
            this.openWorkspaceCommand,
            this.OpenChartCommand,
            this.newChartCommand,
            this.aboutCommand,
            this.saveWorkspaceCommand,
            this.SaveChartCommand,
            this.ExportChartCommand,
            this.SaveGeneralTemplateCommand,
            this.restoreLayoutCommand,
            this.PrintSetupCommand,
            this.PrintChartCommand,
            this.changePasswordCommand,
            this.exitCommand});
        this.fileMenu.Properties.ImageList = this.menuImages;
        this.fileMenu.Properties.ShowArrowStyle = ShowArrowStyle.Never;
        this.fileMenu.Properties.Text = resources.GetString(StringTable.Get(2108533731));
        this.fileMenu.Properties.TooltipText = resources.GetString(StringTable.Get(2108533645));
        // 
        // openWorkspaceCommand
        // 
        this.openWorkspaceCommand.Properties.ImageIndex = 2;
        this.openWorkspaceCommand.Properties.ImageList = this.menuImages;
        this.openWorkspaceCommand.Properties.Text = resources.GetString(StringTable.Get(2108533680));
        this.openWorkspaceCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108533340));
        this.openWorkspaceCommand.Properties.Visible = false;
        this.openWorkspaceCommand.Click += new CommandEventHandler(this.openWorkspaceCommand_Click);
        // 
        // OpenChartCommand
        // 
        this.OpenChartCommand.Properties.ImageIndex = 33;
        this.OpenChartCommand.Properties.ImageList = this.menuImages;
        this.OpenChartCommand.Properties.Text = resources.GetString(StringTable.Get(2108533313));
        this.OpenChartCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108533356));
        this.OpenChartCommand.Properties.Visible = false;
        this.OpenChartCommand.Click += new CommandEventHandler(this.openChartCommand_Click);
        // 
        // newChartCommand
        // 
        this.newChartCommand.Properties.ImageIndex = 5;
        this.newChartCommand.Properties.ImageList = this.menuImages;
        this.newChartCommand.Properties.Text = resources.GetString(StringTable.Get(2108533264));
        this.newChartCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108533307));
        this.newChartCommand.Properties.Visible = false;
        this.newChartCommand.Click += new CommandEventHandler(this.newChartCommand_Click);
        // 
        // aboutCommand
        // 
        this.aboutCommand.Properties.Text = resources.GetString(StringTable.Get(2108533471));
        this.aboutCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108533450));
        this.aboutCommand.Properties.Visible = false;
        this.aboutCommand.Click += new CommandEventHandler(this.aboutCommand_Click);
        // 
        // saveWorkspaceCommand
        // 
        this.saveWorkspaceCommand.Properties.BeginGroup = true;
        this.saveWorkspaceCommand.Properties.ImageIndex = 1;
        this.saveWorkspaceCommand.Properties.ImageList = this.menuImages;
        this.saveWorkspaceCommand.Properties.Text = resources.GetString(StringTable.Get(2108533486));
        this.saveWorkspaceCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108533401));
        this.saveWorkspaceCommand.Properties.Visible = false;
        this.saveWorkspaceCommand.Click += new CommandEventHandler(this.saveWorkspaceCommand_Click);
        // 
        // SaveChartCommand
        // 
        this.SaveChartCommand.Properties.ImageList = this.menuImages;
        this.SaveChartCommand.Properties.Text = resources.GetString(StringTable.Get(2108533437));
        this.SaveChartCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108533416));
        this.SaveChartCommand.Properties.Visible = false;
        this.SaveChartCommand.Click += new CommandEventHandler(this.saveChartCommand_Click);
        // 
        // ExportChartCommand
        // 
        this.ExportChartCommand.Properties.Text = resources.GetString(StringTable.Get(2108534092));
        this.ExportChartCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108534135));
        this.ExportChartCommand.Properties.Visible = false;
        this.ExportChartCommand.Click += new CommandEventHandler(this.exportChartCommand_Click);
        // 
        // SaveGeneralTemplateCommand
        // 
        this.SaveGeneralTemplateCommand.Properties.Text = resources.GetString(StringTable.Get(2108534043));
        this.SaveGeneralTemplateCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108534022));
        this.SaveGeneralTemplateCommand.Properties.Visible = false;
        this.SaveGeneralTemplateCommand.Click += new CommandEventHandler(this.saveGeneralTemplateCommand_Click);
        // 
        // restoreLayoutCommand
        // 
        this.restoreLayoutCommand.Properties.Text = resources.GetString(StringTable.Get(2108534058));
        this.restoreLayoutCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108534229));
        this.restoreLayoutCommand.Click += new CommandEventHandler(this.restoreLayoutCommand_Click);
        // 
        // PrintSetupCommand
        // 
        this.PrintSetupCommand.Properties.BeginGroup = true;
        this.PrintSetupCommand.Properties.ImageIndex = 4;
        this.PrintSetupCommand.Properties.ImageList = this.menuImages;
        this.PrintSetupCommand.Properties.Text = resources.GetString(StringTable.Get(2108534265));
        this.PrintSetupCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108534244));
        this.PrintSetupCommand.Click += new CommandEventHandler(this.printSetupCommand_Click);
        // 
        // PrintChartCommand
        // 
        this.PrintChartCommand.Properties.BeginGroup = true;
        this.PrintChartCommand.Properties.ImageIndex = 0;
        this.PrintChartCommand.Properties.ImageList = this.menuImages;
        this.PrintChartCommand.Properties.Text = resources.GetString(StringTable.Get(2108534152));
        this.PrintChartCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108534194));
        this.PrintChartCommand.Click += new CommandEventHandler(this.printChartCommand_Click);
        // 
        // changePasswordCommand
        // 
        this.changePasswordCommand.Properties.BeginGroup = true;
        this.changePasswordCommand.Properties.Text = resources.GetString(StringTable.Get(2108533845));
        this.changePasswordCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108533887));
        this.changePasswordCommand.Click += new CommandEventHandler(this.changePasswordCommand_Click);
        // 
        // exitCommand
        // 
        this.exitCommand.Properties.BeginGroup = true;
        this.exitCommand.Properties.Text = resources.GetString(StringTable.Get(2108533858));
        this.exitCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108533772));
        this.exitCommand.Click += new CommandEventHandler(this.exitCommand_Click);
        // 
        // chartMenu
        // 
        this.chartMenu.Commands.AddRange(new NCommand[] {
            this.ColorsMenu,
            this.themeMenu,
            this.ToggleLogScaleCommand,
            this.ToggleXGridCommand,
            this.ToggleYGridCommand,
            this.ToggleHorizontalSeparatorsCommand,
            this.ToggleThreeDCommand,
            this.ToggleDarvasBoxesCommand,
            this.logPageCommand,
            this.tickViewCommand});
        this.chartMenu.Properties.ShowArrowStyle = ShowArrowStyle.Never;
        this.chartMenu.Properties.Text = resources.GetString(StringTable.Get(2108533807));
        this.chartMenu.Properties.TooltipText = resources.GetString(StringTable.Get(2108533977));
        // 
        // ColorsMenu
        // 
        this.ColorsMenu.Commands.AddRange(new NCommand[] {
            this.foreColorCommand,
            this.backColorCommand,
            this.gridColorCommand,
            this.upColorCommand,
            this.downColorCommand,
            this.gradientTopCommand,
            this.gradientBottomCommand});
        this.ColorsMenu.Properties.Text = resources.GetString(StringTable.Get(2108534012));
        this.ColorsMenu.Properties.TooltipText = resources.GetString(StringTable.Get(2108533990));
        // 
        // foreColorCommand
        // 
        this.foreColorCommand.Properties.Text = resources.GetString(StringTable.Get(2108533897));
        this.foreColorCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108533939));
        this.foreColorCommand.Click += new CommandEventHandler(this.foreColorCommand_Click);
        // 
        // backColorCommand
        // 
        this.backColorCommand.Properties.Text = resources.GetString(StringTable.Get(2108534614));
        this.backColorCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108534592));
        this.backColorCommand.Click += new CommandEventHandler(this.backColorCommand_Click);
        // 
        // gridColorCommand
        // 
        this.gridColorCommand.Properties.Text = resources.GetString(StringTable.Get(2108534627));
        this.gridColorCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108534541));
        this.gridColorCommand.Click += new CommandEventHandler(this.gridColorCommand_Click);
        // 
        // upColorCommand
        // 
        this.upColorCommand.Properties.Text = resources.GetString(StringTable.Get(2108534576));
        this.upColorCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108534746));
        this.upColorCommand.Click += new CommandEventHandler(this.upColorCommand_Click);
        // 
        // downColorCommand
        // 
        this.downColorCommand.Properties.Text = resources.GetString(StringTable.Get(2108534781));
        this.downColorCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108534759));
        this.downColorCommand.Click += new CommandEventHandler(this.downColorCommand_Click);
        // 
        // gradientTopCommand
        // 
        this.gradientTopCommand.Properties.Text = resources.GetString(StringTable.Get(2108534666));
        this.gradientTopCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108534708));
        this.gradientTopCommand.Click += new CommandEventHandler(this.gradientTopCommand_Click);
        // 
        // gradientBottomCommand
        // 
        this.gradientBottomCommand.Properties.Text = resources.GetString(StringTable.Get(2108534359));
        this.gradientBottomCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108534337));
        this.gradientBottomCommand.Click += new CommandEventHandler(this.gradientBottomCommand_Click);
        // 
        // themeMenu
        // 
        this.themeMenu.Commands.AddRange(new NCommand[] {
            this.firstThemeCommand,
            this.secondThemeCommand,
            this.thirdThemeCommand,
            this.fourthThemeCommand});
        this.themeMenu.Properties.BeginGroup = true;
        this.themeMenu.Properties.Text = resources.GetString(StringTable.Get(2108534372));
        this.themeMenu.Properties.TooltipText = resources.GetString(StringTable.Get(2108534286));
        this.themeMenu.Properties.Visible = false;
        // 
        // firstThemeCommand
        // 
        this.firstThemeCommand.Checked = true;
        this.firstThemeCommand.Properties.Text = resources.GetString(StringTable.Get(2108534321));
        this.firstThemeCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108534491));
        this.firstThemeCommand.Click += new CommandEventHandler(this.firstThemeCommand_Click);
        // 
        // secondThemeCommand
        // 
        this.secondThemeCommand.Properties.Text = resources.GetString(StringTable.Get(2108534526));
        this.secondThemeCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108534504));
        this.secondThemeCommand.Click += new CommandEventHandler(this.secondThemeCommand_Click);
        // 
        // thirdThemeCommand
        // 
        this.thirdThemeCommand.Properties.Text = resources.GetString(StringTable.Get(2108534411));
        this.thirdThemeCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108534453));
        this.thirdThemeCommand.Click += new CommandEventHandler(this.thirdThemeCommand_Click);
        // 
        // fourthThemeCommand
        // 
        this.fourthThemeCommand.Properties.Text = resources.GetString(StringTable.Get(2108531032));
        this.fourthThemeCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108531010));
        this.fourthThemeCommand.Click += new CommandEventHandler(this.fourthThemeCommand_Click);
        // 
        // ToggleLogScaleCommand
        // 
        this.ToggleLogScaleCommand.Properties.BeginGroup = true;
        this.ToggleLogScaleCommand.Properties.Text = resources.GetString(StringTable.Get(2108531045));
        this.ToggleLogScaleCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108530959));
        this.ToggleLogScaleCommand.Properties.Visible = false;
        this.ToggleLogScaleCommand.Click += new CommandEventHandler(this.toggleLogScaleCommand_Click);
        // 
        // ToggleXGridCommand
        // 
        this.ToggleXGridCommand.Properties.Text = resources.GetString(StringTable.Get(2108530994));
        this.ToggleXGridCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108531164));
        this.ToggleXGridCommand.Click += new CommandEventHandler(this.toggleXGridCommand_Click);
        // 
        // ToggleYGridCommand
        // 
        this.ToggleYGridCommand.Properties.Text = resources.GetString(StringTable.Get(2108531199));
        this.ToggleYGridCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108531177));
        this.ToggleYGridCommand.Click += new CommandEventHandler(this.toggleYGridCommand_Click);
        // 
        // ToggleHorizontalSeparatorsCommand
        // 
        this.ToggleHorizontalSeparatorsCommand.Properties.Text = resources.GetString(StringTable.Get(2108531084));
        this.ToggleHorizontalSeparatorsCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108531126));
        this.ToggleHorizontalSeparatorsCommand.Properties.Visible = false;
        this.ToggleHorizontalSeparatorsCommand.Click += new CommandEventHandler(this.toggleHorizontalSeparatorsCommand_Click);
        // 
        // ToggleThreeDCommand
        // 
        this.ToggleThreeDCommand.Properties.BeginGroup = true;
        this.ToggleThreeDCommand.Properties.Text = resources.GetString(StringTable.Get(2108530777));
        this.ToggleThreeDCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108530755));
        this.ToggleThreeDCommand.Click += new CommandEventHandler(this.toggleThreeDCommand_Click);
        // 
        // ToggleDarvasBoxesCommand
        // 
        this.ToggleDarvasBoxesCommand.Properties.Text = resources.GetString(StringTable.Get(2108530790));
        this.ToggleDarvasBoxesCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108530704));
        this.ToggleDarvasBoxesCommand.Click += new CommandEventHandler(this.toggleDarvasBoxesCommand_Click);
        // 
        // logPageCommand
        // 
        this.logPageCommand.Properties.BeginGroup = true;
        this.logPageCommand.Properties.Text = resources.GetString(StringTable.Get(2108530739));
        this.logPageCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108530909));
        this.logPageCommand.Properties.Visible = false;
        this.logPageCommand.Click += new CommandEventHandler(this.logPageCommand_Click);
        // 
        // tickViewCommand
        // 
        this.tickViewCommand.Properties.BeginGroup = true;
        this.tickViewCommand.Properties.Text = resources.GetString(StringTable.Get(2108530880));
        this.tickViewCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108530922));
        this.tickViewCommand.Properties.Visible = false;
        this.tickViewCommand.Click += new CommandEventHandler(this.tickViewCommand_Click);
        // 
        // toolsMenu
        // 
        this.toolsMenu.Commands.AddRange(new NCommand[] {
            this.openChartWindowCommand,
            this.scriptAlertCommand,
            this.screenerCommand,
            this.alertsCommand});
        this.toolsMenu.Properties.ShowArrowStyle = ShowArrowStyle.Never;
        this.toolsMenu.Properties.Text = resources.GetString(StringTable.Get(2108530829));
        this.toolsMenu.Properties.TooltipText = resources.GetString(StringTable.Get(2108530871));
        this.toolsMenu.Properties.Visible = false;
        // 
        // openChartWindowCommand
        // 
        this.openChartWindowCommand.Properties.ImageIndex = 8;
        this.openChartWindowCommand.Properties.ImageList = this.menuImages;
        this.openChartWindowCommand.Properties.Text = resources.GetString(StringTable.Get(2108531546));
        this.openChartWindowCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108531524));
        this.openChartWindowCommand.Click += new CommandEventHandler(this.openChartWindowCommand_Click);
        // 
        // scriptAlertCommand
        // 
        this.scriptAlertCommand.Properties.ImageIndex = 9;
        this.scriptAlertCommand.Properties.ImageList = this.menuImages;
        this.scriptAlertCommand.Properties.Text = resources.GetString(StringTable.Get(2108531559));
        this.scriptAlertCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108531473));
        this.scriptAlertCommand.Click += new CommandEventHandler(this.scriptAlertCommand_Click);
        // 
        // screenerCommand
        // 
        this.screenerCommand.Properties.Text = resources.GetString(StringTable.Get(2108531508));
        this.screenerCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108531678));
        this.screenerCommand.Click += new CommandEventHandler(this.screenerCommand_Click);
        // 
        // alertsCommand
        // 
        this.alertsCommand.Properties.Text = resources.GetString(StringTable.Get(2108531649));
        this.alertsCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108531691));
        this.alertsCommand.Click += new CommandEventHandler(this.alertsCommand_Click);
        // 
        // NavigationMenu
        // 
        this.NavigationMenu.Commands.AddRange(new NCommand[] {
            this.ZoomCustomCommand,
            this.ResetZoomCommand,
            this.ScrollLeftCommand,
            this.ScrollRightCommand,
            this.LoadTemplateCommand,
            this.ExportTemplateCommand,
            this.indicatorsCommand,
            this.detachChartCommand});
        this.NavigationMenu.Properties.ShowArrowStyle = ShowArrowStyle.Never;
        this.NavigationMenu.Properties.Text = resources.GetString(StringTable.Get(2108531598));
        this.NavigationMenu.Properties.TooltipText = resources.GetString(StringTable.Get(2108531640));
        // 
        // ZoomCustomCommand
        // 
        this.ZoomCustomCommand.Properties.ImageIndex = 0;
        this.ZoomCustomCommand.Properties.ImageList = this.toolbarImages;
        this.ZoomCustomCommand.Properties.Text = resources.GetString(StringTable.Get(2108531291));
        this.ZoomCustomCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108531269));
        this.ZoomCustomCommand.Click += new CommandEventHandler(this.zoomCustomCommand_Click);
        // 
        // ResetZoomCommand
        // 
        this.ResetZoomCommand.Properties.ImageIndex = 1;
        this.ResetZoomCommand.Properties.ImageList = this.toolbarImages;
        this.ResetZoomCommand.Properties.Text = resources.GetString(StringTable.Get(2108531304));
        this.ResetZoomCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108531218));
        this.ResetZoomCommand.Click += new CommandEventHandler(this.resetZoomCommand_Click);
        // 
        // ScrollLeftCommand
        // 
        this.ScrollLeftCommand.Properties.BeginGroup = true;
        this.ScrollLeftCommand.Properties.ImageIndex = 2;
        this.ScrollLeftCommand.Properties.ImageList = this.toolbarImages;
        this.ScrollLeftCommand.Properties.Text = resources.GetString(StringTable.Get(2108531253));
        this.ScrollLeftCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108531423));
        this.ScrollLeftCommand.Click += new CommandEventHandler(this.scrollLeftCommand_Click);
        // 
        // ScrollRightCommand
        // 
        this.ScrollRightCommand.Properties.ImageIndex = 3;
        this.ScrollRightCommand.Properties.ImageList = this.toolbarImages;
        this.ScrollRightCommand.Properties.Text = resources.GetString(StringTable.Get(2108531394));
        this.ScrollRightCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108531436));
        this.ScrollRightCommand.Click += new CommandEventHandler(this.scrollRightCommand_Click);
        // 
        // LoadTemplateCommand
        // 
        this.LoadTemplateCommand.Properties.BeginGroup = true;
        this.LoadTemplateCommand.Properties.ImageIndex = 4;
        this.LoadTemplateCommand.Properties.ImageList = this.toolbarImages;
        this.LoadTemplateCommand.Properties.Text = resources.GetString(StringTable.Get(2108531343));
        this.LoadTemplateCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108531385));
        this.LoadTemplateCommand.Properties.Visible = false;
        this.LoadTemplateCommand.Click += new CommandEventHandler(this.loadTemplateCommand_Click);
        // 
        // ExportTemplateCommand
        // 
        this.ExportTemplateCommand.Properties.BeginGroup = true;
        this.ExportTemplateCommand.Properties.Text = resources.GetString(StringTable.Get(2108532060));
        this.ExportTemplateCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108532038));
        this.ExportTemplateCommand.Properties.Visible = false;
        this.ExportTemplateCommand.Click += new CommandEventHandler(this.exportTemplateCommand_Click);
        // 
        // indicatorsCommand
        // 
        this.indicatorsCommand.Properties.BeginGroup = true;
        this.indicatorsCommand.Properties.ImageIndex = 10;
        this.indicatorsCommand.Properties.Text = resources.GetString(StringTable.Get(2108532073));
        this.indicatorsCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108531987));
        this.indicatorsCommand.Properties.Visible = false;
        this.indicatorsCommand.Click += new CommandEventHandler(this.indicatorsCommand_Click);
        // 
        // detachChartCommand
        // 
        this.detachChartCommand.Properties.BeginGroup = true;
        this.detachChartCommand.Properties.Text = resources.GetString(StringTable.Get(2108532022));
        this.detachChartCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108532000));
        this.detachChartCommand.Click += new CommandEventHandler(this.detachChartCommand_Click);
        // 
        // ObjectsMenu
        // 
        this.ObjectsMenu.Commands.AddRange(new NCommand[] {
            this.addTextCommand,
            this.buySymbolCommand,
            this.sellSymbolCommand,
            this.exitSymbolCommand,
            this.trendLineCommand,
            this.ellipseCommand,
            this.fibonacciArcsCommand,
            this.fibonacciRetracementsCommand,
            this.fibonacciFanCommand,
            this.tironeLevelsCommand,
            this.fibonacciTimeZonesCommand,
            this.quadrantLinesCommand,
            this.raffRegressionCommand,
            this.errorChannelCommand,
            this.rectangleCommand,
            this.freehandCommand,
            this.speedLinesCommand,
            this.polylineCommand});
        this.ObjectsMenu.Properties.ShowArrowStyle = ShowArrowStyle.Never;
        this.ObjectsMenu.Properties.Text = resources.GetString(StringTable.Get(2108532163));
        this.ObjectsMenu.Properties.TooltipText = resources.GetString(StringTable.Get(2108532205));
        // 
        // addTextCommand
        // 
        this.addTextCommand.Properties.Text = resources.GetString(StringTable.Get(2108532112));
        this.addTextCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108532154));
        this.addTextCommand.Properties.Visible = false;
        this.addTextCommand.Click += new CommandEventHandler(this.addTextCommand_Click);
        // 
        // buySymbolCommand
        // 
        this.buySymbolCommand.Properties.Text = resources.GetString(StringTable.Get(2108531805));
        this.buySymbolCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108531783));
        this.buySymbolCommand.Properties.Visible = false;
        this.buySymbolCommand.Click += new CommandEventHandler(this.buySymbolCommand_Click);
        // 
        // sellSymbolCommand
        // 
        this.sellSymbolCommand.Properties.Text = resources.GetString(StringTable.Get(2108531818));
        this.sellSymbolCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108531732));
        this.sellSymbolCommand.Properties.Visible = false;
        this.sellSymbolCommand.Click += new CommandEventHandler(this.sellSymbolCommand_Click);
        // 
        // exitSymbolCommand
        // 
        this.exitSymbolCommand.Properties.Text = resources.GetString(StringTable.Get(2108531767));
        this.exitSymbolCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108531745));
        this.exitSymbolCommand.Properties.Visible = false;
        this.exitSymbolCommand.Click += new CommandEventHandler(this.exitSymbolCommand_Click);
        // 
        // trendLineCommand
        // 
        this.trendLineCommand.Properties.ImageIndex = 0;
        this.trendLineCommand.Properties.ImageList = this.drawingImages;
        this.trendLineCommand.Properties.Text = resources.GetString(StringTable.Get(2108531908));
        this.trendLineCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108531950));
        this.trendLineCommand.Click += new CommandEventHandler(this.trendLineCommand_Click);
        // 
        // drawingImages
        // 
        this.drawingImages.ImageStream = ((ImageListStreamer)(resources.GetObject(StringTable.Get(2108531857))));
        this.drawingImages.TransparentColor = Color.Transparent;
        this.drawingImages.Images.SetKeyName(0, StringTable.Get(2108531890));
        this.drawingImages.Images.SetKeyName(1, StringTable.Get(2108532562));
        this.drawingImages.Images.SetKeyName(2, StringTable.Get(2108532596));
        this.drawingImages.Images.SetKeyName(3, StringTable.Get(2108532496));
        this.drawingImages.Images.SetKeyName(4, StringTable.Get(2108532530));
        this.drawingImages.Images.SetKeyName(5, StringTable.Get(2108532693));
        this.drawingImages.Images.SetKeyName(6, StringTable.Get(2108532719));
        this.drawingImages.Images.SetKeyName(7, StringTable.Get(2108532620));
        this.drawingImages.Images.SetKeyName(8, StringTable.Get(2108532654));
        this.drawingImages.Images.SetKeyName(9, StringTable.Get(2108532302));
        this.drawingImages.Images.SetKeyName(10, StringTable.Get(2108532329));
        this.drawingImages.Images.SetKeyName(11, StringTable.Get(2108532232));
        // 
        // ellipseCommand
        // 
        this.ellipseCommand.Properties.ImageIndex = 1;
        this.ellipseCommand.Properties.ImageList = this.drawingImages;
        this.ellipseCommand.Properties.Text = resources.GetString(StringTable.Get(2108532267));
        this.ellipseCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108532437));
        this.ellipseCommand.Click += new CommandEventHandler(this.ellipseCommand_Click);
        // 
        // fibonacciArcsCommand
        // 
        this.fibonacciArcsCommand.Properties.ImageIndex = 10;
        this.fibonacciArcsCommand.Properties.ImageList = this.drawingImages;
        this.fibonacciArcsCommand.Properties.Text = resources.GetString(StringTable.Get(2108532472));
        this.fibonacciArcsCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108532450));
        this.fibonacciArcsCommand.Click += new CommandEventHandler(this.fibonacciArcsCommand_Click);
        // 
        // fibonacciRetracementsCommand
        // 
        this.fibonacciRetracementsCommand.Properties.ImageIndex = 4;
        this.fibonacciRetracementsCommand.Properties.ImageList = this.drawingImages;
        this.fibonacciRetracementsCommand.Properties.Text = resources.GetString(StringTable.Get(2108532357));
        this.fibonacciRetracementsCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108532399));
        this.fibonacciRetracementsCommand.Click += new CommandEventHandler(this.fibonacciRetracementsCommand_Click);
        // 
        // fibonacciFanCommand
        // 
        this.fibonacciFanCommand.Properties.ImageIndex = 3;
        this.fibonacciFanCommand.Properties.ImageList = this.drawingImages;
        this.fibonacciFanCommand.Properties.Text = resources.GetString(StringTable.Get(2108528978));
        this.fibonacciFanCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108529020));
        this.fibonacciFanCommand.Click += new CommandEventHandler(this.fibonacciFanCommand_Click);
        // 
        // tironeLevelsCommand
        // 
        this.tironeLevelsCommand.Properties.ImageIndex = 5;
        this.tironeLevelsCommand.Properties.ImageList = this.drawingImages;
        this.tironeLevelsCommand.Properties.Text = resources.GetString(StringTable.Get(2108528927));
        this.tironeLevelsCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108528905));
        this.tironeLevelsCommand.Click += new CommandEventHandler(this.tironeLevelsCommand_Click);
        // 
        // fibonacciTimeZonesCommand
        // 
        this.fibonacciTimeZonesCommand.Properties.ImageIndex = 10;
        this.fibonacciTimeZonesCommand.Properties.ImageList = this.drawingImages;
        this.fibonacciTimeZonesCommand.Properties.Text = resources.GetString(StringTable.Get(2108528940));
        this.fibonacciTimeZonesCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108529110));
        this.fibonacciTimeZonesCommand.Click += new CommandEventHandler(this.fibonacciTimeZonesCommand_Click);
        // 
        // quadrantLinesCommand
        // 
        this.quadrantLinesCommand.Properties.ImageIndex = 6;
        this.quadrantLinesCommand.Properties.ImageList = this.drawingImages;
        this.quadrantLinesCommand.Properties.Text = resources.GetString(StringTable.Get(2108529145));
        this.quadrantLinesCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108529123));
        this.quadrantLinesCommand.Click += new CommandEventHandler(this.quadrantLinesCommand_Click);
        // 
        // raffRegressionCommand
        // 
        this.raffRegressionCommand.Properties.ImageIndex = 11;
        this.raffRegressionCommand.Properties.ImageList = this.drawingImages;
        this.raffRegressionCommand.Properties.Text = resources.GetString(StringTable.Get(2108529030));
        this.raffRegressionCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108529072));
        this.raffRegressionCommand.Click += new CommandEventHandler(this.raffRegressionCommand_Click);
        // 
        // errorChannelCommand
        // 
        this.errorChannelCommand.Properties.ImageIndex = 8;
        this.errorChannelCommand.Properties.ImageList = this.drawingImages;
        this.errorChannelCommand.Properties.Text = resources.GetString(StringTable.Get(2108528723));
        this.errorChannelCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108528765));
        this.errorChannelCommand.Click += new CommandEventHandler(this.errorChannelCommand_Click);
        // 
        // rectangleCommand
        // 
        this.rectangleCommand.Properties.ImageIndex = 9;
        this.rectangleCommand.Properties.ImageList = this.drawingImages;
        this.rectangleCommand.Properties.Text = resources.GetString(StringTable.Get(2108528736));
        this.rectangleCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108528650));
        this.rectangleCommand.Click += new CommandEventHandler(this.rectangleCommand_Click);
        // 
        // freehandCommand
        // 
        this.freehandCommand.Properties.ImageIndex = 11;
        this.freehandCommand.Properties.ImageList = this.drawingImages;
        this.freehandCommand.Properties.Text = resources.GetString(StringTable.Get(2108528685));
        this.freehandCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108528855));
        this.freehandCommand.Click += new CommandEventHandler(this.freehandCommand_Click);
        // 
        // speedLinesCommand
        // 
        this.speedLinesCommand.Properties.Text = resources.GetString(StringTable.Get(2108528890));
        this.speedLinesCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108528868));
        this.speedLinesCommand.Click += new CommandEventHandler(this.speedLinesCommand_Click);
        // 
        // polylineCommand
        // 
        this.polylineCommand.Properties.Text = resources.GetString(StringTable.Get(2108528775));
        this.polylineCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108528817));
        this.polylineCommand.Click += new CommandEventHandler(this.polylineCommand_Click);
        // 
        // ExpertAdvisorsMenu
        // 
        this.ExpertAdvisorsMenu.Commands.AddRange(new NCommand[] {
            this.ShowExpertAdvisorCommand,
            this.manageExpertsCommand,
            this.newExpertCommand,
            this.ResetChartLayoutCommand,
            this.ShowSettingsCommand,
            this.ChartDefaultsCommand});
        this.ExpertAdvisorsMenu.Properties.ShowArrowStyle = ShowArrowStyle.Never;
        this.ExpertAdvisorsMenu.Properties.Text = resources.GetString(StringTable.Get(2108529492));
        this.ExpertAdvisorsMenu.Properties.TooltipText = resources.GetString(StringTable.Get(2108529534));
        this.ExpertAdvisorsMenu.Properties.Visible = false;
        // 
        // ShowExpertAdvisorCommand
        // 
        this.ShowExpertAdvisorCommand.Properties.Text = resources.GetString(StringTable.Get(2108529505));
        this.ShowExpertAdvisorCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108529419));
        this.ShowExpertAdvisorCommand.Click += new CommandEventHandler(this.showExpertAdvisorCommand_Click);
        // 
        // manageExpertsCommand
        // 
        this.manageExpertsCommand.Properties.BeginGroup = true;
        this.manageExpertsCommand.Properties.Text = resources.GetString(StringTable.Get(2108529454));
        this.manageExpertsCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108529624));
        this.manageExpertsCommand.Click += new CommandEventHandler(this.manageExpertsCommand_Click);
        // 
        // newExpertCommand
        // 
        this.newExpertCommand.Properties.Text = resources.GetString(StringTable.Get(2108529659));
        this.newExpertCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108529637));
        this.newExpertCommand.Click += new CommandEventHandler(this.newExpertCommand_Click);
        // 
        // ResetChartLayoutCommand
        // 
        this.ResetChartLayoutCommand.Properties.BeginGroup = true;
        this.ResetChartLayoutCommand.Properties.Text = resources.GetString(StringTable.Get(2108529544));
        this.ResetChartLayoutCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108529586));
        this.ResetChartLayoutCommand.Click += new CommandEventHandler(this.resetChartLayoutCommand_Click);
        // 
        // ShowSettingsCommand
        // 
        this.ShowSettingsCommand.Properties.BeginGroup = true;
        this.ShowSettingsCommand.Properties.Text = resources.GetString(StringTable.Get(2108529237));
        this.ShowSettingsCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108529279));
        this.ShowSettingsCommand.Click += new CommandEventHandler(this.showSettingsCommand_Click);
        // 
        // ChartDefaultsCommand
        // 
        this.ChartDefaultsCommand.Properties.BeginGroup = true;
        this.ChartDefaultsCommand.Properties.ImageIndex = 9;
        this.ChartDefaultsCommand.Properties.Text = resources.GetString(StringTable.Get(2108529250));
        this.ChartDefaultsCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108529164));
        this.ChartDefaultsCommand.Click += new CommandEventHandler(this.chartDefaultsCommand_Click);
        // 
        // tradeMenu
        // 
        this.tradeMenu.Commands.AddRange(new NCommand[] {
            this.orderTicketCommand});
        this.tradeMenu.Properties.ShowArrowStyle = ShowArrowStyle.Never;
        this.tradeMenu.Properties.Text = resources.GetString(StringTable.Get(2108529199));
        this.tradeMenu.Properties.TooltipText = resources.GetString(StringTable.Get(2108529369));
        // 
        // orderTicketCommand
        // 
        this.orderTicketCommand.Properties.Text = resources.GetString(StringTable.Get(2108529404));
        this.orderTicketCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108529382));
        this.orderTicketCommand.Click += new CommandEventHandler(this.orderTicketCommand_Click);
        // 
        // webMenu
        // 
        this.webMenu.Commands.AddRange(new NCommand[] {
            this.firstPageCommand,
            this.secondPageCommand,
            this.thirdPageCommand,
            this.fourthPageCommand});
        this.webMenu.Properties.ShowArrowStyle = ShowArrowStyle.Never;
        this.webMenu.Properties.Text = resources.GetString(StringTable.Get(2108529289));
        this.webMenu.Properties.TooltipText = resources.GetString(StringTable.Get(2108529331));
        // 
        // firstPageCommand
        // 
        this.firstPageCommand.Properties.Text = resources.GetString(StringTable.Get(2108530006));
        this.firstPageCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108529984));
        this.firstPageCommand.Click += new CommandEventHandler(this.firstPageCommand_Click);
        // 
        // secondPageCommand
        // 
        this.secondPageCommand.Properties.Text = resources.GetString(StringTable.Get(2108530019));
        this.secondPageCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108529933));
        this.secondPageCommand.Click += new CommandEventHandler(this.secondPageCommand_Click);
        // 
        // thirdPageCommand
        // 
        this.thirdPageCommand.Properties.Text = resources.GetString(StringTable.Get(2108529968));
        this.thirdPageCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108530138));
        this.thirdPageCommand.Click += new CommandEventHandler(this.thirdPageCommand_Click);
        // 
        // fourthPageCommand
        // 
        this.fourthPageCommand.Properties.Text = resources.GetString(StringTable.Get(2108530173));
        this.fourthPageCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108530151));
        this.fourthPageCommand.Click += new CommandEventHandler(this.fourthPageCommand_Click);
        // 
        // reportsMenu
        // 
        this.reportsMenu.Commands.AddRange(new NCommand[] {
            this.tradeReportCommand});
        this.reportsMenu.Properties.ShowArrowStyle = ShowArrowStyle.Never;
        this.reportsMenu.Properties.Text = resources.GetString(StringTable.Get(2108530058));
        this.reportsMenu.Properties.TooltipText = resources.GetString(StringTable.Get(2108530100));
        // 
        // tradeReportCommand
        // 
        this.tradeReportCommand.Properties.Text = resources.GetString(StringTable.Get(2108529751));
        this.tradeReportCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108529729));
        this.tradeReportCommand.Click += new CommandEventHandler(this.tradeReportCommand_Click);
        // 
        // linksMenu
        // 
        this.linksMenu.Commands.AddRange(new NCommand[] {
            this.firstLinkCommand,
            this.secondLinkCommand});
        this.linksMenu.Properties.ShowArrowStyle = ShowArrowStyle.Never;
        this.linksMenu.Properties.Text = resources.GetString(StringTable.Get(2108529764));
        this.linksMenu.Properties.TooltipText = resources.GetString(StringTable.Get(2108529678));
        this.linksMenu.Properties.Visible = false;
        // 
        // firstLinkCommand
        // 
        this.firstLinkCommand.Properties.Text = resources.GetString(StringTable.Get(2108529713));
        this.firstLinkCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108529883));
        this.firstLinkCommand.Click += new CommandEventHandler(this.firstLinkCommand_Click);
        // 
        // secondLinkCommand
        // 
        this.secondLinkCommand.Properties.Text = resources.GetString(StringTable.Get(2108529918));
        this.secondLinkCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108529896));
        this.secondLinkCommand.Click += new CommandEventHandler(this.secondLinkCommand_Click);
        // 
        // queryMenu
        // 
        this.queryMenu.Commands.AddRange(new NCommand[] {
            this.pagedQueryCommand});
        this.queryMenu.Properties.ShowArrowStyle = ShowArrowStyle.Never;
        this.queryMenu.Properties.Text = resources.GetString(StringTable.Get(2108529803));
        this.queryMenu.Properties.TooltipText = resources.GetString(StringTable.Get(2108529845));
        // 
        // pagedQueryCommand
        // 
        this.pagedQueryCommand.Properties.Text = resources.GetString(StringTable.Get(2108530520));
        this.pagedQueryCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108530498));
        this.pagedQueryCommand.Click += new CommandEventHandler(this.pagedQueryCommand_Click);
        // 
        // helpMenu
        // 
        this.helpMenu.Commands.AddRange(new NCommand[] {
            this.helpPageCommand,
            this.homePageCommand,
            this.helpCommand});
        this.helpMenu.Properties.ImageList = this.menuImages;
        this.helpMenu.Properties.ShowArrowStyle = ShowArrowStyle.Never;
        this.helpMenu.Properties.Text = resources.GetString(StringTable.Get(2108530533));
        this.helpMenu.Properties.TooltipText = resources.GetString(StringTable.Get(2108530447));
        // 
        // helpPageCommand
        // 
        this.helpPageCommand.Properties.ImageIndex = 6;
        this.helpPageCommand.Properties.ImageList = this.toolbarImages;
        this.helpPageCommand.Properties.Text = resources.GetString(StringTable.Get(2108530482));
        this.helpPageCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108530652));
        this.helpPageCommand.Properties.Visible = false;
        this.helpPageCommand.Click += new CommandEventHandler(this.helpPageCommand_Click);
        // 
        // homePageCommand
        // 
        this.homePageCommand.Properties.Text = resources.GetString(StringTable.Get(2108530687));
        this.homePageCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108530665));
        this.homePageCommand.Properties.Visible = false;
        this.homePageCommand.Click += new CommandEventHandler(this.homePageCommand_Click);
        // 
        // helpCommand
        // 
        this.helpCommand.Properties.Text = resources.GetString(StringTable.Get(2108530572));
        this.helpCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108530614));
        this.helpCommand.Click += new CommandEventHandler(this.helpCommand_Click);
        // 
        // symbolToolbar
        // 
        resources.ApplyResources(this.symbolToolbar, StringTable.Get(2108530265));
        this.symbolToolbar.Commands.AddRange(new NCommand[] {
            this.symbolLabelCommand,
            this.symbolCombo,
            this.periodLabelCommand,
            this.periodCombo});
        this.symbolToolbar.DefaultLocation = new Point(0, 26);
        this.symbolToolbar.Name = StringTable.Get(2108530265);
        this.symbolToolbar.PrefferedRowIndex = 1;
        this.symbolToolbar.RowIndex = 1;
        // 
        // symbolLabelCommand
        // 
        this.symbolLabelCommand.Properties.Selectable = false;
        this.symbolLabelCommand.Properties.Style = CommandStyle.Text;
        this.symbolLabelCommand.Properties.Text = resources.GetString(StringTable.Get(2108530242));
        this.symbolLabelCommand.Properties.TooltipHeading = false;
        this.symbolLabelCommand.Properties.TooltipImage = false;
        this.symbolLabelCommand.Properties.TooltipShortcut = false;
        this.symbolLabelCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108530284));
        // 
        // symbolCombo
        // 
        this.symbolCombo.ControlText = string.Empty;
        this.symbolCombo.Items.AddRange(new object[] {
            new NListBoxItem(StringTable.Get(2108530191), 4, false, 0, new Size(0, 0)),
            new NListBoxItem(StringTable.Get(2108530178), 0, false, 0, new Size(0, 0)),
            new NListBoxItem(StringTable.Get(2108530229), 1, false, 0, new Size(0, 0)),
            new NListBoxItem(StringTable.Get(2108530216), 2, false, 0, new Size(0, 0)),
            new NListBoxItem(StringTable.Get(2108530395), 8, false, 0, new Size(0, 0)),
            new NListBoxItem(StringTable.Get(2108530378), 3, false, 0, new Size(0, 0)),
            new NListBoxItem(StringTable.Get(2108530417), 4, false, 0, new Size(0, 0))});
        this.symbolCombo.ListProperties.ColumnOnLeft = false;
        this.symbolCombo.PrefferedWidth = 165;
        this.symbolCombo.Properties.ImageList = this.comboImages;
        this.symbolCombo.Properties.ShowArrowStyle = ShowArrowStyle.Never;
        this.symbolCombo.Properties.Text = resources.GetString(StringTable.Get(2108530326));
        this.symbolCombo.Properties.TooltipText = resources.GetString(StringTable.Get(2108530304));
        this.symbolCombo.Click += new CommandEventHandler(this.symbolCombo_Click);
        // 
        // periodLabelCommand
        // 
        this.periodLabelCommand.Properties.Selectable = false;
        this.periodLabelCommand.Properties.Style = CommandStyle.Text;
        this.periodLabelCommand.Properties.Text = resources.GetString(StringTable.Get(2108530339));
        this.periodLabelCommand.Properties.TooltipHeading = false;
        this.periodLabelCommand.Properties.TooltipImage = false;
        this.periodLabelCommand.Properties.TooltipShortcut = false;
        this.periodLabelCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108526925));
        // 
        // periodCombo
        // 
        this.periodCombo.ControlText = string.Empty;
        this.periodCombo.ListProperties.ColumnOnLeft = false;
        this.periodCombo.PrefferedWidth = 220;
        this.periodCombo.Properties.ImageList = this.comboImages;
        this.periodCombo.Properties.ShowArrowStyle = ShowArrowStyle.Never;
        this.periodCombo.Properties.Text = resources.GetString(StringTable.Get(2108526960));
        this.periodCombo.Properties.TooltipText = resources.GetString(StringTable.Get(2108526874));
        this.periodCombo.Click += new CommandEventHandler(this.periodCombo_Click);
        // 
        // chartToolbar
        // 
        resources.ApplyResources(this.chartToolbar, StringTable.Get(2108526909));
        this.chartToolbar.Commands.AddRange(new NCommand[] {
            this.ZoomUserDefinedCommand,
            this.ResetZoomChartCommand,
            this.ScrollLeftOnceCommand,
            this.ScrollRightOnceCommand,
            this.LoadGeneralTemplateCommand,
            this.ToggleLayersCommand,
            this.oneMinuteCommand,
            this.fiveMinuteCommand,
            this.fifteenMinuteCommand,
            this.thirtyMinuteCommand,
            this.hourlyCommand,
            this.dailyCommand,
            this.weeklyCommand,
            this.monthlyCommand});
        this.chartToolbar.DefaultLocation = new Point(546, 26);
        this.chartToolbar.ImageList = this.toolbarImages;
        this.chartToolbar.Name = StringTable.Get(2108526909);
        this.chartToolbar.PrefferedRowIndex = 1;
        this.chartToolbar.RowIndex = 1;
        // 
        // ZoomUserDefinedCommand
        // 
        this.ZoomUserDefinedCommand.Properties.ImageIndex = 11;
        this.ZoomUserDefinedCommand.Properties.Text = resources.GetString(StringTable.Get(2108526886));
        this.ZoomUserDefinedCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108527056));
        this.ZoomUserDefinedCommand.Click += new CommandEventHandler(this.zoomUserDefinedCommand_Click);
        // 
        // ResetZoomChartCommand
        // 
        this.ResetZoomChartCommand.Properties.ImageIndex = 12;
        this.ResetZoomChartCommand.Properties.Text = resources.GetString(StringTable.Get(2108527091));
        this.ResetZoomChartCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108527005));
        this.ResetZoomChartCommand.Click += new CommandEventHandler(this.resetZoomChartCommand_Click);
        // 
        // ScrollLeftOnceCommand
        // 
        this.ScrollLeftOnceCommand.Properties.BeginGroup = true;
        this.ScrollLeftOnceCommand.Properties.ImageIndex = 13;
        this.ScrollLeftOnceCommand.Properties.Text = resources.GetString(StringTable.Get(2108526976));
        this.ScrollLeftOnceCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108527017));
        this.ScrollLeftOnceCommand.Click += new CommandEventHandler(this.scrollLeftOnceCommand_Click);
        // 
        // ScrollRightOnceCommand
        // 
        this.ScrollRightOnceCommand.Properties.ImageIndex = 14;
        this.ScrollRightOnceCommand.Properties.Text = resources.GetString(StringTable.Get(2108526667));
        this.ScrollRightOnceCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108526708));
        this.ScrollRightOnceCommand.Click += new CommandEventHandler(this.scrollRightOnceCommand_Click);
        // 
        // LoadGeneralTemplateCommand
        // 
        this.LoadGeneralTemplateCommand.Properties.BeginGroup = true;
        this.LoadGeneralTemplateCommand.Properties.ImageIndex = 15;
        this.LoadGeneralTemplateCommand.Properties.Text = resources.GetString(StringTable.Get(2108526614));
        this.LoadGeneralTemplateCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108526655));
        this.LoadGeneralTemplateCommand.Click += new CommandEventHandler(this.loadGeneralTemplateCommand_Click);
        // 
        // ToggleLayersCommand
        // 
        this.ToggleLayersCommand.Properties.BeginGroup = true;
        this.ToggleLayersCommand.Properties.ImageIndex = 16;
        this.ToggleLayersCommand.Properties.Text = resources.GetString(StringTable.Get(2108526625));
        this.ToggleLayersCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108526794));
        this.ToggleLayersCommand.Click += new CommandEventHandler(this.toggleLayersCommand_Click);
        // 
        // oneMinuteCommand
        // 
        this.oneMinuteCommand.Properties.BeginGroup = true;
        this.oneMinuteCommand.Properties.ImageIndex = 17;
        this.oneMinuteCommand.Properties.Text = resources.GetString(StringTable.Get(2108526828));
        this.oneMinuteCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108526741));
        this.oneMinuteCommand.Click += new CommandEventHandler(this.oneMinuteCommand_Click);
        // 
        // fiveMinuteCommand
        // 
        this.fiveMinuteCommand.Properties.ImageIndex = 18;
        this.fiveMinuteCommand.Properties.Text = resources.GetString(StringTable.Get(2108526775));
        this.fiveMinuteCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108526752));
        this.fiveMinuteCommand.Click += new CommandEventHandler(this.fiveMinuteCommand_Click);
        // 
        // fifteenMinuteCommand
        // 
        this.fifteenMinuteCommand.Properties.ImageIndex = 19;
        this.fifteenMinuteCommand.Properties.Text = resources.GetString(StringTable.Get(2108527426));
        this.fifteenMinuteCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108527467));
        this.fifteenMinuteCommand.Click += new CommandEventHandler(this.fifteenMinuteCommand_Click);
        // 
        // thirtyMinuteCommand
        // 
        this.thirtyMinuteCommand.Properties.ImageIndex = 20;
        this.thirtyMinuteCommand.Properties.Text = resources.GetString(StringTable.Get(2108527373));
        this.thirtyMinuteCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108527414));
        this.thirtyMinuteCommand.Click += new CommandEventHandler(this.thirtyMinuteCommand_Click);
        // 
        // hourlyCommand
        // 
        this.hourlyCommand.Properties.ImageIndex = 21;
        this.hourlyCommand.Properties.Text = resources.GetString(StringTable.Get(2108527576));
        this.hourlyCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108527553));
        this.hourlyCommand.Click += new CommandEventHandler(this.hourlyCommand_Click);
        // 
        // dailyCommand
        // 
        this.dailyCommand.Properties.ImageIndex = 22;
        this.dailyCommand.Properties.Text = resources.GetString(StringTable.Get(2108527587));
        this.dailyCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108527500));
        this.dailyCommand.Click += new CommandEventHandler(this.dailyCommand_Click);
        // 
        // weeklyCommand
        // 
        this.weeklyCommand.Properties.ImageIndex = 23;
        this.weeklyCommand.Properties.Text = resources.GetString(StringTable.Get(2108527534));
        this.weeklyCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108527191));
        this.weeklyCommand.Click += new CommandEventHandler(this.weeklyCommand_Click);
        // 
        // monthlyCommand
        // 
        this.monthlyCommand.Properties.ImageIndex = 24;
        this.monthlyCommand.Properties.Text = resources.GetString(StringTable.Get(2108527225));
        this.monthlyCommand.Properties.TooltipText = resources.GetString(StringTable.Get(2108527202));
        this.monthlyCommand.Click += new CommandEventHandler(this.monthlyCommand_Click);
        // 
        // calculatorDropDown
        // 
        resources.ApplyResources(this.calculatorDropDown, StringTable.Get(2108527108));
        this.calculatorDropDown.BackColor = Color.FromArgb(245, 245, 245);
        this.calculatorDropDown.Calculator.AccessibleDescription = resources.GetString(StringTable.Get(2108527152));
        this.calculatorDropDown.Calculator.AccessibleName = resources.GetString(StringTable.Get(2108527355));
        this.calculatorDropDown.Calculator.Anchor = ((AnchorStyles)(resources.GetObject(StringTable.Get(2108527245))));
        this.calculatorDropDown.Calculator.BackColor = Color.Transparent;
        this.calculatorDropDown.Calculator.BackgroundImage = ((Image)(resources.GetObject(StringTable.Get(2108527271))));
        this.calculatorDropDown.Calculator.BackgroundImageLayout = ((ImageLayout)(resources.GetObject(StringTable.Get(2108527992))));
        this.calculatorDropDown.Calculator.Dock = ((DockStyle)(resources.GetObject(StringTable.Get(2108527875))));
        this.calculatorDropDown.Calculator.Font = ((Font)(resources.GetObject(StringTable.Get(2108528095))));
        this.calculatorDropDown.Calculator.ImeMode = ((ImeMode)(resources.GetObject(StringTable.Get(2108528123))));
        this.calculatorDropDown.Calculator.Location = ((Point)(resources.GetObject(StringTable.Get(2108528020))));
        this.calculatorDropDown.Calculator.MaximumSize = ((Size)(resources.GetObject(StringTable.Get(2108528044))));
        this.calculatorDropDown.Calculator.Name = string.Empty;
        this.calculatorDropDown.Calculator.RightToLeft = ((RightToLeft)(resources.GetObject(StringTable.Get(2108527681))));
        this.calculatorDropDown.Calculator.ShowDisplay = false;
        this.calculatorDropDown.Calculator.TabIndex = ((int)(resources.GetObject(StringTable.Get(2108527638))));
        this.calculatorDropDown.ForeColor = Color.FromArgb(0, 0, 0);
        this.calculatorDropDown.Label.ContentAlign = ContentAlignment.MiddleRight;
        this.calculatorDropDown.Label.Padding = new Nevron.UI.NPadding(2, 2, 2, 4);
        this.calculatorDropDown.Label.Style.FontInfo = new Nevron.UI.NThemeFontInfo(StringTable.Get(2108551782), 8.25F, Nevron.GraphicsCore.FontStyleEx.Regular);
        this.calculatorDropDown.Label.Style.TextRenderMode = Nevron.UI.TextRenderMode.Default;
        this.calculatorDropDown.Label.Text = resources.GetString(StringTable.Get(2108527662));
        this.calculatorDropDown.Name = StringTable.Get(2108527108);
        this.calculatorDropDown.Popup.ActivateOnDisplay = true;
        this.calculatorDropDown.Popup.HostedControl = this.calculatorDropDown.Calculator;
        this.calculatorDropDown.Popup.Location = new Point(0, 0);
        this.calculatorDropDown.Popup.Padding = new Nevron.UI.NPadding(2);
        this.calculatorDropDown.Popup.Size = new Nevron.GraphicsCore.NSize(240, 220);
        this.calculatorDropDown.Popup.SizeStyle = Nevron.UI.PopupSizeStyle.Both;
        // 
        // statusBar
        // 
        resources.ApplyResources(this.statusBar, StringTable.Get(2108527823));
        this.statusBar.Name = StringTable.Get(2108527823);
        this.statusBar.Panels.AddRange(new NStatusBarPanel[] {
            this.PositionStatusPanel,
            this.messageStatusPanel});
        this.statusBar.ShowPanels = true;
        // 
        // PositionStatusPanel
        // 
        resources.ApplyResources(this.PositionStatusPanel, StringTable.Get(2108527869));
        this.PositionStatusPanel.BorderStyle = Nevron.UI.BorderStyle3D.Flat;
        // 
        // messageStatusPanel
        // 
        resources.ApplyResources(this.messageStatusPanel, StringTable.Get(2108527846));
        this.messageStatusPanel.AutoSize = StatusBarPanelAutoSize.Spring;
        this.messageStatusPanel.BorderStyle = Nevron.UI.BorderStyle3D.Flat;
        // 
        // noticeLabel
        // 
        resources.ApplyResources(this.noticeLabel, StringTable.Get(2108527759));
        this.noticeLabel.BackColor = Color.Transparent;
        this.noticeLabel.FillInfo.Color = Color.FromArgb(255, 255, 255);
        this.noticeLabel.FillInfo.FillStyle = FillStyle.Solid;
        this.noticeLabel.Item.ContentAlign = ContentAlignment.MiddleCenter;
        this.noticeLabel.Name = StringTable.Get(2108527759);
        this.noticeLabel.ShadowInfo.Draw = false;
        this.noticeLabel.SizeToContent = true;
        this.noticeLabel.StrokeInfo.PenWidth = 3;
        this.noticeLabel.StrokeInfo.Rounding = 5;
        // 
        // dockManager
        // 
        this.dockManager.Form = this;
        this.dockManager.GroupBorderStyle = Nevron.UI.BorderStyle3D.Raised;
        this.dockManager.Palette.Scheme = ColorScheme.WindowsDefault;
        this.dockManager.RootContainerZIndex = 0;
        this.dockManager.UndockToleranceSize = 2;
        this.dockManager.RootContainer.RootZone.Orientation = Orientation.Horizontal;
        // 
        // refreshTimer
        // 
        this.refreshTimer.Enabled = true;
        this.refreshTimer.Interval = 5000;
        this.refreshTimer.Tick += new EventHandler(this.refreshTimer_Tick);
        // 
        // MainForm
        // 
        resources.ApplyResources(this, StringTable.Get(2108546480));
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.statusBar);
        this.Name = StringTable.Get(2108527801);
        this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
        this.Load += new EventHandler(this.MainForm_Load);
        ((System.ComponentModel.ISupportInitialize)(this.commandBarsManager)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.calculatorDropDown.Calculator)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.PositionStatusPanel)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.messageStatusPanel)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.noticeLabel)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
        this.ResumeLayout(false);
    }
    #endregion

    #region IMainView Members
    /// <summary>
    /// Each server and trader property reads a static field, so its value is shared with every
    /// other MainForm and with code that sets the static fields directly.
    /// </summary>
    public System.Net.IPAddress ServerAddress
    {
        get
        {
            return CurrentServerAddress;
        }
    }

    public void SetServerAddress(IPAddress address)
    {
        CurrentServerAddress = address;
    }

    public Int32 ServerPort
    {
        get
        {
            return CurrentServerPort;
        }
    }

    public void SetServerPort(int port)
    {
        CurrentServerPort = port;
    }

    public String TraderId
    {
        get
        {
            return CurrentTraderId;
        }
    }

    public void SetTraderId(string traderId)
    {
        CurrentTraderId = traderId;
    }

    public String TraderPassword
    {
        get
        {
            return CurrentTraderPassword;
        }
    }

    public void SetTraderPassword(string password)
    {
        CurrentTraderPassword = password;
    }

    /// <summary>
    /// Creates an AsyncOperation by running AsyncHelper.CreateOperation through realTimeOperation.
    /// The local is returned right after Run, so the result is non-null only if Run executes the
    /// delegate before it returns; otherwise the caller gets null.
    /// </summary>
    public AsyncOperation GetAsyncOperation()
    {
        AsyncOperation result = null;
        AsyncHelper.Run(realTimeOperation, delegate()
        {
            result = AsyncHelper.CreateOperation();
        });
        return result;
    }

    #endregion

    /// <summary>
    /// Asks for confirmation, and cancels the close on anything but OK. On OK it saves the window
    /// state and, for a normal window, the position and size, shuts down the monitor, aborts the
    /// helper threads, stops timers and ends the process.
    /// </summary>
    void MainForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        DialogResult dr = MessageBox.Show(StringTable.Get(2108527787), StringTable.Get(2108528460), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        if (dr != DialogResult.OK)
        {
            e.Cancel = true;
        }
        else
        {
            // WindowState is always saved, but position and size only for a normal window, so a
            // maximized or minimized close keeps the last normal bounds for the next
            // MainForm_Load.
            M4.Properties.Settings.Default.WindowState = WindowState;
            if (WindowState == System.Windows.Forms.FormWindowState.Normal)
            {
                M4.Properties.Settings.Default.LastPos = Location;
                M4.Properties.Settings.Default.LastSize = Size;
            }
            M4.Properties.Settings.Default.Save();
            if (OrdersView != null)
                OrdersView.RefreshView();
            if (monitor != null)
            {
                // Shut down and set to null so that later callbacks that check monitor for null
                // skip their work.
                monitor.Shutdown();
                monitor = null;
            }
            M4.Properties.Settings.Default.Save();
            // Thread.Abort is called on each helper thread that was ever started; a thread that
            // has already finished is unaffected.
            if (pingThread != null)
                pingThread.Abort();
            if (messageShowThread != null)
                messageShowThread.Abort();
            if (placeOrderThread != null)
                placeOrderThread.Abort();
            if (OrdersView != null && OrdersView.RefreshTimer != null)
                OrdersView.RefreshTimer.Stop();
            if (ActiveConnectionDialog.DelayTimer != null)
                ActiveConnectionDialog.DelayTimer.Stop();
            // Kill ends the process at once, so anything that must persist, such as the settings
            // saved above, has to happen before this line.
            System.Diagnostics.Process.GetCurrentProcess().Kill();
            QueryTemplates.Shutdown();
            Environment.Exit(0);
        }
    }

    /// <summary>
    /// Enables or disables, as one group, the chart-related commands and the Navigation, Colors and
    /// Objects menus. newChartCommand, the order ticket and the web and help commands are not
    /// touched. DoEvents lets the menus and toolbars repaint before the caller continues.
    /// </summary>
    private void SetCommandsEnabled(bool enabled)
    {
        ShowSettingsCommand.Enabled = enabled;
        ResetChartLayoutCommand.Enabled = enabled;
        NavigationMenu.Enabled = enabled;
        ShowExpertAdvisorCommand.Enabled = enabled;
        SaveChartCommand.Enabled = enabled;
        symbolCombo.Enabled = enabled;
        periodCombo.Enabled = enabled;
        ZoomUserDefinedCommand.Enabled = enabled;
        ResetZoomChartCommand.Enabled = enabled;
        ScrollLeftOnceCommand.Enabled = enabled;
        LoadGeneralTemplateCommand.Enabled = enabled;
        ScrollRightOnceCommand.Enabled = enabled;
        ToggleLayersCommand.Enabled = enabled;
        OpenChartCommand.Enabled = enabled;
        ExportChartCommand.Enabled = enabled;
        SaveGeneralTemplateCommand.Enabled = enabled;
        PrintSetupCommand.Enabled = enabled;
        PrintChartCommand.Enabled = enabled;
        ToggleThreeDCommand.Enabled = enabled;
        ToggleLogScaleCommand.Enabled = enabled;
        ToggleHorizontalSeparatorsCommand.Enabled = enabled;
        ToggleXGridCommand.Enabled = enabled;
        ToggleYGridCommand.Enabled = enabled;
        ToggleDarvasBoxesCommand.Enabled = enabled;
        ColorsMenu.Enabled = enabled;
        ObjectsMenu.Enabled = enabled;
        ZoomCustomCommand.Enabled = enabled;
        ResetZoomCommand.Enabled = enabled;
        LoadTemplateCommand.Enabled = enabled;
        ScrollLeftCommand.Enabled = enabled;
        ScrollRightCommand.Enabled = enabled;
        ExportTemplateCommand.Enabled = enabled;
        ChartDefaultsCommand.Enabled = enabled;
        Application.DoEvents();
    }

    /// <summary>
    /// Opens the file dialog with the default filter and the desktop folder.
    /// </summary>
    private static string ShowOpenDialog()
    {
        return ShowOpenDialog(string.Empty, string.Empty);
    }

    /// <summary>
    /// Shows a modal open dialog and returns the chosen path, or an empty string on cancel, since
    /// FileName stays empty then; callers test the result with File.Exists or IsNullOrEmpty. An
    /// empty filter falls back to a fixed default filter, and an empty initialDir to the desktop.
    /// </summary>
    private static string ShowOpenDialog(string filter, string initialDir)
    {
        OpenFileDialog openFileDialog = new OpenFileDialog();

        openFileDialog.Filter = string.IsNullOrEmpty(filter) ? StringTable.Get(2108548441) : filter;

        openFileDialog.InitialDirectory = string.IsNullOrEmpty(initialDir) ? System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory) : initialDir;
        openFileDialog.Title = StringTable.Get(2108548475);
        // CheckFileExists makes the dialog refuse names of files that are not there, so a
        // non-empty result names a file that existed when it was chosen.
        openFileDialog.CheckFileExists = true;
        openFileDialog.ShowDialog();

        return openFileDialog.FileName;
    }

    /// <summary>
    /// Save counterpart of ShowOpenDialog: returns the chosen path, or an empty string on cancel,
    /// and always starts on the desktop. CheckFileExists is off so that a new name can be typed.
    /// </summary>
    private static string ShowSaveDialog(string filter)
    {
        SaveFileDialog saveFileDialog = new SaveFileDialog();
        saveFileDialog.Filter = string.IsNullOrEmpty(filter) ? StringTable.Get(2108548441) : filter;
        saveFileDialog.Title = StringTable.Get(2108548464);
        saveFileDialog.CheckFileExists = false;
        saveFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);
        saveFileDialog.ShowDialog();
        return saveFileDialog.FileName;
    }

    /// <summary>
    /// Queues a comma-separated word list for speechWorker. It spins on DoEvents until the previous
    /// run finishes, so the UI stays responsive while this call blocks. Any exception is ignored.
    /// </summary>
    public void SpeakWords(string words)
    {
        try
        {
            while (this.speechWorker.IsBusy)
            {
                Application.DoEvents();
            }
            speechWorker.RunWorkerAsync(words);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Plays one sound file per token of the comma-separated argument, on the worker thread. Tokens
    /// that contain a marker string have their first and last characters removed; the inner text
    /// then plays either as one file or character by character. Plain tokens play their own file.
    /// </summary>
    private void speechWorker_DoWork(object sender, DoWorkEventArgs e)
    {
        string text = e.Argument.ToString();
        // Split on commas only, so spaces around a token stay part of the file name.
        string[] words = text.Split(new char[] { ',' });

        string previous = string.Empty;

        foreach (string word in words)
        {
            string symbol = word;
            // A marked five-character token becomes its middle three characters through
            // Substring(1, Length - 2). A token shorter than two characters makes Substring throw,
            // which ends this run.
            if (symbol.IndexOf(StringTable.Get(2108537161)) != -1)
            {
                symbol = symbol.Substring(1, symbol.Length - 2);
                // Inner text longer than one character plays a single fixed file, unless the
                // previous token was one of three fixed values. In those cases, and for single
                // characters, each character is played separately.
                if (symbol.Length > 1 && previous != StringTable.Get(2108547897) && previous != StringTable.Get(2108528449) && previous != StringTable.Get(2108528496))
                {
                    NativeFileWriter.PlaySound(Application.StartupPath + StringTable.Get(2108528414), 0, 131072);
                }
                else
                {
                    // Builds one path per character: startup path, then a fixed prefix, the
                    // character and a fixed suffix.
                    for (int i = 0; i < symbol.Length; i++)
                    {
                        NativeFileWriter.PlaySound(string.Concat(Application.StartupPath, StringTable.Get(2108528390), symbol[i], StringTable.Get(2108528442)), 0, 131072);
                    }
                }
            }
            else
            {
                NativeFileWriter.PlaySound(Application.StartupPath + StringTable.Get(2108528390) + symbol + StringTable.Get(2108528442), 0, 131072);
            }
            // For marked tokens the stripped text is stored, so the check on the next token
            // compares against the inner text.
            previous = symbol;
        }
    }

    /// <summary>
    /// Sends the content as a POST with a client set up from the saved token and secret; a send
    /// failure is reported in a message box and not rethrown.
    /// </summary>
    public void PostOAuthRequest(string content)
    {
        OAuthClient client = new OAuthClient();
        client.SetToken(M4.Properties.Settings.Default.oauth_token);
        client.SetTokenSecret(M4.Properties.Settings.Default.oauth_secret);
        try
        {
            // The content is URL-encoded and appended to a fixed body prefix before sending.
            client.Send(OAuthClient.HttpMethodKind.POST, StringTable.Get(2108528431), StringTable.Get(2108528578) + client.UrlEncode(content));
        }
        catch (Exception ex)
        {
            MessageBox.Show(string.Format(StringTable.Get(2108528628), ex.Message), StringTable.Get(2108528532), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }

    /// <summary>
    /// Reloads the expert advisor list through ExpertAdvisorLoader. An ExpertLoadException is shown
    /// to the user and leaves the previous list in place; other exception types propagate to the
    /// caller.
    /// </summary>
    public void LoadExpertAdvisors()
    {
        try
        {
            ExpertAdvisors = new ExpertAdvisorLoader().LoadAll();
        }
        catch (ExpertLoadException ex)
        {
            MessageBox.Show(ex.Message, StringTable.Get(2108554540), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }

    #region File menu

    /// <summary>
    /// Close raises FormClosing, so the exit command goes through the same confirmation and
    /// shutdown.
    /// </summary>
    private void exitCommand_Click(object sender, CommandEventArgs e)
    {
        Close();
    }

    private void printChartCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
            ActiveChart.Chart.PrintChart();
    }

    private void exportChartCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
            ActiveChart.ExportChart();
    }

    private void openChartCommand_Click(object sender, CommandEventArgs e)
    {
        OpenChartFile();
    }

    /// <summary>
    /// Opens a saved chart file as a new document. A cancelled dialog returns an empty path, which
    /// File.Exists rejects, so nothing happens. This chart panel is created without the monitor.
    /// </summary>
    private void OpenChartFile()
    {
        string filename = ShowOpenDialog();
        if (System.IO.File.Exists(filename))
        {
            StockChartPanel chart = new StockChartPanel();
            chart.Dock = DockStyle.Fill;
            NUIDocument doc = new NUIDocument(StringTable.Get(2108542095), -1, chart);
            // The document is added before LoadChart, so the panel is hosted when it loads; the
            // tab title is then replaced by the chart's symbol.
            dockManager.DocumentManager.AddDocument(doc);
            chart.LoadChart(filename);
            doc.Text = chart.Chart.Symbol;
        }
    }

    private void saveChartCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
            ActiveChart.SaveChart(string.Empty);
    }

    private void printSetupCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
            ActiveChart.ShowPrintSetup();
    }

    /// <summary>
    /// Adds an empty chart document built with the monitor; before MainForm_Load has run, the panel
    /// receives null.
    /// </summary>
    private void newChartCommand_Click(object sender, CommandEventArgs e)
    {
        NDocumentManager manager = dockManager.DocumentManager;
        StockChartPanel chart = new StockChartPanel(monitor);
        chart.Dock = DockStyle.Fill;
        manager.AddDocument(new NUIDocument(StringTable.Get(2108528206), -1, chart));
    }

    private void aboutCommand_Click(object sender, CommandEventArgs e)
    {
        new AboutDialog().ShowAbout();
    }

    /// <summary>
    /// Saves the active chart's general template to a path chosen in a save dialog; any exception
    /// is silently ignored.
    /// </summary>
    private void saveGeneralTemplateCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
        {
            try
            {
                ActiveChart.Chart.SaveGeneralTemplate(ShowSaveDialog(StringTable.Get(2108528252)));
            }
            catch
            {
            }
        }
    }

    private void openWorkspaceCommand_Click(object sender, CommandEventArgs e)
    {
        LoadWorkspace();
    }

    private void saveWorkspaceCommand_Click(object sender, CommandEventArgs e)
    {
        SaveWorkspace();
    }

    #endregion

    #region Chart menu

    /// <summary>
    /// Each toggle reads the current flag from the chart, inverts it, and writes the same value to
    /// both the command's check mark and the chart, so the two are in step again after every click.
    /// </summary>
    private void toggleDarvasBoxesCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
        {
            bool current = ActiveChart.Chart.DarvasBoxes;
            ToggleDarvasBoxesCommand.Checked = !current;
            ActiveChart.Chart.DarvasBoxes = ToggleDarvasBoxesCommand.Checked;
        }
    }

    /// <summary>
    /// Switches between semi-log and linear scale: a chart on semi-log goes linear and loses the
    /// check mark, and any other scale type goes to semi-log and is checked.
    /// </summary>
    private void toggleLogScaleCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
        {
            bool isSemiLog = ActiveChart.Chart.ScaleType == STOCKCHARTXLib.ScaleType.stSemiLogScale;
            ToggleLogScaleCommand.Checked = !isSemiLog;
            ActiveChart.Chart.ScaleType = !isSemiLog ? STOCKCHARTXLib.ScaleType.stSemiLogScale : STOCKCHARTXLib.ScaleType.stLinearScale;
        }
    }

    private void toggleXGridCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
        {
            bool value = !ActiveChart.Chart.XGrid;
            ToggleXGridCommand.Checked = value;
            ActiveChart.Chart.XGrid = value;
        }
    }

    private void toggleYGridCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
        {
            bool value = !ActiveChart.Chart.YGrid;
            ToggleYGridCommand.Checked = value;
            ActiveChart.Chart.YGrid = value;
        }
    }

    private void toggleHorizontalSeparatorsCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
        {
            bool value = !ActiveChart.Chart.HorizontalSeparators;
            ToggleHorizontalSeparatorsCommand.Checked = value;
            ActiveChart.Chart.HorizontalSeparators = value;
        }
    }

    private void toggleThreeDCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
        {
            bool value = !ActiveChart.Chart.ThreeDStyle;
            ToggleThreeDCommand.Checked = value;
            ActiveChart.Chart.ThreeDStyle = value;
        }
    }

    /// <summary>
    /// Each color command opens a picker seeded with the chart's current color and assigns whatever
    /// PickColor returns.
    /// </summary>
    private void foreColorCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
            ActiveChart.Chart.ChartForeColor = new ColorPickerDialog().PickColor(ActiveChart.Chart.ChartForeColor);
    }

    private void backColorCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
            ActiveChart.Chart.ChartBackColor = new ColorPickerDialog().PickColor(ActiveChart.Chart.ChartBackColor);
    }

    private void gridColorCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
            ActiveChart.Chart.Gridcolor = new ColorPickerDialog().PickColor(ActiveChart.Chart.Gridcolor);
    }

    private void upColorCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
            ActiveChart.Chart.UpColor = new ColorPickerDialog().PickColor(ActiveChart.Chart.UpColor);
    }

    private void downColorCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
            ActiveChart.Chart.DownColor = new ColorPickerDialog().PickColor(ActiveChart.Chart.DownColor);
    }

    /// <summary>
    /// The gradient colors also call Update, so the chart redraws with the new background.
    /// </summary>
    private void gradientTopCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
        {
            ActiveChart.Chart.BackGradientTop = new ColorPickerDialog().PickColor(ActiveChart.Chart.BackGradientTop);
            ActiveChart.Chart.Update();
        }
    }

    private void gradientBottomCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
        {
            ActiveChart.Chart.BackGradientBottom = new ColorPickerDialog().PickColor(ActiveChart.Chart.BackGradientBottom);
            ActiveChart.Chart.Update();
        }
    }

    /// <summary>
    /// Each theme command stores a style name in the settings and then reapplies the color scheme.
    /// </summary>
    private void firstThemeCommand_Click(object sender, CommandEventArgs e)
    {
        M4.Properties.Settings.Default.Style = StringTable.Get(2108542462);
        ApplyColorScheme();
    }

    private void secondThemeCommand_Click(object sender, CommandEventArgs e)
    {
        M4.Properties.Settings.Default.Style = StringTable.Get(2108542441);
        ApplyColorScheme();
    }

    private void thirdThemeCommand_Click(object sender, CommandEventArgs e)
    {
        M4.Properties.Settings.Default.Style = StringTable.Get(2108542354);
        ApplyColorScheme();
    }

    private void fourthThemeCommand_Click(object sender, CommandEventArgs e)
    {
        M4.Properties.Settings.Default.Style = StringTable.Get(2108528177);
        ApplyColorScheme();
    }

    private void logPageCommand_Click(object sender, CommandEventArgs e)
    {
        OpenWebPage(LogPageUrl, StringTable.Get(2108524893));
    }

    /// <summary>
    /// Tick callback registered with the monitor when the quote grid opens; it passes each tick to
    /// the grid, or drops it while no grid exists.
    /// </summary>
    private void OnTick(string stockCode, Tick tick)
    {
        if (TickView == null)
            return;
        TickView.UpdateSymbol(stockCode, tick);
    }

    /// <summary>
    /// Opens the quote grid only once: if a document's client already has the grid's name, it
    /// returns. Otherwise it loads the saved quotes, parses them, fills a new QuoteGrid, registers
    /// OnTick with the monitor and docks the grid as a document.
    /// </summary>
    private void tickViewCommand_Click(object sender, CommandEventArgs e)
    {
        foreach (NUIDocument doc in documentManager.Documents)
        {
            if (doc.Client.Name == StringTable.Get(2108546293))
                return;
        }
        List<AlertScheduler.Quote> symbols = new List<AlertScheduler.Quote>();
        // Each line has the form 'symbol|open|close|high|low|date'. decimal.Parse and
        // DateTime.Parse use the current culture, and a line with fewer than six fields or an
        // unparsable value throws out of this handler.
        string[] lines = QueryTemplates.LoadQuotes();

        string[] fields;
        for (int i = 0; i < lines.Length; i++)
        {
            AlertScheduler.Quote quote = new AlertScheduler.Quote();
            fields = lines[i].Split('|');
            quote.Symbol = LocaleCodeMapper.ToLongCode(fields[0]);
            quote.Open = decimal.Parse(fields[1]);
            quote.Close = decimal.Parse(fields[2]);
            quote.High = decimal.Parse(fields[3]);
            quote.Low = decimal.Parse(fields[4]);
            quote.Date = DateTime.Parse(fields[5]);
            symbols.Add(quote);
        }
        // The grid is created and assigned before the handler is registered, so TickView is
        // already set when the first tick can arrive.
        TickView = new QuoteGrid(this);
        TickView.PopulateFromQuotes(symbols);
        monitor.AddTickHandler(new AlertScheduler.TickHandler(OnTick));
        TickView.Dock = DockStyle.Fill;
        NUIDocument tickDocument = new NUIDocument(StringTable.Get(2108524876), -1, TickView);
        dockManager.DocumentManager.AddDocument(tickDocument);
    }

    #endregion

    #region Tools menu

    private void openChartWindowCommand_Click(object sender, CommandEventArgs e)
    {
        OpenChart(null);
    }

    /// <summary>
    /// Script alert, screener and alerts documents are new instances on every click, all sharing
    /// the monitor; unlike the quote grid, repeated opens are not prevented.
    /// </summary>
    private void scriptAlertCommand_Click(object sender, CommandEventArgs e)
    {
        NDocumentManager manager = dockManager.DocumentManager;
        ScriptAlertPanel panel = new ScriptAlertPanel(monitor);
        panel.Dock = DockStyle.Fill;
        manager.AddDocument(new NUIDocument(StringTable.Get(2108528348), -1, panel));
    }

    private void screenerCommand_Click(object sender, CommandEventArgs e)
    {
        NDocumentManager manager = dockManager.DocumentManager;
        ScreenerView view = new ScreenerView(monitor);
        view.Dock = DockStyle.Fill;
        manager.AddDocument(new NUIDocument(StringTable.Get(2108553111), -1, view));
    }

    private void alertsCommand_Click(object sender, CommandEventArgs e)
    {
        NDocumentManager manager = dockManager.DocumentManager;
        AlertsPanel panel = new AlertsPanel(this, monitor);
        panel.Dock = DockStyle.Fill;
        manager.AddDocument(new NUIDocument(StringTable.Get(2108528332), -1, panel));
    }

    #endregion

    #region Navigation menu

    private void zoomCustomCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
            ActiveChart.Chart.ZoomUserDefined();
    }

    private void resetZoomCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
            ActiveChart.Chart.ResetZoom();
    }

    private void scrollLeftCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
            ActiveChart.Chart.ScrollLeft(1);
    }

    private void scrollRightCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
            ActiveChart.Chart.ScrollRight(1);
    }

    private void loadTemplateCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
        {
            string filename = ShowOpenDialog(StringTable.Get(2108528252), StringTable.Get(2108528225));
            if (!string.IsNullOrEmpty(filename))
            {
                ActiveChart.Chart.LoadGeneralTemplate(filename);
            }
        }
    }

    private void exportTemplateCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
            new ChartStyleApplier().Apply(ActiveChart.Chart, symbolCombo.HostedControl.Text);
    }

    private void indicatorsCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
            ActiveChart.ShowIndicators();
    }

    /// <summary>
    /// Moves the active chart panel into a floating form by reparenting it, and records the old
    /// parent in OriginalParent. The form title comes from the chart's file name.
    /// </summary>
    private void detachChartCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart == null)
            return;
        DetachedChartForm form = new DetachedChartForm();
        form.OriginalParent = ActiveChart.Parent;
        form.Text = ActiveChart.GetChartFileName();
        // Setting Parent removes the panel from its current host's controls and adds it to the new
        // form.
        ActiveChart.Parent = form;
        form.Show();
    }

    #endregion

    #region Objects menu

    /// <summary>
    /// Object commands set IsRedrawPending before adding the object, which marks the chart for a
    /// redraw. Text is added with a fixed default string, and focus returns to the chart.
    /// </summary>
    private void addTextCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
        {
            ActiveChart.IsRedrawPending = true;
            ActiveChart.Chart.AddUserDefinedText(StringTable.Get(2108528575));
            ActiveChart.Chart.Focus();
        }
    }

    private void buySymbolCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
        {
            ActiveChart.IsRedrawPending = true;
            // Each new symbol is named from a fixed prefix plus the current count of that object
            // type, so with two buy symbols on the chart the third one is named prefix + '2'.
            ActiveChart.Chart.AddUserSymbolObject(STOCKCHARTXLib.SymbolType.soBuySymbolObject, StringTable.Get(2108528561) + Convert.ToString(ActiveChart.Chart.GetObjectCount(STOCKCHARTXLib.ObjectType.otBuySymbolObject)), string.Empty);
        }
    }

    private void sellSymbolCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
        {
            ActiveChart.IsRedrawPending = true;
            ActiveChart.Chart.AddUserSymbolObject(STOCKCHARTXLib.SymbolType.soSellSymbolObject, StringTable.Get(2108528550) + Convert.ToString(ActiveChart.Chart.GetObjectCount(STOCKCHARTXLib.ObjectType.otSellSymbolObject)), string.Empty);
        }
    }

    private void exitSymbolCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
        {
            ActiveChart.IsRedrawPending = true;
            ActiveChart.Chart.AddUserSymbolObject(STOCKCHARTXLib.SymbolType.soExitSymbolObject, StringTable.Get(2108528218) + Convert.ToString(ActiveChart.Chart.GetObjectCount(STOCKCHARTXLib.ObjectType.otExitSymbolObject)), string.Empty);
        }
    }

    /// <summary>
    /// Pauses the active chart, then starts an interactive trend line named with the current time
    /// as text.
    /// </summary>
    private void trendLineCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
        {
            ActiveChart.IsRedrawPending = true;
            ActiveChart.SetPaused(true);
            ActiveChart.Chart.AddUserTrendLine(Convert.ToString(System.DateTime.Now));
        }
    }

    /// <summary>
    /// Shared by the line-study commands: marks a redraw, pauses the active chart and starts
    /// drawing the given study type, named with the current time as text. It does nothing when
    /// there is no active chart.
    /// </summary>
    private void DrawLineStudy(STOCKCHARTXLib.StudyType studyType)
    {
        if (ActiveChart != null)
        {
            ActiveChart.IsRedrawPending = true;
            ActiveChart.SetPaused(true);
            ActiveChart.Chart.DrawLineStudy(studyType, Convert.ToString(System.DateTime.Now));
        }
    }

    private void ellipseCommand_Click(object sender, CommandEventArgs e)
    {
        DrawLineStudy(STOCKCHARTXLib.StudyType.lsEllipse);
    }

    private void fibonacciArcsCommand_Click(object sender, CommandEventArgs e)
    {
        DrawLineStudy(STOCKCHARTXLib.StudyType.lsFibonacciArcs);
    }

    private void fibonacciRetracementsCommand_Click(object sender, CommandEventArgs e)
    {
        DrawLineStudy(STOCKCHARTXLib.StudyType.lsFibonacciRetracements);
    }

    private void tironeLevelsCommand_Click(object sender, CommandEventArgs e)
    {
        DrawLineStudy(STOCKCHARTXLib.StudyType.lsTironeLevels);
    }

    private void fibonacciFanCommand_Click(object sender, CommandEventArgs e)
    {
        DrawLineStudy(STOCKCHARTXLib.StudyType.lsFibonacciFan);
    }

    private void fibonacciTimeZonesCommand_Click(object sender, CommandEventArgs e)
    {
        DrawLineStudy(STOCKCHARTXLib.StudyType.lsFibonacciTimeZones);
    }

    private void quadrantLinesCommand_Click(object sender, CommandEventArgs e)
    {
        DrawLineStudy(STOCKCHARTXLib.StudyType.lsQuadrantLines);
    }

    private void raffRegressionCommand_Click(object sender, CommandEventArgs e)
    {
        DrawLineStudy(STOCKCHARTXLib.StudyType.lsRaffRegression);
    }

    private void errorChannelCommand_Click(object sender, CommandEventArgs e)
    {
        DrawLineStudy(STOCKCHARTXLib.StudyType.lsErrorChannel);
    }

    private void rectangleCommand_Click(object sender, CommandEventArgs e)
    {
        DrawLineStudy(STOCKCHARTXLib.StudyType.lsRectangle);
    }

    private void freehandCommand_Click(object sender, CommandEventArgs e)
    {
        DrawLineStudy(STOCKCHARTXLib.StudyType.lsFreehand);
    }

    private void speedLinesCommand_Click(object sender, CommandEventArgs e)
    {
        DrawLineStudy(STOCKCHARTXLib.StudyType.lsSpeedLines);
    }

    private void polylineCommand_Click(object sender, CommandEventArgs e)
    {
        DrawLineStudy(STOCKCHARTXLib.StudyType.lsPolyline);
    }

    #endregion

    #region Toolbars

    /// <summary>
    /// Applies the style parsed from the combo text to the active chart; a text that
    /// ParseChartStyle cannot handle throws, and the exception is silently ignored.
    /// </summary>
    private void symbolCombo_Click(object sender, CommandEventArgs e)
    {
        try
        {
            if (ActiveChart == null)
                return;
            ActiveChart.SetPriceStyle(QueryTemplates.ParseChartStyle(symbolCombo.HostedControl.Text));
        }
        catch (Exception)
        {
        }
    }

    private void periodCombo_Click(object sender, CommandEventArgs e)
    {
        // Passes both the displayed text and the selected index to AddIndicator.
        if (ActiveChart != null)
            ActiveChart.AddIndicator(periodCombo.HostedControl.Text, ((NComboBox)periodCombo.HostedControl).SelectedIndex);
    }

    private void loadGeneralTemplateCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
        {
            string filename = ShowOpenDialog(StringTable.Get(2108528252), StringTable.Get(2108528225));
            if (!string.IsNullOrEmpty(filename))
            {
                ActiveChart.Chart.LoadGeneralTemplate(filename);
            }
        }
    }

    private void zoomUserDefinedCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
            ActiveChart.Chart.ZoomUserDefined();
    }

    private void resetZoomChartCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
            ActiveChart.Chart.ResetZoom();
    }

    private void scrollLeftOnceCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
            ActiveChart.Chart.ScrollLeft(1);
    }

    private void scrollRightOnceCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
            ActiveChart.Chart.ScrollRight(1);
    }

    private void chartDefaultsCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
            ActiveChart.ApplyDefaults();
    }

    private void toggleLayersCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
            ActiveChart.ToggleLayers();
    }

    /// <summary>
    /// Changes the period from the toolbar: only when the active document is a chart panel does it
    /// request the default symbol with the given periodicity, interval and 200 bars. Any exception
    /// is swallowed.
    /// </summary>
    private void RequestActivePeriod(Periodicity periodicity, int interval)
    {
        try
        {
            CurrentDocument = dockManager.DocumentManager.ActiveDocument;
            if (CurrentDocument != null && CurrentDocument.Client.Name == StringTable.Get(2108551021))
            {
                ChartRequest request = new ChartRequest();
                DataSource source = new DataSource();
                // The request always uses AppConfig.DefaultSymbol, not the active chart's own
                // symbol.
                source.Symbol = AppConfig.DefaultSymbol;
                request.Source = source;
                request.Periodicity = periodicity;
                request.Interval = interval;
                // 200 bars stays within the 2000 limit in ShowChartRequest, so the request goes to
                // UpdateChart and not to the large-request path.
                request.BarCount = 200;
                ShowChartRequest(request);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// The interval counts periodicity units: Minutely with 15 requests 15-minute bars, while
    /// Hourly and longer periods use 1.
    /// </summary>
    private void oneMinuteCommand_Click(object sender, CommandEventArgs e)
    {
        RequestActivePeriod(Periodicity.Minutely, 1);
    }

    private void fiveMinuteCommand_Click(object sender, CommandEventArgs e)
    {
        RequestActivePeriod(Periodicity.Minutely, 5);
    }

    private void fifteenMinuteCommand_Click(object sender, CommandEventArgs e)
    {
        RequestActivePeriod(Periodicity.Minutely, 15);
    }

    private void thirtyMinuteCommand_Click(object sender, CommandEventArgs e)
    {
        RequestActivePeriod(Periodicity.Minutely, 30);
    }

    private void hourlyCommand_Click(object sender, CommandEventArgs e)
    {
        RequestActivePeriod(Periodicity.Hourly, 1);
    }

    private void dailyCommand_Click(object sender, CommandEventArgs e)
    {
        RequestActivePeriod(Periodicity.Daily, 1);
    }

    private void weeklyCommand_Click(object sender, CommandEventArgs e)
    {
        RequestActivePeriod(Periodicity.Weekly, 1);
    }

    private void monthlyCommand_Click(object sender, CommandEventArgs e)
    {
        RequestActivePeriod(Periodicity.Monthly, 1);
    }

    #endregion

    #region Help, experts and web pages

    private void helpPageCommand_Click(object sender, CommandEventArgs e)
    {
        OpenHelpPage();
    }

    private void OpenHelpPage()
    {
        OpenWebPage(Application.StartupPath + StringTable.Get(2108528151), StringTable.Get(2108528131));
    }

    private void helpCommand_Click(object sender, CommandEventArgs e)
    {
        new HelpDialog().ShowDialog();
    }

    private void homePageCommand_Click(object sender, CommandEventArgs e)
    {
        OpenWebPage(StringTable.Get(2108555198), StringTable.Get(2108554819));
    }

    private void resetChartLayoutCommand_Click(object sender, CommandEventArgs e)
    {
        if (ActiveChart != null)
            ActiveChart.ResetLayout();
    }

    private void showSettingsCommand_Click(object sender, CommandEventArgs e)
    {
        new SettingsDialog().ShowDialog();
    }

    private void showExpertAdvisorCommand_Click(object sender, CommandEventArgs e)
    {
        new ExpertAdvisorDialog(ExpertAdvisors, ActiveChart).ShowDialog(this);
    }

    /// <summary>
    /// The list is reloaded after the dialog closes, so changes made there are picked up.
    /// </summary>
    private void manageExpertsCommand_Click(object sender, CommandEventArgs e)
    {
        new ExpertAdvisorListDialog(ExpertAdvisors).ShowDialog(this);
        LoadExpertAdvisors();
    }

    /// <summary>
    /// Opens the expert dialog in create mode and reloads the list afterwards.
    /// </summary>
    private void newExpertCommand_Click(object sender, CommandEventArgs e)
    {
        ExpertAdvisorDialog dialog = new ExpertAdvisorDialog(ExpertAdvisors, ActiveChart);
        dialog.SetCreateMode(true);
        dialog.ShowDialog(this);
        LoadExpertAdvisors();
    }

    private void firstPageCommand_Click(object sender, CommandEventArgs e)
    {
        OpenWebPage(StringTable.Get(2108526037), StringTable.Get(2108526071));
    }

    private void secondPageCommand_Click(object sender, CommandEventArgs e)
    {
        OpenWebPage(StringTable.Get(2108526056), StringTable.Get(2108526009));
    }

    private void thirdPageCommand_Click(object sender, CommandEventArgs e)
    {
        OpenWebPage(StringTable.Get(2108525994), StringTable.Get(2108525646));
    }

    private void fourthPageCommand_Click(object sender, CommandEventArgs e)
    {
        OpenWebPage(StringTable.Get(2108525695), StringTable.Get(2108525578));
    }

    private void firstLinkCommand_Click(object sender, CommandEventArgs e)
    {
        OpenWebPage(StringTable.Get(2108525625), StringTable.Get(2108525769));
    }

    private void secondLinkCommand_Click(object sender, CommandEventArgs e)
    {
        OpenWebPage(StringTable.Get(2108525822), StringTable.Get(2108525709));
    }

    /// <summary>
    /// Any exception from the report form is swallowed.
    /// </summary>
    private void tradeReportCommand_Click(object sender, CommandEventArgs e)
    {
        try
        {
            using (TradeReportForm form = new TradeReportForm(this))
            {
                form.ShowDialog();
            }
        }
        catch (Exception)
        {
        }
    }

    private void pagedQueryCommand_Click(object sender, CommandEventArgs e)
    {
        using (PagedQueryForm form = new PagedQueryForm())
        {
            form.ShowDialog();
        }
    }

    /// <summary>
    /// Opens an order ticket preset to the default symbol; unless it is cancelled, the order it
    /// builds goes to the presenter. The dialog is disposed after CreateOrder has been called.
    /// </summary>
    private void orderTicketCommand_Click(object sender, CommandEventArgs e)
    {
        using (OrderTicketDialog dialog = new OrderTicketDialog(monitor))
        {
            dialog.SetSymbol(AppConfig.DefaultSymbol);
            // Only Cancel aborts; any other dialog result places the order.
            if (dialog.ShowDialog() == DialogResult.Cancel)
                return;
            Presenter.PlaceOrder(dialog.CreateOrder());
        }
    }

    /// <summary>
    /// Sends the trader id and the new password through the presenter; the outcome arrives later in
    /// HandleChangePwd. Errors thrown here are shown in a message box.
    /// </summary>
    private void changePasswordCommand_Click(object sender, CommandEventArgs e)
    {
        try
        {
            using (ChangePasswordDialog dialog = new ChangePasswordDialog())
            {
                if (dialog.ShowDialog() == DialogResult.Cancel)
                    return;
                Presenter.ChangePWD(TraderId, dialog.GetNewPassword());
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, StringTable.Get(2108525265), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }

    /// <summary>
    /// Loads the layout snapshot taken at the end of MainForm_Load, then requests a default chart
    /// of 200 five-minute bars. Before load completes layoutState is null, and the resulting
    /// exception appears in the message box.
    /// </summary>
    private void restoreLayoutCommand_Click(object sender, CommandEventArgs e)
    {
        try
        {
            layoutState.Load(layoutFileName);
            ChartRequest request = new ChartRequest();
            DataSource source = new DataSource();
            source.Symbol = AppConfig.DefaultSymbol;
            request.Source = source;
            request.Periodicity = Periodicity.Minutely;
            request.Interval = 5;
            request.BarCount = 200;
            OpenChart(request);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, StringTable.Get(2108525265), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }

    #endregion

    #region Charts and documents

    /// <summary>
    /// Null means the user chooses: the saved symbol is reset to the default and the selection
    /// dialog opens. A request of up to 2000 bars is logged and sent to the monitor; larger
    /// requests are dropped without a message.
    /// </summary>
    public void OpenChart(ChartRequest request)
    {
        if (request == null)
        {
            M4.Properties.Settings.Default.Symbol = AppConfig.DefaultSymbol;
            OpenChartFromSelection();
        }
        else if (request.BarCount <= 2000)
        {
            monitor.Messages.Add(StringTable.Get(2108528378) + monitor.DescribeRequest(request) + StringTable.Get(2108551140), LogCategories.MessageSeverity.Chart);
            // The callback does nothing with the chart it receives.
            monitor.RequestChart(request, delegate(StockChartPanel chart) { });
        }
    }

    /// <summary>
    /// Sends a request that updates a chart. It returns without effect when the monitor does not
    /// exist yet or the symbol is empty. Above 2000 bars it only logs a message and activates a
    /// fixed document by name; otherwise it logs and calls UpdateChart.
    /// </summary>
    public void ShowChartRequest(ChartRequest request)
    {
        if (monitor == null)
            return;
        if (string.IsNullOrEmpty(request.Source.Symbol))
            return;
        if (request.BarCount > 2000)
        {
            monitor.Messages.Add(StringTable.Get(2108528363) + request.Source.Symbol + StringTable.Get(2108528318), LogCategories.MessageSeverity.Chart);
            // Activates the first document whose client has that name; if there is none, nothing
            // is activated.
            foreach (NUIDocument doc in documentManager.Documents)
            {
                if (doc.Client.Name == StringTable.Get(2108546243))
                {
                    dockManager.DocumentManager.ActiveDocument = doc;
                    break;
                }
            }
        }
        else
        {
            monitor.Messages.Add(StringTable.Get(2108528378) + request.Source.Symbol + StringTable.Get(2108551140), LogCategories.MessageSeverity.Chart);
            monitor.UpdateChart(request, delegate(StockChartPanel chart) { });
        }
    }

    /// <summary>
    /// Same rules as ShowChartRequest, but the logged symbol goes through
    /// LocaleCodeMapper.ToLongCode and the request is sent with RequestChartKeyed. MainForm_Load
    /// uses it for the first chart.
    /// </summary>
    public void ShowChartRequestKeyed(ChartRequest request)
    {
        if (monitor == null)
            return;
        if (string.IsNullOrEmpty(request.Source.Symbol))
            return;
        if (request.BarCount > 2000)
        {
            monitor.Messages.Add(StringTable.Get(2108528363) + LocaleCodeMapper.ToLongCode(request.Source.Symbol) + StringTable.Get(2108528318), LogCategories.MessageSeverity.Chart);
            foreach (NUIDocument doc in documentManager.Documents)
            {
                if (doc.Client.Name == StringTable.Get(2108546243))
                {
                    dockManager.DocumentManager.ActiveDocument = doc;
                    break;
                }
            }
        }
        else
        {
            monitor.Messages.Add(StringTable.Get(2108528378) + LocaleCodeMapper.ToLongCode(request.Source.Symbol) + StringTable.Get(2108551140), LogCategories.MessageSeverity.Chart);
            monitor.RequestChartKeyed(request, delegate(StockChartPanel chart) { });
        }
    }

    /// <summary>
    /// Runs the script in the first browser document only and then activates that document; with no
    /// browser document, nothing happens.
    /// </summary>
    public void SendScriptToViews(string script)
    {
        foreach (NUIDocument doc in documentManager.Documents)
        {
            if (doc.Client is BrowserView)
            {
                ((BrowserView)doc.Client).ExecuteScript(script);
                documentManager.ActiveDocument = doc;
                break;
            }
        }
    }

    /// <summary>
    /// Reuses an open page whose title matches and navigates it again to that view's stored Url, so
    /// a different url argument for the same title is ignored. Otherwise it docks a new page with
    /// the given url and title.
    /// </summary>
    public void OpenWebPage(string url, string title)
    {
        foreach (NUIDocument doc in documentManager.Documents)
        {
            // Only documents whose client has the web page view name are checked, which is what
            // makes the cast below valid.
            if (doc.Client.Name != StringTable.Get(2108540154))
                continue;
            WebPageView view = (WebPageView)doc.Client;
            if (view.Title != title)
                continue;
            view.Browser.Navigate(view.Url);
            documentManager.ActiveDocument = doc;
            return;
        }
        WebPageView page = new WebPageView(url, title, this);
        page.Dock = DockStyle.Fill;
        NUIDocument newDoc = new NUIDocument(title, -1, page);
        dockManager.DocumentManager.AddDocument(newDoc);
    }

    /// <summary>
    /// Sets SelectedTheme, clears every theme check mark, then picks the color scheme and window
    /// frame that match the theme and checks its command. The scheme goes to the dock manager, both
    /// toolbars, the menu bar, this form and the global palette, and each chart, scheduler or
    /// browser document receives the theme name.
    /// </summary>
    public void ApplyColorScheme()
    {
        // SelectedTheme comes from a fixed table entry; the chain below compares it against the
        // four theme names.
        SelectedTheme = StringTable.Get(2108542354);
        // All four are cleared first, so exactly one is checked when a branch matches; if none
        // matches, none is checked and SelectedColorScheme keeps its previous value.
        secondThemeCommand.Checked = false;
        thirdThemeCommand.Checked = false;
        fourthThemeCommand.Checked = false;
        firstThemeCommand.Checked = false;

        if (SelectedTheme == StringTable.Get(2108542462))
        {
            SelectedColorScheme = ColorScheme.Windows7;
            Nevron.UI.WinForm.Controls.NUIManager.SetPredefinedFrame(PredefinedFrame.Windows7);
            firstThemeCommand.Checked = true;
        }
        else if (SelectedTheme == StringTable.Get(2108542441))
        {
            SelectedColorScheme = ColorScheme.Office2007Blue;
            Nevron.UI.WinForm.Controls.NUIManager.SetPredefinedFrame(PredefinedFrame.Office2007Blue);
            secondThemeCommand.Checked = true;
        }
        else if (SelectedTheme == StringTable.Get(2108528177))
        {
            SelectedColorScheme = ColorScheme.Default;
            Nevron.UI.WinForm.Controls.NUIManager.SetPredefinedFrame(PredefinedFrame.Default);
            fourthThemeCommand.Checked = true;
        }
        else if (SelectedTheme == StringTable.Get(2108542354))
        {
            SelectedColorScheme = ColorScheme.Office2007Black;
            Nevron.UI.WinForm.Controls.NUIManager.SetPredefinedFrame(PredefinedFrame.Office2007Black);
            thirdThemeCommand.Checked = true;
        }
        dockManager.Palette.Scheme = SelectedColorScheme;
        symbolToolbar.Palette.Scheme = SelectedColorScheme;
        chartToolbar.Palette.Scheme = SelectedColorScheme;
        mainMenuBar.Palette.Scheme = SelectedColorScheme;
        this.Palette.Scheme = SelectedColorScheme;
        // ApplyPalette pushes the global palette, just set, to the UI library's controls.
        NUIManager.Palette.Scheme = SelectedColorScheme;
        NUIManager.ApplyPalette();

        // Documents of other client types keep their look; only these three types receive the
        // theme name.
        foreach (NUIDocument e in documentManager.Documents)
        {
            if (e.Client is StockChartPanel)
                ((StockChartPanel)e.Client).ApplyTheme(SelectedTheme);
            else if (e.Client is AlertScheduler)
                ((AlertScheduler)e.Client).ApplyTheme(SelectedTheme);
            else if (e.Client is BrowserView)
                ((BrowserView)e.Client).ApplyTheme(SelectedTheme);
        }
        ActivePalette = Nevron.UI.WinForm.Controls.NUIManager.Palette;
    }

    /// <summary>
    /// Writes to panel 0, which is PositionStatusPanel in the panel order set by
    /// InitializeComponent.
    /// </summary>
    public void SetStatusText(string txt)
    {
        statusBar.Panels[0].Text = txt;
    }

    /// <summary>
    /// Keeps ActiveChart in step with the focused document. If the new document has the same client
    /// name as the previous one, chart commands are disabled first. A chart document becomes
    /// ActiveChart, its updates are stopped and started again, and it is marked active; the status
    /// text is cleared every time.
    /// </summary>
    private void OnActiveDocumentChanged(object sender, DocumentEventArgs arg)
    {
        bool documentDiffer = true;
        if (currentName == arg.Document.Client.Name)
        {
            documentDiffer = false;
        }

        if (!documentDiffer)
        {
            SetCommandsEnabled(false);
        }
        if (arg.Document.Client.Name == StringTable.Get(2108551021))
        {
            ActiveChart = (StockChartPanel)arg.Document.Client;
            ActiveChart.StopUpdates();
            ActiveChart.StartUpdates();
            ActiveChart.SetActive(true);
        }
        // Clearing here keeps status text from the previous document from staying on screen.
        SetStatusText(string.Empty);
        currentName = arg.Document.Client.Name;
    }

    /// <summary>
    /// Acts only on the first activation after a document closes, signalled by isActiveChanged: it
    /// makes a newly active chart the ActiveChart and records the document for
    /// CloseCurrentDocument.
    /// </summary>
    private void OnDocumentActivate(object sender, DocumentEventArgs arg)
    {
        if (isActiveChanged)
        {
            isActiveChanged = false;

            if (arg.Document.Client.Name == StringTable.Get(2108551021))
            {
                ActiveChart = (StockChartPanel)arg.Document.Client;
                ActiveChart.SetActive(true);
            }
            activeDocument = arg.Document;
        }
    }

    /// <summary>
    /// Decides whether a document may close and releases what it holds. A chart with Version above
    /// 0 stays open with a message; otherwise it is unsubscribed from the monitor and released. Two
    /// fixed documents can never close, script alert panels stop and save their script, and
    /// journals save their entries.
    /// </summary>
    private void OnDocumentClosing(object sender, DocumentCancelEventArgs arg)
    {
        // Commands are disabled even when the close is then cancelled.
        this.SetCommandsEnabled(false);
        string name = arg.Document.Client.Name;
        if (name != null)
        {
            if (name == StringTable.Get(2108551021))
            {
                StockChartPanel chart = (StockChartPanel)arg.Document.Client;
                // Version above 0 blocks the close; the early return also leaves isActiveChanged
                // unchanged.
                if (chart.Version > 0)
                {
                    System.Windows.Forms.MessageBox.Show(StringTable.Get(2108524829), StringTable.Get(2108551105), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    arg.Cancel = true;
                    return;
                }
                // The panel is unsubscribed from its request source before Release is called on
                // it.
                monitor.Unsubscribe(chart.ChartRequestState.Source, chart);
                chart.Release();
            }
            else if (name == StringTable.Get(2108546243))
            {
                arg.Cancel = true;
            }
            else if (name == StringTable.Get(2108541834))
            {
                arg.Cancel = true;
            }
            else if (name == StringTable.Get(2108554353))
            {
                ScriptAlertPanel panel = (ScriptAlertPanel)arg.Document.Client;
                panel.StopSeries();
                panel.SaveScript(true);
            }
            else if (name == StringTable.Get(2108524864))
            {
                JournalView journal = (JournalView)arg.Document.Client;
                journal.SaveEntries();
            }
        }
        // Set on every close that does not return early above, including the cancelled closes of
        // the two fixed documents.
        isActiveChanged = true;
    }

    /// <summary>
    /// Removes the document recorded by OnDocumentInserted or OnDocumentActivate; if focus moved
    /// without a close, that may not be the document on screen.
    /// </summary>
    public void CloseCurrentDocument()
    {
        if (activeDocument != null)
            dockManager.DocumentManager.RemoveDocument(activeDocument);
    }

    /// <summary>
    /// The most recently inserted document becomes activeDocument even before it is focused.
    /// </summary>
    private void OnDocumentInserted(object sender, Nevron.UI.WinForm.Controls.DocumentEventArgs e)
    {
        this.activeDocument = e.Document;
    }

    /// <summary>
    /// Reads a workspace file made of marked sections. Symbol lines (section 1) are collected
    /// without duplicates, and chart file paths (section 2) are turned back into chart requests and
    /// opened. Afterwards it activates a fixed document and hands the symbol list to the monitor.
    /// </summary>
    public void LoadWorkspace()
    {
        // Cancelling the dialog yields an empty path, which File.Exists rejects.
        string fileToLoad = ShowOpenDialog(StringTable.Get(2108524856), string.Empty);
        if (!System.IO.File.Exists(fileToLoad))
            return;
        System.Collections.Generic.List<string> contentRows = new System.Collections.Generic.List<string>();
        // The whole file is read into memory first, so the file itself is not held open while
        // charts are requested.
        System.IO.StreamReader reader = new System.IO.StreamReader(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(fileToLoad)));
        // -1 means no header has been seen yet; lines before the first header, and every line of
        // section 3, match no case in the switch and are skipped.
        int section = -1;
        while (!reader.EndOfStream)
        {
            string line = reader.ReadLine();
            if (line == StringTable.Get(2108540850))
            {
                section = 1;
                continue;
            }
            if (line == StringTable.Get(2108525019))
            {
                section = 2;
                continue;
            }
            if (line == StringTable.Get(2108525006))
            {
                section = 3;
                continue;
            }
            switch (section)
            {
                case 1:
                    // Symbols are trimmed, and blank or repeated lines skipped: ' ABC ' followed
                    // by 'ABC' gives one entry.
                    line = line.Trim();
                    if (line.Length > 0 & contentRows.IndexOf(line) == -1)
                    {
                        contentRows.Add(line);
                    }
                    break;
                case 2:
                    // Takes the file name after the last backslash and splits it on '_'. For
                    // 'ABC_p_5_200' followed by the suffix, the parts are symbol 'ABC', period
                    // 'p', interval 5, and bar count 200 once the suffix is removed.
                    string[] nameParts = line.Substring(line.LastIndexOf('\\') + 1).Split(new char[] { '_' });
                    // Names that do not split into exactly four parts, such as one whose symbol
                    // contains '_', are skipped without a message.
                    if (nameParts.Length == 4)
                    {
                        ChartRequest info = new ChartRequest();
                        // nameParts[0] no longer contains a backslash, so this split returns it
                        // whole.
                        string[] pathParts = nameParts[0].Split(new char[] { '\\' });
                        DataSource source = new DataSource();
                        source.Symbol = pathParts[pathParts.Length - 1];
                        info.Source = source;
                        info.Interval = Convert.ToInt32(nameParts[2]);
                        // Removes the suffix that SaveWorkspace appends; Convert.ToInt32 throws on
                        // any other leftover text, which ends the load.
                        nameParts[3] = nameParts[3].Replace(StringTable.Get(2108525054), string.Empty);
                        info.BarCount = Convert.ToInt32(nameParts[3]);
                        string period = nameParts[1];
                        // A period text that matches none of the four names leaves Periodicity at
                        // its default value.
                        if (period == StringTable.Get(2108539089))
                            info.Periodicity = Periodicity.Minutely;
                        else if (period == StringTable.Get(2108539074))
                            info.Periodicity = Periodicity.Hourly;
                        else if (period == StringTable.Get(2108550741))
                            info.Periodicity = Periodicity.Daily;
                        else if (period == StringTable.Get(2108539125))
                            info.Periodicity = Periodicity.Weekly;
                        // Goes through OpenChart, so a request above 2000 bars is dropped.
                        OpenChart(info);
                    }
                    break;
            }
        }
        reader.Close();
        Nevron.UI.WinForm.Controls.NUIDocument doc = documentManager.GetDocumentByText(StringTable.Get(2108525041));
        if (doc != null)
        {
            documentManager.ActiveDocument = doc;
        }
        // The monitor receives the symbol list only after every chart request has been issued.
        monitor.SetSymbols(contentRows);
    }

    /// <summary>
    /// Writes a workspace in the layout LoadWorkspace reads: a header, one line per monitor symbol,
    /// a second header, then the path of each chart. Each chart is first saved into a folder under
    /// the startup path. Charts are saved even if the final save dialog is cancelled.
    /// </summary>
    public void SaveWorkspace()
    {
        string result = StringTable.Get(2108524958);
        List<string> symbols = monitor.GetSymbols();
        for (int i = 0; i < symbols.Count; i++)
        {
            result = result + symbols[i] + StringTable.Get(2108552590);
        }
        result += StringTable.Get(2108524942);
        string dir = Application.StartupPath + StringTable.Get(2108524991);
        System.IO.Directory.CreateDirectory(dir);
        for (int i = 0; i < documentManager.Documents.Length; i++)
        {
            if (documentManager.Documents[i].Client.Name == StringTable.Get(2108551021))
            {
                StockChartPanel chart = (StockChartPanel)documentManager.Documents[i].Client;
                ChartRequest request = chart.CloneChartRequest();
                // The name joins source, periodicity, interval and bar count with a separator and
                // adds a suffix. LoadWorkspace recovers them by splitting on '_' and expecting
                // four parts, and compares the periodicity text against fixed names.
                string chartFileName = string.Concat(new object[] {
                    request.Source,
                    StringTable.Get(2108524976),
                    request.Periodicity,
                    StringTable.Get(2108524976),
                    Convert.ToString(request.Interval),
                    StringTable.Get(2108524976),
                    Convert.ToString(request.BarCount),
                    StringTable.Get(2108525054) });
                chart.SaveChart(dir + chartFileName);
                result = result + dir + chartFileName + StringTable.Get(2108552590);
            }
        }
        // Only the workspace text file depends on this dialog; an empty path means cancel, and
        // then nothing is written.
        string filename = ShowSaveDialog(StringTable.Get(2108524856));
        if (filename != string.Empty)
        {
            System.IO.StreamWriter writer = new System.IO.StreamWriter(filename);
            writer.Write(result);
            writer.Close();
        }
    }

    /// <summary>
    /// Does nothing before the monitor exists; a dialog that returns null opens nothing.
    /// </summary>
    public void OpenChartFromSelection()
    {
        if (monitor != null)
        {
            ChartRequest request = new ChartSelectionDialog().SelectChart();
            if (request != null)
                OpenChart(request);
        }
    }

    #endregion

    #region Connection

    /// <summary>
    /// Shows the modal login dialog owned by Instance and keeps it in ActiveConnectionDialog for
    /// the ping code. Abort ends the application; any other result lets startup continue.
    /// </summary>
    public void ShowConnectionDialog(bool reconnect)
    {
        if (Instance == null)
            Instance = this;
        ActiveConnectionDialog = new LoginForm(reconnect, Instance);
        // ShowDialog blocks, so MainForm_Load does not go on until the dialog is closed or hidden.
        DialogResult result = ActiveConnectionDialog.ShowDialog(Instance);
        if (result == DialogResult.Abort)
        {
            Application.Exit();
        }
    }

    /// <summary>
    /// Startup sequence: optional update check, login, window placement, docking layout, monitor
    /// and order views, first chart, layout snapshot, then the ping chain and the reconnect thread.
    /// An exception at any step skips the remaining steps and is shown in a message box.
    /// </summary>
    private void MainForm_Load(object sender, EventArgs e)
    {
        webMenu.Properties.Visible = false;
        try
        {
            UiSession.Initialize();
            try
            {
                AppConfig.FirstSetting = System.Configuration.ConfigurationManager.AppSettings[StringTable.Get(2108524968)];
                AppConfig.SecondSetting = System.Configuration.ConfigurationManager.AppSettings[StringTable.Get(2108524635)];
                AppConfig.SiteId = System.Configuration.ConfigurationManager.AppSettings[StringTable.Get(2108524624)];
                // A configured site id starts the update check; a failure while reading these
                // settings is swallowed so that startup continues.
                if (AppConfig.SiteId != string.Empty)
                {
                    AutoUpdaterDotNET.AutoUpdater.Start(string.Format(StringTable.Get(2108524614), AppConfig.SiteId));
                }
            }
            catch (Exception)
            {
            }
            ShowConnectionDialog(false);
            // The form is made fully transparent while loading progress is reported through
            // UiSession.
            Opacity = 0d;
            UiSession.BeginLoading();
            ((NComboBox)symbolCombo.HostedControl).SelectedIndex = 0;
            ToggleYGridCommand.Checked = true;
            ToggleHorizontalSeparatorsCommand.Checked = true;
            ToggleThreeDCommand.Checked = true;
            // No chart is open yet, so the chart commands start disabled; open and new chart are
            // then enabled explicitly.
            SetCommandsEnabled(false);
            ExportTemplateCommand.Enabled = false;
            OpenChartCommand.Enabled = true;
            newChartCommand.Enabled = true;
            ((NComboBox)periodCombo.HostedControl).SelectedIndex = 0;
            UiSession.Progress().Report(StringTable.Get(2108524645));
            ApplyColorScheme();
            // A saved position restores the bounds with a floor of 800 x 550, so a smaller saved
            // size grows: 640 x 480 becomes 800 x 550.
            if (!M4.Properties.Settings.Default.LastPos.IsEmpty)
            {
                StartPosition = FormStartPosition.Manual;
                Location = M4.Properties.Settings.Default.LastPos;
                Size = M4.Properties.Settings.Default.LastSize;
                if (Width < 800)
                    Width = 800;
                if (Height < 550)
                    Height = 550;
            }
            // For a saved maximized state the form is hidden, sized to the primary screen,
            // maximized, given the saved size again, and then shown.
            if (M4.Properties.Settings.Default.WindowState == FormWindowState.Maximized)
            {
                Visible = false;
                Application.DoEvents();
                Height = Screen.PrimaryScreen.Bounds.Height;
                Width = Screen.PrimaryScreen.Bounds.Width;
                WindowState = FormWindowState.Maximized;
                Width = M4.Properties.Settings.Default.LastSize.Width;
                Height = M4.Properties.Settings.Default.LastSize.Height;
                Application.DoEvents();
                Visible = true;
            }
            // The root zone holds mainZone, with leftHost carrying the monitor panel beside the
            // document area, and bottomHost carrying the orders, positions and history panels. The
            // three spare panels are configured below but never added to a host.
            NDockZone mainZone = new NDockZone();
            NDockingPanelHost leftHost = new NDockingPanelHost();
            NDockingPanelHost bottomHost = new NDockingPanelHost();
            monitorPanel = new NDockingPanel();
            spareDockingPanel1 = new NDockingPanel();
            ordersPanel = new NDockingPanel();
            positionsPanel = new NDockingPanel();
            historyPanel = new NDockingPanel();
            spareDockingPanel2 = new NDockingPanel();
            spareDockingPanel3 = new NDockingPanel();
            UiSession.Progress().Report(false);
            UiSession.Progress().Report(StringTable.Get(2108524562));
            dockManager.RootContainer.RootZone.AddChild(mainZone);
            dockManager.RootContainer.RootZone.AddChild(bottomHost);
            // Set after both children are added, replacing the Horizontal orientation from
            // InitializeComponent.
            dockManager.RootContainer.RootZone.Orientation = Orientation.Vertical;
            UiSession.Progress().Report(true);
            UiSession.Progress().Report(StringTable.Get(2108524599));
            mainZone.AddChild(leftHost);
            mainZone.AddChild(dockManager.DocumentManager.DocumentViewHost);
            mainZone.Name = StringTable.Get(2108524765);
            mainZone.Orientation = Orientation.Horizontal;
            mainZone.Index = 0;
            UiSession.Progress().Report(StringTable.Get(2108524745));
            leftHost.AddChild(monitorPanel);
            leftHost.Name = StringTable.Get(2108524783);
            leftHost.Orientation = Orientation.Horizontal;
            leftHost.Index = 0;
            UiSession.Progress().Report(StringTable.Get(2108524699));
            bottomHost.AddChild(ordersPanel);
            bottomHost.AddChild(positionsPanel);
            bottomHost.AddChild(historyPanel);
            bottomHost.Name = StringTable.Get(2108524735);
            bottomHost.Orientation = Orientation.Horizontal;
            bottomHost.Index = 1;
            UiSession.Progress().Report(StringTable.Get(2108524713));
            monitorPanel.Location = new Point(1, 24);
            monitorPanel.Name = StringTable.Get(2108525387);
            monitorPanel.TabIndex = 1;
            monitorPanel.Text = StringTable.Get(2108525427);
            monitorPanel.Key = StringTable.Get(2108525387);
            // The fixed panels cannot be hidden, auto-hidden, floated or edited.
            monitorPanel.Permissions.AllowAutoHide = false;
            monitorPanel.Permissions.AllowHide = false;
            monitorPanel.Permissions.AllowFloat = false;
            monitorPanel.Permissions.Editable = false;
            monitorPanel.Size = new Size(600, 700);
            monitorPanel.SizeInfo.PrefferedSize = new Size(600, 700);
            // The monitor must exist before the order views below, which take it in their
            // constructors.
            StatusMonitor statusMonitor = new StatusMonitor(this);
            statusMonitor.Dock = DockStyle.Fill;
            monitor = statusMonitor;
            monitorPanel.Controls.Add(monitor);
            spareDockingPanel1.Location = new Point(1, 24);
            spareDockingPanel1.Name = StringTable.Get(2108525412);
            spareDockingPanel1.Size = new Size(198, 357);
            spareDockingPanel1.TabIndex = 2;
            spareDockingPanel1.Text = StringTable.Get(2108525324);
            spareDockingPanel2.Location = new Point(1, 24);
            spareDockingPanel2.Name = StringTable.Get(2108525313);
            spareDockingPanel2.Size = new Size(198, 130);
            spareDockingPanel2.TabIndex = 3;
            spareDockingPanel2.Text = StringTable.Get(2108525354);
            spareDockingPanel3.Location = new Point(1, 24);
            spareDockingPanel3.Name = StringTable.Get(2108525344);
            spareDockingPanel3.Size = new Size(198, 130);
            spareDockingPanel3.TabIndex = 4;
            spareDockingPanel3.Text = StringTable.Get(2108525509);
            UiSession.Progress().Report(StringTable.Get(2108525558));
            ordersPanel.Location = new Point(1, 24);
            ordersPanel.Name = StringTable.Get(2108525471);
            ordersPanel.TabIndex = 1;
            ordersPanel.Text = StringTable.Get(2108525447);
            ordersPanel.Key = StringTable.Get(2108525471);
            ordersPanel.Permissions.AllowAutoHide = false;
            ordersPanel.Permissions.AllowHide = false;
            ordersPanel.Permissions.AllowFloat = false;
            ordersPanel.Permissions.Editable = false;
            ordersPanel.Size = new Size(800, 300);
            ordersPanel.SizeInfo.PrefferedSize = new Size(800, 300);
            OrdersView ordersView = new OrdersView(this, monitor);
            ordersView.Dock = DockStyle.Fill;
            // The three order views stay hidden until the first chart request has been sent.
            ordersView.Visible = false;
            OrdersView = ordersView;
            ordersPanel.Controls.Add(OrdersView);
            UiSession.Progress().Report(StringTable.Get(2108525498));
            positionsPanel.Location = new Point(1, 24);
            positionsPanel.Name = StringTable.Get(2108525474);
            positionsPanel.TabIndex = 2;
            positionsPanel.Text = StringTable.Get(2108525129);
            positionsPanel.Key = StringTable.Get(2108525474);
            positionsPanel.Permissions.AllowAutoHide = false;
            positionsPanel.Permissions.AllowHide = false;
            positionsPanel.Permissions.AllowFloat = false;
            positionsPanel.Permissions.Editable = false;
            positionsPanel.Size = new Size(800, 300);
            positionsPanel.SizeInfo.PrefferedSize = new Size(800, 300);
            OrdersView2 positionsView = new OrdersView2(this, monitor);
            positionsView.Dock = DockStyle.Fill;
            positionsView.Visible = false;
            PositionsView = positionsView;
            positionsPanel.Controls.Add(PositionsView);
            UiSession.Progress().Report(StringTable.Get(2108525180));
            historyPanel.Location = new Point(1, 24);
            historyPanel.Name = StringTable.Get(2108525156);
            historyPanel.TabIndex = 3;
            historyPanel.Text = StringTable.Get(2108525067);
            historyPanel.Key = StringTable.Get(2108525156);
            historyPanel.Permissions.AllowAutoHide = false;
            historyPanel.Permissions.AllowHide = false;
            historyPanel.Permissions.AllowFloat = false;
            historyPanel.Permissions.Editable = false;
            historyPanel.Size = new Size(800, 300);
            historyPanel.SizeInfo.PrefferedSize = new Size(800, 300);
            OrdersView3 historyView = new OrdersView3(this, monitor);
            historyView.Dock = DockStyle.Fill;
            historyView.Visible = false;
            HistoryView = historyView;
            historyPanel.Controls.Add(HistoryView);
            // A LocaleCodeMapper is constructed, and not kept, just before the first call that
            // maps codes through LocaleCodeMapper.
            new LocaleCodeMapper();
            UiSession.Progress().Report(StringTable.Get(2108525118));
            // First chart: default symbol, 5-minute bars, 200 bars, sent through the keyed path.
            ChartRequest request = new ChartRequest();
            DataSource source = new DataSource();
            source.Symbol = AppConfig.DefaultSymbol;
            request.Source = source;
            request.Periodicity = Periodicity.Minutely;
            request.Interval = 5;
            request.BarCount = 200;
            ShowChartRequestKeyed(request);
            OrdersView.Visible = true;
            PositionsView.Visible = true;
            HistoryView.Visible = true;
            // ApplyColorScheme runs a second time, so the panels and documents created since the
            // first call are included.
            ApplyColorScheme();
            layoutState = new NDockingFrameworkState(dockManager);
            layoutState.PersistDocuments = true;
            layoutState.PersistStyles = true;
            layoutState.Format = Nevron.Serialization.PersistencyFormat.Binary;
            layoutFileName = StringTable.Get(2108525094);
            // The snapshot is saved right away, so restoreLayoutCommand always returns to this
            // initial layout.
            layoutState.Save(layoutFileName);
            // The completion handler has to be attached before the first ping is sent, because it
            // starts every ping after that.
            pingSender.PingCompleted += new PingCompletedEventHandler(this.pingSender_PingCompleted);
            pingThread = new Thread(new ThreadStart(StartPinging));
            pingThread.Start();
            // reconnectStarted keeps a repeated load from starting a second loop.
            if (!reconnectStarted)
            {
                reconnectStarted = true;
                new Thread(new ThreadStart(ReconnectLoop)).Start();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, StringTable.Get(2108525265), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }

    /// <summary>
    /// Every 7 seconds, while not authenticated, logs an attempt and asks the presenter to connect
    /// and authenticate. The loop lasts as long as reconnectStarted is true, which nothing here
    /// clears; FormClosing ends the process with Kill instead.
    /// </summary>
    private void ReconnectLoop()
    {
        while (reconnectStarted)
        {
            if (!IsAuthenticated)
            {
                if (monitor != null)
                    monitor.Messages.Add(StringTable.Get(2108525301), LogCategories.MessageSeverity.Info);
                Presenter.ConnectAndAuthenticate(false);
            }
            Thread.Sleep(7000);
        }
    }

    private void StartPinging()
    {
        SendPing();
    }

    /// <summary>
    /// Sends one asynchronous ping to the host typed in the login dialog, after a 1-second pause.
    /// If the host or port text is empty, or the dialog is null, no ping is sent and the chain
    /// stops, because only a completed ping schedules the next one.
    /// </summary>
    private void SendPing()
    {
        try
        {
            if (ActiveConnectionDialog.ServerHost != string.Empty && ActiveConnectionDialog.ServerPortText != string.Empty)
            {
                Thread.Sleep(1000);
                pingSender.SendAsync(ActiveConnectionDialog.ServerHost, waiter);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Updates the ping statistics and the status, then schedules the next ping. A cancelled,
    /// failed or unsuccessful ping counts as a 10000 ms round trip, which is a timeout. Any
    /// exception, for example from statistics text that cannot be parsed, is swallowed, and the
    /// chain then stops because PingAgain is never queued.
    /// </summary>
    private void pingSender_PingCompleted(object sender, PingCompletedEventArgs e)
    {
        try
        {
            long roundtrip = 10000L;
            bool failed = true;
            if (!e.Cancelled && e.Error == null && e.Reply.Status == IPStatus.Success)
            {
                roundtrip = e.Reply.RoundtripTime;
                failed = false;
            }
            // Above 9999 ms is a timeout even for a successful reply, but only a failed ping is
            // counted as lost below.
            if (roundtrip > 9999L)
            {
                lastPingText = StringTable.Get(2108525204);
                ConsecutiveTimeouts++;
            }
            else
            {
                lastPingText = roundtrip.ToString();
                // Example: totals '300|3' and a 50 ms reply give sum 350, count 4 and an integer
                // average of 87.
                string[] totals = pingTotals.Split('|');
                roundtrip = long.Parse(totals[0]) + roundtrip;
                long count = long.Parse(totals[1]) + 1L;
                pingTotals = roundtrip.ToString() + StringTable.Get(2108544663) + count.ToString();
                long average = roundtrip / count;
                averagePingText = average.ToString();
                ConsecutiveTimeouts = 0;
            }
            // Example: loss text starting with '1/9' and a failed ping give 2 lost of 10 sent,
            // which is 20 percent.
            string[] lossParts = lossStatsText.Split(' ')[0].Split('/');
            long lost = long.Parse(lossParts[0]) + (failed ? 1 : 0);
            long sent = long.Parse(lossParts[1]) + 1L;
            double lossPercent = 1d * lost / sent * 100d;
            lossStatsText = string.Format(StringTable.Get(2108525189), lost, sent, lossPercent);
            // Twelve timeouts in a row turn the flag false; one reply under 10000 ms resets the
            // count and turns it true again.
            if (ConsecutiveTimeouts < 12)
                IsLatencyGood = true;
            else
                IsLatencyGood = false;
            PingSummaryText = string.Format(StringTable.Get(2108525231), lastPingText, averagePingText);
            UpdateStatusSafe(StatusHeaderText, PingSummaryText, IsLatencyGood);
            ((AutoResetEvent)e.UserState).Set();
            // The next ping starts on a thread-pool thread only after the current request has
            // completed, since one Ping instance cannot have two requests in flight.
            ThreadPool.QueueUserWorkItem(new WaitCallback(PingAgain));
        }
        catch (Exception)
        {
        }
    }

    private void PingAgain(object state)
    {
        SendPing();
    }

    /// <summary>
    /// Blocks the calling thread until the status update has run on the UI thread through Invoke.
    /// Errors, such as the form having no handle yet or being disposed, are swallowed.
    /// </summary>
    public void UpdateStatusSafe(string statusText, string summaryText, bool isOk)
    {
        StatusUpdateState state = new StatusUpdateState();
        state.statusText = statusText;
        state.summaryText = summaryText;
        state.isOk = isOk;
        state.owner = this;
        try
        {
            Invoke(new MethodInvoker(state.Apply));
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Sends a keep-alive every 5 seconds while the presenter's socket exists; send errors are
    /// ignored so the timer keeps running.
    /// </summary>
    private void refreshTimer_Tick(object sender, EventArgs e)
    {
        try
        {
            if (MainPresenter._socket != null)
                Presenter.SendActive(TraderId);
        }
        catch (Exception)
        {
        }
    }

    #endregion

    #region AsyncWorking

    /// <summary>
    /// Posts the delegate to the context captured by UiOperation, so it runs later on the UI thread
    /// and the caller does not wait.
    /// </summary>
    private void UpdateUIComponent(System.Action inner)
    {
        UiOperation.Post(delegate(object state)
        {
            inner();
        }, null);
    }

    #endregion

    #region Messages

    private void AppendLog(System.Drawing.Color color, string info)
    {
    }

    /// <summary>
    /// Shows the stored error on the UI thread. For one specific code, closing the box with OK also
    /// calls QueryTemplates.Shutdown; other codes only show the box.
    /// </summary>
    private void ShowMessage()
    {
        try
        {
            if (messageCode == StringTable.Get(2108525904))
            {
                if (MessageBox.Show(messageText, StringTable.Get(2108551105), MessageBoxButtons.OK, MessageBoxIcon.Hand) == DialogResult.OK)
                {
                    QueryTemplates.Shutdown();
                }
            }
            else
            {
                MessageBox.Show(messageText, StringTable.Get(2108551105), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Runs on a short-lived thread: BeginInvoke hands ShowMessage to the UI thread and returns, so
    /// the thread ends at once.
    /// </summary>
    private void BeginShowMessage()
    {
        try
        {
            BeginInvoke(new MethodInvoker(ShowMessage));
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// When the first argument contains a fixed marker, it is split on '|' into code and text;
    /// otherwise the code is empty. For example, 'E1|Bad login|x' gives code 'E1' and text 'Bad
    /// login', and fields after the second are dropped. With no arguments or an empty first one,
    /// the previous code and text are shown again.
    /// </summary>
    private void ShowErrorMessage(string fmt, object[] args)
    {
        try
        {
            if (args.Length > 0 && args[0].ToString() != string.Empty)
            {
                if (args[0].ToString().Contains(StringTable.Get(2108544663)))
                {
                    messageCode = args[0].ToString().Split('|')[0];
                    messageText = args[0].ToString().Split('|')[1];
                }
                else
                {
                    messageCode = string.Empty;
                    messageText = args[0].ToString();
                }
            }
            messageShowThread = new Thread(new ThreadStart(BeginShowMessage));
            messageShowThread.Start();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Info messages are formatted with string.Format, which throws FormatException when fmt refers
    /// to an argument that is not given.
    /// </summary>
    void IMainView.LogInfo(string fmt, params object[] args)
    {
        LogFormatted(fmt, args);
    }

    /// <summary>
    /// Errors go to a message box instead of the log.
    /// </summary>
    void IMainView.LogError(string fmt, params object[] args)
    {
        ShowErrorMessage(fmt, args);
    }

    private void LogFormatted(string fmt, object[] args)
    {
        AppendLog(Color.Transparent, string.Format(fmt, args));
    }

    /// <summary>
    /// Same thread-then-BeginInvoke pattern as BeginShowMessage, used for the order result dialog.
    /// </summary>
    private void BeginShowOrderResult()
    {
        try
        {
            BeginInvoke(new MethodInvoker(ShowOrderResult));
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Shows the order result from lastPlaceOrderAns. For buy or sell orders the confirm button
    /// starts disabled, and the modal dialog waits for ShowOrderFilled to fill in the text and
    /// enable it. For other order types a different message is shown, and OK reloads the three
    /// order views.
    /// </summary>
    private void ShowOrderResult()
    {
        // The form is also stored in orderConfirmForm, so ShowOrderFilled, posted to the UI thread
        // while this dialog's modal loop runs, can reach it.
        using (OrderConfirmForm form = orderConfirmForm = new OrderConfirmForm())
        {
            if (lastPlaceOrderAns.OrderInfo.OrderTypeReal == TradeType.Buy ||
               lastPlaceOrderAns.OrderInfo.OrderTypeReal == TradeType.Sell)
            {
                orderConfirmForm.MessageLabel.Text = StringTable.Get(2108525895);
                orderConfirmForm.ConfirmButton.Enabled = false;
                orderConfirmForm.ShowDialog();
            }
            else
            {
                orderConfirmForm.MessageLabel.Text = StringTable.Get(2108525942);
                if (orderConfirmForm.ShowDialog() == DialogResult.OK)
                {
                    OrdersView.LoadOrders(StringTable.Get(2108548836), StringTable.Get(2108544123));
                    PositionsView.LoadOrders(StringTable.Get(2108544123), StringTable.Get(2108544123));
                    HistoryView.LoadOrders(StringTable.Get(2108544115), StringTable.Get(2108544123));
                }
            }
        }
    }

    /// <summary>
    /// Copies the answer's order fields into a new lastPlaceOrderAns, so the dialog works from that
    /// snapshot, and starts the thread that shows it. The answer's message is passed to the info
    /// log first.
    /// </summary>
    void IMainView.LogInfoOrder(PlaceOrderAnswer answer, params object[] args)
    {
        try
        {
            LogFormatted("{0}", new object[] { answer.Message });
            lastPlaceOrderAns = new PlaceOrderAnswer();
            lastPlaceOrderAns.OrderInfo = new OrderInfo();
            lastPlaceOrderAns.OrderInfo.Symbol = answer.OrderInfo.Symbol;
            lastPlaceOrderAns.OrderInfo.Quantity = answer.OrderInfo.Quantity;
            lastPlaceOrderAns.OrderInfo.Price = answer.OrderInfo.Price;
            lastPlaceOrderAns.OrderInfo.OrderType = answer.OrderInfo.OrderType;
            lastPlaceOrderAns.OrderInfo.TicketId = answer.OrderInfo.TicketId;
            lastPlaceOrderAns.OrderInfo.OrderTypeReal = answer.OrderInfo.OrderTypeReal;
            placeOrderThread = new Thread(new ThreadStart(BeginShowOrderResult));
            placeOrderThread.Start();
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    #endregion

    /// <summary>
    /// These presenter callbacks run their work on the UI thread through UpdateUIComponent before
    /// they touch state or controls.
    /// </summary>
    public void HandleConnectionLost()
    {
        UpdateUIComponent(delegate()
        {
            IsAuthenticated = false;
        });
    }

    /// <summary>
    /// Marks the session authenticated, which stops ReconnectLoop's retries, hides the login dialog
    /// and logs success.
    /// </summary>
    public void HandleAuthenticated()
    {
        UpdateUIComponent(delegate()
        {
            IsAuthenticated = true;
            // Hiding the modal login dialog ends its ShowDialog, so ShowConnectionDialog returns.
            ActiveConnectionDialog.Visible = false;
            if (monitor != null)
                monitor.Messages.Add(StringTable.Get(2108525698), LogCategories.MessageSeverity.Info);
        });
    }

    public void HandleAuthenticationFailed()
    {
        UpdateUIComponent(delegate()
        {
        });
    }

    /// <summary>
    /// Defers ShowOrderFilled to the UI thread.
    /// </summary>
    public void HandleOrderFilledNotification(OrderInfo info)
    {
        UpdateUIComponent(delegate()
        {
            ShowOrderFilled(info);
        });
    }

    /// <summary>
    /// For buy and sell fills, formats a message and, if the confirm form exists, puts the text on
    /// it and enables its button. Every call then reloads orders, positions and history, and plays
    /// a sound file when that file exists. All errors are swallowed.
    /// </summary>
    public void ShowOrderFilled(OrderInfo info)
    {
        try
        {
            if (info.OrderTypeReal == TradeType.Buy || info.OrderTypeReal == TradeType.Sell)
            {
                string text = String.Format(StringTable.Get(2108525927), info.Id, info.OrderTypeReal, info.Quantity, info.Symbol, info.Price);
                if (orderConfirmForm != null)
                {
                    orderConfirmForm.ConfirmButton.Enabled = true;
                    orderConfirmForm.MessageLabel.Text = text;
                }
            }
            OrdersView.LoadOrders(StringTable.Get(2108548836), StringTable.Get(2108544123));
            PositionsView.LoadOrders(StringTable.Get(2108544123), StringTable.Get(2108544123));
            HistoryView.LoadOrders(StringTable.Get(2108544115), StringTable.Get(2108544123));
            if (System.IO.File.Exists(Application.StartupPath + StringTable.Get(2108525866)))
            {
                try
                {
                    NativeFileWriter.PlaySound(Application.StartupPath + StringTable.Get(2108525866), 0, 131073);
                }
                catch (Exception)
                {
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Shows a success or a failure message box on the UI thread, depending on ISSUCCESSFUL.
    /// </summary>
    public void HandleChangePwd(ChangePWDAnswer ans)
    {
        UpdateUIComponent(delegate()
            {
                if (ans.ISSUCCESSFUL)
                {
                    MessageBox.Show("修改密码成功！请牢记您的新密码!");
                }
                else
                {
                    MessageBox.Show("修改密码失败！\n请检查您输入的密码是否正确!");
                }
            });
    }

    private sealed partial class StatusUpdateState
    {
        /// <summary>
        /// Carries the status text, summary and flag from the ping thread into the delegate that
        /// UpdateStatusSafe invokes on the UI thread.
        /// </summary>
        public MainForm owner;
        public string statusText;
        public string summaryText;
        public bool isOk;
    }
}
