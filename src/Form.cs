namespace Torvoza.Controls
{
    // The product's base form.
    public class Form : System.Windows.Forms.Form
    {
    }
}
