// Stands in for DevExpress GridControl (and its base DataControlBase): a WPF DataGrid with the grid members the program uses.
// As DevExpress's, it makes no columns of its own: each grid declares the columns it shows.
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Grid
{
    public class DataControlBase : DataGrid
    {
        public static bool AllowInfiniteGridSize { get; set; }
    }

    public class GridControl : DataControlBase
    {
        private TableView view;

        // The text of the cell being edited, as it was when editing began.
        private string editStartText;

        public GridControl()
        {
            View = new TableView();
            AutoGenerateColumns = false;
            Columns.CollectionChanged += (s, e) =>
            {
                foreach (GridColumn column in e.NewItems?.OfType<GridColumn>() ?? Enumerable.Empty<GridColumn>())
                    column.Grid = this;
            };
        }

        public event ItemsSourceChangedEventHandler ItemsSourceChanged;

        public event GridColumnDataEventHandler CustomUnboundColumnData;

        public TableView View
        {
            get => view;
            set
            {
                view = value;
                view.Grid = this;
            }
        }

        // The rows as WPF sorts and filters them.
        public ICollectionView FilteringContext => Items;

        public void RefreshData() => Items.Refresh();

        public void SortBy(GridColumn column, ColumnSortOrder sortOrder)
        {
            Items.SortDescriptions.Clear();
            foreach (DataGridColumn c in Columns)
                c.SortDirection = null;
            if (sortOrder == ColumnSortOrder.None)
                return;
            var direction = sortOrder == ColumnSortOrder.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending;
            Items.SortDescriptions.Add(new SortDescription(column.FieldName, direction));
            column.SortDirection = direction;
        }

        // The stand-in grid has no column filters, so there is none to clear.
        public void ClearColumnFilter(string fieldName)
        {
        }

        internal void RaiseCustomUnboundColumnData(GridColumnDataEventArgs e) => CustomUnboundColumnData?.Invoke(this, e);

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            ItemsSourceChanged?.Invoke(this, new ItemsSourceChangedEventArgs(oldValue, newValue));
        }

        protected override void OnPreparingCellForEdit(DataGridPreparingCellForEditEventArgs e)
        {
            base.OnPreparingCellForEdit(e);
            View.ActiveEditor = e.EditingElement as TextEditBase;
            editStartText = (e.EditingElement as TextBox)?.Text;
        }

        // A committed text cell is validated by its column's Validate handlers first, and once
        // the value is stored the view reports the change through CellValueChanged.
        protected override void OnCellEditEnding(DataGridCellEditEndingEventArgs e)
        {
            base.OnCellEditEnding(e);
            if (e.Cancel || e.EditAction != DataGridEditAction.Commit || !(e.EditingElement is TextBox textBox))
                return;
            if (e.Column is GridColumn column)
            {
                var validation = new GridCellValidationEventArgs(textBox.Text, column, e.Row.Item);
                column.RaiseValidate(validation);
                textBox.ToolTip = validation.ErrorContent;
                if (!validation.IsValid)
                {
                    e.Cancel = true;
                    return;
                }
            }
            string oldText = editStartText, newText = textBox.Text;
            if (newText != oldText)
                Dispatcher.BeginInvoke(() => View.RaiseCellValueChanged(new CellValueChangedEventArgs(newText, oldText)));
        }
    }
}
