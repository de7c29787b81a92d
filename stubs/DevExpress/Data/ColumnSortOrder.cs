// Stands in for DevExpress ColumnSortOrder: the order a grid sorts a column in.
namespace DevExpress.Data
{
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending
    }
}
