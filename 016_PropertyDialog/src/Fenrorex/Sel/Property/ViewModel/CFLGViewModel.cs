/*
 * Runs a three-page wizard for flag settings: a flag type choice, a range page, and a type change
 * choice that closes the window. The flag type chooses which of two StateInOutFlagAllocation
 * objects, one local and one global, both built from the same DataManagement, backs the field bus
 * properties. On the range page the start number, the signal count and the end number are kept
 * consistent. Every change calls EndRangeOutPortToUseSignal to derive the count, then
 * CalcEndNoOutPort to derive the end from start and count and to pass the range to the active
 * allocation. The chosen values are written to the CFLGPropertyDataManagement given to the
 * constructor.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Navigation;
using Prism.Commands;
using Fenrorex.Common.SelFunctionBlock;
using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Common;
using Fenrorex.Sel.Property.Properties;
using Fenrorex.Sel.Property.SubDialog;

namespace Fenrorex.Sel.Property.ViewModel
{
    /// <summary>
    /// Page lookup, navigation and TransitePage come from BaseViewModel, as in the other view
    /// models here.
    /// </summary>
    class CFLGViewModel : BaseViewModel
    {
        /// <summary>
        /// m_btTypeChangeCommand
        /// 「タイプ変更値の設定」ボタン用コマンドデリゲート
        /// </summary>
        private DelegateCommand<String> m_btTypeChangeCommand = null;

        /// <summary>
        /// m_btTypeFlagCommand
        /// 「タイプフラグの選択」ボタン用コマンドデリゲート
        /// </summary>
        private DelegateCommand<String> m_btTypeFlagCommand = null;

        /// <summary>
        /// m_btRangeFlagCommand
        /// 「フラグ範囲の入力」ボタン用コマンドデリゲート
        /// </summary>
        private DelegateCommand m_btRangeFlagCommand = null;

        /// <summary>
        /// m_btBackCommand
        /// 「使用フラグ選択へ戻る」ボタン用コマンドデリゲート
        /// </summary>
        private DelegateCommand m_btBackCommand = null;

        /// <summary>
        /// m_btCloseCommand
        /// 「外部フラグ入込抹消終了」ボタン用コマンドデリゲート
        /// </summary>
        private DelegateCommand m_btCloseCommand = null;

        /// <summary>
        /// Both allocations are built once in the constructor and reused, so switching the flag
        /// type back and forth keeps each one's own state.
        /// </summary>
        private Sel.Property.SubDialog.StateInOutFlagAllocation m_stateGlobalFlagAllocation;
        private Sel.Property.SubDialog.StateInOutFlagAllocation m_stateLocalFlagAllocation;

        private CFLGPropertyDataManagement m_propertyDataManagement;

        /// <summary>
        /// Every field bus property casts this back to StateInOutFlagAllocation, so only such
        /// objects may be stored here.
        /// </summary>
        private object m_stateInOutFlagAllocation; // 川下でキャストして使う

        /// <summary>
        ///  範囲フラグ終了番号
        /// </summary>
        private string m_endRangeFlag;

        /// <summary>
        /// CFLG用初期化コンストラクタ
        /// </summary>
        /// <param name="cflgDataManagement">dataclass(CFLG)</param>
        /// <param name="dataManagement">キャラクタフィールドバス用</param>
        /// <param name="navigationService">ナビゲーションサービス</param>
        public CFLGViewModel(CFLGPropertyDataManagement cflgDataManagement,
                                     DataManagement dataManagement,
                                     NavigationService navigationService):base(navigationService,Resources.CFLGTitle)
        {
            m_stateGlobalFlagAllocation = new StateInOutFlagAllocation(dataManagement, StateInOutFlagAllocation.TypeIoFlag.GlobalFlag);
            m_stateLocalFlagAllocation = new StateInOutFlagAllocation(dataManagement, StateInOutFlagAllocation.TypeIoFlag.LocalFlag);

            // Stays global until the user picks a flag type, so bindings first read the global
            // allocation.
            m_stateInOutFlagAllocation = m_stateGlobalFlagAllocation;

            m_propertyDataManagement = cflgDataManagement;

            // Must run before the start page is looked up below, since that lookup indexes
            // m_pageData.
            GeneratePageList();

            // 初期ページ
            m_navigationService.Source =
                m_pageData[Resources.TypeFlagIdentifier].PageUri;

            // 「タイプ変更値の設定」ボタン用コマンドデリゲートに「タイプ変更値の設定」ボタンコマンド実行処理を渡す
            m_btTypeChangeCommand = new DelegateCommand<string>(ButtonTypeChangeCommand);

            // 「タイプフラグの選択」ボタン用コマンドデリゲートに「タイプフラグの選択」ボタンコマンド実行処理を渡す
            m_btTypeFlagCommand = new DelegateCommand<string>(ButtonTypeFlagCommand);

            // 「フラグ範囲の入力」ボタン用コマンドデリゲートに「フラグ範囲の入力」ボタンコマンド実行処理を渡す
            m_btRangeFlagCommand = new DelegateCommand(ButtonRangeFlagCommand);

            // 「使用フラグ選択へ戻る」ボタン用コマンドデリゲートに「使用フラグ選択へ戻る」ボタンコマンド実行処理を渡す
            m_btBackCommand = new DelegateCommand(ButtonBackCommand);

            // 「外部フラグ入込抹消終了」ボタン用コマンドデリゲートに「外部フラグ入込抹消終了」ボタンコマンド実行処理を渡す
            m_btCloseCommand = new DelegateCommand(ButtonCloseCommand);

        }

        #region プロパティ実装

        public ObservableCollection<StateFieldBus> StateFieldBus
        {
            // Reads through whichever allocation is current, so the list depends on the last flag
            // type choice.
            get { return ((Sel.Property.SubDialog.StateInOutFlagAllocation)m_stateInOutFlagAllocation).StateFieldBus; }
        }

        public ReadOnlyObservableCollection<string> NameNetWorkIf
        {
            get { return ((Sel.Property.SubDialog.StateInOutFlagAllocation)m_stateInOutFlagAllocation).NameNetWorkIf; }
        }

        public int SelectNetWorkIf
        {
            get { return ((Sel.Property.SubDialog.StateInOutFlagAllocation)m_stateInOutFlagAllocation).SelectNetWorkIf; }
            // The setter hands the index to ChangeUseFieldBusData and raises no notification here;
            // the getter reads the allocation's value back.
            set { ((Sel.Property.SubDialog.StateInOutFlagAllocation)m_stateInOutFlagAllocation).ChangeUseFieldBusData(value); }
        }

        /// <summary>
        ///プロパティ変数：範囲フラグ終了番号取得・設定用
        ///m_endRangeFlag
        ///	「範囲フラグ終了番号」(EndRangeFlag)
        /// </summary>
        public string EndRangeFlag
        {
            // 取得処理
            get { return Convert.ToString(m_endRangeFlag); }

            // 設定処理
            set
            {
                // The typed end is not stored; it becomes a signal count, and the end is then
                // rebuilt as start + count - 1. With start 10, typing 14 gives count 5 and end 14;
                // typing 5 gives 5-10+1 = -4, so the count becomes 1 and the end 10.
                EndRangeOutPortToUseSignal(value);
                CalcEndNoOutPort();
            }
        }

        /// <summary>
        /// プロパティ変数：範囲フラグ開始番号取得・設定用
        /// 「範囲フラグ開始番号」(StartFlag)
        /// </summary>
        public string StartFlag
        {
            // 取得処理
            get { return m_propertyDataManagement.NoStartFlag; }

            // 設定処理
            set
            {
                // The start is trimmed by TrimInputIntData before anything is derived from it.
                m_propertyDataManagement.NoStartFlag = TrimInputIntData(value);
                // The end is held fixed and the count is recomputed, e.g. end 14 with the start
                // changed from 10 to 12 gives count 3; on the first entry the end is still empty,
                // so an empty count becomes 1 and the end equals the start.
                EndRangeOutPortToUseSignal(EndRangeFlag);
                CalcEndNoOutPort();
                // Raised after both derived values are updated, so the view shows the trimmed
                // start.
                RaisePropertyChanged(nameof(StartFlag));
            }
        }

        /// <summary>
        /// Gives the base class the same data manager that the handlers write to.
        /// </summary>
        internal override BasePropertyDataManagement PropertyDataManagement
        {
            get { return m_propertyDataManagement; }
        }

        /// <summary>
        /// プロパティ変数：範囲フラグ開始番号テキストボックスのイベントトリガー用
        /// </summary>
        public XamlNummericEditorLostFocus StartFlag_LostFocus
        {
            // Each read returns a new delegate over the start check, the same check the range
            // button runs.
            get { return new XamlNummericEditorLostFocus(textboxStartFlag_LostFocus); }
        }

        /// <summary>
        /// プロパティ変数：使用信号点数テキストボックスのイベントトリガー用
        /// </summary>
        public XamlNummericEditorLostFocus TextUseSignalLostFocus
        {
            get { return new XamlNummericEditorLostFocus(textBoxUseSignal_LostFocus); }
        }
        #endregion

        #region コマンドデリゲートプロパティ

        /// <summary>
        /// 「タイプ変更値の設定」ボタン用コマンドデリゲートのプロパティ、「タイプ変更値の設定」ボタンコマンドをVMに提供
        /// </summary>
        public DelegateCommand<String> BtTypeChangeCommand
        {
            get { return m_btTypeChangeCommand; }
        }

        /// <summary>
        /// 「タイプフラグの選択」ボタン用コマンドデリゲートのプロパティ、「タイプフラグの選択」ボタンコマンドをVMに提供
        /// </summary>
        public DelegateCommand<String> BtTypeFlagCommand
        {
            get { return m_btTypeFlagCommand; }
        }

        /// <summary>
        /// 「フラグ範囲の入力」ボタン用コマンドデリゲートのプロパティ「フラグ範囲の入力」ボタンコマンドをVMに提供
        /// </summary>
        public DelegateCommand BtRangeFlagCommand
        {
            get { return m_btRangeFlagCommand; }
        }

        /// <summary>
        /// 「使用フラグ選択へ戻る」ボタン用コマンドデリゲートのプロパティ、「使用フラグ選択へ戻る」ボタンコマンドをVMに提供
        /// </summary>
        public DelegateCommand BtBackCommand
        {
            get { return m_btBackCommand; }
        }

        /// <summary>
        /// 「外部フラグ入込抹消終了」ボタンコマンドデリゲートのプロパティ、「外部フラグ入込抹消終了」ボタンコマンドをVMに提供
        /// </summary>
        public DelegateCommand BtCloseCommand
        {
            get { return m_btCloseCommand; }
        }
        #endregion

        #region コマンド実行処理

        /// <summary>
        /// 「タイプ変更値の設定」ボタン押下
        /// </summary>
        /// <param name="value">タイプ変更値</param>
        private void ButtonTypeChangeCommand(string value)
        {
            // The type change value is the last choice; it is stored and the window closes with no
            // further check.
            m_propertyDataManagement.TypeChange = value;
            m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
        }

        /// <summary>
        /// 「タイプフラグの選択」ボタン押下
        /// </summary>
        /// <param name="value">タイプフラグ</param>
        private void ButtonTypeFlagCommand(string value)
        {
            // The raw string is stored before it is parsed; "0" picks the local allocation, any
            // other number the global one, and non-numeric text makes Convert.ToInt32 throw
            // FormatException.
            m_propertyDataManagement.TypeFlag = value;

            if (Convert.ToInt32((value)).Equals(0))
            {
                m_stateInOutFlagAllocation = m_stateLocalFlagAllocation;
            }
            else
            {
                m_stateInOutFlagAllocation = m_stateGlobalFlagAllocation;
            }
            // Recomputing after the switch passes the current range to the newly chosen
            // allocation, since CalcEndNoOutPort is where UpDateStateFieldBus is called.
            EndRangeOutPortToUseSignal(EndRangeFlag);
            CalcEndNoOutPort();

            // フラグ範囲の入力へ移動命令
            TransitePage(Resources.RangeFlagIdentifier);
        }

        /// <summary>
        /// 「フラグ範囲の入力」ボタン押下
        /// </summary>
        private void ButtonRangeFlagCommand()
        {
            // The start is checked before the count, and the first failure stops the handler, so
            // only one message shows and the page stays open.
            string errorMessage = textboxStartFlag_LostFocus();
            if (errorMessage != String.Empty)
            {
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                return;
            }

            errorMessage = textBoxUseSignal_LostFocus();
            if (errorMessage != String.Empty)
            {
                MessageBox.Show(errorMessage, Properties.Resources.CaptionErrorDialog);
                return;
            }

            // タイプ変更値の設定へ移動命令
            TransitePage(Resources.TypeChangeIdentifier);
        }

        #endregion


        #region プライベートメソッド
        /// <summary>
        /// ページリストの作成
        /// </summary>
        private void GeneratePageList()
        {
            // Dictionary.Add throws on a repeated key, so the three identifiers must differ.
            m_pageData = new System.Collections.Generic.Dictionary<string, PageData>();

            // TypeFlagSelect
            m_pageData.Add(
                Resources.TypeFlagIdentifier,
                new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeFlag.xaml", UriKind.Relative),
                                Resources.TypeFlagExplanation_Common,
                                Resources.ButtonNext,
                                0d,
                                0d));

            // TxtStart/TxtUseSignal/OutPort
            m_pageData.Add(
                Resources.RangeFlagIdentifier,
                new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/RangeFlag.xaml", UriKind.Relative),
                                Resources.RangeFlagExplanation_CFLG,
                                Resources.ButtonNext,
                                0d,
                                0d));

            // The type change page ends the wizard and so carries the Finish caption.
            m_pageData.Add(
                Resources.TypeChangeIdentifier,
                new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeChange.xaml", UriKind.Relative),
                                Resources.TypeChangeExplanation_CFLG,
                                Resources.ButtonFinish,
                                0d,
                                0d));
        }

        /// <summary>
        /// 範囲フラグ開始番号テキストボックスのエラーチェック処理
        /// </summary>
        private string textboxStartFlag_LostFocus()
        {
            String errorMessage = string.Empty;

            // The data manager does the check; callers treat an empty string as valid.
            return m_propertyDataManagement.CheckStartFlag(null);
        }

        /// <summary>
        /// 使用信号点数テキストボックスのエラーチェック処理
        /// </summary>
        private string textBoxUseSignal_LostFocus()
        {
            string errorMessage = string.Empty;

            // Same contract as the start check: an empty string means the count is accepted.
            return m_propertyDataManagement.CheckUseSignal(null);
        }

        /// <summary>
        /// 使用信号点数テキストボックス⇒範囲フラグ停止番号
        /// </summary>
        private void EndRangeOutPortToUseSignal(string endRangeFlag)
        {
            // Without a start number nothing can be derived, so the count is cleared.
            if (string.IsNullOrEmpty(m_propertyDataManagement.NoStartFlag))
            {
                m_propertyDataManagement.UseSignal = string.Empty;
                return;
            }

            /* 範囲フラグ停止番号がnull？ */
            if (string.IsNullOrEmpty(endRangeFlag))
            {
                /* 使用信号点数がnull？ */
                if (string.IsNullOrEmpty(m_propertyDataManagement.UseSignal))
                {
                    // With no end and no count the count defaults to 1; an existing count is kept.
                    m_propertyDataManagement.UseSignal = "1"; /* 使用信号点数に1を設定 */
                }
            }
            else
            {
                // 範囲フラグ停止番号と開始番号から使用信号点数を算出
                int endRangeFlagToUseSignal = Convert.ToInt32(endRangeFlag) - Convert.ToInt32(m_propertyDataManagement.NoStartFlag) + 1;
                /* 算出値が正の場合 */
                if (endRangeFlagToUseSignal > 0)
                {
                    // e.g. end 14 and start 10 give 14-10+1 = 5.
                    m_propertyDataManagement.UseSignal = Convert.ToString(endRangeFlagToUseSignal);
                }
                else
                {
                    // A zero or negative result, meaning the end lies before the start, sets the
                    // count to 1.
                    m_propertyDataManagement.UseSignal = "1"; /* 使用信号点数に1を設定 */
                }

            }
        }

        /// <summary>
        /// 範囲フラグ停止番号⇒範囲フラグ開始番号と使用信号点数
        /// </summary>
        private void CalcEndNoOutPort()
        {
            /* 範囲フラグ開始番号が未入力の場合 */
            if (string.IsNullOrEmpty(m_propertyDataManagement.NoStartFlag))
            {
                /* 範囲フラグ停止番号の表示を0にする */
                int end = 0;
                // Without a start the end shows "0", and the method returns before
                // UpDateStateFieldBus, so the allocation keeps its last range.
                m_endRangeFlag = Convert.ToString(end);
                RaisePropertyChanged(nameof(EndRangeFlag));
                return;
            }

            /* 使用信号点数が入力済みの場合 */
            if (!string.IsNullOrEmpty(m_propertyDataManagement.UseSignal)) /* 使用信号点数入力 */
            {
                /* 範囲フラグ開始番号に使用信号点数を足して1を引いた値 */
                int setEndRangeFlag = Convert.ToInt32(m_propertyDataManagement.NoStartFlag) + Convert.ToInt32(m_propertyDataManagement.UseSignal) - 1;
                // e.g. start 10 and count 5 give 10+5-1 = 14.
                m_endRangeFlag = Convert.ToString(setEndRangeFlag);
            }
            else /* 範囲フラグ開始番号を入力、使用信号点数未入力の時 */
            {
                // With no count the end equals the start; the int round trip also normalizes the
                // text, e.g. "007" becomes "7".
                m_endRangeFlag = Convert.ToString(Convert.ToInt32(m_propertyDataManagement.NoStartFlag));
            }
            // Notifies the view first, then passes the start and the computed end to the current
            // allocation.
            RaisePropertyChanged(nameof(EndRangeFlag));
            ((Sel.Property.SubDialog.StateInOutFlagAllocation)m_stateInOutFlagAllocation).
                 UpDateStateFieldBus(m_propertyDataManagement.NoStartFlag, m_endRangeFlag);
        }


        #endregion
    }
}
