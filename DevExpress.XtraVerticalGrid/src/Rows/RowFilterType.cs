/*
 * Enumerates three filter kinds; None is first, so it equals zero and is the default.
 */
namespace DevExpress.XtraVerticalGrid.Rows {
    public enum RowFilterType { None, Custom, Value }
}
