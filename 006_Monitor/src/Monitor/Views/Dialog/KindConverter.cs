/*
 * Maps two bound values, a MonitorKind and an integer, to a localized group heading for grouping
 * monitor values. The kind picks the heading family, and for flags, integer variables and real
 * variables the integer chooses between a global heading (0) and a local one (any other value),
 * while the three port kinds ignore it. Headings are looked up by key through ResourceService, and
 * a kind outside the switch yields an empty string. Conversion runs one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Common.Globalization;
using EventAggregator;

namespace Monitor.Views.Dialog
{
    /// <summary>
    /// モニター値の種類のグルーピングに使用するコンバーター
    /// </summary>
    public class KindConverter : IMultiValueConverter
    {
        #region グルーピングの変換処理
        /// <summary>
        /// グルーピングの変換処理
        /// </summary>
        /// <param name="values">
        /// バインド値
        /// </param>
        /// <param name="targetType">
        /// 変換後の型のタイプ
        /// </param>
        /// <param name="parameter">
        /// 変換パラメータ
        /// </param>
        /// <param name="culture">
        /// カルチャー情報
        /// </param>
        /// <returns>
        /// 変換後の値
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both casts unbox, so values must hold at least two entries, with a boxed MonitorKind
            // first and a boxed int second; any other type throws InvalidCastException.
            MonitorKind kind = (MonitorKind)values[0];
            int kindValue = (int)values[1];

            switch (kind)
            {
                case MonitorKind.InputPort:
                    return ResourceService.GetString("InputPortGroup");
                case MonitorKind.OutputPort:
                    return ResourceService.GetString("OutputPortGroup");
                case MonitorKind.VirtualInputOutputPort:
                    return ResourceService.GetString("VirtualInputOutputPortGroup");
                case MonitorKind.Flag:
                    // For example, Flag with kindValue 0 gives the "FlagGlobalGroup" string, and
                    // Flag with 3 or -1 gives "FlagLocalGroup".
                    return kindValue == 0 ? ResourceService.GetString("FlagGlobalGroup") : ResourceService.GetString("FlagLocalGroup");
                case MonitorKind.IntegerVariable:
                    return kindValue == 0 ? ResourceService.GetString("IntegerVariableGlobalGroup") : ResourceService.GetString("IntegerVariableLocalGroup");
                case MonitorKind.RealNumberVariable:
                    return kindValue == 0 ? ResourceService.GetString("RealNumberVariableGlobalGroup") : ResourceService.GetString("RealNumberVariableLocalGroup");
            }

            // A kind with no case here gets an empty heading instead of an exception.
            return string.Empty;
        }
        #endregion

        #region サポートしない
        /// <summary>
        /// サポートしない
        /// </summary>
        /// <param name="value">
        /// 逆変換元の値
        /// </param>
        /// <param name="targetTypes">
        /// 逆変換後の値の型
        /// </param>
        /// <param name="parameter">
        /// 変換パラメータ
        /// </param>
        /// <param name="culture">
        /// カルチャー情報
        /// </param>
        /// <returns>
        /// なし
        /// </returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // A heading string cannot be mapped back to a kind and integer, so any two-way binding
            // through this converter throws here.
            throw new NotSupportedException();
        }
        #endregion
    }
}
