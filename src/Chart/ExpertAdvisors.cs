/*
 * Fits a least-squares line to a chart's closes, reports its slope and correlation in RTF, and
 * lets the user pick or create expert advisors. ExpertAdvisorDialog hands the checked advisors to
 * an ExpertAdvisorRunner through SetRunner and also adds or removes them on the chart. Run then
 * reads the bars, computes the fit and raises Progress once for the fit and once per advisor. It
 * writes one line per advisor, with the side chosen by the sign of the correlation. In create mode
 * the dialog instead saves a new advisor through ExpertAdvisorLoader.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace M4
{
    // An expert advisor: a buy script and a sell script (stored by ExpertAdvisorLoader).
    public class ExpertAdvisor
    {
        public enum OrderSide
        {
            Buy,
            Sell
        }

        public ExpertAdvisor(string name, string buyScript, string sellScript)
        {
            Name = name;
            BuyScript = buyScript;
            SellScript = sellScript;
        }

        public string Name { get; private set; }
        public string BuyScript { get; private set; }
        public string SellScript { get; private set; }

        // The alert text of a side: the side and the rule that gave it.
        public string ParseMessage(OrderSide side)
        {
            // For example "Buy signal: " followed by the buy script.
            return side + " signal: " + (side == OrderSide.Buy ? BuyScript : SellScript);
        }
    }
}

// Curve fit of a chart: a straight line fitted to the closes; the score is the correlation (-1 falling .. 1 rising)
// and the report gives the side of each selected expert advisor.
public class ExpertAdvisorRunner
{
    /// <summary>
    /// A handler can set cancel to true to stop Run before the next advisor.
    /// </summary>
    public delegate void ProgressHandler(object sender, int total, int current, ref bool cancel);

    public class Result
    {
        public Result(string report, double score)
        {
            Report = report;
            Score = score;
        }

        public string Report { get; private set; }
        public double Score { get; private set; }
    }

    public event ProgressHandler Progress;

    public List<M4.ExpertAdvisor> Experts { get; set; }

    public int StepCount()
    {
        // One step for the fit plus one per advisor; a null list counts as none.
        return 1 + (Experts == null ? 0 : Experts.Count);
    }

    public Result Run(StockChartPanel chart, int minimumBars)
    {
        M4.DataServer.Bar[] bars = chart.ReadBarsFromChart();
        // At least two bars are needed in every case, because the fit's denominator n·Σi² − (Σi)²
        // is zero for a single bar.
        if (bars.Length < Math.Max(minimumBars, 2))
        {
            throw new InvalidOperationException("At least " + Math.Max(minimumBars, 2) + " bars are needed.");
        }
        // Sums over x = bar index and y = close give the fit. For closes 1, 2, 3: n 3, Σx 3, Σy 6,
        // Σx² 5, Σy² 14, Σxy 8, so the covariance is 24 − 18 = 6, the spread √(6 × 6) = 6, r = 1,
        // and the slope 6 / 6 = 1.
        double sx = 0, sy = 0, sxx = 0, syy = 0, sxy = 0, count = bars.Length;
        for (int i = 0; i < bars.Length; i++)
        {
            double y = bars[i].Close;
            sx += i;
            sy += y;
            sxx += (double)i * i;
            syy += y * y;
            sxy += i * y;
        }
        double covariance = count * sxy - sx * sy;
        double spread = Math.Sqrt((count * sxx - sx * sx) * (count * syy - sy * sy));
        // Flat closes make the spread zero, and r is then reported as 0 instead of dividing by
        // zero.
        double r = spread == 0 ? 0 : covariance / spread;
        double slope = covariance / (count * sxx - sx * sx);
        bool cancel = false;
        int step = 1;
        // Step 1 is reported once the fit is done, before any advisor.
        Report(step, ref cancel);
        StringBuilder rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 ");
        rtf.AppendFormat(@"\b {0}\b0\par Bars: {1}\par Slope: {2:0.#####}\par Fit (r): {3:0.###}\par\par ", Escape(chart.Chart.Symbol), bars.Length, slope, r);
        foreach (M4.ExpertAdvisor expert in Experts ?? new List<M4.ExpertAdvisor>())
        {
            // A cancel set by a handler is seen before the next advisor, so the returned report
            // holds only the advisors handled so far.
            if (cancel)
            {
                break;
            }
            // Every advisor gets the same side: Buy when r is zero or above, Sell otherwise.
            M4.ExpertAdvisor.OrderSide side = r >= 0 ? M4.ExpertAdvisor.OrderSide.Buy : M4.ExpertAdvisor.OrderSide.Sell;
            rtf.AppendFormat(@"{0}: {1}\par ", Escape(expert.Name), Escape(expert.ParseMessage(side)));
            Report(++step, ref cancel);
        }
        rtf.Append("}");
        return new Result(rtf.ToString(), r);
    }

    private void Report(int current, ref bool cancel)
    {
        ProgressHandler handler = Progress;
        if (handler != null)
        {
            handler(this, StepCount(), current, ref cancel);
        }
    }

    private static string Escape(string s)
    {
        // Backslashes are doubled first, so the backslashes added before braces are not doubled
        // again. This keeps symbol and script text from being read as RTF control words or groups.
        return (s ?? string.Empty).Replace(@"\", @"\\").Replace("{", @"\{").Replace("}", @"\}");
    }
}

// Chooses the expert advisors of a chart or of a curve fit, or (create mode) writes a new expert advisor.
public class ExpertAdvisorDialog : Form
{
    private readonly List<M4.ExpertAdvisor> experts;
    private readonly StockChartPanel chart;
    private readonly CheckedListBox expertList = new CheckedListBox();
    private readonly Panel editor = new Panel();
    private readonly TextBox[] fields = new TextBox[3];
    private ExpertAdvisorRunner runner;
    private bool createMode;

    public ExpertAdvisorDialog(List<M4.ExpertAdvisor> advisors) : this(advisors, null)
    {
    }

    public ExpertAdvisorDialog(List<M4.ExpertAdvisor> advisors, StockChartPanel panel)
    {
        experts = advisors ?? new List<M4.ExpertAdvisor>();
        chart = panel;
        Text = "Expert advisors";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(360, 250);
        expertList.SetBounds(8, 8, 344, 200);
        expertList.CheckOnClick = true;
        foreach (M4.ExpertAdvisor expert in experts)
        {
            // Each advisor starts checked when the chart already has it; without a chart, all
            // start unchecked.
            expertList.Items.Add(expert.Name, chart != null && chart.HasExpertAdvisor(expert.Name));
        }
        editor.SetBounds(8, 8, 344, 200);
        editor.Visible = false;
        string[] captions = { "Name", "Buy script", "Sell script" };
        for (int i = 0; i < fields.Length; i++)
        {
            editor.Controls.Add(new Label { Text = captions[i], Bounds = new Rectangle(0, i * 60, 344, 18) });
            fields[i] = new TextBox { Bounds = new Rectangle(0, i * 60 + 20, 344, 20) };
            editor.Controls.Add(fields[i]);
        }
        Button ok = new Button { Text = "OK", Bounds = new Rectangle(196, 218, 75, 24) };
        // Cancel closes through its DialogResult, while OK sets the result itself so that a
        // rejected name can keep the dialog open.
        Button cancel = new Button { Text = "Cancel", Bounds = new Rectangle(277, 218, 75, 24), DialogResult = DialogResult.Cancel };
        ok.Click += OnOkClick;
        Controls.AddRange(new Control[] { expertList, editor, ok, cancel });
        AcceptButton = ok;
        CancelButton = cancel;
    }

    public void SetCreateMode(bool b)
    {
        createMode = b;
        editor.Visible = b;
        expertList.Visible = !b;
        Text = b ? "New expert advisor" : "Expert advisors";
    }

    public void SetRunner(ExpertAdvisorRunner r)
    {
        runner = r;
    }

    private void OnOkClick(object sender, EventArgs e)
    {
        if (createMode)
        {
            string name = fields[0].Text.Trim();
            // The name must be non-empty after trimming, usable as a file name, and not already in
            // the list; otherwise a warning shows and the dialog stays open.
            if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || experts.Any(x => x.Name == name))
            {
                MessageBox.Show("Enter a new name usable as a file name.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            ExpertAdvisorLoader.Save(new M4.ExpertAdvisor(name, fields[1].Text, fields[2].Text));
        }
        else
        {
            // Checked indices map straight to experts, because the list items were added in the
            // same order.
            List<M4.ExpertAdvisor> selected = expertList.CheckedIndices.Cast<int>().Select(i => experts[i]).ToList();
            if (runner != null)
            {
                runner.Experts = selected;
            }
            if (chart != null)
            {
                // The chart is brought in line with the checks: checked advisors it lacks are
                // added, unchecked ones it has are removed, and the rest are left alone.
                foreach (M4.ExpertAdvisor expert in experts)
                {
                    bool active = chart.HasExpertAdvisor(expert.Name);
                    if (selected.Contains(expert) && !active)
                    {
                        chart.AddExpertAdvisor(expert);
                    }
                    else if (!selected.Contains(expert) && active)
                    {
                        chart.RemoveExpertAdvisor(expert);
                    }
                }
            }
        }
        DialogResult = DialogResult.OK;
        Close();
    }
}
