// Stands in for DevExpress GridColumn: a DataGrid text column bound to FieldName, or showing CellTemplate.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Grid
{
    public class GridColumn : DataGridTextColumn
    {
        private string fieldName;

        public event GridCellValidationEventHandler Validate;

        public string FieldName
        {
            get => fieldName;
            set
            {
                fieldName = value;
                Binding = new Binding(value);
                SortMemberPath = value;
                Header ??= value;
            }
        }

        public DataTemplate CellTemplate { get; set; }

        public TableView View => Grid?.View;

        internal GridControl Grid { get; set; }

        internal void RaiseValidate(GridCellValidationEventArgs e) => Validate?.Invoke(this, e);

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            if (CellTemplate != null)
            {
                var presenter = new ContentPresenter { ContentTemplate = CellTemplate };
                // Content is the row item itself, unlike DevExpress, whose cell templates get cell
                // data such as Value and RowData.Row as their data context.
                presenter.SetBinding(ContentPresenter.ContentProperty, new Binding());
                return presenter;
            }
            if (fieldName == null && Grid != null)
            {
                // A column without a field asks the grid for each cell's value.
                var e = new GridColumnDataEventArgs(this, dataItem);
                Grid.RaiseCustomUnboundColumnData(e);
                return new TextBlock { Text = e.Value?.ToString() };
            }
            return base.GenerateElement(cell, dataItem);
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            if (CellTemplate != null || fieldName == null)
                return GenerateElement(cell, dataItem);
            var edit = new TextEdit();
            edit.SetBinding(TextBox.TextProperty, Binding);
            return edit;
        }
    }

    public static class GridColumnCollectionExtensions
    {
        public static GridColumn GetColumnByFieldName(this ObservableCollection<DataGridColumn> columns, string fieldName)
            => columns.OfType<GridColumn>().FirstOrDefault(c => c.FieldName == fieldName);
    }
}
