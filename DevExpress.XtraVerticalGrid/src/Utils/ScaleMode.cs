/*
 * Enumerates two scale modes; Truncate is first, so an unset value holds Truncate.
 */
namespace DevExpress.XtraVerticalGrid.Utils {
    public enum ScaleMode { Truncate, Add }
}
