/*
 * Declares one method that computes a cell view rectangle's width from row properties and a common
 * width.
 */
namespace DevExpress.XtraVerticalGrid.Rows {
    public interface IRowViewScaler {
        int GetCellViewRectWidth(RowProperties props, int commonWidth, bool calcValue);
    }
}
