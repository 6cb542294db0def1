// The alert panel's saved-set list and per-symbol load callback, the grid's column and cell types and the two
// dialogs AlertsPanel opens.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using M4.DataServer;
using TradeScriptLib;

public sealed partial class AlertsPanel
{
    // Reloads the saved-set names into SetSelector; the name list is kept beside the sets under "<set key>*".
    public void ReloadSetNames()
    {
        // Every set is stored under this prefix plus its name, and the existence check below
        // relies on that.
        string prefix = StringTable.Get(2108539003);
        // A missing list comes back as null and is treated as empty, so the loop still sees the
        // name typed in SetNameBox.
        string saved = service.GetUserData(MainForm.ServiceUser, MainForm.ServicePassword, MainForm.ServiceSite, prefix + "*") ?? string.Empty;
        List<string> names = new List<string>();
        // The stored newline-separated names are followed by the trimmed text of SetNameBox, so a
        // set saved under a new name joins the list.
        foreach (string name in saved.Split('\n').Concat(new[] { SetNameBox.Text.Trim() }))
        {
            // A name is kept only if it is non-empty, not already taken, and still has data stored
            // under prefix + name. This drops the empty piece an empty list splits into,
            // duplicates and deleted sets. Example: stored "A\nB\nA", box "C", B deleted: the
            // names become A, C.
            if (name.Length > 0 && !names.Contains(name)
                && !string.IsNullOrEmpty(service.GetUserData(MainForm.ServiceUser, MainForm.ServicePassword, MainForm.ServiceSite, prefix + name)))
                names.Add(name);
        }
        // The cleaned list is written back, so later reloads start from it.
        service.SetUserData(MainForm.ServiceUser, MainForm.ServicePassword, MainForm.ServiceSite, prefix + "*", string.Join("\n", names));
        // The handler is detached while the items are cleared and refilled, so those changes can't
        // run SetSelector_SelectedIndexChanged; it is attached again after the refill.
        SetSelector.SelectedIndexChanged -= SetSelector_SelectedIndexChanged;
        SetSelector.Items.Clear();
        foreach (string name in names)
            SetSelector.Items.Add(name);
        SetSelector.SelectedIndexChanged += SetSelector_SelectedIndexChanged;
    }

    private sealed partial class SymbolScope
    {
        // Bars of one symbol arrived: an alert holding them and a grid row for the symbol.
        public void OnBarsLoaded(AlertScheduler.BarResult result)
        {
            // Nothing is added when the load failed, when the owner was asked to stop, or when the
            // symbol already has an alert, so a repeated callback for a symbol never adds a second
            // row.
            if (result.Failed || Owner.stopRequested || Owner.alerts.ContainsKey(SymbolName))
                return;
            Alert alert = new AlertClass();
            alert.License = StringTable.Get(2108553962);
            // Each bar becomes one record. Its timestamp is turned into a Julian date by the
            // alert's own ToJulianDate, and its volume is cut to int.
            foreach (Bar bar in result.Bars)
                alert.AppendRecord(alert.ToJulianDate(bar.Date.Year, bar.Date.Month, bar.Date.Day, bar.Date.Hour, bar.Date.Minute, bar.Date.Second, bar.Date.Millisecond),
                                   bar.Open, bar.High, bar.Low, bar.Close, (int)bar.Volume);
            // The script is set after all records are appended.
            alert.AlertScript = Owner.GetScriptText();
            // alerts and rows are both keyed by SymbolName, and the row is added here even when
            // the result holds no bars.
            Owner.alerts[SymbolName] = alert;
            DataGridViewRow row = Owner.AlertGrid.Rows[Owner.AlertGrid.Rows.Add()];
            // Cells are addressed by column names read from StringTable.
            row.Cells[StringTable.Get(2108551979)].Value = SymbolName;
            // With no bars the row shows only the symbol; otherwise the last bar of the result
            // fills the date, close and volume cells.
            if (result.Bars.Count > 0)
            {
                Bar last = result.Bars[result.Bars.Count - 1];
                row.Cells[StringTable.Get(2108542201)].Value = last.Date;
                row.Cells[StringTable.Get(2108544030)].Value = DecimalHelper.Format(last.Close);
                row.Cells[StringTable.Get(2108542184)].Value = DecimalHelper.Format((int)last.Volume);
            }
            Owner.rows[SymbolName] = row;
        }
    }
}

// A check box the read-only alert grid toggles on click.
public class CheckBoxCell : DataGridViewCheckBoxCell
{
    /// <summary>
    /// A null or non-bool Value reads as unchecked.
    /// </summary>
    public bool IsChecked()
    {
        return Value is bool && (bool)Value;
    }

    public void SetChecked(bool value)
    {
        Value = value;
    }

    protected override void OnClick(DataGridViewCellEventArgs e)
    {
        // The value is flipped here before the base click handling runs; a null value becomes
        // true.
        SetChecked(!IsChecked());
        base.OnClick(e);
    }
}

public class StatusColumn : DataGridViewColumn
{
    public StatusColumn()
    {
        // DataGridView clones this template for each cell of the column, so every status cell is a
        // CheckBoxCell.
        CellTemplate = new CheckBoxCell();
    }
}

public class LabelColumn : DataGridViewTextBoxColumn
{
    public LabelColumn()
    {
        // Clicking this column's header never re-sorts the rows.
        SortMode = DataGridViewColumnSortMode.NotSortable;
    }
}

public class NumericColumn : DataGridViewTextBoxColumn
{
    public long DataSize { get; set; }
}

// Asks before the alert script is run on the set's symbols; Help answers Abort.
public class PromptForm : Form
{
    public PromptForm(AlertsPanel panel)
    {
        Text = "Alerts";
        ClientSize = new Size(330, 100);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        // The symbol count is read once, when the dialog is built.
        Controls.Add(new Label { Text = "Run the alert script on " + panel.GetSymbols().Count + " symbol(s)?", Location = new Point(12, 12), Size = new Size(306, 40) });
        // With a 330-pixel client width the slots put OK at x 87, Cancel at 168 and Help at 249:
        // 75 pixels wide, with 6 pixels between them, all at y 69.
        AcceptButton = AddButton(this, "OK", DialogResult.OK, 3);
        CancelButton = AddButton(this, "Cancel", DialogResult.Cancel, 2);
        AddButton(this, "Help", DialogResult.Abort, 1);
    }

    /// <summary>
    /// slot counts 81-pixel steps back from the right edge of the client area, so this must be
    /// called after ClientSize is set. The bottom-right anchor keeps the button there if the form
    /// is resized.
    /// </summary>
    internal static Button AddButton(Form form, string text, DialogResult result, int slot)
    {
        Button button = new Button { Text = text, DialogResult = result, Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
        button.Location = new Point(form.ClientSize.Width - slot * 81, form.ClientSize.Height - 31);
        form.Controls.Add(button);
        return button;
    }
}

// Edits the panel's edited script (GetEditedScript/SetEditedScript); Help answers Abort.
public class ScriptEditorForm : Form
{
    private readonly TextBox scriptBox = new TextBox();

    public ScriptEditorForm(AlertsPanel panel)
    {
        ClientSize = new Size(520, 340);
        StartPosition = FormStartPosition.CenterParent;
        scriptBox.Multiline = true;
        scriptBox.AcceptsReturn = true;
        scriptBox.ScrollBars = ScrollBars.Both;
        scriptBox.Font = new Font(FontFamily.GenericMonospace, 9f);
        // The box starts with the panel's edited script, and nothing reaches the panel until the
        // dialog closes.
        scriptBox.Text = panel.GetEditedScript();
        scriptBox.SetBounds(6, 6, 508, 294);
        scriptBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        Controls.Add(scriptBox);
        // In the 520 by 340 client area the buttons land at x 277, 358 and 439, y 309, below the
        // text box that ends at y 300.
        AcceptButton = PromptForm.AddButton(this, "OK", DialogResult.OK, 3);
        CancelButton = PromptForm.AddButton(this, "Cancel", DialogResult.Cancel, 2);
        PromptForm.AddButton(this, "Help", DialogResult.Abort, 1);
        // Only a close with DialogResult OK writes the text back; Cancel, Help and the close box
        // leave the panel's script as it was.
        FormClosing += delegate
        {
            if (DialogResult == DialogResult.OK)
                panel.SetEditedScript(scriptBox.Text);
        };
    }

    /// <summary>
    /// The constructor sets no title, so the caption comes only from here.
    /// </summary>
    public void SetCaption(string caption)
    {
        Text = caption;
    }
}
