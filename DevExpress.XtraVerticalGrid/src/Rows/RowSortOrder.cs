/*
 * Enumerates sort orders; None is first, so it equals zero and is the default.
 */
namespace DevExpress.XtraVerticalGrid.Rows {
    public enum RowSortOrder { None, Ascending, Descending }
}
