using System;
using Xamarin.Forms;

namespace PriteDor.Layouts
{
    /// <summary>
    /// Lays its visible children left to right in rows; a child that does not fit the width left
    /// in the row starts the next one.
    /// </summary>
    public class WrapLayout : Layout<View>
    {
        private const double Spacing = 10;

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            Size size = Arrange(0, 0, widthConstraint, false);
            return new SizeRequest(size);
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            Arrange(x, y, width, true);
        }

        private Size Arrange(double x, double y, double width, bool layout)
        {
            double rowX = 0, rowY = 0, rowHeight = 0, usedWidth = 0;

            foreach (View child in Children)
            {
                if (!child.IsVisible)
                    continue;

                SizeRequest request = child.Measure(width, double.PositiveInfinity, MeasureFlags.IncludeMargins);
                double childWidth = Math.Min(request.Request.Width, width);
                double childHeight = request.Request.Height;

                if (rowX > 0 && rowX + childWidth > width)
                {
                    rowX = 0;
                    rowY += rowHeight + Spacing;
                    rowHeight = 0;
                }

                if (layout)
                    LayoutChildIntoBoundingRegion(child, new Rectangle(x + rowX, y + rowY, childWidth, childHeight));

                rowX += childWidth + Spacing;
                rowHeight = Math.Max(rowHeight, childHeight);
                usedWidth = Math.Max(usedWidth, rowX - Spacing);
            }

            return new Size(usedWidth, rowY + rowHeight);
        }
    }
}
