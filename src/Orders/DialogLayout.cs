// Layout shared by the order, login and password dialogs: caption/control rows above a right-aligned button row.
using System.Drawing;
using System.Windows.Forms;

internal static class DialogLayout
{
    /// <summary>
    /// rows must hold pairs of caption and control. Each pair takes a 30 px row starting at y 12.
    /// With two rows y ends at 72, the buttons sit at 80 and the client height is 117. Enter
    /// triggers accept and Esc triggers cancel.
    /// </summary>
    public static void Build(Form form, string title, object[] rows, Button accept, Button cancel)
    {
        int y = 12;
        for (int i = 0; i < rows.Length; i += 2, y += 30)
        {
            Control control = (Control)rows[i + 1];
            form.Controls.Add(new Label { Text = (string)rows[i], Location = new Point(12, y + 3), AutoSize = true });
            control.Location = new Point(110, y);
            control.Width = 180;
            form.Controls.Add(control);
        }
        accept.SetBounds(134, y + 8, 75, 25);
        cancel.SetBounds(215, y + 8, 75, 25);
        form.Controls.Add(accept);
        form.Controls.Add(cancel);
        form.Text = title;
        form.ClientSize = new Size(302, y + 45);
        form.FormBorderStyle = FormBorderStyle.FixedDialog;
        form.MaximizeBox = false;
        form.MinimizeBox = false;
        form.ShowInTaskbar = false;
        form.StartPosition = FormStartPosition.CenterParent;
        form.AcceptButton = accept;
        form.CancelButton = cancel;
    }
}
