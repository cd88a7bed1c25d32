/*
 * Drives a step-by-step property dialog for an ITER block. Each answer the user gives is written
 * into ITERPropertyDataManagement, and the answer decides which page the NavigationService loads
 * next. Pages are looked up by identifier in m_pageData, which the constructor fills before it
 * sets the first page. Finish buttons run the same check methods that the numeric editors call on
 * lost focus. A non-empty message is shown in an error box and keeps the user on the page. An
 * empty message either returns to the DisplayVariable page or calls Navigate with
 * WindowCloseBehavior.WindowClose.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Navigation;
using Prism.Commands;
using Infragistics.Windows.Editors;
using Fenrorex.Common.SelFunctionBlock;
using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Common;
using Fenrorex.Sel.Property.Properties;

namespace Fenrorex.Sel.Property.ViewModel
{
    internal class ITERViewModel : BaseViewModel
    {
        #region フィールド
        private DataManagement m_dataManagement;               // 出力値用データ管理
        private ITERPropertyDataManagement m_propertyDataManagement;  // プロパティダイアログ用データ管理

        /// <summary>
        /// Each button command is created once in the constructor and exposed through a read-only
        /// property so the pages can bind to it; the string variants receive the button's command
        /// parameter.
        /// </summary>
        private DelegateCommand<string> m_btSelectUseLoopConditionCommand;
        private DelegateCommand<string> m_btTypeDataCommand;
        private DelegateCommand m_btNoLeftVariableCommand;
        private DelegateCommand<string> m_btTypeRightValueCommand;
        private DelegateCommand m_btNoRightVariableCommand;
        private DelegateCommand m_btDirectDataCommand;
        private DelegateCommand<string> m_btDisplayVariableCommand;
        private DelegateCommand m_btNoFlagCommand;
        private DelegateCommand m_btNoInOutFlagCommand;
        private DelegateCommand m_btBackCommand;
        private DelegateCommand m_btCloseCommand;

        /// <summary>
        /// This field is written by the NoRightVariable and DirectData setters and by
        /// ChangeDestinationBindingRightValue, and it is read only through DisplayRightValue.
        /// </summary>
        private string m_displayRightValue;           // DisplayVariableボタンに表示される右辺値
        #endregion

        #region コンストラクタ
        /// <summary>
        /// Both data objects are kept by reference, so every setter and command below changes the
        /// caller's ITERPropertyDataManagement directly.
        /// </summary>
        public ITERViewModel(ITERPropertyDataManagement iterDataManagement, DataManagement dataManagement, NavigationService navigationService)
            : base(navigationService, Resources.ITERTitle) // Titleを決定する
        {
            m_propertyDataManagement = iterDataManagement;
            m_dataManagement = dataManagement;

            // This call must come first, because the next line looks up the SelectUseLoopCondition
            // entry in m_pageData, and that entry exists only after GeneratePageList has filled
            // the dictionary.
            GeneratePageList();   // 画面遷移に必要な情報をクラスに保存する
            m_navigationService.Source = m_pageData[Resources.SelectUseLoopConditionIdentifier].PageUri;

            m_btSelectUseLoopConditionCommand = new DelegateCommand<string>(ButtonSelectUseLoopConditionCommand);
            m_btTypeDataCommand = new DelegateCommand<string>(ButtonTypeDataCommand);
            m_btNoLeftVariableCommand = new DelegateCommand(ButtonNoLeftVariableCommand);
            m_btTypeRightValueCommand = new DelegateCommand<string>(ButtonTypeRightValueCommand);
            m_btNoRightVariableCommand = new DelegateCommand(ButtonNoRightVariableCommand);
            m_btDirectDataCommand = new DelegateCommand(ButtonDirectDataCommand);
            m_btDisplayVariableCommand = new DelegateCommand<string>(ButtonDisplayVariableCommand);
            m_btNoFlagCommand = new DelegateCommand(ButtonNoFlagCommand);
            m_btNoInOutFlagCommand = new DelegateCommand(ButtonNoInOutFlagCommand);
            m_btBackCommand = new DelegateCommand(ButtonBackCommand);
            m_btCloseCommand = new DelegateCommand(ButtonCloseCommand);
        }
        #endregion

        #region プロパティ
        public string NoLeftVariable
        {
            get { return m_propertyDataManagement.NoVariable; }
            set
            {
                // Null is turned into an empty string before Regex.Replace runs, and leading zeros
                // are then removed, so "007" becomes "7" and "000" becomes an empty string.
                string val = (value == null) ? String.Empty : value;
                m_propertyDataManagement.NoVariable = Regex.Replace(val, @"^0+", "");

                RaisePropertyChanged("NoLeftVariable");
            }
        }

        /// <summary>
        /// TrimInputIntData belongs to the base class; its result is stored as it comes, with no
        /// further change here.
        /// </summary>
        public string NoInOutPortFlag
        {
            get { return m_propertyDataManagement.NoInOutPortFlag; }
            set
            {
                m_propertyDataManagement.NoInOutPortFlag = TrimInputIntData(value);

                RaisePropertyChanged("NoInOutPortFlag");
            }
        }

        /// <summary>
        /// This property has no setter; bound views see changes only when
        /// ChangeDestinationBindingRightValue raises a change notification for it.
        /// </summary>
        public string DisplayRightValue
        {
            get { return m_displayRightValue; }
        }

        public string NoRightVariable
        {
            get { return m_propertyDataManagement.NoVariable2; }
            set
            {
                string val = (value == null) ? String.Empty : value;
                // The same zero-stripped text is also copied into m_displayRightValue, but only
                // NoRightVariable is raised here, so the DisplayVariable button updates when the
                // Finish command calls ChangeDestinationBindingRightValue.
                m_propertyDataManagement.NoVariable2 = Regex.Replace(val, @"^0+", "");
                m_displayRightValue = Regex.Replace(val, @"^0+", "");

                RaisePropertyChanged("NoRightVariable");
            }
        }

        public string DirectData
        {
            get { return m_propertyDataManagement.DirectData; }
            set
            {
                var input = TrimInputDoubleData(value);

                // Input longer than 8 characters is cut after TrimInputDoubleData runs; for
                // example, "12345.6789" becomes "12345.67".
                if (input.Length > 8)
                    input = input.Substring(0, 8); // 指定サイズをオーバーした入力は切り取る

                // 末尾のピリオドを取り除く
                if (input.Last().ToString() == Resources.CommonStrings_DecimalSeparator)
                    input = input.Substring(0, input.Length - 1);

                // The stored value and the text on the DisplayVariable button share the trimmed
                // string, so "1234567." is saved as "1234567".
                m_propertyDataManagement.DirectData = input;
                m_displayRightValue = input;

                RaisePropertyChanged("DirectData");
            }
        }

        public string NoFlag
        {
            get { return m_propertyDataManagement.NoFlag; }
            set
            {
                m_propertyDataManagement.NoFlag = TrimInputIntData(value);

                RaisePropertyChanged("NoFlag");
            }
        }

        /// <summary>
        /// The list comes straight from the data object; this view model only chooses an entry
        /// through SelectTypeOperand.
        /// </summary>
        public ReadOnlyCollection<string> SelectTypeOperandList
        {
            get { return m_propertyDataManagement.SelectTypeOperandList; }
        }

        public string SelectTypeOperand
        {
            get { return m_propertyDataManagement.SelectTypeOperand; }
            set
            {
                m_propertyDataManagement.SelectTypeOperand = value;

                RaisePropertyChanged("SelectTypeOperand");
            }
        }

        public ReadOnlyCollection<string> SelectCondOnOffList
        {
            get { return m_propertyDataManagement.SelectedCondOnOffList; }
        }

        /// <summary>
        /// The selected text is stored unchanged; no check runs on it here.
        /// </summary>
        public string SelectCondOnOffValue
        {
            get { return m_propertyDataManagement.SelectedCondOnOff; }
            set
            {
                m_propertyDataManagement.SelectedCondOnOff = value;

                RaisePropertyChanged("SelectCondOnOffValue");
            }
        }

        /// <summary>
        /// The base class works through this override, which returns the same ITER-specific object
        /// the setters write to.
        /// </summary>
        internal override BasePropertyDataManagement PropertyDataManagement
        {
            get { return m_propertyDataManagement; }
        }

        // イベントハンドラを登録
        public XamlNummericEditorLostFocus TextInOutFlagLostFocus
        {
            // Each of these properties returns a private check method as an
            // XamlNummericEditorLostFocus delegate, so an editor can run the same check on lost
            // focus that the matching Finish command runs.
            get { return textBoxNoInOutFlag_LostFocus; }
        }
        public XamlNummericEditorLostFocus TextLeftVariableLostFocus
        {
            get { return textBoxNoLeftVariable_LostFocus; }
        }
        public XamlNummericEditorLostFocus TextRightVariableLostFocus
        {
            get { return textBoxNoRightVariable_LostFocus; }
        }
        public XamlNummericEditorLostFocus TextDirectDataLostFocus
        {
            get { return textBoxDirectData_LostFocus; }
        }
        public XamlNummericEditorLostFocus TextNoFlagLostFocus
        {
            get { return textBoxNoFlag_LostFocus; }
        }

        /// <summary>
        /// Commands that take a string receive the value or name of the pressed button, which the
        /// handlers below use to choose the next page.
        /// </summary>
        public DelegateCommand<string> BtSelectUseLoopConditionCommand
        {
            get { return m_btSelectUseLoopConditionCommand; }
        }

        public DelegateCommand<string> BtTypeDataCommand
        {
            get { return m_btTypeDataCommand; }
        }

        public DelegateCommand BtNoLeftVariableCommand
        {
            get { return m_btNoLeftVariableCommand; }
        }

        public DelegateCommand BtNoRightVariableCommand
        {
            get { return m_btNoRightVariableCommand; }
        }

        public DelegateCommand BtDirectDataCommand
        {
            get { return m_btDirectDataCommand; }
        }

        public DelegateCommand<string> BtTypeRightValueCommand
        {
            get { return m_btTypeRightValueCommand; }
        }

        public DelegateCommand<string> BtDisplayVariableCommand
        {
            get { return m_btDisplayVariableCommand; }
        }

        public DelegateCommand BtNoFlagCommand
        {
            get { return m_btNoFlagCommand; }
        }

        public DelegateCommand BtNoInOutFlagCommand
        {
            get { return m_btNoInOutFlagCommand; }
        }

        public DelegateCommand BtBackCommand
        {
            get { return m_btBackCommand; }
        }

        public DelegateCommand BtCloseCommand
        {
            get { return m_btCloseCommand; }
        }
        #endregion

        #region イベントハンドラ処理
        // SelectUseLoopConditionボタンを押した時に実行される
        private void ButtonSelectUseLoopConditionCommand(string value)
        {
            // The choice is saved before branching; a value of 0 continues to TypeData, and any
            // other number ends the flow by navigating with WindowCloseBehavior.WindowClose.
            m_propertyDataManagement.SelectUseLoopCondition = value;

            if (Convert.ToInt32(value).Equals(0))
                TransitePage(Resources.TypeDataIdentifier);
            else
                m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
        }


        // Value/Classボタンを押した時に実行される
        private void ButtonTypeDataCommand(string value)
        {
            // A value of 0 leads to the variable pages, and any other number leads to the
            // NoInOutFlag page, whose Finish ends the flow.
            m_propertyDataManagement.TypeData = value;

            if (Convert.ToInt32(value).Equals(0))
            {
                // The button text is refreshed before the DisplayVariable page opens, so it shows
                // NoVariable2 or DirectData according to the TypeRightValue already stored.
                ChangeDestinationBindingRightValue();
                TransitePage(Resources.DisplayVariableIdentifier);
            }
            else
            {
                TransitePage(Resources.NoInOutFlagIdentifier);
            }
        }

        // DisplayVariableボタンを押した時に実行される
        private void ButtonDisplayVariableCommand(string value)
        {
            // The button name is compared as plain text, so any name other than btSetLeft or
            // btSetRight leads to the NoFlag page.
            if (value == "btSetLeft")
            {
                TransitePage(Resources.NoVariableIdentifier);
            }
            else if (value == "btSetRight")
            {
                TransitePage(Resources.TypeRightValueIdentifier);
            }
            else
            {
                TransitePage(Resources.NoFlagIdentifier);
            }
        }

        // RightValueボタンを押した時に実行される
        private void ButtonTypeRightValueCommand(string value)
        {
            // The value is stored before navigation because ChangeDestinationBindingRightValue
            // later reads TypeRightValue to decide which value the DisplayVariable button shows.
            m_propertyDataManagement.TypeRightValue = value;

            if (Convert.ToInt32(value).Equals(0))
                TransitePage(Resources.NoRightVariableIdentifier);
            else
                TransitePage(Resources.DirectDataIdentifier);
        }

        // NoVariableパネルでFinishボタンを押した時に実行される
        private void ButtonNoLeftVariableCommand()
        {
            // The check result is an error message; an empty string means the input is valid and
            // lets the user return to the DisplayVariable page.
            string message = textBoxNoLeftVariable_LostFocus();

            if (message != String.Empty)
            {
                MessageBox.Show(message, Resources.CaptionErrorDialog);
            }
            else
            {
                TransitePage(Resources.DisplayVariableIdentifier);
            }
        }

        // NoRightVariableパネルでFinishボタンを押した時に実行される
        private void ButtonNoRightVariableCommand()
        {
            // When the check passes, the button text is recomputed from the stored data, and only
            // then does the DisplayVariable page open.
            string message = textBoxNoRightVariable_LostFocus();

            if (message != String.Empty)
            {
                MessageBox.Show(message, Resources.CaptionErrorDialog);
            }
            else
            {
                ChangeDestinationBindingRightValue();
                TransitePage(Resources.DisplayVariableIdentifier);
            }
        }

        // DirectDataパネルでFinishボタンを押した時に実行される
        private void ButtonDirectDataCommand()
        {
            // This works the same way as the NoRightVariable finish, but validates DirectData
            // through CheckDirectData.
            string message = textBoxDirectData_LostFocus();

            if (message != String.Empty)
            {
                MessageBox.Show(message, Resources.CaptionErrorDialog);
            }
            else
            {
                ChangeDestinationBindingRightValue();
                TransitePage(Resources.DisplayVariableIdentifier);
            }
        }

        // NoFlagパネルでFinishボタンを押した時に実行される
        private void ButtonNoFlagCommand()
        {
            // The NoFlag page is a final step, so passing the check ends the flow instead of
            // returning to DisplayVariable.
            string message = textBoxNoFlag_LostFocus();

            if (message != String.Empty)
            {
                MessageBox.Show(message, Resources.CaptionErrorDialog);
            }
            else
            {
                m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
            }
        }

        // NoInOutFlagパネルでFinishボタンを押した時に実行される
        private void ButtonNoInOutFlagCommand()
        {
            // The NoInOutFlag page ends the path that TypeData takes for any value other than 0.
            string message = textBoxNoInOutFlag_LostFocus();

            if (message != String.Empty)
            {
                MessageBox.Show(message, Resources.CaptionErrorDialog);
            }
            else
            {
                m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
            }
        }
        #endregion

        #region プライベートメソッド
        // 画面遷移に必要な情報をクラスに保存する
        private void GeneratePageList()
        {
            // First throws InvalidOperationException if no property entry has the NoFlag
            // identifier, so the data list must contain that entry before this view model is
            // built.
            var noFlagDataList = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.NoFlagIdentifier)).First();

            // NoFlagの最小値と最大値を求める
            double noFlagMin = noFlagDataList.PropertyMinValue;
            double noFlagMax = noFlagDataList.PropertyMaxValue;

            // The DirectData entry is found the same way, by comparing the string form of
            // PropertyIdentifier with the resource identifier.
            var directDataList = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.DirectDataIdentifier)).First();

            // DirectDataの最小値と最大値を求める
            double directDataMin = directDataList.PropertyMinValue;
            double directDataMax = directDataList.PropertyMaxValue;

            // Dictionary<ページ識別子, ページ詳細情報>
            m_pageData = new System.Collections.Generic.Dictionary<string, PageData>();
            // Each entry maps a page identifier to its XAML location, its explanation text and the
            // label of its main button.
            m_pageData.Add(Resources.SelectUseLoopConditionIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/SelectUseLoopCondition.xaml", UriKind.Relative), Resources.SelectUseLoopConditionExplanation_ITER, Resources.ButtonNext));
            m_pageData.Add(Resources.TypeDataIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeData.xaml", UriKind.Relative), Resources.TypeDataExplanation_ITER, Resources.ButtonNext));
            m_pageData.Add(Resources.DisplayVariableIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/DisplayVariable.xaml", UriKind.Relative), Resources.DisplayVariableExplanation_ITER, Resources.ButtonNext));
            // The NoVariable identifier is mapped to the NoLeftVariable.xaml page, and
            // ButtonDisplayVariableCommand uses that identifier for the left-side button.
            m_pageData.Add(Resources.NoVariableIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoLeftVariable.xaml", UriKind.Relative), Resources.NoLeftVariableExplanation_Common, Resources.ButtonNext));
            m_pageData.Add(Resources.TypeRightValueIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeRightValue.xaml", UriKind.Relative), Resources.TypeRightValueExplanation_Common, Resources.ButtonNext));
            m_pageData.Add(Resources.NoRightVariableIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoRightVariable.xaml", UriKind.Relative), Resources.NoRightVariableExplanation_Common, Resources.ButtonNext));
            // Only DirectData and NoFlag pass a minimum and a maximum, taken from the entries
            // found above; the other pages are built without limits.
            m_pageData.Add(Resources.DirectDataIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/DirectData.xaml", UriKind.Relative), Resources.DirectDataExplanation_Common, Resources.ButtonNext, directDataMin, directDataMax));
            // The NoFlag and NoInOutFlag pages get the Finish label because their commands end the
            // flow instead of moving to another page.
            m_pageData.Add(Resources.NoFlagIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoFlag.xaml", UriKind.Relative), Resources.NoFlagExplanation_LEAVITER, Resources.ButtonFinish, noFlagMin, noFlagMax));
            m_pageData.Add(Resources.NoInOutFlagIdentifier, new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoInOutFlag.xaml", UriKind.Relative), Resources.NoInOutFlagExplanation_Common, Resources.ButtonFinish));
        }

        // NoInOutPortFlagのチェックを行う
        private String textBoxNoInOutFlag_LostFocus()
        {
            // Every check method in this group passes null to the data object's check and returns
            // its message unchanged, so the caller treats an empty string as success.
            return m_propertyDataManagement.CheckInOutPortFlag(null);
        }

        // NoLeftVariableのチェックを行う
        private String textBoxNoLeftVariable_LostFocus()
        {
            return m_propertyDataManagement.CheckNoLeftVariable(null);
        }

        // NoRightVariableのチェックを行う
        private String textBoxNoRightVariable_LostFocus()
        {
            return m_propertyDataManagement.CheckNoRightVariable(null);
        }

        // DirectDataのチェックを行う
        private String textBoxDirectData_LostFocus()
        {
            return m_propertyDataManagement.CheckDirectData(null);
        }

        // NoFlagのチェック
        private String textBoxNoFlag_LostFocus()
        {
            return m_propertyDataManagement.CheckNoFlag(null);
        }

        // DisplayVariableボタンに表示される右辺値を切り替える
        private void ChangeDestinationBindingRightValue()
        {
            // A TypeRightValue of 0 means a variable number was chosen, so the button shows
            // NoVariable2; any other number shows the DirectData text.
            if (Convert.ToInt32(m_propertyDataManagement.TypeRightValue).Equals(0))
                m_displayRightValue = m_propertyDataManagement.NoVariable2;
            else
                m_displayRightValue = m_propertyDataManagement.DirectData;

            // DisplayRightValue has no setter, so this notification is what makes the
            // DisplayVariable button show the new text.
            RaisePropertyChanged("DisplayRightValue");
        }
        #endregion
    }
}
