/*
 * Shows an element when at least one entry of a bound Collection<bool> is true, and collapses it
 * otherwise. Only one-way binding works, because ConvertBack throws.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;

namespace Fenrorex.Sel.Property.Converter
{
    /// <summary>
    /// xaml上でbooleanのCollection型からVisibillityに変換する。
    /// Converter内でBooleanCollectionの中にtrueがはいっていたらVisibleをtrueがなければcollapseを返す
    /// </summary>
    public class CollectionBoolToVisibillyConverter : IValueConverter
    {
        /// <summary>
        /// XAML上で変換
        /// </summary>
        /// <param name="value">BindされたBooleanCollection</param>
        /// <returns>Visible OR Collapsed</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null, a value that is not a Collection<bool>, and an empty collection all give
            // Collapsed, which removes the element from layout.
            if (value == null)
            {
                return Visibility.Collapsed;
            }
            if (!(value is Collection<bool>))
            {
                return Visibility.Collapsed;
            }
            Visibility convertValue = Visibility.Collapsed;
            // Stops at the first true entry, e.g. {false, true, false} returns Visible after
            // reading two items.
            foreach (bool item in value as Collection<bool>)
            {
                if (item.Equals(true))
                {
                    convertValue = Visibility.Visible;
                    break;
                }
            }
            return convertValue;
        }

        /// <summary>
        /// ConverttBack使わない
        /// </summary>
        /// <returns>NotImplementedException</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
