/*
 * A WinForms panel that keeps named alert sets, each a list of symbols with per-symbol script text
 * plus shared periodicity, interval, day range and script, and stores them as user data through a
 * remote service. LoadSet reads a set, fills the symbol list and settings, and calls RunAlerts;
 * RunAlerts validates the script, clears the grid and the alerts and rows dictionaries, and
 * subscribes each symbol to the status monitor. OnBarReceived appends or edits bars on the
 * matching Alert and writes time, price and volume into that symbol's row. The flags
 * stopRequested, isLoading and isEditing are shared across these paths and make them skip work
 * while a stop, load or edit is in progress.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using M4;
using M4.DataServer;
using TradeScriptLib;
using Nevron.UI.WinForm.Controls;
using Environment = System.Environment;

public sealed partial class AlertsPanel : UserControl, DataFeed2
{
  internal DataGridView AlertGrid;
  internal NButton CreateButton;
  internal Panel ProgressPanel;
  internal Label ProgressTextLabel;
  internal NProgressBar ProgressBar;
  internal Label CurrentSymbolLabel;
  internal NComboBox SetSelector;
  internal Label SetLabel;
  internal ImageList IconImages;
  internal NButton EditButton;
  internal System.Windows.Forms.Timer PollTimer;
  internal NButton SaveButton;
  internal NGrouper SettingsGroup;
  internal NTextBox SetNameBox;
  internal Label SetNameLabel;
  internal NButton StartButton;
  private readonly Alert helpAlert;
  /// <summary>
  /// One value for the whole panel, not one per symbol: OnBarReceived writes whatever
  /// SetLastBarTime stored last into the time cell of any row it updates.
  /// </summary>
  private DateTime lastBarTime;
  public bool IsReady;
  /// <summary>
  /// Set after a run starts and cleared after a successful save, a load, or the control's Load
  /// event; while true, changing the selected set prompts to save first.
  /// </summary>
  public bool HasUnsavedChanges;
  /// <summary>
  /// Checked by the RunAlerts subscribe loop, UpdateStatus and OnBarReceived; set by RequestStop
  /// and the Stop branch of StartButton_Click, and reset at the start of RunAlerts and LoadSet.
  /// </summary>
  private bool stopRequested;
  /// <summary>
  /// True for the duration of LoadSet so that UpdateStatus and EditAlertScript ignore calls made
  /// while the grid is being rebuilt.
  /// </summary>
  private bool isLoading;
  /// <summary>
  /// Guards EditAlertScript against opening a second editor while its dialog is still open.
  /// </summary>
  private bool isEditing;
  private readonly MainForm mainForm;
  private readonly StatusMonitor statusMonitor;
  private List<M4.DataServer.Bar> bars;
  /// <summary>
  /// The list instance is shared: GetSymbols returns it directly and LoadSet clears and refills it
  /// in place, so callers holding the reference see the new symbols.
  /// </summary>
  private List<string> symbols;
  private Periodicity periodicity;
  private int interval;
  private int dayRange;
  /// <summary>
  /// The panel-wide script: checked by ValidateScript before a run, saved as the last section of a
  /// set, and copied to rows by EditButton_Click.
  /// </summary>
  private string scriptText;
  /// <summary>
  /// Exchange buffer for ScriptEditorForm: callers store the text here before ShowDialog and read
  /// it back with GetEditedScript only when the dialog returns OK.
  /// </summary>
  private string editedScript;
  private IContainer components = null;
  /// <summary>
  /// Remote store for saved sets; each set is read and written as one string under a key made of a
  /// prefix and the set name.
  /// </summary>
  private readonly M4.modulusfe.platform.Service service = new M4.modulusfe.platform.Service();
  /// <summary>
  /// Case-insensitive keys, so "msft" and "MSFT" refer to the same alert; rows below uses the same
  /// comparer so the two maps line up by symbol.
  /// </summary>
  private readonly Dictionary<string, Alert> alerts = new Dictionary<string, Alert>(StringComparer.InvariantCultureIgnoreCase);
  private readonly Dictionary<string, DataGridViewRow> rows = new Dictionary<string, DataGridViewRow>(StringComparer.InvariantCultureIgnoreCase);

  public AlertsPanel(MainForm form, StatusMonitor monitor)
  {
    // Must run first, because every later line configures AlertGrid and other controls that
    // InitializeComponent creates.
    InitializeComponent();

    mainForm = form;
    statusMonitor = monitor;
    Alert alert = new AlertClass();
    alert.License = StringTable.Get(2108553962);
    helpAlert = alert;
    // Gives the panel an empty, non-null symbol list, so RunAlerts and LoadSet can read Count and
    // Clear before any set is loaded.
    SetSymbols(new List<string>());
    bars = new List<M4.DataServer.Bar>();
    AlertGrid.RowTemplate.Height = 28;

    // Too many cell tooltips render too slowly especially when populateing.
    AlertGrid.ShowCellToolTips = false;

    // set DataGridView row color scheme
    AlertGrid.GridColor = Color.FromArgb(50, 50, 50);
    // In DataGridView style inheritance RowsDefaultCellStyle outranks DefaultCellStyle, so these
    // selection colors apply to body rows even after ApplyColorScheme changes DefaultCellStyle's
    // selection colors.
    AlertGrid.RowsDefaultCellStyle.SelectionBackColor = Color.Black;
    AlertGrid.RowsDefaultCellStyle.SelectionForeColor = Color.Yellow;
    AlertGrid.BackgroundColor = Color.Black;
    AlertGrid.ForeColor = Color.White;
    AlertGrid.DefaultCellStyle.BackColor = Color.Black;
    AlertGrid.DefaultCellStyle.ForeColor = Color.White;

    // set Row height
    AlertGrid.RowTemplate.Height = 30;

    // create grid columns
    var timeColumn = new DataGridViewTextBoxColumn();
    // Each column's Name is the key used by the Cells[...] lookups elsewhere, and the add order
    // fixes the indices that AlertGrid_CellClick switches on: time 0, symbol 1, price 2, volume 3,
    // status 4, the three button columns 5 to 7, and the two check columns 8 and 9.
    timeColumn.HeaderText = StringTable.Get(2108542201);
    timeColumn.Name = StringTable.Get(2108542201);
    timeColumn.ReadOnly = true;
    AlertGrid.Columns.Add(timeColumn);

    var symbolColumn = new DataGridViewTextBoxColumn();
    symbolColumn.HeaderText = StringTable.Get(2108551979);
    symbolColumn.Name = StringTable.Get(2108551979);
    symbolColumn.ReadOnly = true;
    AlertGrid.Columns.Add(symbolColumn);

    var columnPrice = new DataGridViewTextBoxColumn();
    columnPrice.HeaderText = StringTable.Get(2108544030);
    columnPrice.Name = StringTable.Get(2108544030);
    columnPrice.ReadOnly = true;
    columnPrice.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
    AlertGrid.Columns.Add(columnPrice);

    // The volume column's DataSize is reset to 0 by RunAlerts and LoadSet whenever the grid is
    // rebuilt.
    var columnVol = new NumericColumn();
    columnVol.HeaderText = StringTable.Get(2108542184);
    columnVol.Name = StringTable.Get(2108542184);
    columnVol.ReadOnly = true;
    columnVol.SortMode = DataGridViewColumnSortMode.Automatic;
    columnVol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
    AlertGrid.Columns.Add(columnVol);

    var columnStatus = new LabelColumn();
    columnStatus.HeaderText = StringTable.Get(2108542154);
    columnStatus.Name = StringTable.Get(2108542154);
    columnStatus.ReadOnly = true;
    AlertGrid.Columns.Add(columnStatus);

    var start = new DataGridViewButtonColumn();
    start.HeaderText = StringTable.Get(2108542107);
    start.Name = StringTable.Get(2108542107);
    start.Text = StringTable.Get(2108542107);
    start.ToolTipText = StringTable.Get(2108542811);
    start.DefaultCellStyle.NullValue = StringTable.Get(2108542107);
    // With UseColumnTextForButtonValue every button in this column shows the column Text, whatever
    // the cell's own value is.
    start.UseColumnTextForButtonValue = true;

    AlertGrid.Columns.Add(start);

    var script = new DataGridViewButtonColumn();
    script.HeaderText = StringTable.Get(2108542095);
    script.Name = StringTable.Get(2108542095);
    script.Text = StringTable.Get(2108542095);
    script.UseColumnTextForButtonValue = true;
    AlertGrid.Columns.Add(script);

    var settings = new DataGridViewButtonColumn();
    settings.HeaderText = StringTable.Get(2108542083);
    settings.Name = StringTable.Get(2108542083);
    settings.Text = StringTable.Get(2108542083);
    settings.ToolTipText = StringTable.Get(2108542793);
    settings.DefaultCellStyle.NullValue = StringTable.Get(2108542083);
    settings.UseColumnTextForButtonValue = true;

    AlertGrid.Columns.Add(settings);

    var colAutoStart = new StatusColumn();
    colAutoStart.HeaderText = StringTable.Get(2108542837);
    // HeaderText and Name come from different string entries, so code that finds this column must
    // use the Name, not the visible header.
    colAutoStart.Name = StringTable.Get(2108542120);
    AlertGrid.Columns.Add(colAutoStart);

    // The checked state of this column's CheckBoxCell decides where an alert's text lives: in
    // AlertName when checked and in AlertScript when unchecked.
    var scriptOnly = new StatusColumn();
    scriptOnly.HeaderText = StringTable.Get(2108542819);
    scriptOnly.Name = StringTable.Get(2108542132);
    scriptOnly.ToolTipText = StringTable.Get(2108542743);
    AlertGrid.Columns.Add(scriptOnly);

    // Applied last, so the theme's header and selection colors replace the defaults set above.
    ApplyColorScheme(mainForm.SelectedTheme);
  }

  [System.Diagnostics.DebuggerNonUserCode()]
  protected override void Dispose(bool disposing)
  {
    // components owns the ImageList and the Timer created in InitializeComponent, so disposing it
    // releases both.
    if (disposing && components is not null)
      components.Dispose();
    base.Dispose(disposing);
  }

  /// <summary>
  /// Builds and lays out the child controls and wires the Create, Save, Edit and Start clicks, the
  /// set selector change, the grid CellClick and the Load event. Edit and Create start disabled and
  /// the progress panel starts hidden. The grid is read-only, selects one full row at a time and is
  /// edited only from code.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough()]
  private void InitializeComponent()
  {
    components = new System.ComponentModel.Container();
    var resources = new System.ComponentModel.ComponentResourceManager(typeof(AlertsPanel));
    CreateButton = new NButton();
    ProgressPanel = new Panel();
    ProgressTextLabel = new Label();
    ProgressBar = new NProgressBar();
    CurrentSymbolLabel = new Label();
    SetSelector = new NComboBox();
    SetLabel = new System.Windows.Forms.Label();
    IconImages = new System.Windows.Forms.ImageList(components);
    EditButton = new NButton();
    PollTimer = new System.Windows.Forms.Timer(components);
    SaveButton = new NButton();
    SettingsGroup = new NGrouper();
    SetNameBox = new NTextBox();
    SetNameLabel = new System.Windows.Forms.Label();
    StartButton = new NButton();
    AlertGrid = new System.Windows.Forms.DataGridView();
    ProgressPanel.SuspendLayout();
    (SettingsGroup as System.ComponentModel.ISupportInitialize)?.BeginInit();
    SettingsGroup.SuspendLayout();
    (AlertGrid as System.ComponentModel.ISupportInitialize)?.BeginInit();
    SuspendLayout();
    // 
    // CreateButton
    // 
    CreateButton.Enabled = false;
    CreateButton.Location = new System.Drawing.Point(272, 72);
    CreateButton.Name = StringTable.Get(2108552107);
    CreateButton.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007Blue;
    CreateButton.Size = new System.Drawing.Size(61, 23);
    CreateButton.TabIndex = 3;
    CreateButton.Text = StringTable.Get(2108551771);
    CreateButton.UseVisualStyleBackColor = false;

    CreateButton.Click += CreateButton_Click;
    // 
    // ProgressPanel
    // 
    ProgressPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    ProgressPanel.Controls.Add(ProgressTextLabel);
    ProgressPanel.Controls.Add(ProgressBar);
    ProgressPanel.Controls.Add(CurrentSymbolLabel);
    ProgressPanel.Location = new System.Drawing.Point(513, 28);
    ProgressPanel.Margin = new System.Windows.Forms.Padding(2);
    ProgressPanel.Name = StringTable.Get(2108542726);
    ProgressPanel.Size = new System.Drawing.Size(349, 100);
    ProgressPanel.TabIndex = 156;
    ProgressPanel.Visible = false;
    // 
    // ProgressTextLabel
    // 
    ProgressTextLabel.Anchor = System.Windows.Forms.AnchorStyles.Top;
    ProgressTextLabel.AutoSize = true;
    ProgressTextLabel.Location = new System.Drawing.Point(10, 7);
    ProgressTextLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
    ProgressTextLabel.Name = StringTable.Get(2108542772);
    ProgressTextLabel.Size = new System.Drawing.Size(0, 13);
    ProgressTextLabel.TabIndex = 3;
    // 
    // ProgressBar
    // 
    ProgressBar.Location = new System.Drawing.Point(22, 34);
    ProgressBar.Margin = new System.Windows.Forms.Padding(2);
    ProgressBar.Name = StringTable.Get(2108542758);
    ProgressBar.Size = new System.Drawing.Size(302, 20);
    ProgressBar.TabIndex = 2;
    // 
    // CurrentSymbolLabel
    // 
    CurrentSymbolLabel.Anchor = System.Windows.Forms.AnchorStyles.Top;
    CurrentSymbolLabel.AutoSize = true;
    CurrentSymbolLabel.Location = new System.Drawing.Point(169, 56);
    CurrentSymbolLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
    CurrentSymbolLabel.Name = StringTable.Get(2108551995);
    CurrentSymbolLabel.Size = new System.Drawing.Size(0, 13);
    CurrentSymbolLabel.TabIndex = 1;
    // 
    // SetSelector
    // 
    SetSelector.ListProperties.ColumnOnLeft = false;
    SetSelector.Location = new System.Drawing.Point(94, 72);
    SetSelector.Name = StringTable.Get(2108542931);
    SetSelector.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007Blue;
    SetSelector.Size = new System.Drawing.Size(166, 22);
    SetSelector.TabIndex = 2;
    SetSelector.SelectedIndexChanged += SetSelector_SelectedIndexChanged;
    // 
    // SetLabel
    // 
    SetLabel.AutoSize = true;
    SetLabel.BackColor = Color.Transparent;
    SetLabel.Font = new System.Drawing.Font(StringTable.Get(2108551782), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
    SetLabel.ForeColor = System.Drawing.SystemColors.WindowText;
    SetLabel.Location = new System.Drawing.Point(11, 76);
    SetLabel.Name = StringTable.Get(2108542913);
    SetLabel.Size = new System.Drawing.Size(74, 13);
    SetLabel.TabIndex = 134;
    SetLabel.Text = StringTable.Get(2108542962);
    // 
    // IconImages
    // 
    IconImages.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject(StringTable.Get(2108551467));
    IconImages.TransparentColor = Color.Fuchsia;
    IconImages.Images.SetKeyName(0, string.Empty);
    IconImages.Images.SetKeyName(1, string.Empty);
    IconImages.Images.SetKeyName(2, string.Empty);
    IconImages.Images.SetKeyName(3, string.Empty);
    // 
    // EditButton
    // 
    EditButton.Enabled = false;
    EditButton.Location = new System.Drawing.Point(390, 76);
    EditButton.Name = StringTable.Get(2108542879);
    EditButton.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007Blue;
    EditButton.Size = new System.Drawing.Size(97, 23);
    EditButton.TabIndex = 157;
    EditButton.Text = StringTable.Get(2108542859);
    EditButton.UseVisualStyleBackColor = false;

    EditButton.Click += EditButton_Click;
    // 
    // PollTimer
    // 
    PollTimer.Interval = 500;
    // 
    // SaveButton
    // 
    SaveButton.Location = new System.Drawing.Point(272, 38);
    SaveButton.Name = StringTable.Get(2108551717);
    SaveButton.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007Blue;
    SaveButton.Size = new System.Drawing.Size(61, 23);
    SaveButton.TabIndex = 1;
    SaveButton.Text = StringTable.Get(2108551895);
    SaveButton.UseVisualStyleBackColor = false;

    SaveButton.Click += SaveButton_Click;
    // 
    // SettingsGroup
    // 
    SettingsGroup.Controls.Add(CreateButton);
    SettingsGroup.Controls.Add(SetSelector);
    SettingsGroup.Controls.Add(SetLabel);
    SettingsGroup.Controls.Add(SaveButton);
    SettingsGroup.Controls.Add(SetNameBox);
    SettingsGroup.Controls.Add(SetNameLabel);
    SettingsGroup.FooterItem.ContentAlign = System.Drawing.ContentAlignment.MiddleRight;
    SettingsGroup.FooterItem.Text = StringTable.Get(2108551267);
    SettingsGroup.FooterItem.Visible = false;
    SettingsGroup.HeaderItem.Text = StringTable.Get(2108542904);
    SettingsGroup.Location = new System.Drawing.Point(9, 9);
    SettingsGroup.Name = StringTable.Get(2108542881);
    SettingsGroup.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007Blue;
    SettingsGroup.Size = new System.Drawing.Size(358, 119);
    SettingsGroup.TabIndex = 154;
    SettingsGroup.Text = StringTable.Get(2108542904);
    // 
    // SetNameBox
    // 
    SetNameBox.Location = new System.Drawing.Point(94, 40);
    SetNameBox.Name = StringTable.Get(2108542536);
    SetNameBox.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007Blue;
    SetNameBox.Size = new System.Drawing.Size(165, 18);
    SetNameBox.TabIndex = 0;
    // 
    // SetNameLabel
    // 
    SetNameLabel.AutoSize = true;
    SetNameLabel.BackColor = Color.Transparent;
    SetNameLabel.Location = new System.Drawing.Point(11, 42);
    SetNameLabel.Name = StringTable.Get(2108542579);
    SetNameLabel.Size = new System.Drawing.Size(78, 13);
    SetNameLabel.TabIndex = 129;
    SetNameLabel.Text = StringTable.Get(2108542566);
    // 
    // StartButton
    // 
    StartButton.Border.BaseColor = Color.LimeGreen;
    StartButton.Border.Style = (Nevron.UI.BorderStyle3D)2;
    StartButton.Location = new System.Drawing.Point(390, 47);
    StartButton.Name = StringTable.Get(2108542483);
    StartButton.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Office2007Blue;
    StartButton.Size = new System.Drawing.Size(97, 23);
    StartButton.TabIndex = 153;
    StartButton.Text = StringTable.Get(2108542466);
    StartButton.UseVisualStyleBackColor = false;

    StartButton.Click += StartButton_Click;
    // 
    // AlertGrid
    // 
    AlertGrid.AllowUserToAddRows = false;
    AlertGrid.AllowUserToDeleteRows = false;
    AlertGrid.AllowUserToResizeColumns = false;
    AlertGrid.AllowUserToResizeRows = false;
    AlertGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    AlertGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
    AlertGrid.BackgroundColor = Color.White;
    AlertGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
    AlertGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
    AlertGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
    AlertGrid.GridColor = SystemColors.Control;
    AlertGrid.Location = new System.Drawing.Point(3, 149);
    AlertGrid.MultiSelect = false;
    AlertGrid.Name = StringTable.Get(2108542511);
    AlertGrid.ReadOnly = true;
    AlertGrid.RowHeadersVisible = false;
    AlertGrid.RowHeadersWidth = 4;
    AlertGrid.RowTemplate.Height = 24;
    AlertGrid.RowTemplate.ReadOnly = true;
    AlertGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
    AlertGrid.Size = new System.Drawing.Size(870, 450);
    AlertGrid.TabIndex = 155;

    AlertGrid.CellClick += AlertGrid_CellClick;
    // 
    // AlertsPanel
    // 
    AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
    AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    Controls.Add(AlertGrid);
    Controls.Add(ProgressPanel);
    Controls.Add(EditButton);
    Controls.Add(SettingsGroup);
    Controls.Add(StartButton);
    Name = StringTable.Get(2108542686);
    Size = new System.Drawing.Size(876, 602);

    Load += AlertsPanel_Load;

    ProgressPanel.ResumeLayout(false);
    ProgressPanel.PerformLayout();
    (SettingsGroup as System.ComponentModel.ISupportInitialize)?.EndInit();
    SettingsGroup.ResumeLayout(false);
    SettingsGroup.PerformLayout();
    (AlertGrid as System.ComponentModel.ISupportInitialize)?.EndInit();
    ResumeLayout(false);
  }

  /// <summary>
  /// Simple accessors over the run settings. GetSymbols returns the live list rather than a copy.
  /// </summary>
  public List<string> GetSymbols()
  {
    return symbols;
  }

  public void SetSymbols(List<string> value)
  {
    symbols = value;
  }

  public Periodicity GetPeriodicity()
  {
    return periodicity;
  }

  public void SetPeriodicity(Periodicity value)
  {
    periodicity = value;
  }

  public int GetInterval()
  {
    return interval;
  }

  public void SetInterval(int value)
  {
    interval = value;
  }

  public int GetDayRange()
  {
    return dayRange;
  }

  public void SetDayRange(int value)
  {
    dayRange = value;
  }

  public string GetScriptText()
  {
    return scriptText;
  }

  public void SetScriptText(string value)
  {
    scriptText = value;
  }

  public string GetEditedScript()
  {
    return editedScript;
  }

  public void SetEditedScript(string value)
  {
    editedScript = value;
  }

  /// <summary>
  /// Matches the theme name against three string-table names; any other value, including null,
  /// falls through to the last branch. Only the first and third branches set the cell fore color,
  /// so the other two keep whatever fore color is already set.
  /// </summary>
  public void ApplyColorScheme(string value)
  {
    // set color based on selected scheme.

    if (value == StringTable.Get(2108542462))
    {
      AlertGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(208, 233, 251);
      AlertGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(241, 249, 254);
      AlertGrid.DefaultCellStyle.SelectionForeColor = Color.Black;
      AlertGrid.DefaultCellStyle.ForeColor = SetNameLabel.ForeColor;
    }
    else if (value == StringTable.Get(2108542441))
    {
      AlertGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(223, 223, 233);
      AlertGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(233, 233, 243);
      AlertGrid.DefaultCellStyle.SelectionForeColor = Color.Black;
    }
    else if (value == StringTable.Get(2108542354))
    {
      AlertGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(240, 240, 240);
      AlertGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(158, 158, 158);
      AlertGrid.DefaultCellStyle.SelectionForeColor = Color.Black;
      AlertGrid.DefaultCellStyle.ForeColor = Color.Black;
    }
    else
    {
      AlertGrid.ColumnHeadersDefaultCellStyle.BackColor = SystemColors.ButtonFace;
      AlertGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(107, 104, 97);
      AlertGrid.DefaultCellStyle.SelectionForeColor = Color.White;
    }
  }

  /// <summary>
  /// Returns null when the symbol has no alert, so callers can test the result instead of catching
  /// KeyNotFoundException.
  /// </summary>
  public Alert FindAlert(string symbol)
  {
    return alerts.ContainsKey(symbol) ? alerts[symbol] : null;
  }

  /// <summary>
  /// Returns false without changing anything when there is no status monitor or the script fails
  /// validation. Otherwise it clears all per-symbol state, disables the settings while it
  /// subscribes each symbol in list order, and restores the idle state when done.
  /// </summary>
  public bool RunAlerts()
  {
    if (statusMonitor == null || !ValidateScript())
      return false;

    SetIdleState(false);
    stopRequested = false;

    // remove Alert scripts.
    alerts.Clear();
    rows.Clear();

    AlertGrid.Rows.Clear();

    // Reset data size
    var columnVol = (NumericColumn)AlertGrid.Columns[StringTable.Get(2108542184)];
    if (columnVol != null)
      columnVol.DataSize = 0L;
    ProgressPanel.Cursor = Cursors.WaitCursor;
    ProgressPanel.Visible = true;
    // Maximum is Count - 1 so the last loop index fills the bar; with zero or one symbol the
    // previous maximum is left unchanged.
    if (GetSymbols().Count > 1)
      ProgressBar.Properties.Maximum = GetSymbols().Count - 1;
    var fetchArgs = new ChartRequest();
    fetchArgs.Periodicity = GetPeriodicity();
    fetchArgs.Interval = GetInterval();
    // Requests three bars per day of range, but at least 50: a day range of 10 gives 30 and is
    // raised to 50, while 40 gives 120.
    fetchArgs.BarCount = GetDayRange() * 3;
    if (fetchArgs.BarCount < 50)
      fetchArgs.BarCount = 50;
    ProgressTextLabel.Text = StringTable.Get(2108542669);
    for (var i = 0; i < GetSymbols().Count; i++)
    {
      // A new scope for each symbol, so each subscription's callback carries its own symbol name
      // and owner.
      var scope = new SymbolScope();
      scope.Owner = this;
      scope.SymbolName = GetSymbols()[i];
      // Checked before each subscription; once set, the remaining symbols are not subscribed.
      if (stopRequested)
        break;
      if (alerts.ContainsKey(scope.SymbolName))
        continue;
      // One ChartRequest is used for every symbol; only its Source is replaced on each pass.
      fetchArgs.Source = new DataSource { Symbol = scope.SymbolName, Comment = scope.SymbolName };
      ProgressBar.Properties.Value = i;
      CurrentSymbolLabel.Text = scope.SymbolName;
      // Lets the progress bar and label repaint, and lets a Stop click be handled, which can set
      // stopRequested before the next iteration.
      Application.DoEvents();
      statusMonitor.Subscribe(this, fetchArgs, new Action<AlertScheduler.BarResult>(scope.OnBarsLoaded));
    }
    ProgressTextLabel.Text = string.Empty;
    ProgressPanel.Visible = false;
    ProgressPanel.Cursor = Cursors.Arrow;
    SetIdleState(true);
    return true;
  }

  /// <summary>
  /// Ignored during a load, after a stop, or when the symbol has no row.
  /// </summary>
  private void UpdateStatus(string symbol, string status)
  {
    if (isLoading || stopRequested) return;
    var row = rows.ContainsKey(symbol) ? rows[symbol] : null;
    if (row == null) return;
    row.Cells[StringTable.Get(2108542154)].Value = status;
  }

  /// <summary>
  /// Shows the alert's help or a warning about the given script, then opens the editor on the
  /// alert's current text. On OK the text moves into AlertScript and the script-only box is
  /// cleared; on Abort a web page opens instead.
  /// </summary>
  private void EditAlertScript(string symbol, string scriptName, string script)
  {
    if (isLoading || isEditing) return;
    var alert = FindAlert(symbol);
    if (alert == null) return;
    isEditing = true;

    // Finds the row by a case-insensitive match on the symbol column.
    var rowIndex = -1;
    for (var i = 0; i < AlertGrid.Rows.Count; i++)
    {
      if (string.Compare(AlertGrid.Rows[i].Cells[StringTable.Get(2108551979)].Value.ToString(), symbol, true) == 0)
      {
        rowIndex = i;
        break;
      }
    }

    var cell = (CheckBoxCell)AlertGrid.Rows[rowIndex].Cells[StringTable.Get(2108542132)];
    if (cell == null) return; // abort , not found;

    SetEditedScript(alert.AlertName);

    // An alert with no AlertName is moved to the script-only layout: its script becomes the name
    // and the box is checked, as AlertGrid_CellClick column 9 and LoadSet do.
    if (string.IsNullOrEmpty(alert.AlertName))
    {
      SetEditedScript(alert.AlertScript);
      alert.AlertName = alert.AlertScript;
      alert.AlertScript = string.Empty;
      cell.SetChecked(true);
    }

    if (!string.IsNullOrEmpty(alert.ScriptHelp))
    {
      if (MessageBox.Show(StringTable.Get(2108542695) + Environment.NewLine +
                          script + Environment.NewLine +
                          StringTable.Get(2108542592),
                          StringTable.Get(2108554540), MessageBoxButtons.YesNo,
                          MessageBoxIcon.Exclamation) == DialogResult.Yes)
        MessageBox.Show(alert.ScriptHelp, symbol,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
    }
    else
    {
      MessageBox.Show(StringTable.Get(2108539208) + Environment.NewLine + script, symbol,
                      MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    // The editor gets whichever of AlertScript and AlertName is in use.
    SetEditedScript(string.IsNullOrEmpty(alert.AlertScript) ? alert.AlertName : alert.AlertScript);

    DialogResult dialogResult;
    var dlg = new ScriptEditorForm(this);
    dlg.SetCaption(symbol + StringTable.Get(2108539234));
    dialogResult = dlg.ShowDialog();
    // Cleared as soon as the dialog closes, whatever the result.
    isEditing = false;

    if (dialogResult == DialogResult.Abort)
    {
      mainForm.OpenWebPage(StringTable.Get(2108539156), StringTable.Get(2108554819));
    }
    else if (dialogResult == DialogResult.OK)
    {
      alert.AlertScript = GetEditedScript();
      alert.AlertName = string.Empty;
      cell.SetChecked(false);
    }
  }

  /// <summary>
  /// Returns false only for Abort, after opening the web page; OK, Cancel and any other result all
  /// allow the run.
  /// </summary>
  private bool ConfirmRun()
  {
    var dlg = new PromptForm(this);
    var result = dlg.ShowDialog();
    if (result == DialogResult.Abort)
    {
      mainForm.OpenWebPage(StringTable.Get(2108539156), StringTable.Get(2108554819));
      return false;
    }

    return true;
  }

  private void SetIdleState(bool isValid, bool subValidate)
  {
    // true enables the settings group and shows the start caption with a lime border; false
    // disables the settings and shows the stop caption with a red border.
    SettingsGroup.Enabled = isValid;
    if (isValid)
    {
      StartButton.Text = StringTable.Get(2108542466);
      StartButton.Border.BaseColor = Color.Lime;
    }
    else
    {
      StartButton.Text = StringTable.Get(2108539353);
      StartButton.Border.BaseColor = Color.Red;
    }

    // Repaints the border so the new color shows at once.
    StartButton.Border.Update();
  }

  private void SetIdleState(bool isValid)
  {
    SetIdleState(isValid, true);
  }

  /// <summary>
  /// Validate Script
  /// </summary>
  private bool ValidateScript()
  {
    // An empty script skips validation and counts as valid; any non-empty text returned by
    // Validate counts as an error and makes the method return false after showing a message.
    Validate validate = new ValidateClass();
    validate.License = StringTable.Get(2108553962);

    var validation = string.Empty;
    if (!string.IsNullOrEmpty(GetScriptText()))
      validation = validate.Validate(GetScriptText());

    if (!string.IsNullOrEmpty(validation))
    {
      if (!string.IsNullOrEmpty(validate.ScriptHelp))
      {
        if (MessageBox.Show(StringTable.Get(2108539333), StringTable.Get(2108554610),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
          MessageBox.Show(validate.ScriptHelp, StringTable.Get(2108539309),
                          MessageBoxButtons.OK, MessageBoxIcon.Stop);
      }
      else
      {
        MessageBox.Show(StringTable.Get(2108539297), StringTable.Get(2108554540),
                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
      }

      return false;
    }
    return true;
  }

  /// <summary>
  /// Builds the request used to open a chart; BarCount is the raw day range, without the
  /// times-three and the floor of 50 that RunAlerts applies.
  /// </summary>
  private ChartRequest CreateChartRequest(string symbol)
  {
    var fetchArgs = new ChartRequest
    {
      Periodicity = GetPeriodicity(),
      Interval = GetInterval(),
      BarCount = GetDayRange()
    };
    fetchArgs.Source = new DataSource { Symbol = symbol };
    return fetchArgs;
  }

  private void SaveButton_Click(object sender, System.EventArgs e)
  {
    SaveSet(false);
  }

  public void SaveCurrentSet()
  {
    SaveSet(false);
  }

  /// <summary>
  /// save = true means the user is asked first and can decline; the button and SaveCurrentSet pass
  /// false and save without asking. Controls are disabled while saving and enabled again
  /// afterwards, even when the service call fails.
  /// </summary>
  public void SaveSet(bool save)
  {
    var setName = SetNameBox.Text;

    if (save)
    {
      //Protect against saving scripts to non existent names
      if (string.IsNullOrEmpty(setName))
        setName = StringTable.Get(2108554589);

      if (MessageBox.Show(StringTable.Get(2108538978) + setName + StringTable.Get(2108554619),
                          StringTable.Get(2108554610), MessageBoxButtons.YesNo,
                          MessageBoxIcon.Question) == DialogResult.No)
        return;
    }

    //Disable Auto Controls
    SaveButton.Enabled = false;
    CreateButton.Enabled = false;
    SetSelector.Enabled = false;

    // Three separators shape the stored string: one between the sections, one between a row's
    // fields, and one that ends every row record.
    var separator = CharCodes.ToChar(134);
    var fileContents = string.Empty;
    var pipe = CharCodes.ToChar(182);

    // add current grid rows to the saved set
    var sb = new StringBuilder();
    for (var i = 0; i < AlertGrid.Rows.Count; i++)
    {
      var symbol = AlertGrid.Rows[i].Cells[StringTable.Get(2108551979)].Value.ToString();
      var alert = alerts[symbol];
      if (alert != null)
      {
        fileContents = alert.AlertScript;
        // Script-only rows keep their text in AlertName, so that is saved when AlertScript is
        // empty.
        if (string.IsNullOrEmpty(fileContents)) fileContents = alert.AlertName;
        var cell = (CheckBoxCell)AlertGrid.Rows[i].Cells[StringTable.Get(2108542120)];
        var bAutoStart = cell.IsChecked();
        cell = (CheckBoxCell)AlertGrid.Rows[i].Cells[StringTable.Get(2108542132)];
        var showScriptOnly = false;
        if (cell != null)
          showScriptOnly = cell.IsChecked();
        // A record is symbol, text, auto-start and script-only, with the two booleans written in
        // bool.ToString form. Each record ends with the terminator, so two rows split back into
        // three entries, the last one empty, which LoadSet skips.
        sb.Append(symbol)
          .Append(pipe)
          .Append(fileContents)
          .Append(pipe)
          .Append(bAutoStart)
          .Append(pipe)
          .Append(showScriptOnly)
          .Append(CharCodes.ToChar(145));
      }
    }

    var values = new StringBuilder();
    // The sections are the row records, the periodicity enum name, the interval, the day range and
    // the panel script, in the order LoadSet reads them back.
    values.Append(sb.ToString())
          .Append(separator)
          .Append(GetPeriodicity())
          .Append(separator)
          .Append(GetInterval())
          .Append(separator)
          .Append(GetDayRange())
          .Append(separator)
          .Append(GetScriptText());

    try
    {
      service.SetUserData(MainForm.ServiceUser, MainForm.ServicePassword, MainForm.ServiceSite, StringTable.Get(2108539003) + setName, values.ToString());
      // Cleared only when the service call succeeds; a failure leaves the changes marked unsaved.
      HasUnsavedChanges = false;
    }
    catch (Exception)
    {
      MessageBox.Show(StringTable.Get(2108538893), StringTable.Get(2108554540), MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    // A name not yet in the list means a new set: the names are reloaded and the saved name is
    // selected.
    if (SetSelector.FindStringExact(SetNameBox.Text) == -1)
    {
      ReloadSetNames();
      //Reselect original index selection.
      var selIdx = SetSelector.FindStringExact(setName);
      if (selIdx != -1)
        SetSelector.SelectedIndex = selIdx;
    }

    RenameDocuments(SetNameBox.Text);
    SaveButton.Enabled = true;
    // Create is enabled again only when a set is selected.
    if (SetSelector.SelectedIndex != -1)
      CreateButton.Enabled = true;
    SetSelector.Enabled = true;
  }

  /// <summary>
  /// Reads the selected set from the service, restores the symbols and settings, reruns the alerts,
  /// and then reapplies each row's script-only flag, auto-start flag and text. If the name is empty
  /// the method returns at once; if the read fails or has fewer than five sections, it enables the
  /// controls again and returns.
  /// </summary>
  private void LoadSet()
  {
    var setName = SetSelector.Text.Trim();
    if (string.IsNullOrEmpty(setName))
      return;
    isLoading = true;
    SaveButton.Enabled = false;
    CreateButton.Enabled = false;
    SetSelector.Enabled = false;

    SetNameBox.Text = setName;

    string fileContent;

    try
    {
      fileContent = service.GetUserData(MainForm.ServiceUser, MainForm.ServicePassword, MainForm.ServiceSite, StringTable.Get(2108539003) + setName);
    }
    catch (Exception)
    {
      MessageBox.Show(StringTable.Get(2108538927), StringTable.Get(2108551105), MessageBoxButtons.OK, MessageBoxIcon.Warning);
      isLoading = false;
      SaveButton.Enabled = true;
      CreateButton.Enabled = true;
      SetSelector.Enabled = true;
      return;
    }

    // The five sections written by SaveSet: row records, periodicity, interval, day range and
    // script.
    var lines = fileContent.Split(new[] { CharCodes.ToChar(134) });

    if (lines.Length < 5)
    {
      isLoading = false;
      SaveButton.Enabled = true;
      CreateButton.Enabled = true;
      SetSelector.Enabled = true;
      return;
    }

    var entries = new List<string>(lines[0].Split(new[] { CharCodes.ToChar(145) }));

    var pipe = CharCodes.ToChar(182);
    stopRequested = false;

    // remove Alert scripts.
    alerts.Clear();

    // Remove current Grid List
    rows.Clear();
    AlertGrid.Rows.Clear();

    // Reset data size
    var vcol = (NumericColumn)AlertGrid.Columns[StringTable.Get(2108542184)];
    if (vcol != null)
      vcol.DataSize = 0L;

    // Rebuilds the symbol list from the first field of each record; the bound Count - 1 skips the
    // empty entry after the last terminator.
    GetSymbols().Clear();
    for (var i = 0; i < entries.Count - 1; i++)
    {
      var tokens = entries[i].Split(new[] { pipe });
      GetSymbols().Add(tokens[0]);
    }

    // Only these four texts change the periodicity; any other text keeps the value that was
    // already set.
    var periodicityText = lines[1];
    if (periodicityText == StringTable.Get(2108539089))
      SetPeriodicity(Periodicity.Minutely);
    else if (periodicityText == StringTable.Get(2108539074))
      SetPeriodicity(Periodicity.Hourly);
    else if (periodicityText == StringTable.Get(2108550741))
      SetPeriodicity(Periodicity.Daily);
    else if (periodicityText == StringTable.Get(2108539125))
      SetPeriodicity(Periodicity.Weekly);

    SetInterval(Convert.ToInt32(lines[2]));
    SetDayRange(Convert.ToInt32(lines[3]));
    SetScriptText(lines[4]);

    // Rebuilds the grid and alerts with the loaded settings; the per-row flags below can only be
    // applied to rows that exist after this call.
    RunAlerts();

    for (var i = 0; i < entries.Count - 1; i++)
    {
      var tokens = entries[i].Split(new[] { pipe });
      // Records with fewer than four fields keep the defaults that RunAlerts gave them.
      if (tokens.Length < 4)
        continue;
      for (var j = 0; j < AlertGrid.Rows.Count; j++)
      {
        if (string.Compare(AlertGrid.Rows[j].Cells[StringTable.Get(2108551979)].Value.ToString(), tokens[0], true) != 0) continue;
        var cellShowScriptOnly = (CheckBoxCell)AlertGrid.Rows[j].Cells[StringTable.Get(2108542132)];
        // Script-only is restored first, because it decides whether the saved text goes into
        // AlertName or AlertScript.
        cellShowScriptOnly.SetChecked(string.Compare(tokens[3], StringTable.Get(2108539112), true) == 0);
        var alert = alerts[tokens[0]];
        if (alert != null)
        {
          if (!cellShowScriptOnly.IsChecked())
            alert.AlertScript = tokens[1];
          else
          {
            alert.AlertName = tokens[1];
            alert.AlertScript = string.Empty;
          }
        }
        var cellAutoStart = (CheckBoxCell)AlertGrid.Rows[j].Cells[StringTable.Get(2108542120)];
        cellAutoStart.SetChecked(string.Compare(tokens[2], StringTable.Get(2108539112), true) == 0);
        break;
      }
    }

    isLoading = false;
    HasUnsavedChanges = false;
    RenameDocuments(SetNameBox.Text);

    SaveButton.Enabled = true;
    CreateButton.Enabled = true;
    SetSelector.Enabled = true;
    // The final state depends on whether a set is selected, and overrides the plain enable two
    // lines above.
    CreateButton.Enabled = SetSelector.SelectedIndex != -1;
  }

  /// <summary>
  /// Retitles only this panel's document tab: documents are matched first by control name and then
  /// by window handle, so other alert panels keep their titles.
  /// </summary>
  public void RenameDocuments(string value)
  {
    foreach (var doc in mainForm.dockManager.DocumentManager.Documents)
    {
      if (doc.Client.Name != StringTable.Get(2108542686)) continue;
      var panel = (AlertsPanel)doc.Client;
      if (panel.Handle != Handle) continue;

      doc.Text = StringTable.Get(2108539037) + value;
    }
  }

  private void SetSelector_SelectedIndexChanged(object sender, System.EventArgs e)
  {
    // SaveSet and LoadSet disable the selector while they run, so index changes they cause skip
    // the save prompt but still reach LoadSet.
    if (HasUnsavedChanges && SetSelector.Enabled)
      SaveSet(true);
    LoadSet();
  }

  public void RequestStop()
  {
    stopRequested = true;
  }

  private void StartButton_Click(object sender, System.EventArgs e)
  {
    // The button caption decides the mode: the start caption starts a run, and any other caption
    // asks whether to stop.
    if (StartButton.Text == StringTable.Get(2108542466))
    {
      if (!ConfirmRun())
        return;
      RunAlerts();
      // Marked unsaved as soon as a run starts, so a later change of set offers to save.
      HasUnsavedChanges = true;
      EditButton.Enabled = true;
    }
    else
    {
      // disable all streams
      if (MessageBox.Show(StringTable.Get(2108539021), StringTable.Get(2108548949),
                          MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
      {
        // A stop restores the idle state and raises stopRequested, so RunAlerts, UpdateStatus and
        // OnBarReceived ignore further work.
        SetIdleState(true);
        stopRequested = true;
        EditButton.Enabled = false;
      }
    }
  }

  /// <summary>
  /// Only the timestamp is kept; symbol, price and volume are ignored.
  /// </summary>
  public void SetLastBarTime(string symbol, DateTime timestamp, double price, long volume)
  {
    lastBarTime = timestamp;
  }

  /// <summary>
  /// Dropped after a stop or when the symbol has no alert.
  /// </summary>
  public void OnBarReceived(string symbol, Periodicity periodicity,
                          int interval, M4.DataServer.Bar bar,
                          bool isNew)
  {
    if (stopRequested)
      return;
    var alert = FindAlert(symbol);

    if (alert == null)
      return;

    double dblJulian = 0d;
    double open = 0d;
    double high = 0d;
    double low = 0d;
    double close = 0d;
    int volume = 0;
    // Reads the record at index RecordCount to get its Julian date; if that read fails the bar is
    // dropped.
    if (!alert.GetRecordByIndex(alert.RecordCount, ref dblJulian, ref open, ref high, ref low, ref close, ref volume))
      return;
    // A new bar is appended with its date converted to Julian form; an updated bar overwrites the
    // record at the date read above. In both cases volume is cast to int.
    if (isNew)
    {
      alert.AppendRecord(alert.ToJulianDate(bar.Date.Year, bar.Date.Month, bar.Date.Day, bar.Date.Hour, bar.Date.Minute, bar.Date.Second, bar.Date.Millisecond),
                                      bar.Open, bar.High, bar.Low, bar.Close, (int)bar.Volume);
    }
    else
    {
      alert.EditRecord(dblJulian, bar.Open, bar.High, bar.Low, bar.Close, (int)bar.Volume);
    }

    var row = rows[symbol];
    if (row == null)
      return;

    row.Cells[StringTable.Get(2108542201)].Value = lastBarTime;
    row.Cells[StringTable.Get(2108544030)].Value = DecimalHelper.Format(bar.Close);
    row.Cells[StringTable.Get(2108542184)].Value = DecimalHelper.Format((int)bar.Volume);
  }

  public IntPtr GetWindowHandle()
  {
    // Returns IntPtr.Zero until the window exists, rather than reading Handle, which would create
    // it.
    return IsHandleCreated ? Handle : IntPtr.Zero;
  }

  /// <summary>
  /// Loads an embedded bitmap, scales it to the given size and draws it onto a new bitmap that the
  /// caller owns; the stream and the intermediate images are disposed by the using declarations.
  /// </summary>
  public static Image LoadIconImage(int width, int height)
  {
    var assem = Assembly.GetExecutingAssembly();
    using var resource = assem.GetManifestResourceStream(StringTable.Get(2108539748));
    using var orig = new Bitmap(resource);
    using var resized = ResizeImage(orig, width, height);
    var backgroundBitmap = new Bitmap(resized.Width, resized.Height);
    using var backgroundGraphics = Graphics.FromImage(backgroundBitmap);
    backgroundGraphics.DrawImage(resized, 0, 0, resized.Width, resized.Height);
    return backgroundBitmap;
  }

  private static Image ResizeImage(Image imageToResize, int newWidth, int newHeight)
  {
    // Sizes are raised to at least 1 pixel, since Bitmap rejects zero or negative sizes: a request
    // of 0 by -5 gives a 1 by 1 image.
    if (newWidth < 1)
      newWidth = 1;
    if (newHeight < 1)
      newHeight = 1;

    Image img = new Bitmap(newWidth, newHeight);
    using var drawing = Graphics.FromImage(img);

    // maintain good quality 
    drawing.CompositingQuality = CompositingQuality.HighQuality;
    drawing.SmoothingMode = SmoothingMode.HighQuality;
    drawing.InterpolationMode = InterpolationMode.HighQualityBicubic;

    var destinationRectangle = new Rectangle(0, 0, newWidth, newHeight);
    // Stretches the source to the whole rectangle, so the aspect ratio is not kept.
    drawing.DrawImage(imageToResize, destinationRectangle);

    return img;
  }

  private void AlertGrid_CellClick(object sender, DataGridViewCellEventArgs e)
  {
    // Ignores clicks on the column headers.
    if (e.RowIndex == -1)
      return;
    try
    {
      // With full-row selection a click selects its row, so the symbol is read from the selected
      // row. Any exception in the handler is shown in a message box instead of propagating.
      var symbol = AlertGrid.SelectedRows[0].Cells[StringTable.Get(2108551979)].Value.ToString();
      var alert = alerts[symbol];
      if (alert == null) return;
      switch (e.ColumnIndex)
      {
        // The first button column sends this symbol's script to the views.
        case 5:
          AlertGrid.Rows[e.RowIndex].Selected = true;
          mainForm.SendScriptToViews(symbol);
          break;
        // The second button column opens a chart, using CreateChartRequest, with a wait cursor.
        case 6:
          {
            SetIdleState(true, false);
            AlertGrid.Cursor = Cursors.WaitCursor;
            AlertGrid.Rows[e.RowIndex].Selected = true;
            var fetchArgs = CreateChartRequest(symbol);
            mainForm.OpenChart(fetchArgs);
            AlertGrid.Cursor = Cursors.Arrow;
            SetIdleState(true, true);
            break;
          }
        // The third button column edits this alert's script; on OK the text moves to AlertScript
        // and the script-only box is cleared, and on Abort the handler opens a web page and
        // returns.
        case 7:
          {
            SetEditedScript(string.IsNullOrEmpty(alert.AlertScript) ? alert.AlertName : alert.AlertScript);

            var scriptDialog = new ScriptEditorForm(this);
            scriptDialog.SetCaption(symbol + StringTable.Get(2108539234));

            var dlgResult = scriptDialog.ShowDialog();

            if (dlgResult == DialogResult.Abort)
            {
              mainForm.OpenWebPage(StringTable.Get(2108539156), StringTable.Get(2108554819));
              return;
            }

            if (dlgResult != DialogResult.OK)
              break;

            alert.AlertScript = GetEditedScript();
            alert.AlertName = string.Empty;

            var cellShowScriptOnly = (CheckBoxCell)AlertGrid.Rows[e.RowIndex].Cells[StringTable.Get(2108542132)];

            if (cellShowScriptOnly == null) return;
            cellShowScriptOnly.SetChecked(false);
            break;
          }

        // Clicks on the auto-start column need no action here; its state is read when saving and
        // editing.
        case 8:
          break;

        // Moves the alert's text to match the script-only box: checked moves AlertScript into
        // AlertName, and unchecked moves a non-empty AlertName back into AlertScript.
        case 9:
          {
            //Reverse the selection

            var cellScriptOnly = (CheckBoxCell)AlertGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];

            if (cellScriptOnly == null) return;
            var bscript = cellScriptOnly.IsChecked();

            if (bscript)
            {
              alert.AlertName = alert.AlertScript;
              alert.AlertScript = string.Empty;
            }
            else
            {
              if (!string.IsNullOrEmpty(alert.AlertName))
              {
                alert.AlertScript = alert.AlertName;
                alert.AlertName = string.Empty;
              }
            }

            break;
          }
      }
    }
    catch (Exception err)
    {
      MessageBox.Show(err.Message, StringTable.Get(2108539649), MessageBoxButtons.OK, MessageBoxIcon.Stop);
    }
  }

  /// <summary>
  /// Edits the panel-wide script. On OK it is copied into AlertScript of every row whose auto-start
  /// box is unchecked; checked rows keep their own scripts, and symbols with no alert are skipped.
  /// </summary>
  private void EditButton_Click(object sender, System.EventArgs e)
  {
    var scriptDialog = new ScriptEditorForm(this);
    SetEditedScript(GetScriptText());
    scriptDialog.SetCaption(StringTable.Get(2108539697));
    var dialogResult = scriptDialog.ShowDialog();
    if (dialogResult == DialogResult.Abort)
    {
      mainForm.OpenWebPage(StringTable.Get(2108539156), StringTable.Get(2108554819));
    }
    else if (dialogResult == DialogResult.OK)
    {
      SetScriptText(GetEditedScript());
      //Update / inherit scripts for all calls.
      for (var i = 0; i < AlertGrid.Rows.Count; i++)
      {
        var symbol = AlertGrid.Rows[i].Cells[StringTable.Get(2108551979)].Value.ToString();
        var autoStart = ((CheckBoxCell)AlertGrid.Rows[i].Cells[StringTable.Get(2108542120)]).IsChecked();
        if (!alerts.ContainsKey(symbol)) continue;
        if (!autoStart)
          alerts[symbol].AlertScript = GetScriptText();
      }
    }
  }

  /// <summary>
  /// After confirmation, with Cancel as the default, stores an empty string under the selected
  /// name's key and reloads the names. It then selects the last item, which fires
  /// SelectedIndexChanged and so loads that set. A service failure is reported in a message box.
  /// </summary>
  private void CreateButton_Click(object sender, System.EventArgs e)
  {
    //Delete previously selected script.
    if (string.IsNullOrEmpty(SetSelector.Text))
      return;
    var cmdResult = MessageBox.Show(StringTable.Get(2108539898), StringTable.Get(2108554610),
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
    if (cmdResult != DialogResult.OK)
      return;

    var setName = SetSelector.Text;
    try
    {
      service.SetUserData(MainForm.ServiceUser, MainForm.ServicePassword, MainForm.ServiceSite, StringTable.Get(2108554596) + setName, string.Empty);
      ReloadSetNames();
      SetSelector.SelectedIndex = SetSelector.Items.Count - 1; // Select last item
    }
    catch (Exception)
    {
      MessageBox.Show(StringTable.Get(2108554992), StringTable.Get(2108551105), MessageBoxButtons.OK);
    }
  }

  private void AlertsPanel_Load(object sender, System.EventArgs e)
  {
    ReloadSetNames();
    // Loading the list of names can select a set, so the flag is cleared afterwards to start the
    // panel with nothing to save.
    HasUnsavedChanges = false;
  }

  public void OnTimeChanged(DateTime value)
  {
  }

  private sealed partial class SymbolScope
  {
    /// <summary>
    /// Per-symbol context built by RunAlerts; its OnBarsLoaded is the callback passed to
    /// statusMonitor.Subscribe, so each result can be tied back to its symbol and panel.
    /// </summary>
    public string SymbolName;
    public AlertsPanel Owner;

    /// <summary>
    /// Pairs a symbol's context with one bar result.
    /// </summary>
    internal sealed class ResultScope
    {
      public SymbolScope Context;
      public AlertScheduler.BarResult Result;
    }
  }
}
