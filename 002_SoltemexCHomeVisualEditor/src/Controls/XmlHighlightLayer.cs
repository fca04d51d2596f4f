using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Soltemex.CHomeVisualEditor.Controls
{
    /// <summary>
    /// Draws the coloured lines of the XmlHighlightControl that owns it, under the box's own text.
    /// Only lines marked Visible are drawn, shifted by the box's scroll offsets.
    /// </summary>
    public class XmlHighlightLayer : FrameworkElement
    {
        private List<FormattedLine> _formattedLines;

        /// <summary>
        /// Keeps the lines and redraws on every call.
        /// </summary>
        public void SetFormattedLines(List<FormattedLine> formattedLines)
        {
            _formattedLines = formattedLines;
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (null == _formattedLines)
            {
                return;
            }

            TextBox owner = TemplatedParent as TextBox;
            double horizontalOffset = null == owner ? 0 : owner.HorizontalOffset;
            double verticalOffset = null == owner ? 0 : owner.VerticalOffset;

            drawingContext.PushClip(new RectangleGeometry(new Rect(RenderSize)));
            drawingContext.PushTransform(new TranslateTransform(-horizontalOffset, -verticalOffset));
            foreach (FormattedLine line in _formattedLines)
            {
                if (null != line && line.Visible)
                {
                    line.EnsureVisual();
                    drawingContext.DrawDrawing(line.Visual.Drawing);
                }
            }
            drawingContext.Pop();
            drawingContext.Pop();
        }
    }
}
