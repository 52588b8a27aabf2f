/*
 * The product's grid control, adding nothing to the GridControl it derives from.
 */
namespace Torvoza.Controls
{
    using DevExpress.XtraGrid;

    public class DevGridControl : GridControl
    {
    }
}
