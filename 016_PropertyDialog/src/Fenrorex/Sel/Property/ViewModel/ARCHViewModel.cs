/*
 * Runs a step-by-step property wizard for the ARCH controller type, showing one page at a time in
 * a WPF NavigationService and keeping every entered value in an ARCHPropertyDataManagement object.
 * The constructor builds a dictionary of pages keyed by resource identifiers and opens the z-axis
 * page. The shared z-axis, trigger-position and top-position pages come first, then a speed and
 * acceleration page set chosen by the controller type. Bound string properties pass typed text
 * through trim helpers into the data manager. DelegateCommand handlers check the current page,
 * show any error in a MessageBox or else move to the next page, and the last page or some choices
 * hand a close request to the navigation service.
 */
using Fenrorex.Common.SelFunctionBlock.Management;
using Fenrorex.Sel.Property.Behavior;
using Fenrorex.Sel.Property.Common;
using Fenrorex.Sel.Property.Properties;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Fenrorex.Sel.Property.ViewModel
{
	// コントローラタイプ：ARCH用のパラメータ設定画面のViewModelクラス
	internal class ARCHViewModel : BaseViewModel
	{
		// プロジェクト共通データクラスのインスタンスを保持する
		private Fenrorex.Common.SelFunctionBlock.DataManagement m_dataManagement = null;

		// ARCH用の自動算出時パラメータ設定画面用のデータ管理クラス
		private ARCHPropertyDataManagement m_propertyDataManagement = null;

		// ボタンClickイベント通知クラス(NO-トップ位置入力 -> NO-速度設定種別入力)
		private DelegateCommand m_btNoTopPositionCommand = null;

		// ボタンClickイベント通知クラス(NO-トリガー位置入力 -> NO-トップ位置入力)
		private DelegateCommand m_btNoTriggerPositionCommand = null;

		// ボタンClickイベント通知クラス(NO-z軸入力 -> NO-トリガー位置入力)
		private DelegateCommand<string> m_btNoZAxisCommand = null;

		// ボタンClickイベント通知クラス(「戻る(画面遷移:一つ前の画面へ)」ボタンクリック用)
		private DelegateCommand m_btBackCommand = null;

		// ボタンClickイベント通知クラス(「閉じる」ボタンクリック用)
		private DelegateCommand m_btCloseCommand = null;

		// ボタンClickイベント通知クラス(NO-速度設定種別入力)
		private DelegateCommand<string> m_btTypeSettingVelCommand = null;

		// ボタンClickイベント通知クラス(NO-速度値(％)入力)
		private DelegateCommand m_btProportionVelsCommand = null;

		// ボタンClickイベント通知クラス(NO-速度値(mm/s)入力)
		private DelegateCommand m_btVelocityDataCommand = null;

		// ボタンClickイベント通知クラス(NO-速度値(％)入力)
		private DelegateCommand m_btProportionVlmxCommand = null;

		// ボタンClickイベント通知クラス(NO-加減速度設定種別入力)
		private DelegateCommand<string> m_btTypeSettingAccDclCommand = null;

		// ボタンClickイベント通知クラス(NO-加速度値(％)入力)
		private DelegateCommand m_btProportionAccsCommand = null;

		// ボタンClickイベント通知クラス(NO-減速度値(％)入力)
		private DelegateCommand m_btProportionDclsCommand = null;

		// ボタンClickイベント通知クラス(NO-加減速度値(G)入力)
		private DelegateCommand m_btAccDclDataCommand = null;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="archDataManagement">コントローラタイプ：ARCHの自動算出時パラメータ設定画面用プロパティデータ管理クラスのインスタンス</param>
		/// <param name="dataManagement">プロジェクト共通データ管理クラスのインスタンス</param>
		public ARCHViewModel(ARCHPropertyDataManagement archDataManagement, Fenrorex.Common.SelFunctionBlock.DataManagement dataManagement, System.Windows.Navigation.NavigationService navigationService)
			: base(navigationService, Resources.ARCHTitle)
		{
			// Both managers must be stored before the page lists are built, because both list
			// builders read property ranges and the controller type from m_propertyDataManagement.
			// GeneratePageList must also run before GenerateSAVDPageList. The first creates
			// m_pageData as a new dictionary and the second only adds to it, so swapping them
			// would leave the speed pages out of the dictionary finally used.
			m_propertyDataManagement = archDataManagement;
			m_dataManagement = dataManagement;

			// ページ一覧の作成(共用:NO-z軸入力、NO-トリガー位置入力、NO-トップ位置入力)
			this.GeneratePageList();

			// ページ一覧の作成(注意。コントローラ:SAVD、ERCX、ERCXA、EC、PCON、ACON、SCON用数値入力画面)
			this.GenerateSAVDPageList();

			// 各ページ用のボタンイベント通知クラス生成
			InitializeSAVDCommand();

			// 軸別設定画面(NO-z軸入力)へ遷移(NOの最初の画面)
			m_navigationService.Source = m_pageData[Resources.NoZAxisIdentifier].PageUri;

			// ボタンイベント用設定
			m_btNoTopPositionCommand = new DelegateCommand(ButtonNoTopPositionCommand);
			// The NO-page commands are created here, while the speed and acceleration commands
			// come from InitializeSAVDCommand above. Each field is assigned once, and the
			// Bt…Command getters hand out these same instances.
			m_btNoTriggerPositionCommand = new DelegateCommand(ButtonNoTriggerPositionCommand);
			// Generic on string so the value the view passes with the button becomes the z-axis
			// setting, which ButtonNoZAxisCommand writes straight into the manager before moving
			// on.
			m_btNoZAxisCommand = new DelegateCommand<string>(ButtonNoZAxisCommand);

			m_btBackCommand = new DelegateCommand(ButtonBackCommand);
			m_btCloseCommand = new DelegateCommand(ButtonCloseCommand);
		}

		#region プロパティ

		/// <summary>
		/// NO-トップ位置プロパティ
		/// </summary>
		public string NoTopPosition
		{
			get
			{
				// Reads straight from the data manager, so this view model keeps no copy of the
				// value and every page bound to it shows the stored state.
				return m_propertyDataManagement.NoTopPosition;
			}
			set
			{
				// Typed text goes through TrimInputIntData before it is stored. The change
				// notification is raised afterwards, so the binding reads back the stored value
				// rather than the raw input.
				m_propertyDataManagement.NoTopPosition = this.TrimInputIntData(value);
				this.RaisePropertyChanged("NoTopPosition");
			}
		}

		/// <summary>
		/// ターゲット位置プロパティ
		/// </summary>
		public string NoDestPosition
		{
			get
			{
				return m_propertyDataManagement.NoDestPosition;
			}
			set
			{
				// The target position has no page entry of its own in GeneratePageList. It is
				// checked together with the top position when the top-position page's button is
				// pressed.
				m_propertyDataManagement.NoDestPosition = this.TrimInputIntData(value);
				this.RaisePropertyChanged("NoDestPosition");
			}
		}

		/// <summary>
		/// NO-トリガー位置1プロパティ
		/// </summary>
		public string NoTrigger1Position
		{
			get
			{
				return m_propertyDataManagement.NoTrigger1Position;
			}
			set
			{
				// Trigger 1 and trigger 2 share one page, and that page's range limits come from
				// the trigger 1 entry only.
				m_propertyDataManagement.NoTrigger1Position = this.TrimInputIntData(value);
				this.RaisePropertyChanged("NoTrigger1Position");
			}
		}

		/// <summary>
		/// NO-トリガー位置2プロパティ
		/// </summary>
		public string NoTrigger2Position
		{
			get
			{
				return m_propertyDataManagement.NoTrigger2Position;
			}
			set
			{
				// Same trim-and-notify pattern as trigger 1. ButtonNoTriggerPositionCommand checks
				// both values, trigger 1 first.
				m_propertyDataManagement.NoTrigger2Position = this.TrimInputIntData(value);
				this.RaisePropertyChanged("NoTrigger2Position");
			}
		}

		/// <summary>
		///NO-z軸の設定プロパティ
		/// </summary>
		public string NoZAxis
		{
			get
			{
				return m_propertyDataManagement.NoZAxis;
			}
			set
			{
				// Stored as given, without a trim helper, unlike the numeric position values.
				m_propertyDataManagement.NoZAxis = value;
				this.RaisePropertyChanged("NoZAxis");
			}
		}

		/// <summary>
		/// 共通属性プロパティ:NO-ターゲット位置
		/// </summary>
		/// <returns>ターゲット位置入力テキストボックスでフォーカスが外れた時の処理</returns>
		public XamlNummericEditorLostFocus NoDestPosition_LostFocus
		{
			// Each read creates a fresh XamlNummericEditorLostFocus wrapping the check method. The
			// editor gets a callback that returns an error message, or an empty string when the
			// value passes.
			get { return new XamlNummericEditorLostFocus(textboxNoDestPosition_LostFocus); }
		}

		/// <summary>
		/// 共通属性プロパティ:NO-トップ位置
		/// </summary>
		/// <returns>トップ位置入力テキストボックスでフォーカスが外れた時の処理</returns>
		public XamlNummericEditorLostFocus NoTopPosition_LostFocus
		{
			// Wraps the same check that ButtonNoTopPositionCommand runs, so leaving the field and
			// pressing the button apply one rule.
			get { return new XamlNummericEditorLostFocus(textboxNoTopPosition_LostFocus); }
		}

		/// <summary>
		/// 共通属性プロパティ:NO-トリガー位置1
		/// </summary>
		/// <returns>トリガー位置1入力テキストボックスでフォーカスが外れた時の処理</returns>
		public XamlNummericEditorLostFocus NoTrigger1Position_LostFocus
		{
			get { return new XamlNummericEditorLostFocus(textboxNoTrigger1Position_LostFocus); }
		}

		/// <summary>
		/// 共通属性プロパティ:NO-トリガー位置2
		/// </summary>
		/// <returns>トリガー位置2入力テキストボックスでフォーカスが外れた時の処理</returns>
		public XamlNummericEditorLostFocus NoTrigger2Position_LostFocus
		{
			get { return new XamlNummericEditorLostFocus(textboxNoTrigger2Position_LostFocus); }
		}

		/// <summary>
		/// ボタンClick通知プロパティ(NO-トップ位置入力 -> NO-速度設定種別入力)
		/// </summary>
		public DelegateCommand BtNoTopPositionCommand
		{
			get { return m_btNoTopPositionCommand; }
		}

		/// <summary>
		/// ボタンClick通知プロパティ(NO-トリガー位置入力 -> NO-トップ位置入力)
		/// </summary>
		public DelegateCommand BtNoTriggerPositionCommand
		{
			get { return m_btNoTriggerPositionCommand; }
		}

		/// <summary>
		/// ボタンClick通知プロパティ(NO-z軸入力 -> NO-トリガー位置入力)
		/// </summary>
		public DelegateCommand<string> BtNoZAxisCommand
		{
			get { return m_btNoZAxisCommand; }
		}

		/// <summary>
		/// ボタンClick通知プロパティ(「戻る(画面遷移:一つ前の画面へ)」クリック用)
		/// </summary>
		public DelegateCommand BtBackCommand
		{
			get { return m_btBackCommand; }
		}

		/// <summary>
		/// ボタンClick通知プロパティ(「閉じる」ボタンクリック用)
		/// </summary>
		public DelegateCommand BtCloseCommand
		{
			get { return m_btCloseCommand; }
		}
		#endregion

		#region プロパティ

		/// <summary>
		/// プロパティデータ管理クラスのインスタンス取得プロパティ
		/// </summary>
		internal override BasePropertyDataManagement PropertyDataManagement
		{
			// Lets BaseViewModel members reach the ARCH manager through the base type without
			// knowing the controller-specific class.
			get { return m_propertyDataManagement; }
		}

		#endregion

		#region コマンドメソッド

		/// <summary>
		/// ボタンClick通知メソッド(NO-z軸入力 -> NO-トリガー位置入力)
		/// </summary>
		/// <param name="value">NO_Z軸の設定値</param>
		private void ButtonNoZAxisCommand(string value)
		{
			// プロパティデータ管理クラスへNO-z軸の値をセット
			m_propertyDataManagement.NoZAxis = value;

			// 各軸別設定画面(NO-トリガー位置入力)へ遷移
			this.TransitePage(Resources.NoTriggerPositionIdentifier);
		}

		/// <summary>
		/// ボタンClick通知メソッド(NO-トリガー位置入力 -> NO-トップ位置入力)
		/// </summary>
		private void ButtonNoTriggerPositionCommand()
		{
			// 戻り値の文字列
			string message = string.Empty;

			// チェック入力処理(NO-トリガー位置1)
			message = textboxNoTrigger1Position_LostFocus();
			// Checks run in a fixed order and stop at the first failure. With bad trigger 1 input,
			// only its message is shown, trigger 2 is not checked, and the page stays put. Only a
			// message equal to string.Empty counts as a pass.
			if (message != string.Empty)
			{
				MessageBox.Show(message, Resources.CaptionErrorDialog);
				// Returning here skips TransitePage, so the user stays on the current page to
				// correct the value.
				return;
			}

			// チェック入力処理(NO-トリガー位置2)
			message = textboxNoTrigger2Position_LostFocus();
			// Reached only when trigger 1 passed; trigger 2 then follows the same show-and-stop
			// rule.
			if (message != string.Empty)
			{
				MessageBox.Show(message, Resources.CaptionErrorDialog);
				return;
			}

			// 各軸別設定画面(NO-トップ位置入力)へ遷移
			this.TransitePage(Resources.NoTopPositionIdentifier);
		}

		/// <summary>
		/// ボタンClick通知メソッド(NO-トップ位置入力 -> NO-速度設定種別入力)
		/// </summary>
		private void ButtonNoTopPositionCommand()
		{
			// 戻り値の文字列
			string message = string.Empty;

			// チェック入力処理(NO-トップ位置)
			message = textboxNoTopPosition_LostFocus();
			// Top position is checked before the target position. The page reached on success,
			// TypeSettingVel, exists only because GenerateSAVDPageList registered it, so this is
			// where the shared NO pages hand over to the controller-specific set.
			if (message != string.Empty)
			{
				MessageBox.Show(message, Resources.CaptionErrorDialog);
				return;
			}

			// チェック入力処理(NO-ターゲット位置)
			message = textboxNoDestPosition_LostFocus();
			// Reached only after the top position passed; a failure here also keeps the user on
			// the top-position page.
			if (message != string.Empty)
			{
				MessageBox.Show(message, Resources.CaptionErrorDialog);
				return;
			}

			// 各軸別設定画面(NO-速度設定種別)へ遷移
			this.TransitePage(Resources.TypeSettingVelIdentifier);
		}

		#endregion

		#region 内部メソッド

		/// <summary>
		/// ページ一覧の作成(共用:NO-z軸入力、NO-トリガー位置入力、NO-トップ位置入力)
		/// </summary>
		private void GeneratePageList()
		{
			// プロパティ範囲の最大値、最小値の取得
			var tempTrigger1PositionMin = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.NoTrigger1PositionIdentifier)).First().PropertyMinValue;
			// Both bounds come from the first property whose identifier text equals the trigger 1
			// identifier. The list is searched once per bound. First throws
			// InvalidOperationException when no entry matches, which would abort the constructor.
			var tempTrigger1PositionMax = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.NoTrigger1PositionIdentifier)).First().PropertyMaxValue;

			// A new dictionary replaces whatever m_pageData held, so this method must be the first
			// to fill it.
			m_pageData = new Dictionary<string, PageData>();
			// The z-axis page passes 0 and 0 where the numeric pages pass a property's min and
			// max.
			m_pageData.Add(Resources.NoZAxisIdentifier, new PageData(new Uri(@"PropertyDialog;component/PropertyDialog/View/Page/NoZAxis.xaml", UriKind.Relative), Resources.NoZAxisExplanation_ARCH, Resources.ButtonNext, 0, 0));
			m_pageData.Add(Resources.NoTriggerPositionIdentifier, new PageData(new Uri(@"PropertyDialog;component/PropertyDialog/View/Page/NoTriggerPosition.xaml", UriKind.Relative), Resources.NoTriggerPositionExplanation_ARCH, Resources.ButtonNext, tempTrigger1PositionMin, tempTrigger1PositionMax));
			// The top-position page reuses the trigger 1 range rather than a range of its own, so
			// both position pages share one limit pair.
			m_pageData.Add(Resources.NoTopPositionIdentifier, new PageData(new Uri(@"PropertyDialog;component/PropertyDialog/View/Page/NoTopPosition.xaml", UriKind.Relative), Resources.NoTopPositionExplanation_ARCH, Resources.ButtonNext, tempTrigger1PositionMin, tempTrigger1PositionMax));
		}

		/// <summary>
		/// チェック入力処理(NO-ターゲット位置)
		/// </summary>
		/// <returns>入力チェック処理結果(エラーメッセージ、正常時は空文字)</returns>
		private string textboxNoDestPosition_LostFocus()
		{
			// Passes null to the manager's check. Callers treat an empty string as success and any
			// other text as the message to show.
			return m_propertyDataManagement.CheckNoDestPosition(null);
		}

		/// <summary>
		/// トップ位置入力処理
		/// </summary>
		/// <returns>入力チェック処理結果(エラーメッセージ、正常時は空文字)</returns>
		private string textboxNoTopPosition_LostFocus()
		{
			return m_propertyDataManagement.CheckNoTopPosition(null);
		}

		/// <summary>
		/// トリガー位置1入力処理
		/// </summary>
		/// <returns>入力チェック処理結果(エラーメッセージ、正常時は空文字)</returns>
		private string textboxNoTrigger1Position_LostFocus()
		{
			return m_propertyDataManagement.CheckNoTrigger1Position(null);
		}

		/// <summary>
		/// トリガー位置2入力処理
		/// </summary>
		/// <returns>入力チェック処理結果(エラーメッセージ、正常時は空文字)</returns>
		private string textboxNoTrigger2Position_LostFocus()
		{
			return m_propertyDataManagement.CheckNoTrigger2Position(null);
		}

		#endregion

		#region 注意。コントローラ:SAVD、ERCX、ERCXA、EC、PCON、ACON、SCON用数値入力画面は以下に定義する。
		/// <summary>
		/// 数値入力画面用ボタンイベント通知クラス生成(注意。コントローラ:SAVD、ERCX、ERCXA、EC、PCON、ACON、SCON用数値入力画面)
		/// </summary>
		private void InitializeSAVDCommand()
		{
			// ボタンイベント用設定
			m_btTypeSettingVelCommand = new DelegateCommand<string>(ButtonTypeSettingVel);
			// Only the speed-type and acceleration-type commands are generic, because their
			// handlers receive the chosen option as a string and parse it.
			m_btProportionVelsCommand = new DelegateCommand(ButtonProportionVels);
			m_btVelocityDataCommand = new DelegateCommand(ButtonVelocityData);
			m_btProportionVlmxCommand = new DelegateCommand(ButtonProportionVlmx);
			m_btTypeSettingAccDclCommand = new DelegateCommand<string>(ButtonTypeSettingAccDcl);
			m_btProportionAccsCommand = new DelegateCommand(ButtonProportionAccs);
			m_btProportionDclsCommand = new DelegateCommand(ButtonProportionDcls);
			m_btAccDclDataCommand = new DelegateCommand(ButtonAccDclData);
		}

		/// <summary>
		/// ページ一覧の作成(注意。コントローラ:SAVD、ERCX、ERCXA、EC、PCON、ACON、SCON用数値入力画面)
		/// </summary>
		private void GenerateSAVDPageList()
		{
			// プロパティ範囲の最大値、最小値の取得
			var tempVelocityDataMin = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.VelocityDataIdentifier)).First().PropertyMinValue;
			// Velocity and acceleration limits are looked up the same way as the trigger range,
			// and all four lookups run before the switch. First throws if either identifier is
			// absent from the property list.
			var tempVelocityDataMax = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.VelocityDataIdentifier)).First().PropertyMaxValue;
			var tempAccelerationDataMin = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.AccelerationDataIdentifier)).First().PropertyMinValue;
			// The single AccDclData page is given the acceleration range, although acceleration
			// and deceleration are both entered on it.
			var tempAccelerationDataMax = m_propertyDataManagement.GetPropertyDataList().Where(x => x.PropertyIdentifier.ToString().Equals(Resources.AccelerationDataIdentifier)).First().PropertyMaxValue;

			// コントローラータイプで処理を切り替え
			switch ((int)m_propertyDataManagement.TypeController)
			{
				// SAVD, ERCX-GD, ERCX-GDA
				case (int)CommonDefine.TypeController.SAVD:
				// SAVD, ERCX_GD and ERCX_GDA get the full set of eight pages. This set includes
				// the three percentage pages ProportionVels, ProportionAccs and ProportionDcls.
				case (int)CommonDefine.TypeController.ERCX_GD:
				case (int)CommonDefine.TypeController.ERCX_GDA:
					// Dictionary.Add throws ArgumentException on a repeated key, so this method
					// can run only once per dictionary.
					m_pageData.Add(Resources.TypeSettingVelIdentifier, new PageData(new Uri(@"PropertyDialog;component/PropertyDialog/View/Page/TypeSettingVel.xaml", UriKind.Relative), Resources.TypeSettingVelExplanation_SAVD, Resources.ButtonNext, 0, 0));
					m_pageData.Add(Resources.ProportionVelsIdentifier, new PageData(new Uri(@"PropertyDialog;component/PropertyDialog/View/Page/ProportionVels.xaml", UriKind.Relative), Resources.ProportionVelsExplanation_SAVD, Resources.ButtonNext, 0, 0));
					m_pageData.Add(Resources.VelocityDataIdentifier, new PageData(new Uri(@"PropertyDialog;component/PropertyDialog/View/Page/VelocityData.xaml", UriKind.Relative), Resources.VelocityDataExplanation_SAVD, Resources.ButtonNext, tempVelocityDataMin, tempVelocityDataMax));
					m_pageData.Add(Resources.ProportionVlmxIdentifier, new PageData(new Uri(@"PropertyDialog;component/PropertyDialog/View/Page/ProportionVlmx.xaml", UriKind.Relative), Resources.ProportionVlmxExplanation_SAVD, Resources.ButtonNext, 0, 0));
					m_pageData.Add(Resources.TypeSettingAccDclIdentifier, new PageData(new Uri(@"PropertyDialog;component/PropertyDialog/View/Page/TypeSettingAccDcl.xaml", UriKind.Relative), Resources.TypeSettingAccDclExplanation_SAVD, Resources.ButtonNext, 0, 0));
					m_pageData.Add(Resources.ProportionAccsIdentifier, new PageData(new Uri(@"PropertyDialog;component/PropertyDialog/View/Page/ProportionAccs.xaml", UriKind.Relative), Resources.ProportionAccsExplanation_SAVD, Resources.ButtonNext, 0, 0));
					m_pageData.Add(Resources.ProportionDclsIdentifier, new PageData(new Uri(@"PropertyDialog;component/PropertyDialog/View/Page/ProportionDcls.xaml", UriKind.Relative), Resources.ProportionDclsExplanation_SAVD, Resources.ButtonNext, 0, 0));
					// Only the last page of each set is given ButtonFinish; its handler
					// ButtonAccDclData ends the wizard.
					m_pageData.Add(Resources.AccDclDataIdentifier, new PageData(new Uri(@"PropertyDialog;component/PropertyDialog/View/Page/AccDclData.xaml", UriKind.Relative), Resources.AccDclDataExplanation_SAVD, Resources.ButtonFinish, tempAccelerationDataMin, tempAccelerationDataMax));
					break;
				// ERCX-PA, ERCX-PPA, PCON-GD, PCON-GDA, PCON-PA, PCON-PPA
				case (int)CommonDefine.TypeController.ERCX_PA:
				// ERCX_PA, ERCX_PPA, PCON_GD, PCON_GDA, PCON_PA and PCON_PPA get five pages,
				// without ProportionVels, ProportionAccs and ProportionDcls. The speed-type and
				// acceleration-type handlers test for those keys to decide where to go.
				case (int)CommonDefine.TypeController.ERCX_PPA:
				case (int)CommonDefine.TypeController.PCON_GD:
				case (int)CommonDefine.TypeController.PCON_GDA:
				case (int)CommonDefine.TypeController.PCON_PA:
				case (int)CommonDefine.TypeController.PCON_PPA:
					m_pageData.Add(Resources.TypeSettingVelIdentifier, new PageData(new Uri(@"PropertyDialog;component/PropertyDialog/View/Page/TypeSettingVel.xaml", UriKind.Relative), Resources.TypeSettingVelExplanation_SAVD, Resources.ButtonNext, 0, 0));
					m_pageData.Add(Resources.VelocityDataIdentifier, new PageData(new Uri(@"PropertyDialog;component/PropertyDialog/View/Page/VelocityData.xaml", UriKind.Relative), Resources.VelocityDataExplanation_SAVD, Resources.ButtonNext, tempVelocityDataMin, tempVelocityDataMax));
					m_pageData.Add(Resources.ProportionVlmxIdentifier, new PageData(new Uri(@"PropertyDialog;component/PropertyDialog/View/Page/ProportionVlmx.xaml", UriKind.Relative), Resources.ProportionVlmxExplanation_SAVD, Resources.ButtonNext, 0, 0));
					m_pageData.Add(Resources.TypeSettingAccDclIdentifier, new PageData(new Uri(@"PropertyDialog;component/PropertyDialog/View/Page/TypeSettingAccDcl.xaml", UriKind.Relative), Resources.TypeSettingAccDclExplanation_SAVD, Resources.ButtonNext, 0, 0));
					m_pageData.Add(Resources.AccDclDataIdentifier, new PageData(new Uri(@"PropertyDialog;component/PropertyDialog/View/Page/AccDclData.xaml", UriKind.Relative), Resources.AccDclDataExplanation_SAVD, Resources.ButtonFinish, tempAccelerationDataMin, tempAccelerationDataMax));
					// A controller type listed in neither group matches no case, leaving the
					// dictionary with only the three NO pages.
					break;
			}
		}

		#region プロパティ
		/// <summary>
		/// NO-速度設定種別パラメータ入力ページ説明文プロパティ
		/// </summary>
		public string TypeSettingVelExplanation
		{
			get
			{
				// Returns the explanation text of the registered page. The dictionary indexer
				// throws KeyNotFoundException if that page was not added for the current
				// controller type.
				return m_pageData[Resources.TypeSettingVelIdentifier].Explanation;
			}
		}

		/// <summary>
		/// NO-速度値(％)説明文プロパティ
		/// </summary>
		public string ProportionVelsExplanation
		{
			get
			{
				// ProportionVels is registered only for SAVD, ERCX_GD and ERCX_GDA. On a five-page
				// controller this lookup throws KeyNotFoundException.
				return m_pageData[Resources.ProportionVelsIdentifier].Explanation;
			}
		}

		/// <summary>
		/// NO-速度値(mm/s)説明文プロパティ
		/// </summary>
		public string VelocityDataExplanation
		{
			get
			{
				return m_pageData[Resources.VelocityDataIdentifier].Explanation;
			}
		}

		/// <summary>
		/// NO-速度値(％)説明文プロパティ
		/// </summary>
		public string ProportionVlmxExplanation
		{
			get
			{
				return m_pageData[Resources.ProportionVlmxIdentifier].Explanation;
			}
		}

		/// <summary>
		/// NO-加減速度設定種別説明文プロパティ
		/// </summary>
		public string TypeSettingAccDclExplanation
		{
			get
			{
				return m_pageData[Resources.TypeSettingAccDclIdentifier].Explanation;
			}
		}

		/// <summary>
		/// NO-加速度値(％)説明文プロパティ
		/// </summary>
		public string ProportionAccsExplanation
		{
			get
			{
				// Like ProportionVelsExplanation, this key exists only in the eight-page set.
				return m_pageData[Resources.ProportionAccsIdentifier].Explanation;
			}
		}

		/// <summary>
		/// NO-減速度値(％)説明文プロパティ
		/// </summary>
		public string ProportionDclsExplanation
		{
			get
			{
				// Also limited to the eight-page set.
				return m_pageData[Resources.ProportionDclsIdentifier].Explanation;
			}
		}

		/// <summary>
		/// NO-加減速度値(G)説明文プロパティ
		/// </summary>
		public string AccDclDataExplanation
		{
			get
			{
				return m_pageData[Resources.AccDclDataIdentifier].Explanation;
			}
		}

		/// <summary>
		/// 共通属性プロパティ:NO-速度値(％)
		/// </summary>
		/// <returns>速度値(％)入力テキストボックスでフォーカスが外れた時の処理</returns>
		public XamlNummericEditorLostFocus ProportionVels_LostFocus
		{
			get { return new XamlNummericEditorLostFocus(textboxProportionVels_LostFocus); }
		}

		/// <summary>
		/// 共通属性プロパティ:NO-速度値(mm/s)
		/// </summary>
		/// <returns>速度値(mm/s)入力テキストボックスでフォーカスが外れた時の処理</returns>
		public XamlNummericEditorLostFocus VelocityData_LostFocus
		{
			get { return new XamlNummericEditorLostFocus(textboxVelocityData_LostFocus); }
		}

		/// <summary>
		/// 共通属性プロパティ:NO-速度値(％)
		/// </summary>
		/// <returns>速度値(％)入力テキストボックスでフォーカスが外れた時の処理</returns>
		public XamlNummericEditorLostFocus ProportionVlmx_LostFocus
		{
			get { return new XamlNummericEditorLostFocus(textboxProportionVlmx_LostFocus); }
		}

		/// <summary>
		/// 共通属性プロパティ:NO-加速度値(％)
		/// </summary>
		/// <returns>加速度値(％)入力テキストボックスでフォーカスが外れた時の処理</returns>
		public XamlNummericEditorLostFocus ProportionAccs_LostFocus
		{
			get { return new XamlNummericEditorLostFocus(textboxProportionAccs_LostFocus); }
		}

		/// <summary>
		/// 共通属性プロパティ:NO-減速度値(％)
		/// </summary>
		/// <returns>減速度値(％)入力テキストボックスでフォーカスが外れた時の処理</returns>
		public XamlNummericEditorLostFocus ProportionDcls_LostFocus
		{
			get { return new XamlNummericEditorLostFocus(textboxProportionDcls_LostFocus); }
		}

		/// <summary>
		/// 共通属性プロパティ:NO-加速度値(G)
		/// </summary>
		/// <returns>加速度値(G)入力テキストボックスでフォーカスが外れた時の処理</returns>
		public XamlNummericEditorLostFocus AccelerationData_LostFocus
		{
			// Acceleration and deceleration get separate editor callbacks even though they share
			// the AccDclData page and its one range.
			get { return new XamlNummericEditorLostFocus(textboxAccelerationData_LostFocus); }
		}

		/// <summary>
		/// 共通属性プロパティ:NO-減速度値(G)
		/// </summary>
		/// <returns>減速度値(G)入力テキストボックスでフォーカスが外れた時の処理</returns>
		public XamlNummericEditorLostFocus DecelerationData_LostFocus
		{
			get { return new XamlNummericEditorLostFocus(textboxDecelerationData_LostFocus); }
		}

		/// <summary>
		/// ボタンClick通知プロパティ(NO-速度設定種別)
		/// </summary>
		public DelegateCommand<string> BtTypeSettingVelCommand
		{
			// Generic on string so the view passes the chosen speed-setting option, which
			// ButtonTypeSettingVel stores and parses.
			get { return m_btTypeSettingVelCommand; }
		}

		/// <summary>
		/// ボタンClick通知プロパティ(NO-速度値(％))
		/// </summary>
		public DelegateCommand BtProportionVelsCommand
		{
			get { return m_btProportionVelsCommand; }
		}

		/// <summary>
		/// ボタンClick通知プロパティ(NO-速度値(mm/s))
		/// </summary>
		public DelegateCommand BtVelocityDataCommand
		{
			get { return m_btVelocityDataCommand; }
		}

		/// <summary>
		/// ボタンClick通知プロパティ(NO-速度値(％))
		/// </summary>
		public DelegateCommand BtProportionVlmxCommand
		{
			get { return m_btProportionVlmxCommand; }
		}

		/// <summary>
		/// ボタンClick通知プロパティ(NO-加減速度設定種別)
		/// </summary>
		public DelegateCommand<string> BtTypeSettingAccDclCommand
		{
			// Generic on string for the same reason; ButtonTypeSettingAccDcl stores and parses the
			// option.
			get { return m_btTypeSettingAccDclCommand; }
		}

		/// <summary>
		/// ボタンClick通知プロパティ(NO-加速度値(％))
		/// </summary>
		public DelegateCommand BtProportionAccsCommand
		{
			get { return m_btProportionAccsCommand; }
		}

		/// <summary>
		/// ボタンClick通知プロパティ(NO-減速度値(％))
		/// </summary>
		public DelegateCommand BtProportionDclsCommand
		{
			get { return m_btProportionDclsCommand; }
		}

		/// <summary>
		/// ボタンClick通知プロパティ(NO-加減速度値(G))
		/// </summary>
		public DelegateCommand BtAccDclDataCommand
		{
			get { return m_btAccDclDataCommand; }
		}

		/// <summary>
		/// NO-速度値(％)設定値プロパティ
		/// </summary>
		public string ProportionVels
		{
			get
			{
				return m_propertyDataManagement.ProportionVels;
			}
			set
			{
				// Percentage values go through the integer trim helper like the position values.
				m_propertyDataManagement.ProportionVels = this.TrimInputIntData(value);
				this.RaisePropertyChanged("ProportionVels");
			}
		}

		/// <summary>
		/// NO-加速度値(％)設定値プロパティ
		/// </summary>
		public string ProportionAccs
		{
			get
			{
				return m_propertyDataManagement.ProportionAccs;
			}
			set
			{
				m_propertyDataManagement.ProportionAccs = this.TrimInputIntData(value);
				this.RaisePropertyChanged("ProportionAccs");
			}
		}

		/// <summary>
		/// NO-減速度値(％)設定値プロパティ
		/// </summary>
		public string ProportionDcls
		{
			get
			{
				return m_propertyDataManagement.ProportionDcls;
			}
			set
			{
				m_propertyDataManagement.ProportionDcls = this.TrimInputIntData(value);
				this.RaisePropertyChanged("ProportionDcls");
			}
		}

		/// <summary>
		/// NO-速度値(％)設定値プロパティ
		/// </summary>
		public string ProportionVlmx
		{
			get
			{
				return m_propertyDataManagement.ProportionVlmx;
			}
			set
			{
				// Kept apart from ProportionVels although both are percentages. Option 0 on an
				// eight-page controller asks for ProportionVels, while option 1 asks for this one.
				m_propertyDataManagement.ProportionVlmx = this.TrimInputIntData(value);
				this.RaisePropertyChanged("ProportionVlmx");
			}
		}

		/// <summary>
		/// NO-速度値(mm/s)設定値プロパティ
		/// </summary>
		public string VelocityData
		{
			get
			{
				return m_propertyDataManagement.VelocityData;
			}
			set
			{
				// The mm/s value also uses the integer trim helper.
				m_propertyDataManagement.VelocityData = this.TrimInputIntData(value);
				this.RaisePropertyChanged("VelocityData");
			}
		}

		/// <summary>
		/// NO-加速度値(G)設定値プロパティ
		/// </summary>
		public string AccelerationData
		{
			get
			{
				return m_propertyDataManagement.AccelerationData;
			}
			set
			{
				// Uses TrimInputDoubleData, unlike the percentage and mm/s values, which go
				// through TrimInputIntData.
				m_propertyDataManagement.AccelerationData = this.TrimInputDoubleData(value);
				this.RaisePropertyChanged("AccelerationData");
			}
		}

		/// <summary>
		/// NO-減速度値(G)設定値プロパティ
		/// </summary>
		public string DecelerationData
		{
			get
			{
				return m_propertyDataManagement.DecelerationData;
			}
			set
			{
				// Deceleration uses the same double trim helper as acceleration.
				m_propertyDataManagement.DecelerationData = this.TrimInputDoubleData(value);
				this.RaisePropertyChanged("DecelerationData");
			}
		}
		#endregion

		#region コマンドメソッド

		/// <summary>
		/// ボタンClick通知メソッド(NO-速度設定種別)
		/// </summary>
		/// <param name="value">速度設定種別の設定値</param>
		private void ButtonTypeSettingVel(string value)
		{
			// プロパティデータ管理クラスへ速度設定種別の値をセット
			m_propertyDataManagement.TypeSettingVel = value;

			// The raw string is stored first and then parsed. Convert.ToInt32 returns 0 for null,
			// so a missing parameter takes the first branch. Non-numeric text throws
			// FormatException after the value was already stored.
			var tempVal = Convert.ToInt32(value);

			// On PCON_GD, value "0" finds no ProportionVels page and goes straight to
			// VelocityData. On SAVD the same value opens ProportionVels, which then leads to
			// VelocityData too. Value "1" opens ProportionVlmx, and any other number skips the
			// speed pages and opens TypeSettingAccDcl.
			if (tempVal.Equals(0))
			{
				// 「パラメータから」の場合

				// ページ状態を確認して
				// %設定画面があるかチェック
				if (m_pageData.ContainsKey(Resources.ProportionVelsIdentifier)) // 入っている = ％設定画面が作られている
				{
					this.TransitePage(Resources.ProportionVelsIdentifier);   // ％設定
				}
				else
				{
					this.TransitePage(Resources.VelocityDataIdentifier); // mm/s設定
				}
			}
			else if (tempVal.Equals(1))
			{
				// 「％指定」の場合

				// 画面遷移を行う
				this.TransitePage(Resources.ProportionVlmxIdentifier);
			}
			else
			{
				// それ以外の場合

				// 遷移先 NO-加減速度設定種別入力画面へ遷移
				this.TransitePage(Resources.TypeSettingAccDclIdentifier);
			}
		}


		/// <summary>
		///  ボタンClick通知メソッド(NO-速度値(%))
		/// </summary>
		private void ButtonProportionVels()
		{
			// 戻り値の文字列
			string message = string.Empty;

			// チェック入力処理(NO-速度値(%))
			message = textboxProportionVels_LostFocus();
			// On the eight-page path the percentage is checked here and the mm/s page follows, so
			// option 0 collects both values.
			if (message != string.Empty)
			{
				MessageBox.Show(message, Resources.CaptionErrorDialog);
				return;
			}

			// NO-速度値(mm/s)画面へ遷移
			this.TransitePage(Resources.VelocityDataIdentifier);
		}


		/// <summary>
		///  ボタンClick通知メソッド(NO-速度値(mm/s))
		/// </summary>
		private void ButtonVelocityData()
		{
			// 戻り値の文字列
			string message = string.Empty;

			// チェック入力処理(NO-速度値)
			message = textboxVelocityData_LostFocus();
			// Passing the mm/s check leads to the acceleration-type page on either page set.
			if (message != string.Empty)
			{
				MessageBox.Show(message, Resources.CaptionErrorDialog);
				return;
			}

			// NO-加減速度設定種別入力画面へ遷移
			this.TransitePage(Resources.TypeSettingAccDclIdentifier);
		}


		/// <summary>
		/// ボタンClick通知メソッド(NO-速度値(%))
		/// </summary>
		private void ButtonProportionVlmx()
		{
			// 戻り値の文字列
			string message = string.Empty;

			// チェック入力処理(NO-速度値(%))
			message = textboxProportionVlmx_LostFocus();
			// The option 1 path: once this percentage passes, the mm/s page is skipped and the
			// acceleration-type page opens.
			if (message != string.Empty)
			{
				MessageBox.Show(message, Resources.CaptionErrorDialog);
				return;
			}

			// NO-加減速度設定種別入力画面へ遷移
			this.TransitePage(Resources.TypeSettingAccDclIdentifier);
		}



		/// <summary>
		/// ボタンClick通知メソッド(NO-加減速度設定種別)
		/// </summary>
		/// <param name="value">加減速度設定種別の設定値</param>
		private void ButtonTypeSettingAccDcl(string value)
		{
			// プロパティデータ管理クラスへ加減速度設定種別の値をセット
			m_propertyDataManagement.TypeSettingAccDcl = value;

			// Same store-then-parse order as the speed-type handler, with the same Convert.ToInt32
			// result for null and non-numeric text.
			var tempVal = Convert.ToInt32(value);

			// Only 0 leads to further input: ProportionAccs on eight-page controllers, otherwise
			// AccDclData directly. Any other value, such as 1, passes
			// WindowCloseBehavior.WindowClose to Navigate and ends the wizard without visiting the
			// acceleration pages.
			if (tempVal.Equals(0))
			{
				// 「パラメータから」の場合
				if (m_pageData.ContainsKey(Resources.ProportionAccsIdentifier)) // 入っている = ％設定画面が作られている
				{
					this.TransitePage(Resources.ProportionAccsIdentifier);   // ％設定
				}
				else
				{
					this.TransitePage(Resources.AccDclDataIdentifier); // G設定
				}
			}
			else
			{
				// それ以外の場合はウィンドウを閉じる
				m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);
			}
		}


		/// <summary>
		/// ボタンClick通知メソッド(NO-加速度値(%))
		/// </summary>
		private void ButtonProportionAccs()
		{
			// 戻り値の文字列
			string message = string.Empty;

			// チェック入力処理(NO-加速度値(%))
			message = textboxProportionAccs_LostFocus();
			// The acceleration percentage comes first, then the deceleration percentage, then the
			// G page. This chain exists only where ProportionAccs was registered.
			if (message != string.Empty)
			{
				MessageBox.Show(message, Resources.CaptionErrorDialog);
				return;
			}

			// 画面遷移
			this.TransitePage(Resources.ProportionDclsIdentifier);
		}


		/// <summary>
		/// ボタンClick通知メソッド(NO-減速度値(%))
		/// </summary>
		private void ButtonProportionDcls()
		{
			// 戻り値の文字列
			string message = string.Empty;

			// チェック入力処理(NO-減速度値(%))
			message = textboxProportionDcls_LostFocus();
			// Reaching AccDclData from here means both percentage checks passed.
			if (message != string.Empty)
			{
				MessageBox.Show(message, Resources.CaptionErrorDialog);
				return;
			}

			// 画面遷移
			this.TransitePage(Resources.AccDclDataIdentifier);
		}


		/// <summary>
		/// ボタンClick通知メソッド(NO-加減速度値(G))
		/// </summary>
		private void ButtonAccDclData()
		{
			// 戻り値の文字列
			string message = string.Empty;

			// チェック入力処理(NO-加速度値(G))
			message = textboxAccelerationData_LostFocus();
			// Acceleration and deceleration are checked in that order on the same page. The window
			// closes only when both return an empty message.
			if (message != string.Empty)
			{
				MessageBox.Show(message, Resources.CaptionErrorDialog);
				return;
			}

			// チェック入力処理(NO-減速度値(G))
			message = textboxDecelerationData_LostFocus();
			// Reached only after the acceleration value passed.
			if (message != string.Empty)
			{
				MessageBox.Show(message, Resources.CaptionErrorDialog);
				return;
			}

			// 完了してウィンドウを閉じる
			m_navigationService.Navigate(WindowCloseBehavior.WindowClose, true);

		}

		#endregion

		#region 内部メソッド

		/// <summary>
		/// NO-速度値(%)入力処理
		/// </summary>
		/// <returns>入力チェック処理結果(エラーメッセージ、正常時は空文字)</returns>
		private string textboxProportionVels_LostFocus()
		{
			// Like the other check wrappers, passes null and returns the manager's message
			// unchanged. An empty string lets the calling button handler move on.
			return m_propertyDataManagement.CheckProportionVels(null);
		}

		/// <summary>
		/// NO-速度値(mm/s)入力処理
		/// </summary>
		/// <returns>入力チェック処理結果(エラーメッセージ、正常時は空文字)</returns>
		private string textboxVelocityData_LostFocus()
		{
			return m_propertyDataManagement.CheckVelocityData(null);
		}

		/// <summary>
		/// NO-速度値(%)入力処理
		/// </summary>
		/// <returns>入力チェック処理結果(エラーメッセージ、正常時は空文字)</returns>
		private string textboxProportionVlmx_LostFocus()
		{
			return m_propertyDataManagement.CheckProportionVlmx(null);
		}

		/// <summary>
		/// NO-加速度値(%)入力処理
		/// </summary>
		/// <returns>入力チェック処理結果(エラーメッセージ、正常時は空文字)</returns>
		private string textboxProportionAccs_LostFocus()
		{
			return m_propertyDataManagement.CheckProportionAccs(null);
		}

		/// <summary>
		/// NO-減速度値(%)入力処理
		/// </summary>
		/// <returns>入力チェック処理結果(エラーメッセージ、正常時は空文字)</returns>
		private string textboxProportionDcls_LostFocus()
		{
			return m_propertyDataManagement.CheckProportionDcls(null);
		}

		/// <summary>
		/// NO-加速度値(G)入力処理
		/// </summary>
		/// <returns>入力チェック処理結果(エラーメッセージ、正常時は空文字)</returns>
		private string textboxAccelerationData_LostFocus()
		{
			// The G values go through separate manager checks, while the page itself carries only
			// the range taken from the AccelerationData entry.
			return m_propertyDataManagement.CheckAccelerationData(null);
		}

		/// <summary>
		/// NO-減速度値(G)入力処理
		/// </summary>
		/// <returns>入力チェック処理結果(エラーメッセージ、正常時は空文字)</returns>
		private string textboxDecelerationData_LostFocus()
		{
			// Called second by ButtonAccDclData, after the acceleration check has passed.
			return m_propertyDataManagement.CheckDecelerationData(null);
		}
		#endregion

		#endregion
	}
}
