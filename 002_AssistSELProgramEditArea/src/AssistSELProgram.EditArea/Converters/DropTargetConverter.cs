/*
 * Turns a connector's view model into the Y positions along its arrow where drop targets are
 * shown. The arrow length is the distance between the From and To Y values, rounded to a count of
 * grid rows. That count keys a static cache shared by every converter instance, so each count is
 * built once per process. Connectors that cannot accept drops, lack an end or have zero length get
 * null.
 */
namespace EditArea.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using log4net;

    using EditArea.Constants;
    using EditArea.ViewModels;

    /// <summary>コネクタ線に表示するドロップ対象の位置情報を変換します。</summary>
    internal class DropTargetConverter : IMultiValueConverter
    {
        #region Private Member

        /// <summary>ログを記録するオブジェクトを取得します。</summary>
        private static ILog _log = Common.Logger.GetLogger();

        /// <summary>
        /// 生成済みのコレクションを格納するディクショナリー。
        /// Keyは、矢印始点から終点までに存在するアイテムの数です。
        /// </summary>
        private static Dictionary<int, Collection<double>> generatedCollectionDictionary
                                                         = new Dictionary<int, Collection<double>>();

        /// <summary>アイテムの高さ</summary>
        private static readonly double itemHeight = 45;

        /// <summary>最初に表示するドロップ対象のY位置</summary>
        private static readonly double firstDropY = 53 - itemHeight / 2;

        #endregion

        #region IMultiValueConverter メンバ

        /// <summary>値がバインディング ソースから
        /// バインディング ターゲットへ伝えられるときにその値を変換します。</summary>
        /// <param name="values">バインディング ソースによって生成された、
        /// 変換されていない値の配列。</param>
        /// <param name="targetType">バインディングが返されるターゲット プロパティの型。
        /// 要素型としてdouble型を持ったCollection型に対応させます。</param>
        /// <param name="parameter">使用する変換ロジック。</param>
        /// <param name="culture">変換しようする場合のカルチャです。</param>
        /// <returns>変換された値。 メソッドがnullを返した場合、 有効な値である
        /// <see cref="System.Windows.DependencyProperty.UnsetValue"/>が使用されます。</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            ConnectorViewModel connector = values[0] as ConnectorViewModel;
            if (connector == null || !connector.CanDrop || connector.From == null || connector.To == null)
            {
                return null;
            }

            int arrowLength = Math.Abs(connector.From.Y - connector.To.Y);
            if (arrowLength <= 0)
            {
                return null;
            }

            // With firstDropY at 30.5, a length of 106 gives round(75.5 / 106) = 1, 212 gives 2
            // and 318 gives 3, and lengths below about 83.5 give 0. Math.Round on a double rounds
            // midpoints to the even number. Because the cache is keyed by this count, a later
            // length that rounds to the same count receives the list built for the first one.
            int offset = (int)Math.Round((arrowLength - firstDropY) / StaticConstants.gridUnitHeight);
            if (generatedCollectionDictionary.ContainsKey(offset))
            {
                return generatedCollectionDictionary[offset];
            }

            Collection<double> newCollection = new Collection<double>();
            if (offset == 1)
            {
                // A one-row arrow gets a single target at 30.5.
                newCollection.Add(firstDropY);
            }
            else
            {
                // Targets fall at 106(id+1) - 22.5 until one reaches the arrow end less half an
                // item. For a length of 212 the limit is 189.5, giving 83.5 only, and for 318 the
                // loop gives 83.5 and 189.5. A count of n ≥ 2 therefore yields n - 1 targets, and
                // a count of 0 yields an empty list.
                for(int id = 0; true; id++)
                {
                    double newY = StaticConstants.gridUnitHeight * (id + 1) - itemHeight / 2;
                    if (newY >= (arrowLength - itemHeight / 2))
                    {
                        break;
                    }
                    newCollection.Add(newY);
                }
            }

            // The cache holds a copy, so changes to the list returned here do not reach it, but
            // later calls return the cached copy itself.
            generatedCollectionDictionary.Add(offset, new Collection<double>(newCollection));

            return newCollection;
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
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>ドロップ対象の情報を保持するクラスです。</summary>
    public class DropTargetInfo
    {
        /// <summary>ドロップ位置（Adornment並び順で何番目か）</summary>
        public int Offset
        {
            get;
            set;
        }
    }
}
