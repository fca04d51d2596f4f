/*
 * WPF value converter that shows a bound object's runtime type name in square brackets; for
 * example, a TextStage value displays as "[TextStage]". It works one way only.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Soltemex.CHomeVisualEditor.Controls
{
    public class TypeNameConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Format("[{0}]", value.GetType().Name);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Values are never converted back, so a two-way binding that writes back raises
            // NotSupportedException.
            throw new NotSupportedException();
        }

        #endregion
    }
}
