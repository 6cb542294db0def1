// The program's small dialogs: About, Help, chart choice, colour picker, detached chart window and the base of
// the entry editor.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using M4.DataServer;
using Nevron.UI.WinForm.Controls;

/// <summary>
/// ShowAbout builds the controls on the call and shows them modally; the version comes from
/// Application.ProductVersion.
/// </summary>
public sealed class AboutDialog : Form
{
    public void ShowAbout()
    {
        Text = "About M4";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = MinimizeBox = false;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(320, 130);
        Controls.Add(new Label { Text = "M4 trading terminal" + Environment.NewLine + "Version " + Application.ProductVersion, Location = new Point(12, 12), Size = new Size(296, 60) });
        Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(233, 95) };
        Controls.Add(ok);
        AcceptButton = ok;
        ShowDialog();
    }
}

public sealed class HelpDialog : Form
{
    /// <summary>
    /// Joined with Environment.NewLine, so each entry is one line and the empty string gives a
    /// blank line.
    /// </summary>
    private static readonly string[] HelpLines =
    {
        "M4 trading terminal",
        "",
        "Log in: enter the server host, port, trader id and password. The main window opens with the Monitor (left),",
        "the Orders, Positions and History panels (bottom) and the chart of the default symbol.",
        "Status line: ping time, average and loss to the server, and your account summary.",
        "Orders: right-click an order for Chart, Open Limit, Open Market, Attach TP and Attach SL.",
        "Positions: Fill Order opens the chart choice; Cancel Order (or double-click) cancels the order after a confirm.",
        "History: closed trades with the total profit.",
        "Trade > Order ticket: place an order; the confirmation shows the server's answer.",
        "File > Change password: change your password on the server.",
        "Reports > Trade report and Query > Paged query: pick the dates and run the query.",
        "Charts: the toolbar and the Chart, Navigation and Objects menus change the period, style, indicators, zoom, grid,",
        "colours and drawing tools; Chart > Detach moves the chart into its own window, closing it puts the chart back.",
        "File > Restore layout restores the panels. File > Exit (or closing the window) asks before it quits.",
    };

    public HelpDialog()
    {
        Text = "M4 Help";
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(720, 360);
        Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
        // The fill text box is added before the bottom-docked button; WinForms docks the
        // last-added control first, so the button takes the bottom strip and the text box fills
        // what is left.
        Controls.Add(new TextBox { Multiline = true, ReadOnly = true, TabStop = false, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, Text = string.Join(Environment.NewLine, HelpLines) });
        Controls.Add(ok);
        AcceptButton = ok;
        // The same button serves as Accept and Cancel, so both Enter and Esc close the dialog.
        CancelButton = ok;
    }
}

/// <summary>
/// The fields are built up front; SelectChart fills the symbol list, shows the dialog and turns the
/// choices into a ChartRequest.
/// </summary>
public sealed class ChartSelectionDialog : Form
{
    /// <summary>
    /// Editable, so the user can type a symbol that is not in the list.
    /// </summary>
    private readonly ComboBox symbolBox = new ComboBox { Location = new Point(110, 12), Width = 160 };
    private readonly ComboBox periodBox = new ComboBox { Location = new Point(110, 42), Width = 160, DropDownStyle = ComboBoxStyle.DropDownList };
    /// <summary>
    /// Interval ranges from 1 to 1440 with a default of 5; bars range from 10 to 2000 with a
    /// default of 200.
    /// </summary>
    private readonly NumericUpDown intervalBox = new NumericUpDown { Location = new Point(110, 72), Minimum = 1, Maximum = 1440, Value = 5 };
    private readonly NumericUpDown barsBox = new NumericUpDown { Location = new Point(110, 102), Minimum = 10, Maximum = 2000, Value = 200 };

    public ChartSelectionDialog()
    {
        Text = "Open chart";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = MinimizeBox = false;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(290, 175);
        string[] captions = { "Symbol", "Period", "Interval", "Bars" };
        for (int i = 0; i < captions.Length; i++)
            Controls.Add(new Label { Text = captions[i], Location = new Point(12, 15 + 30 * i), AutoSize = true });
        foreach (Periodicity p in Enum.GetValues(typeof(Periodicity)))
            periodBox.Items.Add(p);
        periodBox.SelectedItem = Periodicity.Minutely;
        Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(114, 140) };
        Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(195, 140) };
        Controls.AddRange(new Control[] { symbolBox, periodBox, intervalBox, barsBox, ok, cancel });
        AcceptButton = ok;
        CancelButton = cancel;
    }

    public ChartRequest SelectChart()
    {
        // Candidates are the saved symbol, the default symbol, then the monitor's symbols, in that
        // order. Empty entries and duplicates are skipped, so with a saved symbol of "" and
        // "EURUSD" as default, EURUSD is listed first and selected.
        List<string> symbols = new List<string> { M4.Properties.Settings.Default.Symbol, AppConfig.DefaultSymbol };
        if (MainForm.Instance != null && MainForm.Instance.Monitor != null && MainForm.Instance.Monitor.GetSymbols() != null)
            symbols.AddRange(MainForm.Instance.Monitor.GetSymbols());
        foreach (string s in symbols)
            if (!string.IsNullOrEmpty(s) && !symbolBox.Items.Contains(s))
                symbolBox.Items.Add(s);
        if (symbolBox.Items.Count > 0)
            symbolBox.SelectedIndex = 0;
        // Cancel or a blank symbol returns null, so callers must check the result.
        if (ShowDialog() != DialogResult.OK || symbolBox.Text.Trim().Length == 0)
            return null;
        ChartRequest request = new ChartRequest();
        request.Source = new DataSource();
        request.Source.Symbol = symbolBox.Text.Trim();
        request.Periodicity = (Periodicity)periodBox.SelectedItem;
        request.Interval = (int)intervalBox.Value;
        request.BarCount = (int)barsBox.Value;
        return request;
    }
}

public sealed class ColorPickerDialog : ColorDialog
{
    public Color PickColor(Color current)
    {
        Color = current;
        FullOpen = true;
        // On Cancel the passed colour comes back unchanged.
        return ShowDialog() == DialogResult.OK ? Color : current;
    }
}

/// <summary>
/// Hosts a chart moved out of the main window; the caller sets OriginalParent so closing can give
/// the controls back.
/// </summary>
public sealed class DetachedChartForm : Form
{
    public Control OriginalParent { get; set; }

    public DetachedChartForm()
    {
        ClientSize = new Size(900, 560);
        StartPosition = FormStartPosition.CenterScreen;
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        base.OnFormClosing(e);
        // If a handler cancelled the close or the original parent is gone, the controls stay and
        // are disposed with this form.
        if (e.Cancel || OriginalParent == null || OriginalParent.IsDisposed)
            return;
        // Setting Parent removes the control from this form's Controls, so Controls[0] moves on
        // each pass; a foreach would fail because the collection changes under it.
        while (Controls.Count > 0)
            Controls[0].Parent = OriginalParent;
    }
}

/// <summary>
/// Entry holds the entry that was loaded; subclasses override LoadEntry to fill their fields and
/// call SaveEntry to replace Entry with the edited value.
/// </summary>
public class SourceEditorDialog : NForm
{
    public DataSource Entry { get; private set; }

    public virtual void LoadEntry(DataSource entry)
    {
        Entry = entry;
    }

    protected void SaveEntry(DataSource saved)
    {
        Entry = saved;
    }
}
