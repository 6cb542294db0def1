// The File > Change password dialog: the new password typed twice; empty or different entries are refused.
using System;
using System.Windows.Forms;

public class ChangePasswordDialog : Form
{
    internal TextBox NewPasswordBox;
    internal TextBox RepeatPasswordBox;
    internal Button OkButton;
    internal Button DismissButton;

    public ChangePasswordDialog()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// OK has no DialogResult, so OnOkClick decides whether the dialog closes. Cancel closes it
    /// directly.
    /// </summary>
    private void InitializeComponent()
    {
        this.NewPasswordBox = new TextBox { UseSystemPasswordChar = true };
        this.RepeatPasswordBox = new TextBox { UseSystemPasswordChar = true };
        this.OkButton = new Button { Text = "OK" };
        this.OkButton.Click += new EventHandler(this.OnOkClick);
        this.DismissButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        DialogLayout.Build(this, "Change password", new object[]
            {
                "New password", this.NewPasswordBox, "Repeat", this.RepeatPasswordBox
            }, this.OkButton, this.DismissButton);
    }

    /// <summary>
    /// Returns the box text whether or not it passed the checks; it only means something after the
    /// dialog ends with OK.
    /// </summary>
    public string GetNewPassword()
    {
        return this.NewPasswordBox.Text;
    }

    private void OnOkClick(object sender, EventArgs e)
    {
        // The empty check comes first, so two empty boxes report "Enter the new password." and not
        // a mismatch.
        string error = this.NewPasswordBox.Text.Length == 0 ? "Enter the new password."
                       : this.NewPasswordBox.Text != this.RepeatPasswordBox.Text ? "The two passwords differ." : null;
        if (error != null)
        {
            MessageBox.Show(error, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        this.DialogResult = DialogResult.OK;
    }
}
