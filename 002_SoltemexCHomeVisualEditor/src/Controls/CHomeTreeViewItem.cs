/*
 * A tree item that doubles as a movable, resizable design-surface item on a canvas. Each container
 * it makes for an Element is bound two-way to that element's Left, Top, Width and Height, so
 * moving or resizing the container edits the element. Two template thumbs drive these edits. The
 * move thumb shifts the canvas position by the drag delta, the resize thumb adds the delta to the
 * rendered size, and both raise bubbling StartDragging and EndDragging events around a drag. Arrow
 * keys nudge the focused item by 1, or by 10 with Shift, through the same movement helpers, which
 * round each new position to a whole number.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Soltemex.CHomeVisualEditor.Entities;

namespace Soltemex.CHomeVisualEditor.Controls
{
    /// <summary>
    /// Both parts are optional: OnApplyTemplate skips any thumb the template does not supply, and
    /// the item then simply cannot be dragged or resized that way.
    /// </summary>
    [TemplatePart(Name = RESIZE_THUMB_TEMPLATE_NAME, Type = typeof(Thumb)),
    TemplatePart(Name = MOVE_THUMB_TEMPLATE_NAME, Type = typeof(Thumb))]
    public class CHomeTreeViewItem : TreeViewItem
    {
        private const string MOVE_THUMB_TEMPLATE_NAME = "PART_MoveThumb";
        private const string RESIZE_THUMB_TEMPLATE_NAME = "PART_ResizeThumb";

        /// <summary>
        /// Raised around every thumb drag; they bubble, so one handler on a parent panel or window
        /// hears them for all items.
        /// </summary>
        public static readonly RoutedEvent StartDraggingEvent;
        public static readonly RoutedEvent EndDraggingEvent;

        static CHomeTreeViewItem()
        {
            StartDraggingEvent = EventManager.RegisterRoutedEvent("StartDragging", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CHomeTreeViewItem));
            EndDraggingEvent = EventManager.RegisterRoutedEvent("EndDragging", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CHomeTreeViewItem));
            // Makes the theme style keyed on this type apply instead of the plain TreeViewItem
            // style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CHomeTreeViewItem), new FrameworkPropertyMetadata(typeof(CHomeTreeViewItem)));
        }

        public CHomeTreeViewItem()
        {
            // The handler runs on PreviewKeyDown despite its name, so it fires on each press and
            // auto-repeat, and marking the event handled keeps the TreeViewItem's own arrow-key
            // navigation from also running.
            PreviewKeyDown += OnKeyUp;
        }

        public event RoutedEventHandler StartDragging
        {
            add { AddHandler(StartDraggingEvent, value); }
            remove { RemoveHandler(StartDraggingEvent, value); }
        }

        public event RoutedEventHandler EndDragging
        {
            add { AddHandler(EndDraggingEvent, value); }
            remove { RemoveHandler(EndDraggingEvent, value); }
        }

        /// <summary>
        /// Nested items get this type too, so every level gets the same move, resize and binding
        /// behaviour.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new CHomeTreeViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is CHomeTreeViewItem;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            // The base call runs first; the bindings are then set on the prepared container.
            base.PrepareContainerForItemOverride(element, item);
            BindToElement(element as CHomeTreeViewItem, item);
        }

        /// <summary>
        /// Binds the container of an element to the element's Left, Top, Width and Height. The
        /// bindings are local and two-way, so moving or resizing the container below, which sets
        /// these properties, changes the element instead of replacing the bindings.
        /// </summary>
        internal static void BindToElement(CHomeTreeViewItem container, object item)
        {
            // Anything but this container type with an Element item returns without binding, so
            // such items keep their own layout.
            if (null == container || !(item is Element))
            {
                return;
            }

            // Source is the item itself rather than the DataContext, so the binding holds even if
            // the DataContext changes.
            container.SetBinding(Canvas.LeftProperty, new Binding("Left") { Source = item, Mode = BindingMode.TwoWay });
            container.SetBinding(Canvas.TopProperty, new Binding("Top") { Source = item, Mode = BindingMode.TwoWay });
            container.SetBinding(WidthProperty, new Binding("Width") { Source = item, Mode = BindingMode.TwoWay });
            container.SetBinding(HeightProperty, new Binding("Height") { Source = item, Mode = BindingMode.TwoWay });
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Thumb moveThumb = GetTemplateChild(MOVE_THUMB_TEMPLATE_NAME) as Thumb;
            if(null != moveThumb)
            {
                moveThumb.DragDelta += OnMoveThumbDragDelta;
                // Both thumbs share the start and end handlers, so the raised events alone do not
                // tell a move from a resize.
                moveThumb.DragStarted += OnThumbDragStarted;
                moveThumb.DragCompleted += OnThumbDragCompleted;
            }
            Thumb resizeThumb = GetTemplateChild(RESIZE_THUMB_TEMPLATE_NAME) as Thumb;
            if(null != resizeThumb)
            {
                resizeThumb.DragDelta += OnResizeThumbDragDelta;
                resizeThumb.DragStarted += OnThumbDragStarted;
                resizeThumb.DragCompleted += OnThumbDragCompleted;
            }
        }

        void OnKeyUp(object sender, KeyEventArgs e)
        {
            // PreviewKeyDown tunnels through every ancestor item first; this check lets only the
            // focused item move, not its parents.
            if (!IsFocused || !IsKeyboardFocused)
            {
                return;
            }

            if (Key.Down == e.Key || Key.Up == e.Key)
            {
                // Only Shift alone gives the 10-unit step; Ctrl+Shift, for example, does not equal
                // Shift and falls to the 1-unit step.
                if (ModifierKeys.Shift == Keyboard.Modifiers)
                {
                    VerticalMovement(Key.Down == e.Key ? 10 : -10);
                }
                else
                {
                    VerticalMovement(Key.Down == e.Key ? 1 : -1);
                }
                e.Handled = true;
            }

            if (Key.Left == e.Key || Key.Right == e.Key)
            {
                if (ModifierKeys.Shift == Keyboard.Modifiers)
                {
                    HorizontalMovement(Key.Right == e.Key ? 10 : -10);
                }
                else
                {
                    HorizontalMovement(Key.Right == e.Key ? 1 : -1);
                }
                e.Handled = true;
            }
        }

        private void OnThumbDragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(StartDraggingEvent, this));
        }

        private void OnThumbDragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(EndDraggingEvent, this));
        }

        private void OnMoveThumbDragDelta(object sender, DragDeltaEventArgs e)
        {            
            HorizontalMovement(e.HorizontalChange);
            VerticalMovement(e.VerticalChange);
        }

        private void OnResizeThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            // ActualWidth and ActualHeight are used because Width and Height may be NaN when not
            // set. For example, ActualWidth 100.4 plus a change of 5.3 gives 105.7, which is
            // stored as 106.
            double originalWidth = ActualWidth;
            double originalHeight = ActualHeight;
            double newWidth = originalWidth + e.HorizontalChange;
            double newHeight = originalHeight + e.VerticalChange;
            // A drag past the opposite edge clamps the size at 0 instead of giving a negative
            // size.
            if (newWidth < 0) newWidth = 0;
            if (newHeight < 0) newHeight = 0;
            // Banker's rounding: 10.5 becomes 10 and 11.5 becomes 12; through the binding the
            // rounded value is written back to the element.
            this.Width = System.Math.Round(newWidth, System.MidpointRounding.ToEven);
            this.Height = System.Math.Round(newHeight, System.MidpointRounding.ToEven);
        }

        private void HorizontalMovement(double offset)
        {
            double left = Canvas.GetLeft(this);
            // Left is NaN when it was never set, so it counts as 0. For example, left 12 with
            // offset -10 gives 2.
            if(double.IsNaN(left))
            {
                left = 0;
            }
            Canvas.SetLeft(this, System.Math.Round(left+offset, System.MidpointRounding.ToEven));
        }

        private void VerticalMovement(double offset)
        {
            double top = Canvas.GetTop(this);
            if (double.IsNaN(top))
            {
                top = 0;
            }
            Canvas.SetTop(this, System.Math.Round(top + offset, System.MidpointRounding.ToEven));
        }
    }
}
