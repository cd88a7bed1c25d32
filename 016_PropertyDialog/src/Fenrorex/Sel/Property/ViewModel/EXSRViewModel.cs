/*
 * Edits one subroutine number held in an EXSRPropertyDataManagement object, on a single dialog
 * page. The constructor builds the page dictionary before pointing the navigation service at it,
 * since that lookup reads m_pageData. The bound NoSubRoutine property passes input through
 * TrimInputIntData before storing it. The button bound to BtNoSubRoutineCommand runs
 * CheckNoSubRoutine and closes the window only when that returns an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;
using Fenrorex.Common.SelFunctionBlock;
using Fenrorex.Sel.Property.Common;
using Fenrorex.Sel.Property.Properties;
using Fenrorex.Sel.Property.Behavior;
using Prism.Commands;
using Prism.Mvvm;

namespace Fenrorex.Sel.Property.ViewModel
{
    /// <summary>
    /// 外部サブルーチンのビューモデルクラス
    /// </summary> 
    class EXSRViewModel : BaseViewModel
    {
        #region ◆フィールド
        // 外部サブルーチンデータ管理クラス
        private EXSRPropertyDataManagement m_propertyDataManagement;

        // データ管理クラス
        private DataManagement m_dataManagement;

        // なしボタン押下時Command
        private DelegateCommand m_btNoSubRoutineCommand;

        // 戻るボタン押下時Command
        private DelegateCommand m_btBackCommand;

        // とじるボタン押下時Command
        private DelegateCommand m_btCloseCommand;
        #endregion

        #region ◆コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary> 
        public EXSRViewModel(EXSRPropertyDataManagement exsrDataManagement, DataManagement dataManagement ,NavigationService navigationService)
            : base(navigationService, Resources.EXSRTitle)
        {
            // プロパティデータ管理クラス、データ管理クラスを保持する
            m_propertyDataManagement = exsrDataManagement;
            m_dataManagement = dataManagement; 

            // ページ一覧を作成する
            GeneratePageList();

            // 初期ページを表示する
            m_navigationService.Source = m_pageData[Resources.NoSubRoutineIdentifier].PageUri;
            
            // なしボタン押下時Command初期設定
            m_btNoSubRoutineCommand = new DelegateCommand(() => ButtonNoSubRoutineCommand());

            // 戻るボタン押下時Command初期設定
            m_btBackCommand = new DelegateCommand(() => ButtonBackCommand());

            // とじるボタン押下時Command初期設定
            m_btCloseCommand = new DelegateCommand(() => ButtonCloseCommand());
        }
        #endregion

        #region ◆プロパティ
        /// <summary>
        /// サブルーチンNo
        /// </summary> 
        public string NoSubRoutine
        {
            get
            {
                return m_propertyDataManagement.NoSubRoutine;
            }
            set
            {
                // The stored text is the trimmed result, so the getter can return something
                // different from what was typed. RaisePropertyChanged with no argument uses the
                // caller's name, NoSubRoutine, which makes the view re-read the trimmed value.
                m_propertyDataManagement.NoSubRoutine = TrimInputIntData(value);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// "なし"ボタン押下イベント用
        /// </summary> 
        public DelegateCommand BtNoSubRoutineCommand
        {
            get
            {
                return m_btNoSubRoutineCommand;
            }

        }

        /// <summary>
        /// "戻る"ボタン押下時のCommand
        /// </summary>
        public DelegateCommand BtBackCommand
        {
            get
            {
                return m_btBackCommand;
            }
        }

        /// <summary>
        /// "とじる"ボタン押下時のCommand
        /// </summary>
        public DelegateCommand BtCloseCommand
        {
            get
            {
                return m_btCloseCommand;
            }
        }
        #endregion

        #region ◆メソッド：メソッド群
        /// <summary>
        /// なしボタン押下時コマンド
        /// </summary> 
        private void ButtonNoSubRoutineCommand()
        {
            // Validation is delegated to textboxNoSubRoutine_LostFocus. Any non-empty result
            // blocks closing.
            string errorMessage = textboxNoSubRoutine_LostFocus();
            if (errorMessage != string.Empty)
            {
                // エラーがある場合画面を閉じずメッセージ表示
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                // Returns before navigating, so the dialog stays open with the invalid number
                // still in place.
                return;
            }

            // ウィンドウを閉じる
            m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
        }

        // プロパティデータ管理クラス
        internal override BasePropertyDataManagement PropertyDataManagement
        {
            get
            {
                // The same object that NoSubRoutine reads and writes is exposed to the base class.
                return m_propertyDataManagement;
            }
        }

        /// <summary>
        /// 属性管理ページリストを生成
        /// </summary> 
        private void GeneratePageList()
        {
            // Both limits come from the first property entry whose identifier text equals
            // NoSubRoutineIdentifier. First throws InvalidOperationException when no entry
            // matches, and the list is fetched and searched once for each limit.
            double minValue = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.NoSubRoutineIdentifier)).First().PropertyMinValue;
            double maxValue = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.NoSubRoutineIdentifier)).First().PropertyMaxValue;
            m_pageData = new Dictionary<string, PageData>();

            // The single page is keyed by NoSubRoutineIdentifier, the key the constructor reads to
            // set the navigation source. It carries the minimum and maximum found above.
            m_pageData.Add(
                Resources.NoSubRoutineIdentifier,
                new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoSubRoutine.xaml", UriKind.Relative), Resources.NoSubRoutineExplanation, Resources.ButtonFinish, minValue, maxValue)
                );
        }

        /// <summary>
        /// サブルーチンNo入力フィールドのフォーカスが外れたときの手続き
        /// </summary> 
        /// <returns>エラーメッセージ</returns> 
        private string textboxNoSubRoutine_LostFocus()
        {
            string errorMessage = string.Empty;

            // CheckNoSubRoutine is called with a null argument, and its text is returned
            // unchanged; an empty string means no error.
            errorMessage =  m_propertyDataManagement.CheckNoSubRoutine(null);

            return errorMessage;
        }

        #endregion
    }
}
