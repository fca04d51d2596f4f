/*
 * WPF control that exposes an Entities.Form through a dependency property, so the form can be
 * bound and styled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Soltemex.CHomeVisualEditor
{
    public class MobileScreenControl : Control
    {
        public static readonly DependencyProperty FormProperty = DependencyProperty.Register("Form", typeof(Entities.Form), typeof(MobileScreenControl), new UIPropertyMetadata());

        static MobileScreenControl()
        {
            // Makes WPF look up the default style keyed by this type instead of Control's.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MobileScreenControl), new FrameworkPropertyMetadata(typeof(MobileScreenControl)));
        }

        /// <summary>
        /// Bindings set the value directly and bypass this wrapper, so logic added here would be
        /// skipped.
        /// </summary>
        public Entities.Form Form
        {
            get
            {
                return (Entities.Form)this.GetValue(FormProperty);
            }
            set
            {
                this.SetValue(FormProperty, value);
            }
        }

    }
}
