// The grid control of the orders views: a double-buffered DataGridView whose rows
// are written in white (the views paint their grids black and leave the cell text at the designer's black).
using System.Drawing;
using System.Windows.Forms;

public class GridView : DataGridView
{
    public GridView()
    {
        this.DoubleBuffered = true;
        this.RowsDefaultCellStyle.ForeColor = Color.White;
    }
}
