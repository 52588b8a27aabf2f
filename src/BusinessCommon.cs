/*
 * Shows text in a modal message box titled caption and waits until it closes.
 */
namespace Torvoza.Eip
{
    using System.Windows.Forms;

    public static class BusinessCommon
    {
        public static void ShowMessage(string text, string caption)
        {
            MessageBox.Show(text, caption);
        }
    }
}
