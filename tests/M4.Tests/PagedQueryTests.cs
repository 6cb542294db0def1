/*
 * Tests the paged history search form against the BackEnd, using the closed, open and working
 * tickets that `Trades.Make` sets up for `Trades.Trader`. `Search` selects the radio button and
 * sets the four date pickers as day offsets from today, then runs the Search click handler under
 * `Modal.Run`. It returns either the joined warning texts or "rows:" followed by the grid Ids, so
 * each case is asserted as one string. Form handlers are called directly through `Trades.Call`
 * rather than through clicks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace M4.Tests
{
    [Collection("BackEnd")]
    public class PagedQueryTests
    {
        private readonly Trades trades;

        public PagedQueryTests(BackEndFixture backEnd)
        {
            // The trades are built from the fixture each time the test class is constructed.
            this.trades = Trades.Make(backEnd);
        }

        // Sets the radio and the pickers (checked: s/e start/end, x/y exit start/end), clicks Search; returns the warnings, else the grid tickets.
        private static string Search(PagedQueryForm form, bool range, string check, int start, int end, int exitStart, int exitEnd)
        {
            Modal.Field<RadioButton>(form, range ? "rangeRadio" : "singleDayRadio").Checked = true;
            string[] pickers = { "dateStartPicker", "dateEndPicker", "exitStartPicker", "exitEndPicker" };
            // The offsets are in days from today; for example -1 gives yesterday.
            int[] days = { start, end, exitStart, exitEnd };
            for (int i = 0; i < 4; i++)
            {
                DateTimePicker picker = Modal.Field<DateTimePicker>(form, pickers[i]);
                picker.Value = DateTime.Today.AddDays(days[i]);
                // Letter i of "sexy" stands for picker i, so "se" checks the start and end pickers
                // and leaves both exit pickers unchecked.
                picker.Checked = check.Contains("sexy"[i]);
            }
            DataGridView grid = Modal.Field<DataGridView>(form, "resultGrid");
            string warnings = string.Join("|", Modal.Run(form, () => Trades.Call(form, "SearchButton_Click", form, EventArgs.Empty)));
            // The "rows:" prefix keeps an empty result apart from an empty warning list; an empty
            // grid gives "rows:" alone.
            return warnings.Length > 0 ? warnings : "rows:" + string.Join(",", grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Id"].Value));
        }

        [Fact]
        public void BothSearchesFillTheGridAndADoubleClickOpensTheRecordsDetail()
        {
            using (PagedQueryForm form = new PagedQueryForm())
            {
                // Reading `Handle` creates the form's window before `Load` runs.
                IntPtr handle = form.Handle;
                Trades.Call(form, "PagedQueryForm_Load", form, EventArgs.Empty);
                Modal.Field<TextBox>(form, "accountTextBox").Text = Trades.Trader;
                string single = Search(form, false, "", -1, -1, 0, 0);
                Assert.Subset(new HashSet<string>(single.Split(':', ',')), new HashSet<string> { trades.Closed, trades.Open, trades.Working });
                // A single day with both start and end checked at yesterday finds none of the
                // trades.
                Assert.Equal("rows:", Search(form, false, "se", -1, -1, 0, 0));
                // In range mode with both exit pickers checked at two days ago and yesterday, the
                // grid is empty.
                Assert.Equal("rows:", Search(form, true, "xy", 0, 0, -2, -1));
                // In range mode with no picker checked, the closed trade is found and the open and
                // working ones are not.
                string range = Search(form, true, "", -1, -1, -2, -1);
                Assert.Contains(trades.Closed, range.Split(':', ','));
                Assert.Empty(range.Split(':', ',').Intersect(new[] { trades.Open, trades.Working }));

                DataGridView grid = Modal.Field<DataGridView>(form, "resultGrid");
                // Only five columns are visible, with these headers in this order.
                Assert.Equal(new[] { "Ticket", "Order", "Opened", "Closed", "Result" }, grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.HeaderText));
                int index = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Id"].Value == trades.Closed).Index;
                string[] detail = null;
                // The second callback runs while the detail form is open: it checks the record Id,
                // copies the second column of the field list and closes the form so that the
                // double-click handler returns.
                Modal.Run(form, () => Trades.Call(form, "ResultGrid_CellDoubleClick", grid, new DataGridViewCellEventArgs(0, index)), () =>
                {
                    DetailForm shown = Application.OpenForms.OfType<DetailForm>().Single();
                    Assert.Equal(trades.Closed, shown.RecordId);
                    detail = Modal.Field<ListView>(shown, "fieldList").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
                    shown.Close();
                });
                Assert.Equal(trades.Closed, detail[0]);
                Assert.Equal("EURUSD Buy 1 Market", detail[1]);
                // The fourth detail line starts with "closed" and today's date in yyyy-MM-dd form.
                Assert.StartsWith("closed " + DateTime.Today.ToString("yyyy-MM-dd"), detail[3]);
            }
        }

        [Fact]
        public void WrongDateOrdersAndFutureDatesWarnOnlyWhenTheirPickersCount()
        {
            using (PagedQueryForm form = new PagedQueryForm())
            {
                Trades.Call(form, "PagedQueryForm_Load", form, EventArgs.Empty);
                Modal.Field<TextBox>(form, "accountTextBox").Text = Trades.Trader;
                // Each case sets one picker pattern and expects exactly one warning, the table
                // entry given; for example "s" with start at +1 checks only a start date of
                // tomorrow.
                Assert.Equal(StringTable.Get(2108506486), Search(form, false, "s", 1, 1, 0, 0));
                Assert.Equal(StringTable.Get(2108506385), Search(form, false, "e", 0, 1, 0, 0));
                Assert.Equal(StringTable.Get(2108506412), Search(form, false, "se", 0, -1, 0, 0));
                Assert.Equal(StringTable.Get(2108506567), Search(form, true, "xy", 0, 0, 0, -1));
                // These are the same exit dates that warned in range mode, but on the single-day
                // radio they give rows, so the exit pickers count only in range mode.
                Assert.StartsWith("rows:", Search(form, false, "xy", 0, 0, 0, -1));
                // A start date of tomorrow does not warn while its picker is unchecked.
                Assert.StartsWith("rows:", Search(form, false, "e", 1, 0, 0, 0));
                Assert.StartsWith("rows:", Search(form, true, "sexy", -1, 0, -1, 0));

                string url = M4.Properties.Settings.Default.BackEndUrl;
                // Points the back end at a local port where nothing listens, so every request
                // fails.
                M4.Properties.Settings.Default["BackEndUrl"] = "http://127.0.0.1:1/";
                try
                {
                    // The message of a direct failing request is the expected warning, and both
                    // search modes must show it unchanged.
                    string down = Assert.ThrowsAny<System.Net.WebException>(() => new HttpRequester().Get("history")).Message;
                    Assert.Equal(down, Search(form, false, "", 0, 0, 0, 0));
                    Assert.Equal(down, Search(form, true, "", 0, 0, 0, 0));
                }
                finally
                {
                    // The URL is restored in `finally` so that a failed assert does not break
                    // later tests.
                    M4.Properties.Settings.Default["BackEndUrl"] = url;
                }
            }
        }
    }
}
