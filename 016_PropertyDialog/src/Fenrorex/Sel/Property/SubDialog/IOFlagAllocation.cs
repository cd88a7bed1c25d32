/*
 * Builds an in-memory table of int status words, one word per port or flag number, for one of four
 * areas chosen at construction: input ports, output ports, global flags or local flags. Words are
 * grouped into StateFieldBus rows of 16, each row recording its first number in No, and
 * IndexOfInOutFlag finds a number's row and column by that rule. For input and output tables the
 * constructor also lists the network boards and applies board 0; ChangeUseFieldBusData then moves
 * a board's type into the upper byte of the words its ranges cover. UpDateStateFieldBus marks bit
 * 0x10 on the range currently shown.
 */
using System;
using System.Collections.ObjectModel;
using Fenrorex.Common.SelFunctionBlock;
using Fenrorex.Common.SelFunctionBlock.Management;
using Prism.Mvvm;

namespace Fenrorex.Sel.Property.SubDialog
{
    /// <summary>
    /// フィールドバスデータの状態を提供する
    /// </summary>
    public class StateInOutFlagAllocation : BindableBase
    {
        #region enum

        /// <summary>
        /// Picks the area the constructor builds; only In and Out also create the board name list
        /// and the board-change callback.
        /// </summary>
        public enum TypeIoFlag
        {
            In = 0,

            Out = 1,

            GlobalFlag = 2,

            LocalFlag = 3,
        }
        #endregion enum

        #region 定数

        /// <summary>
        /// 画面表示上、1行で表示する数。
        /// </summary>
        private readonly int QuantitySignalForDisplayRow = 16;

        #endregion 定数

        #region プライベート

        /// <summary>
        /// フィールドバスデータテーブル
        /// </summary>
        private ObservableCollection<StateFieldBus> m_stateFieldBus = new ObservableCollection<StateFieldBus>();

        /// <summary>
        /// プロパティダイアログのデータ管理クラス
        /// </summary>
        private DataManagement m_dataManagement;

        /// <summary>
        /// FieldBusボード名称
        /// </summary>
        private ReadOnlyObservableCollection<string> m_nameNetWorkIf;

        /// <summary>
        /// 最後に表示資源のINポート開始番号
        /// </summary>
        private int m_startNoInPortLastDisp;

        /// <summary>
        /// 最後に表示した資源のINポート終了番号
        /// </summary>
        private int m_endNoInPortLastDisp;

        /// <summary>
        /// 選択しているFiieldBusボード。
        /// </summary>
        private int m_selectNetWorkIf;

        /// <summary>
        /// 今選択しているNetwork Ifを切替える際のコールバック
        /// </summary>
        private Action<int> m_changeUseFieldBus;

        #endregion プライベート

        /// <summary>
        /// FieldBusボード一覧
        /// </summary>
        public ReadOnlyObservableCollection<string> NameNetWorkIf
        {
            // Null for GlobalFlag and LocalFlag tables. Position i names the board read through
            // GetIoAllocationRangeData(i + 1).
            get { return m_nameNetWorkIf; }
        }

        /// <summary>
        /// フィールドバス入出力エリアの状態
        /// </summary>
        public ObservableCollection<StateFieldBus> StateFieldBus
        {
            get { return m_stateFieldBus; }
        }
      
        /// <summary>
        /// 選択しているネットワークIF
        /// </summary>
        public int SelectNetWorkIf
        {
            // Zero-based board position matching NameNetWorkIf; it changes only when
            // ChangeUseFieldBus_In or ChangeUseFieldBus_Out passes its range checks.
            get { return m_selectNetWorkIf; }
        }

        /// <summary>
        /// 選択中のフィールドバスボードをデータ管理で管えている選択デバイスのindexへ反映
        /// </summary>
        public Action<int> ChangeUseFieldBusData
        {
            // Holds ChangeUseFieldBus_In or ChangeUseFieldBus_Out depending on the table kind, and
            // null for the two flag kinds. An invalid board position passed to it changes nothing
            // and raises no exception to the caller.
            get { return m_changeUseFieldBus; }
        }

        #region publicメソッド

        /// <summary>
        /// IoFlagAllocationのインスタンス初期化
        /// </summary>
        /// <param name="dataManagement">プロパティダイアログデータ管理クラスインスタンス</param>
        /// <param name="typeIoFlag">入力ポート、出力ポート、グローバルフラグ、ローカルフラグの種別</param>
        public StateInOutFlagAllocation(DataManagement dataManagement, TypeIoFlag typeIoFlag)
        {
            m_dataManagement = dataManagement;
            // Replaces the collection from the field initializer, so each table starts empty
            // before one Generate method fills it.
            m_stateFieldBus = new ObservableCollection<StateFieldBus>();
            switch (typeIoFlag)
            {
                case TypeIoFlag.In:
                    GenerateStateFieldBus_In();

                    // ネットワーク名の取得を行う
                    GenerateNameOfFieldBus();

                    // The table must already be built, because this call locates words in it.
                    // m_selectNetWorkIf is still 0 here, so the call clears and then sets the same
                    // board's ranges, leaving board 0 applied.
                    ChangeUseFieldBus_In(m_selectNetWorkIf);
                    m_changeUseFieldBus = ChangeUseFieldBus_In;
                    break;

                case TypeIoFlag.Out:
                    GenerateStateFieldBus_Out();

                    // ネットワーク名の取得を行う
                    GenerateNameOfFieldBus();

                    ChangeUseFieldBus_Out(m_selectNetWorkIf);
                    m_changeUseFieldBus = ChangeUseFieldBus_Out;
                    break;

                case TypeIoFlag.GlobalFlag:
                    // Flag tables get no board list and no callback, so NameNetWorkIf and
                    // ChangeUseFieldBusData stay null.
                    GenerateStateFieldBus_GlobalFlag();
                    break;

                case TypeIoFlag.LocalFlag:
                    GenerateStateFieldBus_LocalFlag();
                    break;
            }
        }

        /// <summary>
        /// FieldBus画面使用デバイス変更時に、フィールドバスデータを変更する
        /// </summary>
        /// <param name="ChangingNetWorkIf">変更後のNetwork Ifボードindex</param>
        private void ChangeUseFieldBus_In(int ChangingNetWorkIf)
        {
            try
            {
                // Board positions are zero-based while GetIoAllocationRangeData takes position +
                // 1, so valid input runs from 0 to count - 1. Input outside that range throws into
                // the catch below, leaving the words and the selection unchanged.
                if (m_dataManagement.CountIoAllocationRangeData() <= ChangingNetWorkIf)
                {
                    throw new ArgumentOutOfRangeException("index", "Access Over Run");
                }

                if (ChangingNetWorkIf < 0)
                {
                    throw new ArgumentOutOfRangeException("index", "Access Over Run");
                }

                // First pass: for each input port allocated to the board selected so far, keep
                // only the low 8 bits of its word. This removes that board's type from the upper
                // byte, while bit 0x10 and the low flags survive.
                for (int i = 0;
                    i < m_dataManagement.GetIoAllocationRangeData(m_selectNetWorkIf + 1)
                        .GetAllocationRangeOfInPort()
                        .Count;
                    i++)
                {
                    int index;
                    int offset;
                    if (
                        IndexOfInOutFlag(
                            m_dataManagement.GetIoAllocationRangeData(m_selectNetWorkIf + 1)
                                .GetAllocationRangeOfInPort()[i], out index, out offset))
                    {
                        // BitMask 当前未使用デバイスをマスク出来るよう変更、必要ならここをクリアにする
                        // 下位8ビットはOverrap,ありなし。
                        m_stateFieldBus[index].StateFieldBusData[offset] &= 0xFF;
                    }
                }

                // Second pass: OR the new board's TypeModuleIo value, shifted left by 8, into the
                // word of each input port allocated to it. Ports with no row are skipped because
                // IndexOfInOutFlag returns false. Example: if TypeModuleIo converts to 2, a word
                // 0x0002 becomes 0x0202, and a later switch away restores 0x0002.
                for (int i = 0;
                    i < m_dataManagement.GetIoAllocationRangeData(ChangingNetWorkIf + 1).GetAllocationRangeOfInPort().Count;
                    i++)
                {
                    int index;
                    int offset;
                    if (
                        IndexOfInOutFlag(
                            m_dataManagement.GetIoAllocationRangeData(ChangingNetWorkIf + 1).GetAllocationRangeOfInPort()[i],
                            out index, out offset))
                    {
                        // 下位8ビットはOverrap,ありなし。
                        m_stateFieldBus[index].StateFieldBusData[offset] |= ((int)
                            m_dataManagement.GetIoAllocationRangeData(ChangingNetWorkIf + 1).TypeModuleIo << 8);
                    }
                }

                // The whole-collection notification is needed because only words inside existing
                // rows change, which raises no CollectionChanged. The selection is stored only
                // after both passes, so the next switch clears the ranges of the board that was
                // actually applied.
                RaisePropertyChanged("StateFieldBus");
                m_selectNetWorkIf = ChangingNetWorkIf;
                RaisePropertyChanged("SelectNetWorkIf");
            }
            catch
            {
            }
        }

        /// <summary>
        /// FieldBus画面使用デバイス変更時に、フィールドバスデータを変更する
        /// </summary>
        /// <param name="ChangingNetWorkIf">変更後のNetwork Ifボードindex</param>
        private void ChangeUseFieldBus_Out(int ChangingNetWorkIf)
        {
            try
            {
                // Same checks and catch as the input version; the two passes below use the output
                // allocation ranges instead.
                if (m_dataManagement.CountIoAllocationRangeData() <= ChangingNetWorkIf)
                {
                    throw new ArgumentOutOfRangeException("index", "Access Over Run");
                }

                if (ChangingNetWorkIf < 0)
                {
                    throw new ArgumentOutOfRangeException("index", "Access Over Run");
                }

                for (int i = 0;
                    i < m_dataManagement.GetIoAllocationRangeData(m_selectNetWorkIf + 1).GetAllocationRangeOfOutPort().Count;
                    i++)
                {
                    int index;
                    int offset;
                    if (
                        IndexOfInOutFlag(
                            m_dataManagement.GetIoAllocationRangeData(m_selectNetWorkIf + 1).GetAllocationRangeOfOutPort()[i],
                            out index, out offset))
                    {
                        // BitMask 当前未使用デバイスをマスク出来るよう変更、必要ならここをクリアにする
                        // 下位8ビットはOverrap,ありなし。
                        m_stateFieldBus[index].StateFieldBusData[offset] &= 0xFF;
                    }
                }

                for (int i = 0;
                    i < m_dataManagement.GetIoAllocationRangeData(ChangingNetWorkIf + 1).GetAllocationRangeOfOutPort().Count;
                    i++)
                {
                    int index;
                    int offset;
                    if (
                        IndexOfInOutFlag(
                            m_dataManagement.GetIoAllocationRangeData(ChangingNetWorkIf + 1).GetAllocationRangeOfOutPort()[i],
                            out index, out offset))
                    {
                        // 下位8ビットはOverrap,ありなし。
                        m_stateFieldBus[index].StateFieldBusData[offset] |= ((int)m_dataManagement.GetIoAllocationRangeData(ChangingNetWorkIf + 1).TypeModuleIo << 8);
                    }
                }

                // Notification and selection update follow the same order as in
                // ChangeUseFieldBus_In.
                RaisePropertyChanged("StateFieldBus");
                m_selectNetWorkIf = ChangingNetWorkIf;
                RaisePropertyChanged("SelectNetWorkIf");
            }
            catch
            {
            }
        }

        /// <summary>
        /// IoFlagAllocationクラスにある、FieldBusデータの状態配列を、一度クリアし、表示の開始番号と終了番号を利用しビット操作する。
        /// </summary>
        /// <param name="startInPort">表示する位置情報のINポート開始番号</param>
        /// <param name="endInPort">表示する位置情報のINポート終了番号</param>
        public void UpDateStateFieldBus(string startInPort, string endInPort)
        {
            //最後に表示処理命令をした資源のポート開始番号から終了番号まで、ループさせる
            //クリア処理
            int index;
            int offset;

            // Clears bit 0x10 on every number of the previously shown range, both ends inclusive.
            // Before the first call both bounds are 0, so only number 0 is visited. Words equal to
            // 0xFFFF are left unchanged here and in the setting loop below.
            for (int i = m_startNoInPortLastDisp; i <= m_endNoInPortLastDisp; i++)
            {
                //INポート番号とOUTポート番号の重複を考慮しながら
                //フィールドバスの対応箇所のIfBusIoUseマスク処理
                if (IndexOfInOutFlag(i, out index, out offset))
                {
                    if (m_stateFieldBus[index].StateFieldBusData[offset] != 0xFFFF)
                    {
                        // bit 送受信FLG
                        m_stateFieldBus[index].StateFieldBusData[offset] &= 0xFFEF;
                    }
                }
            }

            // A null or empty start only clears. The stored bounds are kept, so the next call
            // clears the same range again.
            if (string.IsNullOrEmpty(startInPort))
            {
                RaisePropertyChanged("StateFieldBus");
                return;
            }

            // Convert.ToInt32 returns 0 for null and throws FormatException for text that is not
            // an integer, and nothing here catches it. A start above the end leaves the range
            // empty.
            m_startNoInPortLastDisp = Convert.ToInt32(startInPort);
            m_endNoInPortLastDisp = Convert.ToInt32(endInPort);

            // Example on the input table: start "20" and end "35" set 0x10 in the row with No 16
            // at offsets 4 to 15, and in the row with No 32 at offsets 0 to 3.
            for (int i = m_startNoInPortLastDisp; i <= m_endNoInPortLastDisp; i++)
            {
                //INポート番号とOUTポート番号の重複を考慮しながら
                //フィールドバスの対応箇所を表示中フラグに更新
                if (IndexOfInOutFlag(i, out index, out offset))
                {
                    if (m_stateFieldBus[index].StateFieldBusData[offset] != 0xFFFF)
                    {
                        // bit 送受信FLG
                        m_stateFieldBus[index].StateFieldBusData[offset] |= 0x0010;
                    }
                }
            }

            RaisePropertyChanged("StateFieldBus");
        }
        #endregion publicメソッド

        #region privateメソッド

        /// <summary>
        /// FieldBusデータの状態設定
        /// </summary>
        private void GenerateStateFieldBus_In()
        {
            // Builds the input table in two blocks, numbers 0 to 299 and 1000 to 3999. A number
            // gets the word 0x02 when a selected function of input type uses it, and 0 otherwise.
            Collection<int> dataStateFieldBus = new Collection<int>();
            int startNoPort = 0;

            // Selected-function entries are read with a 1-based index, positions 1 through the
            // count.
            int CountIOSelectedFUnction = m_dataManagement.CountIoSelectedFunctionData();
            System.Collections.Generic.List<int> noInPortList = new System.Collections.Generic.List<int>();
            for (int indexIO = 0; indexIO < CountIOSelectedFUnction; indexIO++)
            {
                if (m_dataManagement.GetIoSelectedFunctionData(indexIO + 1).TypeIo ==
                    CommonDefine.TypeIo.TypeIn)
                {
                    noInPortList.AddRange(
                        m_dataManagement.GetIoSelectedFunctionData(indexIO + 1).GetNoIoPortIoSelectedSpecificFunction());
                }
            }

            // InPortは300点までしかまだ対応がないので処理を300まででとめる
            for (int i = 0; i < 300; i++)
            {
                // A row is closed when i reaches startNoPort + 16, so rows start at 0, 16, 32 and
                // so on. Example: at i = 16 the row with No 0, holding words for 0 to 15, is added
                // and a new row starts at 16. The last row is never closed inside the loop and is
                // added after it.
                if ((i - QuantitySignalForDisplayRow) == startNoPort)
                {
                    m_stateFieldBus.Add(new StateFieldBus());
                    m_stateFieldBus[m_stateFieldBus.Count - 1].No = startNoPort;
                    m_stateFieldBus[m_stateFieldBus.Count - 1].SetStateFieldBusData(dataStateFieldBus);
                    dataStateFieldBus = new Collection<int>();

                    startNoPort = i;
                }

                // BitMask 当前未使用デバイスをマスク出来るよう変更、必要ならここをクリアにする
                int maskData = 0x00;
                // List.Contains scans the whole list for each of the 3300 numbers, so the cost
                // grows with the number of selected input ports.
                if (noInPortList.Contains(i))
                {
                    // 下位ビットはOverrap対象、選択中。ビットマスク情報。
                    maskData = 0x02;
                }

                //データに使用する部分はマスクしておく（使用可能に）
                //上位8ビットはネットワークボード
                dataStateFieldBus.Add(maskData);
            }

            // Adds the partial last row: 300 is not a multiple of 16, so the row with No 288 holds
            // only the 12 numbers 288 to 299.
            m_stateFieldBus.Add(new StateFieldBus());
            m_stateFieldBus[m_stateFieldBus.Count - 1].No = startNoPort;
            m_stateFieldBus[m_stateFieldBus.Count - 1].SetStateFieldBusData(dataStateFieldBus);


            // RIエリア
            startNoPort = 1000;
            // Restarting startNoPort at 1000 aligns the second block's rows to 1000, 1016 and so
            // on.
            dataStateFieldBus = new Collection<int>();

            for (int i = 1000; i < 4000; i++)
            {
                if ((i - QuantitySignalForDisplayRow) == startNoPort)
                {
                    m_stateFieldBus.Add(new StateFieldBus());
                    m_stateFieldBus[m_stateFieldBus.Count - 1].No = startNoPort;
                    m_stateFieldBus[m_stateFieldBus.Count - 1].SetStateFieldBusData(dataStateFieldBus);
                    dataStateFieldBus = new Collection<int>();

                    startNoPort = i;
                }

                // BitMask 当前未使用デバイスをマスク出来るよう変更、必要ならここをクリアにする
                int maskData = 0x00;
                if (noInPortList.Contains(i))
                {
                    // 下位ビットはOverrap対象、選択中。ビットマスク情報。
                    maskData = 0x02;
                }

                //データに使用する部分はマスクしておく（使用可能に）
                //上位8ビットはネットワークボード
                dataStateFieldBus.Add(maskData);
            }

            // The 3000 numbers give 187 full rows and a last row with No 3992, holding 8 words for
            // 3992 to 3999.
            m_stateFieldBus.Add(new StateFieldBus());
            m_stateFieldBus[m_stateFieldBus.Count - 1].No = startNoPort;
            m_stateFieldBus[m_stateFieldBus.Count - 1].SetStateFieldBusData(dataStateFieldBus);
        }

        /// <summary>
        /// FieldBusデータの状態設定(OUTDevice用)
        /// </summary>
        private void GenerateStateFieldBus_Out()
        {
            // Builds the output table over 300 to 599 and 4000 to 6999. Each word starts from the
            // out-port use state read for that number.
            Collection<int> dataStateFieldBus = new Collection<int>();
            int startNoPort = 300;

            int countIOSelectedFunction = m_dataManagement.CountIoSelectedFunctionData();
            System.Collections.Generic.List<int> noOutPortList = new System.Collections.Generic.List<int>();
            // Entry k of this list belongs to number 300 + k, so the list must hold at least 300
            // entries.
            Collection<ushort> outPortStateFlag =
                m_dataManagement.GetStateUseOutPortList(CommonDefine.TypeOutPortFlag.TypeOutPort, 0);
            for (int indexIo = 0; indexIo < countIOSelectedFunction; indexIo++)
            {
                if (m_dataManagement.GetIoSelectedFunctionData(indexIo + 1).TypeIo ==
                    CommonDefine.TypeIo.TypeOut)
                {
                    noOutPortList.AddRange(
                        m_dataManagement.GetIoSelectedFunctionData(indexIo + 1).GetNoIoPortIoSelectedSpecificFunction());
                }
            }

            // OutPortは300点までしかまだ対応がないので処理を300まででとめる
            for (int i = 300; i < 600; i++)
            {
                if ((i - QuantitySignalForDisplayRow) == startNoPort)
                {
                    m_stateFieldBus.Add(new StateFieldBus());
                    m_stateFieldBus[m_stateFieldBus.Count - 1].No = startNoPort;
                    m_stateFieldBus[m_stateFieldBus.Count - 1].SetStateFieldBusData(dataStateFieldBus);
                    dataStateFieldBus = new Collection<int>();

                    startNoPort = i;
                }

                // Use-state values above 1 are reduced to 1, so the word starts as 0 or 1.
                int data = outPortStateFlag[i - 300];
                data = (data > 1 ? 1 : data);

                // A number used by a selected output function gets exactly 0x02, which replaces
                // the use state rather than adding to it.
                if (noOutPortList.Contains(i))
                {
                    // 下位ビットはOverrap対象、選択中。ビットマスク情報。
                    data = 0x02;
                }

                //上位8ビットはネットワークボード
                dataStateFieldBus.Add(data);
            }

            // The last row of this block has No 588 and holds 12 words, for 588 to 599.
            m_stateFieldBus.Add(new StateFieldBus());
            m_stateFieldBus[m_stateFieldBus.Count - 1].No = startNoPort;
            m_stateFieldBus[m_stateFieldBus.Count - 1].SetStateFieldBusData(dataStateFieldBus);


            // RIエリア
            startNoPort = 4000;

            // The RI list starts at number 4000 as entry 0, so it must hold at least 3000 entries.
            outPortStateFlag = m_dataManagement.GetStateUseOutPortList(CommonDefine.TypeOutPortFlag.Ri, 0);

            dataStateFieldBus = new Collection<int>();

            for (int i = 4000; i < 7000; i++)
            {
                if ((i - QuantitySignalForDisplayRow) == startNoPort)
                {
                    m_stateFieldBus.Add(new StateFieldBus());
                    m_stateFieldBus[m_stateFieldBus.Count - 1].No = startNoPort;
                    m_stateFieldBus[m_stateFieldBus.Count - 1].SetStateFieldBusData(dataStateFieldBus);
                    dataStateFieldBus = new Collection<int>();

                    startNoPort = i;
                }

                int data = outPortStateFlag[i - 4000];
                data = (data > 1 ? 1 : data);

                if (noOutPortList.Contains(i))
                {
                    // 下位ビットはOverrap対象、選択中。ビットマスク情報。
                    data = 0x02;
                }

                //上位8ビットはネットワークボード
                dataStateFieldBus.Add(data);
            }

            // The last row here has No 6992 and holds 8 words, for 6992 to 6999.
            m_stateFieldBus.Add(new StateFieldBus());
            m_stateFieldBus[m_stateFieldBus.Count - 1].No = startNoPort;
            m_stateFieldBus[m_stateFieldBus.Count - 1].SetStateFieldBusData(dataStateFieldBus);
        }

        /// <summary>
        /// FlagGlobalFlagの状態設定
        /// </summary>
        private void GenerateStateFieldBus_GlobalFlag()
        {
            // Builds the global flag table for numbers 600 to 899, one row per 16 numbers, from
            // the global-flag use states.
            Collection<int> dataStateFieldBus = new Collection<int>();
            int startNoPort = 600;

            Collection<ushort> outPortStateFlag = m_dataManagement
                .GetStateUseOutPortList(CommonDefine.TypeOutPortFlag.GlobalFlag, 0);

            // グローバルフラグは300点分を処理する
            for (int i = 600; i < 900; i++)
            {
                if ((i - QuantitySignalForDisplayRow) == startNoPort)
                {
                    m_stateFieldBus.Add(new StateFieldBus());
                    m_stateFieldBus[m_stateFieldBus.Count - 1].No = startNoPort;
                    m_stateFieldBus[m_stateFieldBus.Count - 1].SetStateFieldBusData(dataStateFieldBus);
                    dataStateFieldBus = new Collection<int>();

                    startNoPort = i;
                }

                int data = outPortStateFlag[i - 600];
                // Each word keeps its use-state bits and also gets the top four bits, 0xF000. The
                // last row has No 888 and holds 12 words.
                dataStateFieldBus.Add(data | 0xF000); //上位8ビットはネットワークボード
            }

            m_stateFieldBus.Add(new StateFieldBus());
            m_stateFieldBus[m_stateFieldBus.Count - 1].No = startNoPort;
            m_stateFieldBus[m_stateFieldBus.Count - 1].SetStateFieldBusData(dataStateFieldBus);
        }

        /// <summary>
        /// FlagLocalFlagの状態設定
        /// </summary>
        private void GenerateStateFieldBus_LocalFlag()
        {
            // Builds the local flag table for numbers 900 to 949, with every word fixed at 0xF000
            // and nothing read from data management. Rows start at 900, 916, 932 and 948, and the
            // last holds 2 words.
            Collection<int> dataStateFieldBus = new Collection<int>();
            int startNoPort = 900;

            // Local Flag As
            for (int i = 900; i < 950; i++)
            {
                if ((i - QuantitySignalForDisplayRow) == startNoPort)
                {
                    m_stateFieldBus.Add(new StateFieldBus());
                    m_stateFieldBus[m_stateFieldBus.Count - 1].No = startNoPort;
                    m_stateFieldBus[m_stateFieldBus.Count - 1].SetStateFieldBusData(dataStateFieldBus);
                    dataStateFieldBus = new Collection<int>();

                    startNoPort = i;
                }

                dataStateFieldBus.Add(0xF000);
            }

            m_stateFieldBus.Add(new StateFieldBus());
            m_stateFieldBus[m_stateFieldBus.Count - 1].No = startNoPort;
            m_stateFieldBus[m_stateFieldBus.Count - 1].SetStateFieldBusData(dataStateFieldBus);
        }

        /// <summary>
        /// フィールドバスボード一覧取得処理
        /// </summary>
        private void GenerateNameOfFieldBus()
        {
            // Adds one name per allocation-range entry, read 1-based, using the text of its
            // TypeModuleIo. List position i therefore matches board position i in
            // ChangeUseFieldBus_In and ChangeUseFieldBus_Out.
            ObservableCollection<string> nameNetWorkIf = new ObservableCollection<string>();
            int nioq = m_dataManagement.CountIoAllocationRangeData();
            for (int index = 1; index <= nioq; index++)
            {
                nameNetWorkIf.Add(m_dataManagement.GetIoAllocationRangeData(index).TypeModuleIo.ToString());
            }

            // The read-only wrapper lets bindings read the list but not change it.
            m_nameNetWorkIf = new ReadOnlyObservableCollection<string>(nameNetWorkIf);
            RaisePropertyChanged("NameNetWorkIf");
        }

        /// <summary>
        /// 引数のINOUTポート番号が格納されている、フィールドバスデータの状態テーブルのIndexを検索し、True,Falseを返す
        /// Trueの場合はIndexがRefに設定される。
        /// </summary>
        /// <param name="noPort">IN or OUT Port</param>
        /// <param name="index">Index　存在する場合テーブルのIndexを格納</param>
        private bool IndexOfInOutFlag(int noPort, out int index, out int offset)
        {
            // Scans rows in order and stops at the first one whose No is at most noPort and within
            // 16 below it. Rows do not overlap, so at most one row can match. A number outside
            // every row's span, for example 500 in the input table, returns false with index -1.
            bool exist = false;
            index = -1;
            offset = -1;

            if (m_stateFieldBus == null)
            {
                return exist;
            }

            for (int i = 0; i < m_stateFieldBus.Count; i++)
            {
                // Example: noPort 37 matches the row with No 32, giving offset 5 and, in the input
                // table, index 2.
                offset = (noPort - m_stateFieldBus[i].No);
                if (offset >= 0 && offset < QuantitySignalForDisplayRow)
                {
                    index = i;
                    exist = true;
                    break;
                }
            }

            return exist;
        }
        #endregion privateメソッド
    }
}
