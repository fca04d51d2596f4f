/*
 * Multi-binding converter that makes an element Visible only when two bound values have related
 * types. Each value may be a Type itself or any object, and for an object its runtime type is
 * used. Any count other than two values, or a null on either side, gives Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Soltemex.CHomeVisualEditor.Controls
{
    /// <summary>
    /// Compared two type, returns visible if any type can be assigned to another
    /// </summary>
    public class MatchTypeConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(
            object[] values,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            var visibility = Visibility.Collapsed;
            if (values.Length != 2)
            {
                return visibility;
            }

            Type first = null, second = null;

            // A Type value is compared as it is, so binding typeof(X) compares X and not the Type
            // class.
            if (values[0] is Type)
            {
                first = values[0] as Type;
            }
            else if (null != values[0])
            {
                first = values[0].GetType();
            }

            if (values[1] is Type)
            {
                second = values[1] as Type;
            }
            else if (null != values[1])
            {
                second = values[1].GetType();
            }

            // match
            if (null != first && null != second &&
                (first.IsAssignableFrom(second) || second.IsAssignableFrom(first)))
            {
                // The check works in both directions, so a Layer and an Element match in either
                // order because Layer can be stored as an Element.
                visibility = Visibility.Visible;
            }

            return visibility;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // One-way only; a binding that tries to write back will throw.
            throw new NotImplementedException();
        }

        #endregion
    }
}
