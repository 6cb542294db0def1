using System;
using System.Windows.Forms;
using Xunit;

namespace M4.Tests
{
    [Collection("BackEnd")]
    public class MainFormStartTests
    {
        // Shows MainForm as Program.Main does: its load opens the login dialog over it; there the test leaves the load by
        // an exception out of the dialog, which the load's own catch reports, instead of logging in.
        [Fact]
        public void MainFormLoadShowsTheLoginDialogOverTheMainWindow()
        {
            using (MainForm form = new MainForm())
            {
                LoginForm login = null;
                Assert.Equal(new[] { "login shown" }, Modal.Run(form, () => form.Show(), () =>
                {
                    login = MainForm.ActiveConnectionDialog;
                    Assert.True(login.Visible && login.Modal && login.Owner == form && MainForm.Instance == form && !form.IsAuthenticated);
                    Assert.Equal(M4.Properties.Settings.Default.ServerHost + ":" + M4.Properties.Settings.Default.ServerPort,
                        Modal.Field<TextBox>(login, "HostBox").Text + ":" + Modal.Field<TextBox>(login, "PortBox").Text);
                    throw new Exception("login shown");
                }));
                login.Dispose();
            }
        }
    }
}
