/*
 * A row of input port cells that unpacks monitor data into its cells and packs an edited row value
 * into the controller's data filter format. Set gives cell i the value shifted right i bits and
 * the filter shifted right 2i bits, so each cell reads its own bit and two-bit field from the
 * bottom. Empty cells still use up their bits, which keeps later cells aligned.
 */
using Microsoft.Practices.Unity;
using Monitor.Models.BasePortFlag;

namespace Monitor.Models.InputPortMonitor
{
    /// <summary>
    /// 入力ポートRowモデルクラス
    /// </summary>
    public class InputPortRowModel : BasePortFlagRowModel
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container">DIコンテナ</param>
        /// <param name="programNo">プログラム番号</param>
        /// <param name="no">番号配列</param>
        public InputPortRowModel(IUnityContainer container, int programNo, int?[] no) : base(container, programNo, no, typeof(InputPortModel))
        {

        }

        /// <summary>
        /// 指定した値に更新
        /// </summary>
        /// <param name="value">値</param>
        /// <param name="debugFilter">データフィルタ</param>
        internal void Set(ushort? value, uint debugFilter)
        {
            // Model数分ループ
            for (int i = 0; i < Models.Length; i++)
            {
                // Model取得
                var Model = Models[i] as InputPortModel;

                // Modelが存在する場合のみ値を設定
                if (Model != null)
                {
                    // Modelに値を設定していく
                    Model.Set(value == null ? null : (int?)value, debugFilter);
                }

                // 次のModel用に値を1bit右にシフト
                value = value == null ? null : (ushort?)(value >> 1);

                // 次のModel用に値を2bit右にシフト
                debugFilter = debugFilter >> 2;
            }
        }

        /// <summary>
        /// 値を更新する
        /// </summary>
        /// <param name="startNo">開始番号</param>
        /// <param name="count">取得する数</param>
        /// <param name="value">設定する値</param>
        internal override void ExecuteUpdateValue(short startNo, short count, uint value)
        {
            // データフィルタ
            uint debugFilter = 0;
            // Each of the 16 value bits moves to bit 2i, giving every port a two-bit filter field
            // of 00 or 01. Example: 0x0005 sets bits 0 and 2, which become bits 0 and 4, so
            // debugFilter is 0x11. Value bits above 15 are dropped.
            for (int i = 0; i < 16; i++)
            {
                debugFilter |= ((value >> i) & 1) << (2 * i);
            }

            Common.Logger.GetLogger().Info(string.Format("Update Input Ports. StartNo.{0} Count:{1} Value:{2} DebugFilter:{3}", startNo, count, value.ToString("X4"), debugFilter.ToString("X8")));

            IFRegProtocol.FENROREXProtocol protocol = new IFRegProtocol.FENROREXProtocol();
            IFRegProtocol.ErrorData result;

            // The condition is set first, and the change command is sent only if it was accepted.
            // A failure in either step reports the inclusive number range under the input port
            // kind.
            if (!protocol.SetPortDebugFilterChangeConditiion(startNo, count, new uint[] { debugFilter }, out result) || !protocol.CommandPortDebugFilterChange(out result))
            {
                ShowValueUpdateError(EventAggregator.MonitorKind.InputPort, ProgramNo, startNo, count, result.errorNo);
            }
        }
    }
}
