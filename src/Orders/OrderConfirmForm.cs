// The order confirmation dialog: shows the order server's answer (MessageLabel); ConfirmButton
// closes it with OK (MainForm enables it when the fill arrives).
using System.Drawing;
using System.Windows.Forms;

public class OrderConfirmForm : Form
{
    public Label MessageLabel;
    /// <summary>
    /// Both buttons carry a DialogResult, so either one closes the dialog. Enter presses
    /// ConfirmButton and Esc presses DismissButton.
    /// </summary>
    public Button ConfirmButton;
    public Button DismissButton;

    public OrderConfirmForm()
    {
        this.InitializeComponent();
    }

    private void InitializeComponent()
    {
        this.MessageLabel = new Label { Location = new Point(12, 12), Size = new Size(300, 70) };
        this.ConfirmButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
        this.DismissButton = new Button { Text = "Close", DialogResult = DialogResult.Cancel };
        this.ConfirmButton.SetBounds(156, 90, 75, 25);
        this.DismissButton.SetBounds(237, 90, 75, 25);
        this.Controls.AddRange(new Control[] { this.MessageLabel, this.ConfirmButton, this.DismissButton });
        this.Text = "Order";
        this.ClientSize = new Size(324, 127);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.StartPosition = FormStartPosition.CenterScreen;
        this.AcceptButton = this.ConfirmButton;
        this.CancelButton = this.DismissButton;
    }
}
