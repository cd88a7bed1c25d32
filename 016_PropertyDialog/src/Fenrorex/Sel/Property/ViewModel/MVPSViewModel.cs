/*
 * Runs a multi-page property dialog wizard with two parts: a grid of movement rows and a speed and
 * acceleration (SAVD) section. Every entered value is stored under a string key in an
 * MVPSPropertyDataManagement instance. PropertyToNoPosition rebuilds the grid rows from those
 * stored values after each add, delete or edit, and CheckCompleteAllConditionData then derives the
 * completion flag from the rows. Each page is a PageData entry in m_pageData; GeneratePageList
 * fills the entries first, then GenerateSAVDPageList adds the pages that the controller type
 * allows. Button commands validate the current page, show any error in a message box and stay, or
 * else move on with TransitePage. The selected grid row, held 1-based in m_noSelect, picks which
 * row's keys NoPosition and TypeMove read and write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Navigation;
using Fenrorex.Common.SelFunctionBlock;
using Fenrorex.Common.SelFunctionBlock.Management;
using Fenrorex.Sel.Property.Common;
using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Properties;
using Prism.Commands;


namespace Fenrorex.Sel.Property.ViewModel
{
    /// <summary>
    /// Two pieces of state drive the view: m_moveData, the row objects the grid shows, and the
    /// property store, which holds the real values. The store is the source of truth; the rows are
    /// rebuilt from it rather than edited directly.
    /// </summary>
    internal class MVPSViewModel : BaseViewModel
    {
        #region Service

        /// <summary>
        /// データセットへ反映させるための管理クラス
        /// </summary>
        DataManagement m_dataManagement;

        #endregion
        #region Object for data management

        /// <summary>
        /// プロパティデータ一覧
        /// </summary>
        MVPSPropertyDataManagement m_propertyDataManagement;
        #endregion

        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="mvpsDataManagement">プロパティデータ一覧</param>
        /// <param name="navigationService">ナビゲーションサービス</param>
        public MVPSViewModel(MVPSPropertyDataManagement mvpsDataManagement, DataManagement dataManagement, NavigationService navigationService)
            : base(navigationService, Resources.MVPSTitle)
        {


            // The store must be assigned before the next two calls, because both read it and would
            // throw on a null reference.
            m_propertyDataManagement = mvpsDataManagement;

            // 移動条件一覧の初期化(MoveProp→MoveData)
            PropertyToNoPosition();

            // 移動条件一覧の設定を完了しているかチェック
            CheckCompleteAllConditionData();

            // データセットへ反映させるための管理クラスの初期化
            m_dataManagement = dataManagement;

            // 画面の初期化
            GeneratePageList();
            // This must follow GeneratePageList, because it adds to the dictionary that
            // GeneratePageList creates. Dictionary.Add throws on a key that is already present, so
            // the method can run only once for that dictionary.
            GenerateSAVDPageList();
            // Creates the eight SAVD command objects; their getters return these fields, so they
            // are null until this call has run.
            InitializeSAVDCommand();
            // The wizard opens on the movement list page. GeneratePageList adds that key
            // unconditionally, so the lookup finds it.
            m_navigationService.Source = m_pageData[Resources.DisplayDataPositionIdentifier].PageUri;

            // The two generic commands receive the pressed button's tag as their string argument
            // and branch on it. The parameterless ones act on values already stored for the
            // current page.
            m_btDisplayDataPositionCommand = new DelegateCommand<string>(ButtonDisplayDataPositionCommand);
            m_btNoPositionCommand = new DelegateCommand(ButtonNoPositionCommand);
            m_btTypeMoveCommand = new DelegateCommand<string>(ButtonTypeMoveCommand);
            m_btBackCommand = new DelegateCommand(ButtonBackCommand);
            m_btCloseCommand = new DelegateCommand(ButtonCloseCommand);
        }
        #endregion

        #region get/set Property

        /// <summary>
        /// Selected grid row as a 1-based number in string form. It is appended directly to
        /// identifiers to build storage keys, so "1" selects the first row.
        /// </summary>
        private String m_noSelect = "1";

        /// <summary>
        /// Explanation text for the NoPosition page. It starts with the MOVP wording, and
        /// ButtonTypeMoveCommand switches it to MOVL for any nonzero move type.
        /// </summary>
        private String m_noPositionExplanation = Resources.NoPositionExplanation_MOVP;

        /// <summary>
        /// ラジオボタン一覧の選択されているIndex
        /// </summary>
        public int SelectedGridIndex
        {
            // Converts the 1-based string to the grid's 0-based index, e.g. "3" gives 2; a
            // non-numeric string would make Convert.ToInt32 throw.
            get
            {
                return Convert.ToInt32(m_noSelect) - 1;
            }
            set
            {
                // Stores the inverse mapping, so index 0 is kept as "1". The row number changes
                // the keys that NoPosition and TypeMove use from then on.
                m_noSelect = Convert.ToString(value + 1); 
                RaisePropertyChanged("SelectedGridIndex");
            }
        }

        /// <summary>
        /// 移動条件一覧(ObservableCollection)
        /// </summary>
        public ObservableCollection<MoveData> MoveData
        {
            // Returns the same collection instance for the view's lifetime. PropertyToNoPosition
            // changes it in place and never replaces it, so a grid bound once keeps receiving
            // change notifications.
            get
            {
                return m_moveData;
            }
        }

        /// <summary>
        /// 移動条件一覧の設定を完了しているかどうか
        /// </summary>
        public bool IsCompletedSettingMoveData
        {
            // Only CheckCompleteAllConditionData updates this value, and it raises no notification
            // itself, so each caller raises IsCompletedSettingMoveData after the check.
            get
            {
                return m_isCompletedSettingMoveData;
            }
        }

        /// <summary>
        /// NoPosition
        /// </summary>
        public string NoPosition
        {
            get
            {
                // Reads the entry for the selected row; with m_noSelect "2" the key is
                // Resources.NoPositionIdentifier followed by "2".
                return m_propertyDataManagement.GetPropertyDialogData(Resources.NoPositionIdentifier + m_noSelect);
            }
            set
            {
                // The input passes through TrimInputIntData before it is stored. The grid row
                // keeps its old text until PropertyToNoPosition rebuilds the rows, which
                // ButtonNoPositionCommand does after validation.
                m_propertyDataManagement.SetPropertyDialogData(Resources.NoPositionIdentifier + m_noSelect, TrimInputIntData(value));

                RaisePropertyChanged("NoPosition");
            }
        }

        /// <summary>
        /// TypeMove
        /// </summary>
        public string TypeMove
        {
            get
            {
                // Uses the same row suffix as NoPosition, so both properties always refer to the
                // row chosen by SelectedGridIndex.
                return m_propertyDataManagement.GetPropertyDialogData(Resources.TypeMoveIdentifier + m_noSelect);
            }
            set
            {
                // Stored as given, without trimming, unlike NoPosition.
                m_propertyDataManagement.SetPropertyDialogData(Resources.TypeMoveIdentifier + m_noSelect, value);

                RaisePropertyChanged("TypeMove");
            }
        }

        /// <summary>
        /// 親クラスで使用するプロパティデータ群
        /// </summary>
        internal override BasePropertyDataManagement PropertyDataManagement
        {
            get
            {
                // Gives the base class access to this dialog's concrete store.
                return m_propertyDataManagement;
            }
        }

        /// <summary>
        /// NoPositionの及ぼし範囲テキストボックスのフォーカスが外れたとき
        /// </summary>
        public XamlNummericEditorLostFocus NoPosition_LostFocus
        {
            get
            {
                // Every read wraps textboxNoPosition_LostFocus in a new delegate. The check
                // therefore uses whichever row is selected at the moment the editor loses focus.
                return new XamlNummericEditorLostFocus(textboxNoPosition_LostFocus);
            }
        }

        /// <summary>
        /// Buttonが押下されたときのコマンド
        /// </summary>
        public DelegateCommand<string> BtDisplayDataPositionCommand
        {
            get
            {
                return m_btDisplayDataPositionCommand;
            }
        }

        /// <summary>
        /// ボタンが押下されたときのコマンド
        /// </summary>
        public DelegateCommand BtNoPositionCommand
        {
            get
            {
                return m_btNoPositionCommand;
            }
        }

        /// <summary>
        /// ボタンが押下されたときのコマンド
        /// </summary>
        public DelegateCommand<string> BtTypeMoveCommand
        {
            get
            {
                return m_btTypeMoveCommand;
            }
        }

        /// <summary>
        /// Backボタンが押下されたときのコマンド
        /// </summary>
        public DelegateCommand BtBackCommand
        {
            get
            {
                return m_btBackCommand;
            }
        }

        /// <summary>
        /// Closeボタンが押下されたときのコマンド
        /// </summary>
        public DelegateCommand BtCloseCommand
        {
            get
            {
                return m_btCloseCommand;
            }
        }
        #endregion

        #region method

        /// <summary>
        /// ボタンが押下されたときのメソッド
        /// </summary>
        /// <param name="value">押下されたボタンのタグ</param>
        private void ButtonDisplayDataPositionCommand(String value)
        {
            // Tags are compared exactly and case-sensitively. Any tag other than the three named
            // ones, null included, falls through to the SAVD branch at the end.
            if (value == "button_Add")
            {
                // 初期化
                // 移動条件を追加
                AddCondition();

                // 移動条件一覧の設定を完了しているかチェック
                CheckCompleteAllConditionData();

                // Raised after the check, because the new row has an empty NoPosition and normally
                // turns the flag false.
                RaisePropertyChanged("IsCompletedSettingMoveData");

                // 選択状態を初期化 it1をデフォルトに
                m_noSelect = "1";
                // The selection goes back to the first row, because the row count has just changed
                // and the earlier row number may not exist any more.
                RaisePropertyChanged("SelectedGridIndex");
                
                return;
            }
            else if (value == "button_Remove")
            {
                // 削除
                // 移動条件を削除
                DeleteCondition(Convert.ToInt32(m_noSelect)); //ここで指定したラジオボタンに対応する値を削除している

                // 移動条件一覧の設定を完了しているかチェック
                CheckCompleteAllConditionData();

                // Rechecked because the deleted row may have been the only incomplete one. The
                // selection then returns to row one, because the removed row no longer exists.
                RaisePropertyChanged("IsCompletedSettingMoveData");

                // 選択状態を初期化
                m_noSelect = "1";
                RaisePropertyChanged("SelectedGridIndex");
                return;
            }
            else if (value == "button_Setting")
            {
                // Opens the move-type page for the selected row; ButtonTypeMoveCommand continues
                // the chain from there.
                TransitePage(Resources.TypeMoveIdentifier);
                return;
            }
            else
            {
                //Register Command for SAVD
                TransitePage(Resources.TypeSettingVelIdentifier);
                // Starts the SAVD pages at the velocity setting type page. That key exists only
                // for the controller types handled in GenerateSAVDPageList.
                return;
            }
            
        }

        /// <summary>
        /// ボタンが押下されたときのメソッド
        /// </summary>
        /// <param name="value">押下されたボタンのタグ</param>
        private void ButtonTypeMoveCommand(String value)
        {

            // Stores the pressed button's tag as the selected row's move type before the tag is
            // parsed, so a non-numeric tag is stored even though the next line throws.
            m_propertyDataManagement.SetPropertyDialogData(Resources.TypeMoveIdentifier + m_noSelect, value);
            // Convert.ToInt32 throws FormatException for a non-numeric tag. "0" selects the MOVP
            // explanation and any other integer selects MOVL.
            if(Convert.ToInt32(value).Equals(0))
            {
                m_noPositionExplanation = Resources.NoPositionExplanation_MOVP;
            }
            else
            {
                m_noPositionExplanation = Resources.NoPositionExplanation_MOVL;
            }
            // The notification must be raised before navigation so the NoPosition page shows the
            // text that matches the chosen type.
            RaisePropertyChanged("NoPositionExplanation");
            TransitePage(Resources.NoPositionIdentifier);
            return;
        }

        /// <summary>
        /// NoPositionの及ぼし範囲テキストボックスのフォーカスが外れたとき
        /// </summary>
        private void ButtonNoPositionCommand()
        {
            // Runs the same check the editor runs on focus loss, so the Next button also rejects a
            // value that never lost focus.
            string errorMessage = textboxNoPosition_LostFocus();

            // A non-empty message means the value is invalid: the message is shown and the page
            // stays open for correction.
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                return;
            }

            // プロパティ→移動条件一覧
            PropertyToNoPosition();
            // 移動条件一覧の設定を完了しているかチェック
            CheckCompleteAllConditionData();
            // The rows are rebuilt from the store so the edited position appears in the grid, and
            // the completion flag is refreshed and announced.
            RaisePropertyChanged("IsCompletedSettingMoveData");

            // Returns to the movement list once the row's type and position are both set.
            TransitePage(Resources.DisplayDataPositionIdentifier);
            return;
        }


        /// <summary>
        /// NoPositionの及ぼし範囲テキストボックスのフォーカスが外れたとき
        /// </summary>
        /// <returns>エラーが存在したらエラー文</returns>
        private String textboxNoPosition_LostFocus()
        {
            String errorMessage = String.Empty;
            // Passes null and the selected row number. A valid value is reported as string.Empty,
            // which is why callers compare against string.Empty.
            errorMessage = m_propertyDataManagement.CheckNoPosition(null, m_noSelect);
            return errorMessage;
        }

        /// <summary>
        /// ページを生成
        /// </summary>
        private void GeneratePageList()
        {
            // NoPositionの及ぼし範囲テキストボックスの最大値・最小値を取得
            double noPositionMinValue = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.NoPositionIdentifier + 1)).First().PropertyMinValue;
            // The limits come from the property whose identifier equals NoPositionIdentifier with
            // "1" appended, and the one NoPosition page uses them for every row. First throws
            // InvalidOperationException if no such property exists.
            double noPositionMaxValue = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.NoPositionIdentifier + 1)).First().PropertyMaxValue;

            // ページ一覧処理
            m_pageData = new Dictionary<String, PageData>();
            // A new dictionary replaces any earlier one. Pages without a numeric editor pass 0 and
            // 0 as their minimum and maximum.
            m_pageData.Add(Resources.DisplayDataPositionIdentifier,
                            new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/DisplayDataPosition.xaml", UriKind.Relative),
                                         Resources.DisplayDataPositionExplanation_MVPS,
                                         Resources.ButtonNext,
                                         0,
                                         0)
                            );
            m_pageData.Add(Resources.TypeMoveIdentifier,
                            new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeMove.xaml", UriKind.Relative),
                                         Resources.TypeMoveExplanation_MVPS,
                                         Resources.ButtonNext,
                                         0,
                                         0)
                            );
            // Only this page in the list carries real limits, those read from the first row's
            // property above.
            m_pageData.Add(Resources.NoPositionIdentifier,
                            new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/NoPosition.xaml", UriKind.Relative),
                                         Resources.NoPositionExplanation_MVPS,
                                         Resources.ButtonNext,
                                         noPositionMinValue,
                                         noPositionMaxValue)
                            );

        }

        #region for property
        /// <summary>
        /// 移動条件一覧の設定を完了しているかチェック
        /// </summary>
        private void CheckCompleteAllConditionData()
        {
            // The first row with no position ends the scan with false; otherwise the flag becomes
            // true.
            foreach (MoveData moveData in m_moveData)
            {
                // Both null and "" count as not set, so a position cleared by DeleteCondition
                // marks its row unfinished.
                if (String.IsNullOrEmpty(moveData.NoPosition))
                {
                    m_isCompletedSettingMoveData = false;
                    return;
                }
            }
            // With no rows the loop does nothing, and the flag is true.
            m_isCompletedSettingMoveData = true;
        }

        /// <summary>
        /// 移動条件一覧の初期化(MoveProp→MoveData)
        /// </summary>
        private void PropertyToNoPosition()
        {
            // The collection is created only once. Later calls change it in place so bindings stay
            // attached.
            if (m_moveData == null)
            {
                m_moveData = new ObservableCollection<MoveData>();
            }
            // The stored count is one less than the number of rows: "2" gives 3 rows. A null entry
            // gives Convert.ToInt32 zero and therefore one row; a non-numeric entry throws.
            int moveAmount = Convert.ToInt32(m_propertyDataManagement.GetPropertyDialogData(Resources.CountMoveIdentifier)) + 1;
            // First refreshes every existing row from the store, reading the keys for rows 1 up to
            // the old count. Assigning a new MoveData, instead of changing the old one, makes the
            // collection raise a replace notification the grid reacts to.
            for (int i = 1; i <= m_moveData.Count; ++i)
            {
                int typeMove = Convert.ToInt32(m_propertyDataManagement.GetPropertyDialogData(Resources.TypeMoveIdentifier + i));
                string typeMove1 = Convert.ToString(m_propertyDataManagement.GetPropertyDialogData(Resources.TypeMoveIdentifier + i));
                String noPosition = Convert.ToString(m_propertyDataManagement.GetPropertyDialogData(Resources.NoPositionIdentifier + i));

                // Row i sits at index i - 1; its label is the 1-based number as text.
                m_moveData[i - 1] = new MoveData(Convert.ToString(i), typeMove1, noPosition);
            }

            // Then the row count is matched to moveAmount. Example: 3 rows and a stored count of
            // "4" give moveAmount 5, so rows 4 and 5 are appended with their stored type and
            // position.
            if (m_moveData.Count < moveAmount)
            {
                for (int i = m_moveData.Count + 1; i <= moveAmount; ++i)
                {
                    string typeMove = Convert.ToString(m_propertyDataManagement.GetPropertyDialogData(Resources.TypeMoveIdentifier + i));

                    String noPosition = Convert.ToString(m_propertyDataManagement.GetPropertyDialogData(Resources.NoPositionIdentifier + i));

                    // New rows take whatever the store holds for that row number, possibly null,
                    // which the completion check treats as unfinished.
                    m_moveData.Add(new MoveData(Convert.ToString(i), typeMove, noPosition));
                }
            }
            else
            {
                // Removes from the end. Example: 5 rows and moveAmount 3 remove indices 4 and then
                // 3, keeping rows 1 to 3.
                for (int i = m_moveData.Count; i > moveAmount; --i)
                {
                    m_moveData.RemoveAt(i - 1);
                }
            }
        }

        /// <summary>
        /// 移動条件の削除
        /// </summary>
        private void DeleteCondition(int index)
        {
            // 移動条件の数
            int moveAmount = Convert.ToInt32(m_propertyDataManagement.GetPropertyDialogData(Resources.CountMoveIdentifier)) + 1;
            // A row number outside 1..moveAmount leaves the store and the grid unchanged.
            if (index < 1 || moveAmount < index)
            {
                return;
            }

            // 1以下の時は削除できない
            if (moveAmount <= 1)
            {
                // The last remaining row cannot be deleted, so there is always at least one row.
                return;
            }

            // index番目を削除
            // プロパティデータもMove(index)の状態から増減する
            for (int i = index; i < moveAmount; ++i)
            {
                // move(i+1)の値を、move(i)に格納
                m_propertyDataManagement.SetPropertyDialogData(Resources.TypeMoveIdentifier + Convert.ToString(i), Convert.ToString(m_propertyDataManagement.GetPropertyDialogData(Resources.TypeMoveIdentifier + Convert.ToString(i + 1))));
                // Shifts each later row down by one. Example: with 3 rows and index 2, row 3's
                // type and position are copied into row 2. When index equals moveAmount the loop
                // does not run.
                m_propertyDataManagement.SetPropertyDialogData(Resources.NoPositionIdentifier + Convert.ToString(i), Convert.ToString(m_propertyDataManagement.GetPropertyDialogData(Resources.NoPositionIdentifier + Convert.ToString(i + 1))));
            }
            // 残ったMove(n)を初期化
            for (int i = moveAmount; i <= MVPSPropertyDataManagement.MaxMovements; ++i)
            {
                // Clears only the position entries from the old last row up to MaxMovements. A row
                // added later then starts with an empty position and shows as unfinished.
                m_propertyDataManagement.SetPropertyDialogData(Resources.NoPositionIdentifier + Convert.ToString(i), null);
            }

            // 移動条件一覧の中で使用する移動条件の数を更新
            m_propertyDataManagement.SetPropertyDialogData(Resources.CountMoveIdentifier, Convert.ToString(moveAmount - 2));

            // プロパティ→移動条件一覧
            PropertyToNoPosition();
        }

        /// <summary>
        /// 移動条件の追加
        /// </summary>
        private void AddCondition()
        {
            // 移動条件の数
            int moveAmount = Convert.ToInt32(m_propertyDataManagement.GetPropertyDialogData(Resources.CountMoveIdentifier)) + 1;
            // The stored count is raised only while the current number of rows is below
            // MaxMovements. Example: stored "2" gives moveAmount 3; if that is under the limit,
            // "3" is stored and the grid grows to 4 rows. At the limit the method does nothing.
            if (moveAmount < MVPSPropertyDataManagement.MaxMovements)
            {
                // 移動条件の数を更新
                m_propertyDataManagement.SetPropertyDialogData(Resources.CountMoveIdentifier, Convert.ToString(moveAmount));

                // プロパティ→移動条件一覧
                PropertyToNoPosition();
            }
        }
        #endregion
        #endregion


        #region Page
        /// <summary>
        /// ページを生成
        /// </summary>
        private void GenerateSAVDPageList()
        {
            // 速度・加速度テキストボックスの最大値・最小値を取得
            double velocityDataMinValue = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.VelocityDataIdentifier)).First().PropertyMinValue;
            // All four limits are read before the switch, so a missing velocity or acceleration
            // property throws through First, even for a controller type that gets no SAVD pages.
            double velocityDataMaxValue = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.VelocityDataIdentifier)).First().PropertyMaxValue;
            double accelerationDataMinValue = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.AccelerationDataIdentifier)).First().PropertyMinValue;
            double accelerationDataMaxValue = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.AccelerationDataIdentifier)).First().PropertyMaxValue;


            // ページ一覧処理
            switch ((Fenrorex.Common.SelFunctionBlock.Management.CommonDefine.TypeController)m_propertyDataManagement.TypeController)
            {
                // These three controller types get all eight SAVD pages, including the three
                // proportional-guarantee pages that the other group lacks.
                case CommonDefine.TypeController.IX_2030C:
                case CommonDefine.TypeController.IX_P030C:
                case CommonDefine.TypeController.IX_P070C:
                    // Only the two data-entry pages carry real limits; the selection and
                    // proportion pages use 0 and 0.
                    m_pageData.Add(Resources.TypeSettingVelIdentifier,
                                    new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeSettingVel.xaml", UriKind.Relative),
                                                    Resources.TypeSettingVelExplanation_SAVD,
                                                    Resources.ButtonNext,
                                                    0,
                                                    0)
                                    );
                    m_pageData.Add(Resources.ProportionVelsIdentifier,
                                    new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionVels.xaml", UriKind.Relative),
                                                    Resources.ProportionVelsExplanation_SAVD,
                                                    Resources.ButtonNext,
                                                    0,
                                                    0)
                                    );
                    m_pageData.Add(Resources.VelocityDataIdentifier,
                                    new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/VelocityData.xaml", UriKind.Relative),
                                                    Resources.VelocityDataExplanation_SAVD,
                                                    Resources.ButtonNext,
                                                    velocityDataMinValue,
                                                    velocityDataMaxValue)
                                    );
                    m_pageData.Add(Resources.ProportionVlmxIdentifier,
                                    new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionVlmx.xaml", UriKind.Relative),
                                                    Resources.ProportionVlmxExplanation_SAVD,
                                                    Resources.ButtonNext,
                                                    0,
                                                    0)
                                    );
                    m_pageData.Add(Resources.TypeSettingAccDclIdentifier,
                                    new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeSettingAccDcl.xaml", UriKind.Relative),
                                                    Resources.TypeSettingAccDclExplanation_SAVD,
                                                    Resources.ButtonNext,
                                                    0,
                                                    0)
                                    );
                    m_pageData.Add(Resources.ProportionAccsIdentifier,
                                    new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionAccs.xaml", UriKind.Relative),
                                                    Resources.ProportionAccsExplanation_SAVD,
                                                    Resources.ButtonNext,
                                                    0,
                                                    0)
                                    );
                    m_pageData.Add(Resources.ProportionDclsIdentifier,
                                    new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionDcls.xaml", UriKind.Relative),
                                                    Resources.ProportionDclsExplanation_SAVD,
                                                    Resources.ButtonNext,
                                                    0,
                                                    0)
                                    );
                    // The acceleration/deceleration page is the last one and shows the finish
                    // label instead of Next.
                    m_pageData.Add(Resources.AccDclDataIdentifier,
                                    new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/AccDclData.xaml", UriKind.Relative),
                                                    Resources.AccDclDataExplanation_SAVD,
                                                    Resources.ButtonFinish,
                                                    accelerationDataMinValue,
                                                    accelerationDataMaxValue)
                                    );
                    break;
                // These four types get five pages, without ProportionVels, ProportionAccs and
                // ProportionDcls. The button handlers test for those keys to choose their route.
                case CommonDefine.TypeController.SS7A:
                case CommonDefine.TypeController.ID_B:
                case CommonDefine.TypeController.IX_2036B:
                case CommonDefine.TypeController.IX_P036B:
                    m_pageData.Add(Resources.TypeSettingVelIdentifier,
                                    new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeSettingVel.xaml", UriKind.Relative),
                                                    Resources.TypeSettingVelExplanation_SAVD,
                                                    Resources.ButtonNext,
                                                    0,
                                                    0)
                                    );
                    m_pageData.Add(Resources.VelocityDataIdentifier,
                                    new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/VelocityData.xaml", UriKind.Relative),
                                                    Resources.VelocityDataExplanation_SAVD,
                                                    Resources.ButtonNext,
                                                    velocityDataMinValue,
                                                    velocityDataMaxValue)
                                    );
                    m_pageData.Add(Resources.ProportionVlmxIdentifier,
                                    new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/ProportionVlmx.xaml", UriKind.Relative),
                                                    Resources.ProportionVlmxExplanation_SAVD,
                                                    Resources.ButtonNext,
                                                    0,
                                                    0)
                                    );
                    m_pageData.Add(Resources.TypeSettingAccDclIdentifier,
                                    new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/TypeSettingAccDcl.xaml", UriKind.Relative),
                                                    Resources.TypeSettingAccDclExplanation_SAVD,
                                                    Resources.ButtonNext,
                                                    0,
                                                    0)
                                    );
                    m_pageData.Add(Resources.AccDclDataIdentifier,
                                    new PageData(new Uri("PropertyDialog;component/PropertyDialog/View/Page/AccDclData.xaml", UriKind.Relative),
                                                    Resources.AccDclDataExplanation_SAVD,
                                                    Resources.ButtonFinish,
                                                    accelerationDataMinValue,
                                                    accelerationDataMaxValue)
                                    );
                    break;
                // Any other controller type gets no SAVD pages, so TypeSettingVelIdentifier and
                // the other SAVD keys are absent from m_pageData.
                default:
                    break;
            }
        }
        #endregion

        #region get/set Property for SAVD

        /// <summary>
        /// 速度設定のExplanation
        /// </summary>
        public String TypeSettingVelExplanation
        {
            get
            {
                // The dictionary indexer throws KeyNotFoundException when the page was not added
                // for this controller type. This applies to every explanation getter in this
                // group.
                return m_pageData[Resources.TypeSettingVelIdentifier].Explanation;
            }
        }

        /// <summary>
        /// 速度比例保証設定のExplanation
        /// </summary>
        public String ProportionVelsExplanation
        {
            get
            {
                // Exists only for the first controller group; reading it for the five-page group
                // throws.
                return m_pageData[Resources.ProportionVelsIdentifier].Explanation;
            }
        }

        /// <summary>
        /// 速度値のExplanation
        /// </summary>
        public String VelocityDataExplanation
        {
            get
            {
                return m_pageData[Resources.VelocityDataIdentifier].Explanation;
            }
        }

        /// <summary>
        /// 速度比例保証VlmxのExplanation
        /// </summary>
        public String ProportionVlmxExplanation
        {
            get
            {
                return m_pageData[Resources.ProportionVlmxIdentifier].Explanation;
            }
        }

        /// <summary>
        /// 加速度／減速度設定のExplanation
        /// </summary>
        public String TypeSettingAccDclExplanation
        {
            get
            {
                return m_pageData[Resources.TypeSettingAccDclIdentifier].Explanation;
            }
        }

        /// <summary>
        /// 比例係数Acc保証設定のExplanation
        /// </summary>
        public String ProportionAccsExplanation
        {
            get
            {
                return m_pageData[Resources.ProportionAccsIdentifier].Explanation;
            }
        }

        /// <summary>
        /// 比例係数Dcl保証設定のExplanation
        /// </summary>
        public String ProportionDclsExplanation
        {
            get
            {
                return m_pageData[Resources.ProportionDclsIdentifier].Explanation;
            }
        }

        /// <summary>
        /// 加速度／減速度のExplanation
        /// </summary>
        public String AccDclDataExplanation
        {
            get
            {
                return m_pageData[Resources.AccDclDataIdentifier].Explanation;
            }
        }

        /// <summary>
        /// proportionVelsが変更されたとき
        /// </summary>
        public XamlNummericEditorLostFocus ProportionVels_LostFocus
        {
            get
            {
                // Like NoPosition_LostFocus, each read builds a fresh delegate around the matching
                // private check method, which returns an error text or string.Empty.
                return new XamlNummericEditorLostFocus(textboxProportionVels_LostFocus);
            }
        }

        /// <summary>
        /// velocityDataが変更されたとき
        /// </summary>
        public XamlNummericEditorLostFocus VelocityData_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxVelocityData_LostFocus);
            }
        }

        /// <summary>
        /// proportionVlmxが変更されたとき
        /// </summary>
        public XamlNummericEditorLostFocus ProportionVlmx_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxProportionVlmx_LostFocus);
            }
        }

        /// <summary>
        /// ProportionAccsが変更されたとき
        /// </summary>
        public XamlNummericEditorLostFocus ProportionAccs_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxProportionAccs_LostFocus);
            }
        }

        /// <summary>
        /// ProportionDclsが変更されたとき
        /// </summary>
        public XamlNummericEditorLostFocus ProportionDcls_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxProportionDcls_LostFocus);
            }
        }

        /// <summary>
        /// accelerationDataが変更されたとき
        /// </summary>
        public XamlNummericEditorLostFocus AccelerationData_LostFocus
        {
            get
            {
                // Acceleration and deceleration are checked separately; ButtonAccDclData runs both
                // checks before finishing.
                return new XamlNummericEditorLostFocus(textboxAccelerationData_LostFocus);
            }
        }

        /// <summary>
        /// decelerationDataが変更されたとき
        /// </summary>
        public XamlNummericEditorLostFocus DecelerationData_LostFocus
        {
            get
            {
                return new XamlNummericEditorLostFocus(textboxDecelerationData_LostFocus);
            }
        }

        /// <summary>
        /// 速度設定のボタンが押下されたときのコマンド
        /// </summary>
        public DelegateCommand<string> BtTypeSettingVelCommand
        {
            get
            {
                return m_btTypeSettingVelCommand;
            }
        }

        /// <summary>
        /// 速度比例保証設定のボタンが押下されたときのコマンド
        /// </summary>
        public DelegateCommand BtProportionVelsCommand
        {
            get
            {
                return m_btProportionVelsCommand;
            }
        }

        /// <summary>
        /// 速度値設定のボタンが押下されたときのコマンド
        /// </summary>
        public DelegateCommand BtVelocityDataCommand
        {
            get
            {
                return m_btVelocityDataCommand;
            }
        }

        /// <summary>
        /// 速度比例保証Vlmx設定のボタンが押下されたときのコマンド
        /// </summary>
        public DelegateCommand BtProportionVlmxCommand
        {
            get
            {
                return m_btProportionVlmxCommand;
            }
        }

        /// <summary>
        /// 加速度／減速度設定のボタンが押下されたときのコマンド
        /// </summary>
        public DelegateCommand<string> BtTypeSettingAccDclCommand
        {
            get
            {
                return m_btTypeSettingAccDclCommand;
            }
        }

        /// <summary>
        /// 比例係数Acc保証設定のボタンが押下されたときのコマンド
        /// </summary>
        public DelegateCommand BtProportionAccsCommand
        {
            get
            {
                return m_btProportionAccsCommand;
            }
        }

        /// <summary>
        /// 比例係数Dcl保証設定のボタンが押下されたときのコマンド
        /// </summary>
        public DelegateCommand BtProportionDclsCommand
        {
            get
            {
                return m_btProportionDclsCommand;
            }
        }

        /// <summary>
        /// 加速度／減速度設定のボタンが押下されたときのコマンド
        /// </summary>
        public DelegateCommand BtAccDclDataCommand
        {
            get
            {
                return m_btAccDclDataCommand;
            }
        }

        /// <summary>
        /// 比例保証速度値
        /// </summary>
        public String ProportionVels
        {
            get
            {
                // These properties read and write named members of the store directly; their
                // values are not keyed by the selected row.
                return m_propertyDataManagement.ProportionVels;
            }
            set
            {
                // Integer-style trimming is applied here and to the other proportion and velocity
                // fields.
                m_propertyDataManagement.ProportionVels = TrimInputIntData(value);

                RaisePropertyChanged("ProportionVels");
            }
        }

        /// <summary>
        /// 比例係数Acc保証設定
        /// </summary>
        public String ProportionAccs
        {
            get
            {
                return m_propertyDataManagement.ProportionAccs;
            }
            set
            {
                m_propertyDataManagement.ProportionAccs = TrimInputIntData(value);

                RaisePropertyChanged("ProportionAccs");
            }
        }

        /// <summary>
        /// 比例係数Dcl保証設定
        /// </summary>
        public String ProportionDcls
        {
            get
            {
                return m_propertyDataManagement.ProportionDcls;
            }
            set
            {
                m_propertyDataManagement.ProportionDcls = TrimInputIntData(value);

                RaisePropertyChanged("ProportionDcls");
            }
        }

        /// <summary>
        /// 比例速度保証Vlmx
        /// </summary>
        public String ProportionVlmx
        {
            get
            {
                return m_propertyDataManagement.ProportionVlmx;
            }
            set
            {
                m_propertyDataManagement.ProportionVlmx = TrimInputIntData(value);

                RaisePropertyChanged("ProportionVlmx");
            }
        }

        /// <summary>
        /// 速度
        /// </summary>
        public String VelocityData
        {
            get
            {
                return m_propertyDataManagement.VelocityData;
            }
            set
            {
                m_propertyDataManagement.VelocityData = TrimInputIntData(value);

                RaisePropertyChanged("VelocityData");
            }
        }

        /// <summary>
        /// 加速度
        /// </summary>
        public String AccelerationData
        {
            get
            {
                return m_propertyDataManagement.AccelerationData;
            }
            set
            {
                // Acceleration and deceleration go through TrimInputDoubleData, while the other
                // SAVD fields use TrimInputIntData.
                m_propertyDataManagement.AccelerationData = TrimInputDoubleData(value);

                RaisePropertyChanged("AccelerationData");
            }
        }

        /// <summary>
        /// 減速度
        /// </summary>
        public String DecelerationData
        {
            get
            {
                return m_propertyDataManagement.DecelerationData;
            }
            set
            {
                m_propertyDataManagement.DecelerationData = TrimInputDoubleData(value);

                RaisePropertyChanged("DecelerationData");
            }
        }

        #endregion
        #region method
        /// <summary>
        /// Stores the chosen velocity setting type, then branches on it; a non-numeric tag makes
        /// Convert.ToInt32 throw after the value is stored.
        /// </summary>
        private void ButtonTypeSettingVel(String value)
        {
            m_propertyDataManagement.TypeSettingVel = value;
            if(Convert.ToInt32(value).Equals(0))
            {
                // "0" goes to the proportional velocity page when this controller has it,
                // otherwise straight to velocity entry.
                if (m_pageData.ContainsKey(Resources.ProportionVelsIdentifier))
                {
                    TransitePage(Resources.ProportionVelsIdentifier);
                }
                else
                {
                    TransitePage(Resources.VelocityDataIdentifier);
                }
            }
            else if (Convert.ToInt32(value).Equals(1))
            {
                // "1" goes to the Vlmx proportion page.
                TransitePage(Resources.ProportionVlmxIdentifier);
            }
            else
            {
                // Any other integer skips velocity entry and goes directly to the
                // acceleration/deceleration type choice.
                TransitePage(Resources.TypeSettingAccDclIdentifier);

            }
        }

        /// <summary>
        /// 比例係数Vlmx保証設定入力値
        /// </summary>
        private void ButtonProportionVels()
        {
            // The same check as on focus loss; an error keeps this page open.
            string errorMessage = textboxProportionVels_LostFocus();

            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                return;
            }

            // After the proportional velocity value the wizard always asks for the velocity
            // itself.
            TransitePage(Resources.VelocityDataIdentifier);
        }

        /// <summary>
        /// 比例保証速度値入力値
        /// </summary>
        private void ButtonVelocityData()
        {
            string errorMessage = textboxVelocityData_LostFocus();

            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                return;
            }

            // After velocity entry the flow joins the acceleration/deceleration part.
            TransitePage(Resources.TypeSettingAccDclIdentifier);
        }

        /// <summary>
        /// 比例保証速度設定Vlmx
        /// </summary>
        private void ButtonProportionVlmx()
        {
            String errorMessage = textboxProportionVlmx_LostFocus();
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                return;
            }

            // The Vlmx path also continues with the acceleration/deceleration type choice, so it
            // skips velocity entry.
            TransitePage(Resources.TypeSettingAccDclIdentifier);
        }

        /// <summary>
        /// ボタンが押下されたときのメソッド
        /// </summary>
        /// <param name="value">押下されたボタンのタグ</param>
        private void ButtonTypeSettingAccDcl(String value)
        {
            // Stores the chosen type before branching; a non-numeric tag throws on conversion
            // after the value is stored.
            m_propertyDataManagement.TypeSettingAccDcl = value;
            if(Convert.ToInt32(value).Equals(0))
            {
                // "0" goes to the proportional acceleration page when present, otherwise straight
                // to acceleration/deceleration entry.
                if (m_pageData.ContainsKey(Resources.ProportionAccsIdentifier))
                {
                    TransitePage(Resources.ProportionAccsIdentifier);
                }
                else
                {
                    TransitePage(Resources.AccDclDataIdentifier);
                }
            }
            else
            {
                // Any nonzero type ends the wizard without data entry. It hands
                // WindowCloseBehavior.WindowClose and state true to the navigation service, the
                // same finishing step ButtonAccDclData uses.
                m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
                return;
            }
        }

        /// <summary>
        /// 比例係数Acc保証設定
        /// </summary>
        private void ButtonProportionAccs()
        {
            // Validates the proportional acceleration value; on success the deceleration
            // proportion page follows.
            string errorMessage = textboxProportionAccs_LostFocus();

            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                return;
            }

            TransitePage(Resources.ProportionDclsIdentifier);
        }

        /// <summary>
        /// 比例係数Dcl保証設定
        /// </summary>
        private void ButtonProportionDcls()
        {
            // Validates the proportional deceleration value; on success the flow reaches the
            // acceleration/deceleration data page.
            string errorMessage = textboxProportionDcls_LostFocus();

            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                return;
            }

            TransitePage(Resources.AccDclDataIdentifier);
        }

        /// <summary>
        /// 加速度／減速度　AccelerationData
        /// </summary>
        private void ButtonAccDclData()
        {
            // Acceleration is checked first; the first error found is shown alone and stops the
            // finish.
            String errorMessage = textboxAccelerationData_LostFocus();

            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                return;
            }

            // Deceleration is checked only after acceleration passes, so both must be valid before
            // the wizard ends.
            errorMessage = textboxDecelerationData_LostFocus();

            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, Resources.CaptionErrorDialog);
                return;
            }

            // Both values are valid, so the wizard ends through the same navigation step as the
            // nonzero branch of ButtonTypeSettingAccDcl.
            m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
            return;
        }

        /// <summary>
        /// 比例保証速度値が変更されたとき
        /// </summary>
        /// <returns>エラーが存在したらエラー文</returns>
        private String textboxProportionVels_LostFocus()
        {
            String errorMessage = String.Empty;
            // Each check method passes null as its argument and returns the store's message,
            // string.Empty when the value passes.
            errorMessage = m_propertyDataManagement.CheckProportionVels(null);
            return errorMessage;
        }

        /// <summary>
        /// 速度値が変更されたとき
        /// </summary>
        /// <returns>エラーが存在したらエラー文</returns>
        private String textboxVelocityData_LostFocus()
        {
            String errorMessage = String.Empty;
            errorMessage = m_propertyDataManagement.CheckVelocityData(null);
            return errorMessage;
        }

        /// <summary>
        /// 比例保証速度設定Vlmxが変更
        /// </summary>
        /// <returns>エラーが存在したらエラー文</returns>
        private String textboxProportionVlmx_LostFocus()
        {
            String errorMessage = String.Empty;
            errorMessage = m_propertyDataManagement.CheckProportionVlmx(null);
            return errorMessage;
        }


        /// <summary>
        /// 比例係数Acc保証設定が変更されたとき
        /// </summary>
        /// <returns>エラーが存在したらエラー文</returns>
        private String textboxProportionAccs_LostFocus()
        {
            String errorMessage = String.Empty;
            errorMessage = m_propertyDataManagement.CheckProportionAccs(null);
            return errorMessage;
        }

        /// <summary>
        /// 比例係数Dcl保証設定が変更されたとき
        /// </summary>
        /// <returns>エラーが存在したらエラー文</returns>
        private String textboxProportionDcls_LostFocus()
        {
            String errorMessage = String.Empty;
            errorMessage = m_propertyDataManagement.CheckProportionDcls(null);
            return errorMessage;
        }


        /// <summary>
        /// 加速度／減速度　AccelerationDataが変更されたとき
        /// </summary>
        /// <returns>エラーが存在したらエラー文</returns>
        private String textboxAccelerationData_LostFocus()
        {
            String errorMessage = String.Empty;
            // The acceleration and deceleration checks are kept separate, so the finish button can
            // report whichever fails first.
            errorMessage = m_propertyDataManagement.CheckAccelerationData(null);
            return errorMessage;
        }

        /// <summary>
        /// 加速度／減速度　DecelerationDataが変更されたとき
        /// </summary>
        /// <returns>エラーが存在したらエラー文</returns>
        private String textboxDecelerationData_LostFocus()
        {
            String errorMessage = String.Empty;
            errorMessage = m_propertyDataManagement.CheckDecelerationData(null);
            return errorMessage;
        }


        #endregion


        /// <summary>
        /// Links each SAVD command to its handler. The two generic commands receive the pressed
        /// button's tag; the others validate what is already stored.
        /// </summary>
        private void InitializeSAVDCommand()
        {
            m_btTypeSettingVelCommand = new DelegateCommand<string>(ButtonTypeSettingVel);
            m_btProportionVelsCommand = new DelegateCommand(ButtonProportionVels);
            m_btVelocityDataCommand = new DelegateCommand(ButtonVelocityData);
            m_btProportionVlmxCommand = new DelegateCommand(ButtonProportionVlmx);
            m_btTypeSettingAccDclCommand = new DelegateCommand<string>(ButtonTypeSettingAccDcl);
            m_btProportionAccsCommand = new DelegateCommand(ButtonProportionAccs);
            m_btProportionDclsCommand = new DelegateCommand(ButtonProportionDcls);
            m_btAccDclDataCommand = new DelegateCommand(ButtonAccDclData);

        }

        #region Command
        /// <summary>
        /// The command fields below are created in the constructor and exposed by read-only
        /// getters, so bindings always receive the same instances.
        /// </summary>
        private DelegateCommand<string> m_btDisplayDataPositionCommand;

        private DelegateCommand m_btNoPositionCommand;

        private DelegateCommand<string> m_btTypeMoveCommand;

        private DelegateCommand m_btBackCommand;

        private DelegateCommand m_btCloseCommand;

        /// <summary>
        /// テーブルのオブジェクト格納用リスト
        /// </summary>
        ObservableCollection<MoveData> m_moveData;

        /// <summary>
        /// 移動条件一覧の設定を完了しているかどうか
        /// </summary>
        bool m_isCompletedSettingMoveData;

        #endregion
        #region Object for SAVD Command
        /// <summary>
        /// 速度設定のボタンが押下されたときのコマンド
        /// </summary>
        private DelegateCommand<string> m_btTypeSettingVelCommand;

        /// <summary>
        /// 速度比例保証のボタンが押下されたときのコマンド
        /// </summary>
        private DelegateCommand m_btProportionVelsCommand;

        /// <summary>
        /// 速度値設定のボタンが押下されたときのコマンド
        /// </summary>
        private DelegateCommand m_btVelocityDataCommand;

        /// <summary>
        /// 速度比例保証Vlmx設定のボタンが押下されたときのコマンド
        /// </summary>
        private DelegateCommand m_btProportionVlmxCommand;

        /// <summary>
        /// 加速度／減速度設定のボタンが押下されたときのコマンド
        /// </summary>
        private DelegateCommand<string> m_btTypeSettingAccDclCommand;

        /// <summary>
        /// 比例係数Acc保証設定のボタンが押下されたときのコマンド
        /// </summary>
        private DelegateCommand m_btProportionAccsCommand;

        /// <summary>
        /// 比例係数Dcl保証設定のボタンが押下されたときのコマンド
        /// </summary>
        private DelegateCommand m_btProportionDclsCommand;

        /// <summary>
        /// 加速度／減速度設定のボタンが押下されたときのコマンド
        /// </summary>
        private DelegateCommand m_btAccDclDataCommand;
        #endregion

    }
}
