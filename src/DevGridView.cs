namespace Torvoza.Controls
{
    using DevExpress.XtraGrid.Views.Grid;

    // The grid itself lets the user neither add nor delete rows; these say what the form asks for.
    public class DevGridView : GridView
    {
        public bool AllowAddRow { get; set; }

        public bool AllowDeleteRow { get; set; }

        public bool ShowDeleteMessage { get; set; }
    }
}
