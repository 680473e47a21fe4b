// Stand-in for the vertical grid's row types (DevExpress, not served): only the types the
// 001 interfaces name, no grid behind them.
namespace DevExpress.XtraVerticalGrid.Rows
{
    public class RowProperties
    {
    }

    public class BaseRow
    {
    }
}
