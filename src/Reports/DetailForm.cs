/*
 * Displays one history record as a two-column list. When the form loads, it requests the record
 * for the configured site and RecordId from the back end, splits the reply at '|' and pairs each
 * field with a label from the string table.
 */
using System;
using System.Windows.Forms;

/// Shows one record of the paged history query, fetched from the back end by its id.
public class DetailForm : Form
{
    private const string DetailUrlFormat = "detail?site={0}&id={1}";

    private ListView fieldList;

    public string RecordId { get; set; }

    public DetailForm()
    {
        this.fieldList = new ListView();
        this.fieldList.Dock = DockStyle.Fill;
        this.fieldList.View = View.Details;
        this.fieldList.FullRowSelect = true;
        this.fieldList.Columns.Add(ColumnNames.Id, 120);
        this.fieldList.Columns.Add(string.Empty, 320);
        this.Controls.Add(this.fieldList);
        this.ClientSize = new System.Drawing.Size(460, 220);
        this.StartPosition = FormStartPosition.CenterParent;
        this.Load += new EventHandler(this.OnLoad);
    }

    private void OnLoad(object sender, EventArgs e)
    {
        this.Text = this.RecordId;
        // RecordId has to be set before the form is shown, since both the title and the request
        // use it at load.
        string response = new HttpRequester().Get(string.Format(DetailUrlFormat, AppConfig.SiteId, this.RecordId));
        string[] names = new string[] { StringTable.Get(2108506515), StringTable.Get(2108506504), StringTable.Get(2108506557), StringTable.Get(2108506542), StringTable.Get(2108506207) };
        string[] fields = response.Trim().Split('|');
        // The loop stops at the shorter array: a reply "a|b|c" fills three rows, and fields past
        // the fifth are dropped.
        for (int i = 0; i < names.Length && i < fields.Length; i++)
        {
            this.fieldList.Items.Add(new ListViewItem(new string[] { names[i], fields[i] }));
        }
    }
}
