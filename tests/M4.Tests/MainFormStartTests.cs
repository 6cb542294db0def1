using System;
using System.Reflection;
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
            // Mono keeps the thread's current message loop in this internal Context property. It
            // is saved because leaving the dialog by an exception leaves the dialog's loop there.
            object thread = typeof(Application).GetNestedType("MWFThread", BindingFlags.NonPublic).GetProperty("Current").GetValue(null);
            PropertyInfo context = thread.GetType().GetProperty("Context");
            object loop = context.GetValue(thread);
            using (MainForm form = new MainForm())
            {
                LoginForm login = null;
                Assert.Equal(new[] { "login shown" }, Modal.Run(form, () => form.Show(), () =>
                {
                    login = MainForm.ActiveConnectionDialog;
                    // The login is modal and owned by the main form, with the form as Instance and
                    // not yet authenticated.
                    Assert.True(login.Visible && login.Modal && login.Owner == form && MainForm.Instance == form && !form.IsAuthenticated);
                    Assert.Equal(M4.Properties.Settings.Default.ServerHost + ":" + M4.Properties.Settings.Default.ServerPort,
                        Modal.Field<TextBox>(login, "HostBox").Text + ":" + Modal.Field<TextBox>(login, "PortBox").Text);
                    // Modal.Run returns the messages the load's catch reports, here only this one.
                    throw new Exception("login shown");
                }));
                context.SetValue(thread, loop); // Mono would have restored the thread's loop had the dialog ended
                // The dialog was never closed normally, so it is disposed here.
                login.Dispose();
            }
        }
    }
}
