/*
 * Estimates where a FrameworkElement sits and how big it is, using only its layout slot,
 * alignment, margin, declared Width/Height and RenderSize, without reading any transform. Two
 * left-top points are worked out side by side. assumedLeftTop places the element by its render
 * size, capped at the resolved size. assumedLeftTopInParent places it by the resolved size. The
 * flag decides whether the result is the in-parent rectangle or the offset between those two
 * points.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;

namespace Soltemex.CHomeVisualEditor
{
    public static class ElementUtilities
    {
        /// <summary>
        /// With inParent true the rectangle is in the parent's slot coordinates; with false its
        /// origin is the gap between the size-based and render-based positions, and its size is the
        /// resolved size in both cases.
        /// </summary>
        private static Rect GetActualBoundsCore(FrameworkElement element, bool inParent)
        {
            if (element == null)
            {
                // A null element yields an empty rectangle at the origin instead of failing.
                return new Rect(0d, 0d, 0d, 0d);
            }

            // The layout slot is the area the parent allotted in its last arrange pass, so all
            // positions below are in that parent's coordinate space.
            var owningArea = LayoutInformation.GetLayoutSlot(element);
            var tempHorizontalAlignment = element.HorizontalAlignment;
            var tempVerticalAlignment = element.VerticalAlignment;
            var tempMargin = element.Margin;
            var assumedLeftTop = new Point(0, 0);
            var assumedLeftTopInParent = new Point(0, 0);

            var tempRenderWidth = element.RenderSize.Width;
            var tempRenderHeight = element.RenderSize.Height;
            var tempWidth = element.Width;
            var tempHeight = element.Height;

            // A NaN Width means automatic sizing: Stretch fills the slot less both margins,
            // floored at 0, while any other alignment falls back to the rendered width. For
            // example, a 200-wide slot with margins 10 and 20 resolves to 170.
            if (double.IsNaN(tempWidth))
            {
                tempWidth = tempHorizontalAlignment == HorizontalAlignment.Stretch
                                ? Math.Max(0, (owningArea.Width - tempMargin.Left - tempMargin.Right))
                                : tempRenderWidth;
            }
            if (double.IsNaN(tempHeight))
            {
                tempHeight = tempVerticalAlignment == VerticalAlignment.Stretch
                                ? Math.Max(0, (owningArea.Height - tempMargin.Top - tempMargin.Bottom))
                                : tempRenderHeight;
            }

            //assume same size as we haven't real size of renderer
            tempRenderWidth = Math.Min(tempRenderWidth, tempWidth);
            tempRenderHeight = Math.Min(tempRenderHeight, tempHeight);

            // Left and Center give both points the same X; Right and Stretch differ because one
            // uses the capped render width and the other the resolved width.
            switch (tempHorizontalAlignment)
            {
                case HorizontalAlignment.Left:
                    assumedLeftTop.X = owningArea.Left + tempMargin.Left;
                    assumedLeftTopInParent.X = owningArea.Left + tempMargin.Left;
                    break;

                case HorizontalAlignment.Center:
                    // Center takes the midpoint of the margin-reduced slot and backs off half the
                    // width. For example, slot 0..200 with margins 10 and 10 has midpoint 100, so
                    // a 50-wide element starts at 75.
                    assumedLeftTop.X =
                        (owningArea.Left + tempMargin.Left + owningArea.Right - tempMargin.Right) / 2 - tempWidth / 2;
                    assumedLeftTopInParent.X =
                        (owningArea.Left + tempMargin.Left + owningArea.Right - tempMargin.Right) / 2 - tempWidth / 2;
                    break;

                case HorizontalAlignment.Right:
                    // Right anchors the right edge at the slot's right less the right margin; for
                    // the render-based point a narrower rendered width moves it further right.
                    assumedLeftTop.X = owningArea.Right - tempMargin.Right - tempRenderWidth;
                    assumedLeftTopInParent.X = owningArea.Right - tempMargin.Right - tempWidth;
                    break;

                case HorizontalAlignment.Stretch:
                    // Stretch centres the element but never lets it start left of the slot's left
                    // edge plus margin, which keeps an oversized element pinned to the left.
                    assumedLeftTop.X = Math.Max(owningArea.Left + tempMargin.Left,
                                                (owningArea.Left + tempMargin.Left + owningArea.Right -
                                                 tempMargin.Right) / 2 - tempRenderWidth / 2);
                    assumedLeftTopInParent.X = Math.Max(owningArea.Left + tempMargin.Left,
                                                        (owningArea.Left + tempMargin.Left + owningArea.Right -
                                                         tempMargin.Right) / 2 - tempWidth / 2);
                    break;
            }

            // The vertical cases follow the same rules as the horizontal ones, with Top, Bottom
            // and the top and bottom margins in place of left and right.
            switch (tempVerticalAlignment)
            {
                case VerticalAlignment.Top:
                    assumedLeftTop.Y = owningArea.Top + tempMargin.Top;
                    assumedLeftTopInParent.Y = owningArea.Top + tempMargin.Top;
                    break;

                case VerticalAlignment.Center:
                    assumedLeftTop.Y =
                        (owningArea.Top + tempMargin.Top + owningArea.Bottom - tempMargin.Bottom) / 2 -
                        tempHeight / 2;
                    assumedLeftTopInParent.Y =
                        (owningArea.Top + tempMargin.Top + owningArea.Bottom - tempMargin.Bottom) / 2 -
                        tempHeight / 2;
                    break;

                case VerticalAlignment.Bottom:
                    assumedLeftTop.Y = owningArea.Bottom - tempMargin.Bottom - tempRenderHeight;
                    assumedLeftTopInParent.Y = owningArea.Bottom - tempMargin.Bottom - tempHeight;
                    break;

                case VerticalAlignment.Stretch:
                    assumedLeftTop.Y = Math.Max(owningArea.Top + tempMargin.Top,
                                                (owningArea.Top + tempMargin.Top + owningArea.Bottom - tempMargin.Bottom) /
                                                2 - tempRenderHeight / 2);
                    assumedLeftTopInParent.Y = Math.Max(owningArea.Top + tempMargin.Top,
                                                        (owningArea.Top + tempMargin.Top + owningArea.Bottom -
                                                         tempMargin.Bottom) / 2 - tempHeight / 2);
                    break;
            }

            //move it to (0, 0) to calculate the bounds.
            if (inParent)
            {
                // Returns the slot-based position together with the resolved size.
                return new Rect(assumedLeftTopInParent.X, assumedLeftTopInParent.Y, tempWidth, tempHeight);
            }
            else
            {
                // The offset is zero for Left/Top and Center. For example, with Right alignment,
                // slot right at 200, no margin, width 100 and render width 80, the points are 100
                // and 120, giving X = -20.
                return new Rect(assumedLeftTopInParent.X - assumedLeftTop.X, assumedLeftTopInParent.Y - assumedLeftTop.Y,
                        tempWidth, tempHeight);
            }
        }
    }
}
