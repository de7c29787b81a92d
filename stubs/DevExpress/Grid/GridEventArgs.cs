// Stands in for the DevExpress grid event arguments the program's handlers read.
using System.Collections;

namespace DevExpress.Xpf.Grid
{
    public delegate void ItemsSourceChangedEventHandler(object sender, ItemsSourceChangedEventArgs e);
    public delegate void GridColumnDataEventHandler(object sender, GridColumnDataEventArgs e);
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
    public delegate void GridCellValidationEventHandler(object sender, GridCellValidationEventArgs e);
    public delegate void RowDoubleClickEventHandler(object sender, RowDoubleClickEventArgs e);

    public class ItemsSourceChangedEventArgs : System.EventArgs
    {
        public ItemsSourceChangedEventArgs(IEnumerable oldItemsSource, IEnumerable newItemsSource)
        {
            OldItemsSource = oldItemsSource;
            NewItemsSource = newItemsSource;
        }

        public IEnumerable OldItemsSource { get; }

        public IEnumerable NewItemsSource { get; }
    }

    // Asks for the value of an unbound column's cell in a row.
    public class GridColumnDataEventArgs : System.EventArgs
    {
        public GridColumnDataEventArgs(GridColumn column, object row)
        {
            Column = column;
            Row = row;
        }

        public GridColumn Column { get; }

        public object Row { get; }

        public object Value { get; set; }
    }

    /// <summary>
    /// Carries only the new and old values here, whereas the DevExpress arguments also name the
    /// column and the row handle of the changed cell.
    /// </summary>
    public class CellValueChangedEventArgs : System.EventArgs
    {
        public CellValueChangedEventArgs(object value, object oldValue)
        {
            Value = value;
            OldValue = oldValue;
        }

        public object Value { get; }

        public object OldValue { get; }
    }

    public class GridCellData
    {
        public GridCellData(object row) => Row = row;

        public object Row { get; }
    }

    public class GridCellValidationEventArgs : System.EventArgs
    {
        public GridCellValidationEventArgs(object value, GridColumn column, object row)
        {
            Value = value;
            Column = column;
            Cell = new GridCellData(row);
        }

        public object Value { get; }

        public GridColumn Column { get; }

        public GridCellData Cell { get; }

        public bool IsValid { get; set; } = true;

        public object ErrorContent { get; set; }
    }

    /// <summary>
    /// Empty in this stub, whereas the DevExpress arguments of a row double-click also carry hit
    /// information about where the click landed.
    /// </summary>
    public class RowDoubleClickEventArgs : System.EventArgs
    {
    }
}
