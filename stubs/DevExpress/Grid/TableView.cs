// Stands in for DevExpress TableView: the view of a GridControl, with the members the program uses.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Grid
{
    public class TableView : DependencyObject
    {
        private GridControl grid;

        public event CellValueChangedEventHandler CellValueChanged;

        public event RowDoubleClickEventHandler RowDoubleClick;

        // The text editor of the cell being edited.
        public TextEditBase ActiveEditor { get; internal set; }

        // Held only: the stand-in grid scrolls with the mouse as WPF does.
        public bool UseExtendedMouseScrolling { get; set; } = true;

        internal GridControl Grid
        {
            get => grid;
            set
            {
                grid = value;
                grid.MouseDoubleClick += OnGridMouseDoubleClick;
            }
        }

        public void ScrollIntoView(int rowHandle)
        {
            if (rowHandle >= 0 && rowHandle < grid.Items.Count)
                grid.ScrollIntoView(grid.Items[rowHandle]);
        }

        // Saves the row being edited once the cell edit under way has ended.
        public void UpdateRow() => grid.Dispatcher.BeginInvoke(() => grid.CommitEdit(DataGridEditingUnit.Row, true));

        internal void RaiseCellValueChanged(CellValueChangedEventArgs e) => CellValueChanged?.Invoke(this, e);

        private void OnGridMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (ItemsControl.ContainerFromElement(grid, e.OriginalSource as DependencyObject) is DataGridRow)
                RowDoubleClick?.Invoke(this, new RowDoubleClickEventArgs());
        }
    }
}
