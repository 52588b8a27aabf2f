// Stands in for DevExpress's layout control, which no registry serves: built on System.Windows.Forms.Panel,
// it holds only what this project calls.
namespace DevExpress.XtraLayout
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using Padding = DevExpress.XtraLayout.Utils.Padding;

    public class LayoutControl : Panel
    {
        public LayoutControl()
        {
            this.Appearance = new LayoutAppearance();
        }

        public bool AllowCustomizationMenu { get; set; }

        public LayoutAppearance Appearance { get; private set; }

        public LayoutControlGroup Root { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        // The controls stay where they were placed; each visible item text is drawn to the left of its control.
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Items inside nested groups are not painted, and Size, TextSize, TextLocation,
            // Spacing and the Appearance settings change nothing, while DevExpress places and
            // sizes the controls from its items.
            foreach (BaseLayoutItem item in this.Root.Items)
            {
                LayoutControlItem controlItem = item as LayoutControlItem;
                if (controlItem != null && controlItem.TextVisible)
                {
                    Control control = controlItem.Control;
                    Rectangle bounds = new Rectangle(item.Location.X, control.Top, control.Left - item.Location.X, control.Height);
                    TextRenderer.DrawText(e.Graphics, item.Text, this.Font, bounds, this.ForeColor, TextFormatFlags.VerticalCenter);
                }
            }
        }
    }

    public class LayoutAppearance
    {
        public LayoutAppearance()
        {
            this.DisabledLayoutGroupCaption = new AppearanceObject();
            this.DisabledLayoutItem = new AppearanceObject();
        }

        public AppearanceObject DisabledLayoutGroupCaption { get; private set; }

        public AppearanceObject DisabledLayoutItem { get; private set; }
    }

    public class BaseLayoutItem
    {
        public BaseLayoutItem()
        {
            this.TextVisible = true;
        }

        public string Name { get; set; }

        public string Text { get; set; }

        public string CustomizationFormText { get; set; }

        public Point Location { get; set; }

        public Size Size { get; set; }

        public Size TextSize { get; set; }

        public bool TextVisible { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }

        public Locations TextLocation { get; set; }

        public int TextToControlDistance { get; set; }
    }

    public class EmptySpaceItem : BaseLayoutItem
    {
    }

    public class LayoutControlGroup : BaseLayoutItem
    {
        public LayoutControlGroup()
        {
            this.Items = new List<BaseLayoutItem>();
        }

        public List<BaseLayoutItem> Items { get; private set; }

        public Padding Spacing { get; set; }
    }
}

namespace DevExpress.XtraLayout.Utils
{
    public struct Padding
    {
        public readonly int Left;
        public readonly int Right;
        public readonly int Top;
        public readonly int Bottom;

        public Padding(int left, int right, int top, int bottom)
        {
            this.Left = left;
            this.Right = right;
            this.Top = top;
            this.Bottom = bottom;
        }
    }
}

namespace DevExpress.Utils
{
    using System.Drawing;

    public enum Locations
    {
        Left
    }

    public class AppearanceObject
    {
        public AppearanceObject()
        {
            this.Options = new AppearanceOptions();
        }

        public Color ForeColor { get; set; }

        public AppearanceOptions Options { get; private set; }
    }

    public class AppearanceOptions
    {
        public bool UseForeColor { get; set; }
    }
}
