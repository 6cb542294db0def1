/*
 * Changes trader 1002's password through the main window's change-password dialog on the shared
 * BackEnd, then checks the result with fresh presenter logins. The nested Login view turns the
 * presenter's callbacks into "accepted", "refused" or "changed True/False" strings. Authenticate
 * builds a new view and presenter for each login. Change fills the dialog once per entry and
 * collects the message boxes that follow.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Windows.Forms;
using MOMS.Comm.Common;
using MOMS.SampleClient.Presenters;
using MOMS.SampleClient.Views;
using Xunit;

namespace M4.Tests
{
    // File > Change password on the main window against the private BackEnd, then fresh logins through the presenter.
    [Collection("BackEnd")]
    public class ChangePasswordTests
    {
        private readonly BackEndFixture backEnd;

        public ChangePasswordTests(BackEndFixture backEnd)
        {
            this.backEnd = backEnd;
        }

        private sealed class Login : IMainView
        {
            public readonly BlockingCollection<string> Events = new BlockingCollection<string>();
            public IPAddress ServerAddress { get { return IPAddress.Loopback; } }
            public int ServerPort { get; set; }
            public string TraderId { get { return "1002"; } }
            public string TraderPassword { get; set; }
            public void SetTraderPassword(string password) { }
            public void LogInfo(string fmt, params object[] args) { }
            public void LogError(string fmt, params object[] args) { }
            public void LogInfoOrder(PlaceOrderAnswer answer, params object[] args) { }
            public void HandleConnectionLost() { }
            public void HandleAuthenticated() { Events.Add("accepted"); }
            public void HandleAuthenticationFailed() { Events.Add("refused"); }
            public void HandleOrderFilledNotification(OrderInfo info) { }
            public void HandleChangePwd(ChangePWDAnswer ans) { Events.Add("changed " + ans.ISSUCCESSFUL); }

            public string Next()
            {
                string e;
                Assert.True(Events.TryTake(out e, 5000), "no answer from the order server");
                return e;
            }
        }

        // A fresh login as 1002; a password given in change is then set through the same presenter.
        private string Authenticate(string password, string change = null)
        {
            Login view = new Login { ServerPort = backEnd.OrderPort, TraderPassword = password };
            MainPresenter presenter = new MainPresenter(view);
            presenter.ConnectAndAuthenticate(true);
            string answer = view.Next();
            // The change is sent only after an accepted login, so a refused login returns
            // "refused" and changes nothing.
            if (change != null && answer == "accepted")
            {
                presenter.ChangePWD("1002", change);
                answer = view.Next();
            }
            return answer;
        }

        // Opens the dialog from the File command and presses OK on each "new repeat" entry; returns the message boxes.
        private static List<string> Change(MainForm form, params string[] entries)
        {
            int next = 0;
            return OrderTicketTests.Drive(form, m =>
            {
                OrderTicketTests.Command(form, "changePasswordCommand_Click");
                // Pumps until one message box per entry has been recorded; three entries, for
                // example, wait for three messages.
                OrderTicketTests.Pump(() => m.Count == entries.Length);
            }, () =>
            {
                ChangePasswordDialog dialog = OrderTicketTests.Open<ChangePasswordDialog>();
                // This callback may run while no dialog is open or after the last entry has been
                // used, and then it does nothing.
                if (dialog == null || next == entries.Length)
                    return;
                // Each entry is "new repeat" split at the space. So "new1002 new1002" fills both
                // boxes alike, and " " leaves both empty.
                string[] pair = entries[next++].Split(' ');
                Modal.Field<TextBox>(dialog, "NewPasswordBox").Text = pair[0];
                Modal.Field<TextBox>(dialog, "RepeatPasswordBox").Text = pair[1];
                Modal.Click(Modal.Field<Button>(dialog, "OkButton"));
            });
        }

        [Fact]
        public void AChangedPasswordIsConfirmedAndOnlyTheNewOneLogsInAfterwards()
        {
            using (MainForm form = OrderTicketTests.LoggedIn(backEnd, "1002", "pass1002"))
            {
                Assert.Equal(new[] { "修改密码成功！请牢记您的新密码!" }, Change(form, "new1002 new1002"));
                Assert.Equal("new1002", form.TraderPassword);
            }
            // The finally block logs in with the new password and changes it back to pass1002 even
            // if the check above fails. This matters because the fixture's BackEnd is shared and
            // other tests log in as 1002 with pass1002.
            try
            {
                Assert.Equal("refused", Authenticate("pass1002"));
            }
            finally
            {
                Assert.Equal("changed True", Authenticate("new1002", "pass1002"));
            }
        }

        [Fact]
        public void TheDialogRefusesEmptyAndMismatchedEntriesAndShowsTheServersRefusal()
        {
            using (MainForm form = OrderTicketTests.LoggedIn(backEnd, "1002", "pass1002"))
            {
                // Gives three entries and expects three messages, one per entry, in the same
                // order.
                Assert.Equal(new[] { "Enter the new password.", "The two passwords differ.", "修改密码失败！\n请检查您输入的密码是否正确!" },
                    Change(form, " ", "abc abd", "a;b a;b"));
                // None of the refusals changes the form's stored password, and the old password
                // still logs in afterwards.
                Assert.Equal("pass1002", form.TraderPassword);
            }
            Assert.Equal("accepted", Authenticate("pass1002"));
        }
    }
}
