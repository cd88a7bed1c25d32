/*
 * Computes a root connector's height from its connector view model and the canvas
 * TranslateTransform. The result negates the transform's Y and subtracts 1.5. When the From item
 * is not a dummy, it also subtracts half the item height, 22.5. Too few values, a missing From
 * item or a missing transform yield null.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using EditArea.ViewModels;
using log4net;
using EditArea.Constants;

namespace EditArea.Converters
{
    /// <summary>DontedItemごとのコネクタの高さを変換します。</summary>
    internal class RootContentHeightConverter : IMultiValueConverter
    {
        #region IMultiValueConverter

        /// <summary>値がバインディング ソースから
        /// バインディング ターゲットへ伝えられるときにその値を変換します。</summary>
        /// <param name="values">バインディング ソースによって生成された、
        /// 変換されていない値の配列。</param>
        /// <param name="targetType">バインディングが返されるターゲット プロパティの型。</param>
        /// <param name="parameter">使用する変換ロジック。</param>
        /// <param name="culture">変換しようする場合のカルチャです。</param>
        /// <returns>変換された値。 メソッドがnullを返した場合、 有効な値である
        /// <see cref="System.Windows.DependencyProperty.UnsetValue"/>が使用されます。</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Both the connector view model and the transform are needed, so any array with fewer
            // than two entries is rejected.
            if (values == null || values.Count() < 2)
            {
                return null;
            }

            var connectorViewModel = values[0] as ConnectorViewModel;
            var translateTransform = values[1] as TranslateTransform;
            if (connectorViewModel == null || connectorViewModel.From == null || translateTransform == null)
            {
                return null;
            }

            // For example, a Y of -100 gives -1 * (-100 + 22.5) - 1.5 = 76, returned as a boxed
            // double that the bound property must accept.
            if (!connectorViewModel.From.IsDummyItem)
            {
                // ItemのHeightは45なので、その半分-コネクタの半分。
                // また、Canvasが上向きに移動するのでマイナスをかけておく必要がある。
                return -1 * (translateTransform.Y + 22.5) - 1.5;
            }
            else
            {
                // A dummy From item skips the half-height term, so a Y of -100 gives 100 - 1.5 =
                // 98.5.
                return -1 * translateTransform.Y - 1.5;
            }
        }

        /// <summary>バインディング ターゲットからバインディング ソースに
        /// 値を伝えるときにその値を変換します。</summary>
        /// <param name="value">ターゲットによって生成されるバインディング ソースの形式の値。</param>
        /// <param name="targetTypes">変換されたターゲットから返される型の配列。
        /// 配列の要素は、 双方向バインディングが実行される結合の、
        /// ソース側の変換される型を表します。</param>
        /// <param name="parameter">使用する変換ロジック。</param>
        /// <param name="culture">変換で使用するカルチャ。</param>
        /// <returns>変換された値。null の場合は変換が無効であることを示す
        /// <see cref="System.Windows.DependencyProperty.UnsetValue"/>です。</returns>
        /// <exception cref="System.NotImplementedException">呼び出し時、常にこの例外が発生します。</exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
