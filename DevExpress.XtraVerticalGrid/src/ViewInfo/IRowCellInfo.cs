/*
 * Describes a row cell by its row, cell index, appearance and tooltip; each property has only a
 * getter, so values are supplied through the matching Set method.
 */
using DevExpress.Utils;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid.ViewInfo {
    public interface IRowCellInfo {
        BaseRow Row { get; }
        int RowCellIndex { get; }
        AppearanceObject Appearance { get; }
        string ToolTip { get; }
        void SetRow(BaseRow row);
        void SetRowCellIndex(int cellIndex);
        void SetAppearance(AppearanceObject appearance);
        void SetToolTip(string toolTip);
    }
}
