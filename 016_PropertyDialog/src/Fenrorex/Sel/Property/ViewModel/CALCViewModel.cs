/*
 * Holds the editing state of a calculator dialog whose formula text, variable assignments and
 * validation all live in a CALCService built from the two data management objects. Every button
 * command passes the selected formula number (m_noSelectFormula) to a service call, then raises
 * PropertyChanged for EditFormula, and for AssignmentVariable where relevant, so the view re-reads
 * the values from the service. The constructor must build the page dictionary before setting the
 * navigation source, because that lookup reads m_pageData. The "=" and variable buttons open a
 * CALC_SubViewModel dialog; the settings button closes the window only when TransferFormula
 * returns an empty string.
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;
using Fenrorex.Common.SelFunctionBlock;
using Fenrorex.Sel.Property.Common;
using Fenrorex.Sel.Property.Properties;
using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.SubDialog;
using Fenrorex.Sel.Property.View;



namespace Fenrorex.Sel.Property.ViewModel
{
    /// <summary>
    /// 計算式のビューモデルクラス
    /// </summary> 
    class CALCViewModel : BaseViewModel
    {
        #region ◆フィールド
        //計算式モデルクラス
        private CALCService m_calcModel;
        //コントローラタイプ
        private byte m_typeController;
        //選択計算式No
        private int m_noSelectFormula;
        //＝ボタン押下時Command
        private DelegateCommand m_btEqualButtonCommand;

        // 数値、演算子、(、)、小数点ボタン押下時Command
        private DelegateCommand<string> m_btNumericButtonCommand;
        private DelegateCommand<string> m_btOperatorButtonCommand;
        private DelegateCommand<string> m_btStartBracketButtonCommand;
        private DelegateCommand<string> m_btEndBracketButtonCommand;
        private DelegateCommand<string> m_btPeriodButtonCommand;
      
        // 符、√、戻る、取消、変数ボタン押下時Command
        private DelegateCommand m_btFlipCommand;
        private DelegateCommand m_btSquareRootCommand;
        private DelegateCommand m_btBackCommand;
        private DelegateCommand m_btClearFormulaCommand;
        private DelegateCommand m_btVariableCommand;
        
        // 設定、とじるボタン押下時Command
        private DelegateCommand m_btFinishButtonCommand;
        private DelegateCommand m_btCloseCommand;

        // 計算式NoのリストをReadOnly
        private readonly ReadOnlyCollection<int> m_noFormulaList = new ReadOnlyCollection<int>(new Collection<int> { 1, 2, 3, 4, 5 });
        #endregion

        #region ◆コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CALCViewModel(CALCPropertyDataManagement calcDataManagement, DataManagement dataManagement, NavigationService navigationService)
            : base(navigationService, Resources.CALCTitle)
        {
            // 計算式モデルクラス生成
            m_calcModel = new CALCService(calcDataManagement, dataManagement);

            //コントローラタイプを取得
            m_typeController = calcDataManagement.TypeController;

            // 計算式ページ一覧を作成する
            GeneratePageList();

            // 初期ページを表示する
            m_navigationService.Source = m_pageData[Resources.CalculatorMain_PageName].PageUri;

            // ＝ボタン押下時Command初期設定
            m_btEqualButtonCommand = new DelegateCommand(() => EqualButtonCommand());

            // 数値ボタン押下時Command初期設定
            m_btNumericButtonCommand = new DelegateCommand<string>((value) => NumericButtonCommand(value));
            
            // 演算子ボタン押下時Command初期設定
            m_btOperatorButtonCommand = new DelegateCommand<string>((value) => OperatorButtonCommand(value));

            // (ボタン押下時Command初期設定
            m_btStartBracketButtonCommand = new DelegateCommand<string>((value) => StartBracketButtonCommand(value));

            // )ボタン押下時Command初期設定
            m_btEndBracketButtonCommand = new DelegateCommand<string>((value) => EndBracketButtonCommand(value));

            // 小数点ボタン押下時Command初期設定
            m_btPeriodButtonCommand = new DelegateCommand<string>((value) => PeriodButtonCommand(value));
      
         
            // 符ボタン押下時Command初期設定
            m_btFlipCommand = new DelegateCommand(() => FilpCommand());

            // √ボタン押下時Command初期設定
            m_btSquareRootCommand = new DelegateCommand(() => SquareRootCommand());

            // 戻るボタン押下時Command初期設定
            m_btBackCommand = new DelegateCommand(() => BackCommand());

            // 取消ボタン押下時Command初期設定
            m_btClearFormulaCommand = new DelegateCommand(() => ClearFormulaCommand());

            // 変数ボタン押下時Command初期設定
            m_btVariableCommand = new DelegateCommand(() => VariableCommand());
            
            // 設定ボタン押下時Command初期設定
            m_btFinishButtonCommand = new DelegateCommand(() => FinishButtonCommand());

            // とじるボタン押下時Command初期設定
            m_btCloseCommand = new DelegateCommand(() => ButtonCloseCommand());
        }
        #endregion

        #region ◆プロパティ：プロパティデータ管理クラス(BasePropertyDataManagement)－BaseViewModel実装
        // プロパティデータ管理クラス
        internal override BasePropertyDataManagement PropertyDataManagement
        {
            get
            {
                // Returned from the service rather than kept here, so the base class works on the
                // same data object that the service edits.
                return m_calcModel.PropertyDataManagement;
            }
        }
        #endregion

        #region ◆プロパティ：編集中の計算式
        /// <summary>
        /// 編集中の計算式
        /// </summary>
        public string EditFormula
        {
            get
            {
                // The formula text is read through the service indexer on every get, so it is
                // current only when a command raises EditFormula after changing it.
                return m_calcModel[m_noSelectFormula];
            }
        }
        #endregion

        #region ◆プロパティ：変数の割当
        /// <summary>
        /// 変数の割当
        /// </summary>
        public string AssignmentVariable
        {
            // The range check compares against the five list entries, so a selected number of 5 or
            // more reports unassigned without asking the service. A variable number of 0 also
            // means unassigned; a stored number of 3 gives the resource prefix followed by "3".
            get
            {
                // 計算式
                if (m_noSelectFormula < m_noFormulaList.Count)
                {
                    // 変数Noが割り当てられている
                    if (m_calcModel.GetNoVariable(m_noSelectFormula) != 0)
                    {
                        // 変数の割当 Vx
                        return Resources.CalculatorMain_AssinmentNoVariable + Convert.ToString(m_calcModel.GetNoVariable(m_noSelectFormula));
                    }
                    else
                    {
                        // 変数の割当 未割当
                        return Resources.CalculatorMain_Inassignment;
                    }
                }
                else
                {
                    // 変数の割当 未割当
                    return Resources.CalculatorMain_Inassignment;
                }
            }
        }
        #endregion

        #region ◆プロパティ：計算式NoのリストをReadOnly
        /// <summary>
        /// 計算式NoのリストをReadOnly
        /// </summary>
        public ReadOnlyCollection<int> NoFormulaList
        {
            get
            {
                // The list holds the display numbers 1 to 5. EqualButtonCommand shows
                // m_noSelectFormula + 1 in its message, so the selected number itself is treated
                // as zero-based.
                return m_noFormulaList;
            }
        }
        #endregion

        #region ◆プロパティ：計算式No
        /// <summary>
        /// 計算式No
        /// </summary>
        public int NoFormula
        {
            get
            {
                return m_noSelectFormula;
            }

            set
            {
                // SetProperty raises NoFormula only when the value changes, but the next two
                // notifications are always raised. Both EditFormula and AssignmentVariable are
                // derived from m_noSelectFormula, so they must be re-read after a switch.
                SetProperty(ref m_noSelectFormula, value, "NoFormula");
                RaisePropertyChanged("EditFormula");
                RaisePropertyChanged("AssignmentVariable");
            }
        }
        #endregion

        #region ◆プロパティ：=ボタン押下時のCommand
        /// <summary>
        /// "="ボタン押下イベント用
        /// </summary>
        public DelegateCommand BtEqualButtonCommand
        {
            get
            {
                return m_btEqualButtonCommand;
            }
        }
        #endregion

        #region ◆プロパティ：数値(0～9)用ボタン押下時のCommand
        /// <summary>
        /// "数値(0～9)"ボタン押下イベント用
        /// </summary>
        public DelegateCommand<string> BtNumericButtonCommand  
        {
            get
            {
                return m_btNumericButtonCommand;
            }
        }
        #endregion

        #region ◆プロパティ：小数点ボタン押下時のCommand
        /// <summary>
        /// "小数点"ボタン押下イベント用
        /// </summary>
        public DelegateCommand<string> BtPeriodButtonCommand
        {
            get
            {
                return m_btPeriodButtonCommand;
            }
        }
        #endregion

        #region ◆プロパティ：開始カッコボタン押下時のCommand
        /// <summary>
        /// "開始カッコ"ボタン押下イベント用
        /// </summary>
        public DelegateCommand<string> BtStartBracketButtonCommand
        {
            get
            {
                return m_btStartBracketButtonCommand;
            }
        }
        #endregion

        #region ◆プロパティ：終了カッコボタン押下時のCommand
        /// <summary>
        /// "終了カッコ"ボタン押下イベント用
        /// </summary>
        public DelegateCommand<string> BtEndBracketButtonCommand
        {
            get
            {
                return m_btEndBracketButtonCommand;
            }
        }
        #endregion

        #region ◆プロパティ：演算子(+,-,×,÷)用ボタン押下時のCommand
        /// <summary>
        /// "演算子(+,-,×,÷)"ボタン押下イベント用
        /// </summary>
        public DelegateCommand<string> BtOperatorButtonCommand
        {
            get
            {
                return m_btOperatorButtonCommand;
            }
        }
        #endregion

        #region ◆プロパティ：符ボタン押下時のCommand
        /// <summary>
        /// "符"ボタン押下イベント用
        /// </summary>
        public DelegateCommand BtFlipCommand
        {
            get
            {
                return m_btFlipCommand;
            }
        }
        #endregion

        #region ◆プロパティ：√ボタン押下時のCommand
        /// <summary>
        /// "√"ボタン押下イベント用
        /// </summary>
        public DelegateCommand BtSquareRootCommand
        {
            get
            {
                return m_btSquareRootCommand;
            }
        }
        #endregion

        #region ◆プロパティ：戻るボタン押下時のCommand
        /// <summary>
        /// "戻る"ボタン押下イベント用
        /// </summary>
        public DelegateCommand BtBackCommand
        {
            get
            {
                return m_btBackCommand;
            }
        }
        #endregion

        #region ◆プロパティ：取消ボタン押下時のCommand
        /// <summary>
        /// "取消"ボタン押下イベント用
        /// </summary>
        public DelegateCommand BtClearFormulaCommand
        {
            get
            {
                return m_btClearFormulaCommand;
            }
        }
        #endregion

        #region ◆プロパティ：変数ボタン押下時のCommand
        /// <summary>
        /// "変数"ボタン押下イベント用
        /// </summary>
        public DelegateCommand BtVariableCommand
        {
            get
            {
                return m_btVariableCommand;
            }
        }
        #endregion

        #region ◆プロパティ：設定ボタン押下時のCommand
        /// <summary>
        /// 設定押下時のメソッドをバインド
        /// </summary>
        public DelegateCommand BtFinishButtonCommand
        {
            get
            {
                return m_btFinishButtonCommand;
            }
        }
        #endregion

        #region ◆プロパティ：とじる押下時のCommand
        /// <summary>
        /// とじる押下時のコマンドにメソッドをバインドする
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
        /// "＝"ボタン押下時コマンド
        /// </summary>
        private void EqualButtonCommand()
        {
            // An empty string from CheckFormula means the selected formula passed; any other text
            // is the error to show.
            string errorText = m_calcModel.CheckFormula(m_noSelectFormula);

            if (!errorText.Equals(string.Empty))
            {
                // Adds the one-based formula number in front of the service message; a selected
                // index of 2 is reported as formula 3.
                errorText = string.Format(Resources.CalclatorMain_Error001, (m_noSelectFormula + 1)) + errorText;
                MessageBox.Show(errorText, Resources.CaptionErrorDialog);
                
                // Leaves without opening the dialog, so no variable can be assigned to a formula
                // that failed the check.
                return;

                
            }

            // Take keeps only the variable numbers of the formulas before the selected one. Index
            // 2 passes the entries for formulas 0 and 1, and index 0 passes an empty collection.
            Collection<int> noVaribaleList = new Collection<int>(m_calcModel.NoVariableList.Take(m_noSelectFormula).ToList());

            // ダイアログ生成
            var subDialog = new CommonDialog();
            // Opens the sub dialog in Store mode with the same earlier-formula list and controller
            // type that VariableCommand uses in Reference mode.
            subDialog.DataContext = new CALC_SubViewModel(subDialog.NavigationService, noVaribaleList, m_typeController, CALC_SubViewModel.StateCalcSubWindow.Store);
            if (subDialog.ShowDialog() == true)
            {
                // Runs only when the dialog returns true. The chosen number is converted to int,
                // and the name is stored for the same formula index.
                m_calcModel.SetNoVariable(m_noSelectFormula, Convert.ToInt32((subDialog.DataContext as CALC_SubViewModel).NoVariable));
                m_calcModel.SetNameVariable(m_noSelectFormula, (subDialog.DataContext as CALC_SubViewModel).NameVariable);
            }

            // Raised whether or not the dialog was confirmed, so the label is re-read in either
            // case.
            RaisePropertyChanged("AssignmentVariable");
            
        }

        /// <summary>
        /// 数値(0～9)ボタン押下時コマンド
        /// </summary>
        /// <param name="value">数値</param>
        private void NumericButtonCommand(string value)
        {
            // The digit is appended by the service. The view shows it only after EditFormula is
            // raised, because the text is kept in the service.
            m_calcModel.AppendNumeric(m_noSelectFormula, value);
            RaisePropertyChanged("EditFormula");
        }

        /// <summary>
        /// 演算子("+","-","×","÷")ボタン押下時コマンド
        /// </summary>
        /// <param name="value">演算子</param>
        private void OperatorButtonCommand(string value)
        {
            // The operator string from the button parameter is passed to the service unchanged for
            // the selected formula.
            m_calcModel.AppendOperator(m_noSelectFormula, value);
            RaisePropertyChanged("EditFormula");
        }

        /// <summary>
        /// 小数点(.)ボタン押下時コマンド
        /// </summary>
        /// <param name="value">小数点</param>
        private void PeriodButtonCommand(string value)
        {
            // The decimal point goes through its own service call rather than AppendNumeric.
            m_calcModel.AppendPeriod(m_noSelectFormula, value);
            RaisePropertyChanged("EditFormula");
        }

        /// <summary>
        /// "("ボタン押下時のCommand
        /// </summary>
        /// <param name="value">"("</param>
        private void StartBracketButtonCommand(string value)
        {
            // The "(" parameter is handed to the service like the other tokens, followed by the
            // same EditFormula refresh.
            m_calcModel.AppendStartBracket(m_noSelectFormula, value);
            RaisePropertyChanged("EditFormula");
        }

        /// <summary>
        /// ")"ボタン押下時のCommand
        /// </summary>
        /// <param name="value">")"</param>
        private void EndBracketButtonCommand(string value)
        {
            // Calls the service method for closing brackets; only EditFormula is refreshed
            // afterwards.
            m_calcModel.AppendEndBracket(m_noSelectFormula, value);
            RaisePropertyChanged("EditFormula");
        }

        /// <summary>
        /// "符"ボタン押下時コマンド
        /// </summary>
        private void FilpCommand()
        {
            // Takes no parameter: the service works on the selected formula's existing text, and
            // the result is re-read through EditFormula.
            m_calcModel.FlipNumericData(m_noSelectFormula);
            RaisePropertyChanged("EditFormula");
        }

        /// <summary>
        /// "√"ボタン押下時コマンド
        /// </summary>
        private void SquareRootCommand()
        {
            // This button sends no parameter, so the square root token "sqr(" is supplied here.
            m_calcModel.AppendSquareRoot(m_noSelectFormula, "sqr(");
            RaisePropertyChanged("EditFormula");
        }

        /// <summary>
        /// "戻る"ボタン押下時コマンド
        /// </summary>
        private void BackCommand()
        {
            // BackOneData is called for the selected formula index, and the edited text is re-read
            // through EditFormula.
            m_calcModel.BackOneData(m_noSelectFormula);
            RaisePropertyChanged("EditFormula");
        }

        /// <summary>
        /// "取消"ボタン押下時コマンド
        /// </summary>
        private void ClearFormulaCommand()
        {
            // After the selected formula is deleted, both dependent properties are raised so the
            // formula text and the assignment label are re-read.
            m_calcModel.DeleteFormula(m_noSelectFormula);
            RaisePropertyChanged("EditFormula");
            RaisePropertyChanged("AssignmentVariable");
        }

        /// <summary>
        /// "変数"ボタン押下時コマンド
        /// </summary>
        private void VariableCommand()
        {
            // Builds the same earlier-formula variable list as EqualButtonCommand, so both dialogs
            // see the same choices.
            Collection<int> noVaribaleList = new Collection<int>(m_calcModel.NoVariableList.Take(m_noSelectFormula).ToList());

            var subDialog = new CommonDialog();
            // Reference mode selects an existing variable to insert into the formula, rather than
            // storing the formula's result.
            subDialog.DataContext = new CALC_SubViewModel(subDialog.NavigationService, noVaribaleList, m_typeController, CALC_SubViewModel.StateCalcSubWindow.Reference);
            if (subDialog.ShowDialog() == true)
            {
                // The inserted token is "V" followed by the chosen number, for example "V2".
                // EditFormula is raised only when the dialog was confirmed.
                m_calcModel.AppendVariable(m_noSelectFormula, "V" + (subDialog.DataContext as CALC_SubViewModel).NoVariable);
                RaisePropertyChanged("EditFormula");
            }
        }

        /// <summary>
        /// "設定"ボタン押下時コマンド
        /// </summary>
        private void FinishButtonCommand()
        {
            
            // An empty return means the transfer succeeded. Any other text is shown, and the
            // window stays open so the user can correct it.
            string errorText = m_calcModel.TransferFormula();

            if (!errorText.Equals(string.Empty))
            {
                MessageBox.Show(errorText, Resources.CaptionErrorDialog);
                return;
            }

            // ウィンドウを閉じる
            m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
        }

        /// <summary>
        /// 属性管理ページリストを生成
        /// </summary> 
        private void GeneratePageList()
        {
            // 辞書生成
            m_pageData = new Dictionary<string, PageData>();

            // 計算式
            m_pageData.Add(
                Resources.CalculatorMain_PageName,
                new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/CalculatorMain.xaml", UriKind.Relative), Resources.CalculatorMainExplanation_Common, Resources.ButtonFinish, 0d, 0d)
                );
        }
        #endregion
    }
}
