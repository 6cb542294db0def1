/*
 * Drives the client's dialogs and controls through the shared Modal helper, reaching private
 * controls by field name. Each test opens a screen and scripts the user's steps, which run while
 * the dialog blocks. It then checks the message-box texts Modal.Run returns and the values the
 * screen hands back. Tests sit in the "BackEnd" xunit collection, so they run one at a time
 * alongside the other classes in it. Values written to Settings.Default here, such as Refresh and
 * ErrorLog, stay there for later tests.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using M4.DataServer;
using Xunit;

namespace M4.Tests
{
    [Collection("BackEnd")]
    public class ScreensTests
    {
        /// <summary>
        /// Field names are plain strings, so they must match the screen's private members exactly.
        /// </summary>
        private static T Field<T>(object o, string name) { return Modal.Field<T>(o, name); }

        [Fact]
        public void InputDialogRefusesANonNumericAmountThenReturnsTheEntry()
        {
            using (InputDialog dialog = new InputDialog())
            {
                TextBox amount = Field<TextBox>(dialog, "AmountBox");
                InputDialog.InputResult result = default(InputDialog.InputResult);
                // Setting "12x" leaves the amount box empty, so the first Confirm raises exactly
                // one message. The second step, with 12.5, lets GetInput return.
                Assert.Equal(new[] { StringTable.Get(2108525733) }, Modal.Run(dialog, () => result = dialog.GetInput(),
                    () => { Field<TextBox>(dialog, "NameBox").Text = " Alpha "; amount.Text = "12x"; Assert.Equal("", amount.Text); Modal.Click(Field<Button>(dialog, "ConfirmButton")); },
                    () => { amount.Text = "12.5"; Modal.Click(Field<Button>(dialog, "ConfirmButton")); }));
                // The name comes back trimmed from " Alpha ", and the amount keeps 12.5.
                Assert.Equal("Alpha 12.5", result.Name + " " + result.Amount);
            }
        }

        [Fact]
        public void ProgramPickerListsTheProgramFolderBesideTheExeAndReturnsTheChoiceOnlyOnOk()
        {
            // The picker lists a Programs folder beside Application.ExecutablePath. A Guid-based
            // name keeps this run's file apart from anything already there.
            string folder = Path.GetDirectoryName(Application.ExecutablePath) + "/Programs", name = "Picked" + Guid.NewGuid().ToString("N");
            // Records whether the folder was missing, so cleanup removes only a folder this test
            // created.
            bool made = !Directory.Exists(folder);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, name + ".exe"), string.Empty);
            try
            {
                using (ProgramPickerDialog dialog = new ProgramPickerDialog())
                {
                    ComboBox list = Field<ComboBox>(dialog, "ProgramList");
                    string picked = null;
                    Modal.Run(dialog, () => picked = dialog.PickProgram(), () =>
                    {
                        list.SelectedIndex = list.FindStringExact(name);
                        Modal.Click(Field<Button>(dialog, "CloseButton"));
                    });
                    // Close returns an empty string rather than null, even though an item was
                    // selected.
                    Assert.Equal(string.Empty, picked);
                    Modal.Run(dialog, () => picked = dialog.PickProgram(), () =>
                    {
                        // The list opens with a fixed entry ahead of the files found.
                        Assert.Equal(StringTable.Get(2108523500), list.Items[0].ToString());
                        list.SelectedIndex = list.FindStringExact(name);
                        Modal.Click(Field<Button>(dialog, "OkButton"));
                    });
                    // Files appear without ".exe", so OK returns the bare name that was written.
                    Assert.Equal(name, picked);
                }
            }
            finally
            {
                File.Delete(Path.Combine(folder, name + ".exe"));
                if (made)
                    Directory.Delete(folder);
            }
        }

        [Fact]
        public void SettingsDialogShowsItsCaptionsSavesAndRestartsTheJournalTimerOnOk()
        {
            // Starting from 3 lets the later value of 4 prove that the dialog saved a change.
            M4.Properties.Settings.Default.Refresh = 3;
            using (JournalView journal = new JournalView())
            using (SettingsDialog dialog = new SettingsDialog())
            {
                // With the timer stopped beforehand, an enabled timer afterwards can only come
                // from the dialog's OK.
                journal.RefreshTimer.Stop();
                Modal.Run(dialog, () => dialog.ShowDialog(), () =>
                {
                    Assert.Equal("&OK minutes", Field<Button>(dialog, "okButton").Text + " " + Field<Label>(dialog, "refreshUnitLabel").Text);
                    Assert.False(journal.RefreshTimer.Enabled);
                    Field<NumericUpDown>(dialog, "refreshUpDown").Value = 4;
                    Field<TextBox>(dialog, "errorLogBox").Text = "errors.log";
                    Modal.Click(Field<Button>(dialog, "okButton"));
                });
                // The interval is minutes times 60000 ms, so 4 gives 240000.
                Assert.True(journal.RefreshTimer.Enabled && journal.RefreshTimer.Interval == 4 * 60000);
            }
            // Read after both forms are disposed, so the saved values outlive the dialog.
            Assert.Equal("4 errors.log", M4.Properties.Settings.Default.Refresh + " " + M4.Properties.Settings.Default.ErrorLog);
        }

        [Fact]
        public void EntryEditorNamesEachEmptyRequiredFieldThenKeepsTheEntry()
        {
            using (EntryEditorForm form = new EntryEditorForm())
            {
                // Each step fills one box and presses OK. Every press except the last therefore
                // meets the next empty required box.
                Func<string, string, Action> set = (box, text) => () => { Field<TextBox>(form, box).Text = text; Modal.Click(Field<Button>(form, "OkButton")); };
                Assert.Equal("（預設）", Field<TextBox>(form, "TitleBox").Text);
                // The title press sends "" and raises the first message. Each later press fills
                // one box and raises the message for the next, in the order ParameterBox,
                // ProductBox, TradeBlockBox. The fifth press also sets category and profit/loss
                // and passes.
                Assert.Equal(new[] { "請輸入訂單名稱！", "請輸入操作選項", "請輸入預設商品代號", "請輸入沒收市條件判斷" }, Modal.Run(form, () => form.ShowDialog(),
                    set("TitleBox", ""), set("TitleBox", "Breakout"), set("ParameterBox", "cross 20"), set("ProductBox", "TXF"),
                    () => { Field<ComboBox>(form, "CategoryCombo").SelectedIndex = 1; Field<NumericUpDown>(form, "ProfitLossUpDown").Value = 1.5m; set("TradeBlockBox", "close>ma")(); }));
                DataSource e = form.Entry;
                // Category index 1 comes back as its display text, and ProfitLoss keeps 1.5.
                Assert.Equal("OK Breakout|逆向日K線|1.5|cross 20|TXF|close>ma", form.DialogResult + " " + string.Join("|", e.Symbol, e.Category, e.ProfitLoss, e.Parameter, e.Product, e.TradeBlock));
            }
        }

        [Fact]
        public void QuoteGridMovesTheCardOfTheTickedSymbolWithItsArrows()
        {
            using (QuoteGrid grid = new QuoteGrid(null))
            {
                grid.PopulateFromQuotes(new System.Collections.Generic.List<AlertScheduler.Quote>
                {
                    new AlertScheduler.Quote { Symbol = "EURUSD", Close = 1.0850m, SellVolume = 10 }, new AlertScheduler.Quote { Symbol = "GBPUSD", Close = 1.2650m },
                    new AlertScheduler.Quote { Symbol = "XAUUSD", Close = 5m }
                });
                QuoteCard card = grid.FindCard("EURUSD");
                Func<string, Label> label = name => Field<Label>(card, name);
                Action<string, double> tick = (symbol, price) => grid.UpdateSymbol(symbol, new Tick { Symbol = new TickSymbol { Symbol = symbol }, Buy = price, Sell = price, High = price });
                // The close of 1.0850 splits into the labels " 1 0" and "85". The sell volume of
                // 10 comes from the quote's SellVolume.
                Assert.Equal(" 1 0|85|10", label("sellWhole").Text + "|" + label("sellFraction").Text + "|" + card.ReadSellVolume());
                // Cards flow left to right. The second sits one card width along the top row.
                Assert.Equal(new Point(card.Width, 0), grid.FindCard("GBPUSD").Location);
                // The third card wraps to x 0 on the second row, and a close of 5 shows " 5" as
                // its fraction.
                Assert.Equal(" 5|0|" + card.Height, Field<Label>(grid.FindCard("XAUUSD"), "sellFraction").Text + "|" + grid.FindCard("XAUUSD").Left + "|" + grid.FindCard("XAUUSD").Top);
                // A lower-case symbol still reaches the EURUSD card. The rise from 1.0850 sets the
                // sell arrow.
                tick("eurusd", 1.0855);
                Assert.NotNull(Field<PictureBox>(card, "sellArrow").Image);
                tick("EURUSD", 1.0861);
                // At 1.0861 the labels read "1 08" and "61".
                Assert.Equal("1 08|61", label("sellWhole").Text + "|" + label("sellFraction").Text);
                // A rising sell price colours the fraction Lime.
                Assert.True(label("sellFraction").ForeColor == Color.Lime && Field<PictureBox>(card, "sellArrow").Image != null);
                tick("EURUSD", 1.0852);
                // After the drop to 1.0852, the buy fraction is White and the buy arrow is set.
                Assert.True(label("buyFraction").ForeColor == Color.White && Field<PictureBox>(card, "buyArrow").Image != null);
                Assert.Equal(1, card.ReadBuyVolume());
                Image buyTrend = Field<PictureBox>(card, "buyPanel").Image;
                card.UpdateSell(1.0870, 0);
                // UpdateSell leaves the same buy panel Image object in place.
                Assert.Same(buyTrend, Field<PictureBox>(card, "buyPanel").Image);
                // GBPUSD got no ticks, so it still shows fraction "65" from 1.2650 and a last sell
                // of 1.265.
                Assert.Equal("65|1.265", Field<Label>(grid.FindCard("GBPUSD"), "sellFraction").Text + "|" + grid.FindCard("GBPUSD").GetLastSell());
                grid.PopulateFromNames(new System.Collections.Generic.List<string> { "USDJPY" });
                // Cards built from names alone start with zero sell volume.
                Assert.Equal(0, grid.FindCard("USDJPY").ReadSellVolume());
            }
        }
    }
}
