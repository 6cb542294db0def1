// Stand-in for the Microsoft Excel interop assembly (Microsoft.Office.Interop.Excel): the COM interfaces of the Excel
// host program that the chart's import reads through. Excel itself is not here, so nothing implements them.
namespace Microsoft.Office.Interop.Excel
{
    public interface Application
    {
        object ActiveSheet { get; }

        bool Visible { get; set; }

        object InputBox(string prompt, object title, object @default, object left, object top, object helpFile, object helpContextId, object type);
    }

    public interface Worksheet
    {
        Range Cells { get; }

        string Name { get; }
    }

    public interface RangeIndexer
    {
        Range this[object rowOffset, object columnOffset] { get; }
    }

    public interface Range
    {
        Range this[object row, object column] { get; }

        Range Columns { get; }

        Range Rows { get; }

        int Count { get; }

        int Row { get; }

        int Column { get; }

        RangeIndexer Offset { get; }

        /// <summary>
        /// Read-only in this stub, while the Excel interop Range.Value can also be set.
        /// </summary>
        object Value { get; }
    }
}
