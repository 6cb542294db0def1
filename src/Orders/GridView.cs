// Stand-in for the program's grid control used by the orders views: a double-buffered DataGridView.
using System.Windows.Forms;

public class GridView : DataGridView
{
    public GridView()
    {
        this.DoubleBuffered = true;
    }
}
