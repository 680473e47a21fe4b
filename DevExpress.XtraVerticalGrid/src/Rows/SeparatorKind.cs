/*
 * Enumerates two separator kinds; VertLine is first, so an unset value holds VertLine.
 */
using System;

namespace DevExpress.XtraVerticalGrid.Rows {
    public enum SeparatorKind { VertLine, String }
}
