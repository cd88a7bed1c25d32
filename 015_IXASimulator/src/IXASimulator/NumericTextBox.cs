/*
 * A TextBox subclass that accepts only text fitting the numeric kind chosen in InputType. While
 * the user types, OnKeyPress builds the text the key would produce and rejects the key if IsValid
 * cannot parse it, if IsRange finds it above the upper bound, or if DecimalCheck finds too many
 * decimal places; a chain of character rules then follows. On leaving the box, OnValidating runs
 * IsRange with CheckKind and keeps focus on failure. MinValue and MaxValue are clamped to the
 * chosen kind's own range when set, swapped once by RangeValueCheck if reversed, and shown as a
 * tooltip. Static helpers truncate doubles to three decimals and format them with a format string
 * shared by every instance.
 */
namespace IXASimulator
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;

	public class NumericTextBox : TextBox
	{
		//Check Type
		private const int BOTHCHECK = 0;
		/// <summary>
		/// These values are the flg argument of IsRange and back the ChkKind members: 0 compares
		/// against both bounds, 1 only against the maximum, 2 only against the minimum.
		/// </summary>
		private const int MAX_CHECK = 1;
		private const int MIN_CHECK = 2;

		/// <summary>
		/// The four list kinds (CommaInt, CommaDouble, CSD, IOM, GIO, POINT) take commas and,
		/// except CommaInt and CommaDouble, groups in braces; the others take one number.
		/// </summary>
		public enum NumEditType
		{
			Currency,
			Decimal,
			Single,
			Double,
			SmallInteger,
			Integer,
			LargeInteger,
			Angle,
			CommaInt,
			CommaDouble,
			CSD,
			IOM,
			GIO,
			POINT
		}

		public enum ChkKind
		{
			Both = BOTHCHECK,
			MaxOnly = MAX_CHECK,
			MinOnly = MIN_CHECK
		}

		private System.Text.RegularExpressions.Regex m_Regex;
		private double m_MaxValue;
		private double m_MinValue;

		private NumEditType m_inpType;
		private bool m_RangeCheck;
		private bool m_DecimalCheck = true;
		private int m_DecimalNumber = 3;
		private ChkKind m_ChkKind;
		/// <summary>
		/// The two Set flags become true the first time each bound is assigned; RangeValueCheck
		/// needs both before it acts, and the Chcek flag makes that swap run only once, as nothing
		/// in this class clears it.
		/// </summary>
		private bool m_RangeMaxSet, m_RangeMinSet, m_RangeValueChcek;
		private bool m_ToolTipVisible;
		public bool inputDataError;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip m_ToolTip;
		/// <summary>
		/// Static, so changing SignificantDigits or DispFormat through the properties below affects
		/// every instance and every call of the formatting helpers.
		/// </summary>
		private static string m_SignificantDigits = "f3";
		private static string m_DispFormat = "####0.000";
		private string strMsg = string.Empty;  //メッセージ
		private string strCap = string.Empty;  //キャプション

		public static string SignificantDigits {
			set { m_SignificantDigits = value; }
			get { return m_SignificantDigits; }
		}
		public static string DispFormat {
			set { m_DispFormat = value; }
			get { return m_DispFormat; }
		}

		#region 各種プロパティ

		//************************************************************************
		//	機　能： コントロールの各種プロパティ
		//	引　数： なし
		//	戻り値： 各種プロパティ
		//		InputType   : 数値種別
		//		MinValue    : 下限値
		//		MaxValue    : 上限値
		//		RangeCheck  : 上下限値のチェック
		//		CheckKind   : 上下限値の比較対象
		//		ToolTipVisible  : 上下限値の表示
		//		Blank           : 空文字
		//	備　考： 何と何の比較かをアノテーションで記述
		//************************************************************************
		#region 入力値型指定
		[
		Category("Behavior"),
		Description("Sets the numeric type allowed")
		]
		public NumEditType InputType {
			// Setting this does not re-clamp MinValue or MaxValue; the clamp in their setters uses
			// the kind in force at that moment, so InputType should be set first.
			get { return m_inpType; }
			set { m_inpType = value; }
		}
		#endregion

		#region 入力許容最小値
		[
		Category("Behavior"),
		Description("Sets the Minimum allowed value")
		]
		public double MinValue {
			// Reading a bound can change both bounds, because RangeValueCheck may swap them on the
			// first read after both are set.
			get {
				RangeValueCheck();
				return m_MinValue;
			}
			set {
				// Clamped to the range of the current InputType, e.g. SmallInteger with -100000
				// becomes -32768; an InputType outside the switch makes CheckMin throw
				// ApplicationException out of this setter.
				m_MinValue = CheckMin(value);
				m_RangeMinSet = true;
				SetMinMaxPopup();
			}
		}
		#endregion

		#region 入力許容最大値
		[
		Category("Behavior"),
		Description("Sets the Maximum allowed value")
		]
		public double MaxValue {
			get {
				RangeValueCheck();
				return m_MaxValue;
			}
			// Clamped by CheckMax, e.g. Integer with 1e12 becomes 2147483647.
			set {
				m_MaxValue = CheckMax(value);
				m_RangeMaxSet = true;
				SetMinMaxPopup();
			}
		}
		#endregion

		#region 範囲チェック
		[
		Category("Behavior"),
		Description("Sets the Range checked value. ")
		]
		public bool RangeCheck {
			// When false, neither OnKeyPress nor OnValidating compare against the bounds; only
			// parsing and the character rules apply.
			get { return m_RangeCheck; }
			set { m_RangeCheck = value; }
		}
		#endregion

		#region 範囲チェック比較対象
		[
		Category("Behavior"),
		Description("Sets Max/Min check kind.")
		]
		public ChkKind CheckKind {
			// Used only by OnValidating; while typing, the upper bound alone is checked (and the
			// lower one only for a lone "-").
			get { return m_ChkKind; }
			set { m_ChkKind = value; }
		}
		#endregion

		#region 最大最小値を表示
		[
		Category("Behavior"),
		Description("最大最小値をツールチップとして表示するか")
		]
		public bool ToolTipVisible {
			get { return m_ToolTipVisible; }
			set {
				m_ToolTipVisible = value;
				if (value) {
					SetMinMaxPopup();
				}
				else {
					// Clears every tooltip on this ToolTip component; SetMinMaxPopup rebuilds it
					// when this is set back to true.
					m_ToolTip.RemoveAll();
				}
			}
		}
		#endregion

		#region 空文字
		public bool Blank {
			get { return (Text.Length == 0); }
		}
		#endregion

		#region 小数点チェック
		[
		Category("Behavior"),
		Description("Dcimal checked value. ")
		]
		public bool ChekDecimal {
			get { return m_DecimalCheck; }
			set { m_DecimalCheck = value; }
		}
		#endregion

		#region 小数点チェック桁数
		[
		Category("Behavior"),
		Description("Dcimal checked number value. ")
		]
		public int ChekDecimalNumber {
			get { return m_DecimalNumber; }
			// Number of digits allowed after the point by DecimalCheck, which applies only to
			// Single, Double and Angle; default 3.
			set { m_DecimalNumber = value; }
		}
		#endregion

		#endregion

		#region コンストラクタ

        //************************************************************************
        //	機　能： NumericTextBoxクラスのコンストラクタ
        //	引　数： なし
        //	戻り値： なし
        //	備　考： InitializeComponent()とRegex Objectの作成
        //************************************************************************
		public NumericTextBox()
		{
			InitializeComponent();
			m_Regex = new System.Text.RegularExpressions.Regex("^\\d+(?:|\\.\\d+)$");
		}

		#endregion

		#region ローカルメソッド

        //************************************************************************
        //	機　能： 文字列の数値チェック
        //	引　数： val    チェック対象数値文字列
        //	       ： user   ユーザー入力かどうか (ユーザーによる入力ならマイナスは許容する)
        //	戻り値： True/False
        //	備　考： やっていることは、各数値型にキャストできるかどうか
        //************************************************************************
		private bool IsValid(string val, bool user)
		{
			// Returns true when val parses as the current InputType; the parsed values are
			// discarded, and any parse exception, including overflow such as "40000" for
			// SmallInteger, lands in the catch and gives false.
			bool b = true;

			//文字列の場合は許容する
			if (val.Equals("") || val.Equals(string.Empty)) {
				// An empty text counts as valid so the user can clear the box.
				return b;
			}

			// A lone minus sign is accepted only while the user is typing, so a negative number
			// can be started.
			if (user && val.Equals("-")) {
				return b;
			}

			//各種区切り文字
			char[] cSprt = { ',' };
			string[] strSprt = { "{", "}" };

			try {
				switch (m_inpType) {
					case NumEditType.Currency:
						decimal curValue = decimal.Parse(val);
						int nDotIdx = val.IndexOf(".");
						if (nDotIdx != -1) {
							// The substring starts at the point itself, so the limit of 3 allows
							// two decimals: "1.25" gives ".25", length 3, valid; "1.255" gives
							// length 4, invalid.
							b = val.Substring(nDotIdx).Length <= 3;
						}
						break;
					case NumEditType.Single:
						float fValue = float.Parse(val);
						break;
					case NumEditType.Double:
					case NumEditType.Angle:
						double dValue = double.Parse(val);
						break;
					case NumEditType.Decimal:
						decimal dcValue = decimal.Parse(val);
						break;
					case NumEditType.SmallInteger:
						short srtValue = short.Parse(val);
						break;
					case NumEditType.Integer:
						int intValue = int.Parse(val);
						break;
					case NumEditType.LargeInteger:
						long longValue = long.Parse(val);
						break;

					//追加データタイプ
					case NumEditType.CommaDouble:
						// Empty pieces are skipped, so "1.5,,2" and a trailing comma such as
						// "1.5," are accepted while typing.
						string[] strDoubleVal = val.Split(cSprt);
						for (int i = 0; i < strDoubleVal.Length; i++) {
							if (!string.IsNullOrEmpty(strDoubleVal[i])) {
								double dblValue = double.Parse(strDoubleVal[i]);
							}
						}
						break;
					case NumEditType.CommaInt:
						string[] strIntVal = val.Split(cSprt);
						for (int i = 0; i < strIntVal.Length; i++) {
							if (!string.IsNullOrEmpty(strIntVal[i])) {
								int iVl = int.Parse(strIntVal[i]);
							}
						}
						break;
					case NumEditType.CSD:
						// The text is cut at every brace and then at commas, and every piece must
						// parse as a double, e.g. "{1,2}{3.5}" is valid.
						string[] strCsdVal1 = val.Split(strSprt, StringSplitOptions.RemoveEmptyEntries);
						foreach (string strCsdVal2 in strCsdVal1) {
							string[] strCsdVal3 = strCsdVal2.Split(cSprt, StringSplitOptions.RemoveEmptyEntries);
							foreach (string strCsdVal4 in strCsdVal3) {
								double dblCsdValue = double.Parse(strCsdVal4);
							}
						}
						break;
					case NumEditType.IOM:
						string[] strIomVal1 = val.Split(strSprt, StringSplitOptions.RemoveEmptyEntries);
						foreach (string strIomVal2 in strIomVal1) {
							// Only the first comma field of each brace group is parsed as an int;
							// "{3,x}" passes, while an empty first field such as "{,3}" fails.
							string[] strIomVal3 = strIomVal2.Split(cSprt);
							int iomValue = int.Parse(strIomVal3[0]);
						}
						break;
					case NumEditType.GIO:
						string[] strGioVal1 = val.Split(strSprt, StringSplitOptions.RemoveEmptyEntries);
						foreach (string strGioVal2 in strGioVal1) {
							string[] strGioVal3 = strGioVal2.Split(cSprt, StringSplitOptions.RemoveEmptyEntries);
							foreach (string strGioVal4 in strGioVal3) {
								int iGioValue = int.Parse(strGioVal4);
							}
						}
						break;
					case NumEditType.POINT:
						string[] strPntVal1 = val.Split(strSprt, StringSplitOptions.RemoveEmptyEntries);
						foreach (string strPntVal2 in strPntVal1) {
							// Within each group the first field must be an int and the second, if
							// present and non-empty, a double; fields after the second are not
							// checked.
							string[] strPntVal3 = strPntVal2.Split(cSprt);
							int iPtsValue = int.Parse(strPntVal3[0]);
							if (strPntVal3.Length > 1 && !string.IsNullOrEmpty(strPntVal3[1])) {
								double dblGioValue = double.Parse(strPntVal3[1]);
							}
						}
						break;
					default:
						// Thrown inside the try, so an unlisted kind makes IsValid return false
						// rather than fail.
						throw new ApplicationException();
				}
			}
			catch {
				b = false;
			}
			return b;
		}

		//キャスト型の最小値算出
		private double CheckMin(double Min)
		{
			// Raises Min to the smallest value of the current InputType when it is below it; list
			// kinds use the limits of their element type, int or double.
			double pMin;
			switch (m_inpType) {
				case NumEditType.Currency:
					pMin = (double)decimal.MinValue <= Min ? Min : (double)decimal.MinValue;
					break;
				case NumEditType.Single:
					pMin = float.MinValue <= Min ? Min : float.MinValue;
					break;
				case NumEditType.Double:
				case NumEditType.Angle:
				case NumEditType.CommaDouble:
				case NumEditType.CSD:
				case NumEditType.POINT:
					pMin = Double.MinValue <= Min ? Min : double.MinValue;
					break;
				case NumEditType.Decimal:
					pMin = (double)decimal.MinValue <= Min ? Min : (double)decimal.MinValue;
					break;
				case NumEditType.SmallInteger:
					pMin = short.MinValue <= Min ? Min : short.MinValue;
					break;
				case NumEditType.Integer:
				case NumEditType.CommaInt:
				case NumEditType.IOM:
				case NumEditType.GIO:
					pMin = int.MinValue <= Min ? Min : int.MinValue;
					break;
				case NumEditType.LargeInteger:
					pMin = long.MinValue <= Min ? Min : long.MinValue;
					break;
				default:
					throw new ApplicationException();
			}

			return pMin;
		}

		//キャスト型の最大値算出
		private double CheckMax(double Max)
		{
			// Lowers Max to the largest value of the current InputType, e.g. SmallInteger with
			// 40000 gives 32767; unlike IsValid, an unlisted kind throws to the caller.
			double pMax;

			switch (m_inpType) {
				case NumEditType.Currency:
					pMax = (double)decimal.MaxValue >= Max ? Max : (double)decimal.MaxValue;
					break;
				case NumEditType.Single:
					pMax = float.MaxValue >= Max ? Max : float.MaxValue;
					break;
				case NumEditType.Double:
				case NumEditType.Angle:
				case NumEditType.CommaDouble:
				case NumEditType.CSD:
				case NumEditType.POINT:
					pMax = double.MaxValue >= Max ? Max : double.MaxValue;
					break;
				case NumEditType.Decimal:
					pMax = (double)decimal.MaxValue >= Max ? Max : (double)decimal.MaxValue;
					break;
				case NumEditType.SmallInteger:
					pMax = short.MaxValue >= Max ? Max : short.MaxValue;
					break;
				case NumEditType.Integer:
				case NumEditType.CommaInt:
				case NumEditType.IOM:
				case NumEditType.GIO:
					pMax = int.MaxValue >= Max ? Max : int.MaxValue;
					break;
				case NumEditType.LargeInteger:
					pMax = long.MaxValue >= Max ? Max : long.MaxValue;
					break;
				default:
					throw new ApplicationException();
			}

			return pMax;
		}

		//入力値が最大値or最少値の範囲内に收まっているか
		private bool IsRange(string val, int flg)
		{
			// Returns true when val lies within the bounds chosen by flg, reading MinValue and
			// MaxValue through their getters so RangeValueCheck can run; a parse failure returns
			// false.
			bool b = true;
			// Blank looks at the control's current Text, not at val: when the box is empty, any
			// val except "-" and "0" passes unchecked, so in OnKeyPress the first character typed
			// into an empty box skips the range comparison, and in OnValidating an empty box
			// passes.
			if ((this.Blank && !val.Equals("-")) && (!val.Equals("0"))) {
				return b;
			}
			else if (val.Equals("-")) {
				// A lone minus can only lead to a negative number, so it fails the lower-bound
				// check when MinValue is 0 or more.
				if (flg == MIN_CHECK && this.MinValue >= 0) {
					return false;
				}
				return b;
			}

			//各種区切り文字
			char[] cSprt = { ',' };
			string[] strSprt = { "{", "}" };
			try {
				switch (m_inpType) {
					case NumEditType.Currency:
						decimal curValue = decimal.Parse(val);
						if ((flg != MAX_CHECK && (double)curValue < this.MinValue) ||
								(flg != MIN_CHECK && this.MaxValue < (double)curValue)) {
							b = false;
						}
						break;
					case NumEditType.Single:
						float fValue = float.Parse(val);
						if ((flg != MAX_CHECK && fValue < this.MinValue) ||
								(flg != MIN_CHECK && this.MaxValue < fValue)) {
							b = false;
						}
						break;
					case NumEditType.Double:
						double dValue = double.Parse(val);
						if ((flg != MAX_CHECK && dValue < this.MinValue) ||
								(flg != MIN_CHECK && this.MaxValue < dValue)) {
							b = false;
						}
						break;
					case NumEditType.Angle:
						double aValue = double.Parse(val);
						// A maximum of exactly 360 is treated as exclusive: 359.9 passes, 360
						// fails; any other maximum is inclusive.
						if (this.MaxValue == 360) {
							if ((flg != MAX_CHECK && aValue < this.MinValue) ||
									(flg != MIN_CHECK && this.MaxValue <= aValue)) {
								b = false;
							}
						}
						else {
							if ((flg != MAX_CHECK && aValue < this.MinValue) ||
									(flg != MIN_CHECK && this.MaxValue < aValue)) {
								b = false;
							}
						}
						break;
					case NumEditType.Decimal:
						decimal dcValue = decimal.Parse(val);
						if ((flg != MAX_CHECK && (double)dcValue < this.MinValue) ||
								(flg != MIN_CHECK && this.MaxValue < (double)dcValue)) {
							b = false;
						}
						break;
					case NumEditType.SmallInteger:
						short srtValue = short.Parse(val);
						if ((flg != MAX_CHECK && srtValue < this.MinValue) ||
								(flg != MIN_CHECK && this.MaxValue < srtValue)) {
							b = false;
						}
						break;
					case NumEditType.Integer:
						int iValue = int.Parse(val);
						if ((flg != MAX_CHECK && iValue < this.MinValue) ||
								(flg != MIN_CHECK && this.MaxValue < iValue)) {
							b = false;
						}
						break;
					case NumEditType.LargeInteger:
						long lngValue = long.Parse(val);
						if ((flg != MAX_CHECK && lngValue < this.MinValue) ||
								(flg != MIN_CHECK && this.MaxValue < lngValue)) {
							b = false;
						}
						break;

					//追加データタイプ
					case NumEditType.CommaDouble:
						// For the list kinds every element is compared with the same MinValue and
						// MaxValue, and the first element out of range returns false at once.
						string[] strDoubleVal = val.Split(cSprt);
						for (int i = 0; i < strDoubleVal.Length; i++) {
							if (!string.IsNullOrEmpty(strDoubleVal[i])) {
								double dblValue = double.Parse(strDoubleVal[i]);
								if ((flg != MAX_CHECK && dblValue < this.MinValue) ||
										(flg != MIN_CHECK && this.MaxValue < dblValue)) {
									return false;
								}
							}
						}
						break;
					case NumEditType.CommaInt:
						string[] strIntVal = val.Split(cSprt);
						for (int i = 0; i < strIntVal.Length; i++) {
							if (!string.IsNullOrEmpty(strIntVal[i])) {
								int iVl = int.Parse(strIntVal[i]);
								if ((flg != MAX_CHECK && iVl < this.MinValue) ||
										(flg != MIN_CHECK && this.MaxValue < iVl)) {
									return false;
								}
							}
						}
						break;
					case NumEditType.CSD:
						string[] strCsdVal1 = val.Split(strSprt, StringSplitOptions.RemoveEmptyEntries);
						foreach (string strCsdVal2 in strCsdVal1) {
							string[] strCsdVal3 = strCsdVal2.Split(cSprt);
							for (int i = 0; i < strCsdVal3.Length; i++) {
								if (!string.IsNullOrEmpty(strCsdVal3[i])) {
									double dblCsdValue = double.Parse(strCsdVal3[i]);
									if ((flg != MAX_CHECK && dblCsdValue < this.MinValue) ||
											(flg != MIN_CHECK && this.MaxValue < dblCsdValue)) {
										return false;
									}
								}
							}
						}
						break;
					case NumEditType.IOM:
						string[] strIomVal1 = val.Split(strSprt, StringSplitOptions.RemoveEmptyEntries);
						foreach (string strIomVal2 in strIomVal1) {
							string[] strIomVal3 = strIomVal2.Split(cSprt);
							// Unlike IsValid, an empty first field is skipped here rather than
							// failing the parse.
							if (!string.IsNullOrEmpty(strIomVal3[0])) {
								int iomValue = int.Parse(strIomVal3[0]);
								if ((flg != MAX_CHECK && iomValue < this.MinValue) ||
										(flg != MIN_CHECK && this.MaxValue < iomValue)) {
									return false;
								}
							}
						}
						break;
					case NumEditType.GIO:
						string[] strGioVal1 = val.Split(strSprt, StringSplitOptions.RemoveEmptyEntries);
						foreach (string strGioVal2 in strGioVal1) {
							string[] strGioVal3 = strGioVal2.Split(cSprt);
							for (int i = 0; i < strGioVal3.Length; i++) {
								if (!string.IsNullOrEmpty(strGioVal3[i])) {
									int iGioValue = int.Parse(strGioVal3[i]);
									if ((flg != MAX_CHECK && iGioValue < this.MinValue) ||
											(flg != MIN_CHECK && this.MaxValue < iGioValue)) {
										return false;
									}
								}
							}
						}
						break;
					case NumEditType.POINT:
						string[] strPntVal1 = val.Split(strSprt, StringSplitOptions.RemoveEmptyEntries);
						foreach (string strPntVal2 in strPntVal1) {
							string[] strPntVal3 = strPntVal2.Split(cSprt);
							if (!string.IsNullOrEmpty(strPntVal3[0])) {
								int iPtsValue = int.Parse(strPntVal3[0]);
								if ((flg != MAX_CHECK && iPtsValue < this.MinValue) ||
										(flg != MIN_CHECK && this.MaxValue < iPtsValue)) {
									return false;
								}
							}
							// In POINT both the int first field and the double second field are
							// held to the same bounds.
							if (strPntVal3.Length > 1 && !string.IsNullOrEmpty(strPntVal3[1])) {
								double dblGioValue = double.Parse(strPntVal3[1]);
								if ((flg != MAX_CHECK && dblGioValue < this.MinValue) ||
										(flg != MIN_CHECK && this.MaxValue < dblGioValue)) {
									return false;
								}
							}
						}
						break;
					default:
						throw new ApplicationException();
				}
			}
			catch {
				b = false;
			}

			return b;
		}

		/// <summary>
		/// 最大値と最小値が逆転している場合は入れ替えます
		/// </summary>
		private void RangeValueCheck()
		{
			// If both bounds have been set and they are reversed, swaps them once, clamping each
			// to the current InputType: with MaxValue 0 and MinValue 100, the result is MaxValue
			// 100 and MinValue 0. Bounds set after that first check are not swapped again.
			double max, min;

			max = m_MaxValue;
			min = m_MinValue;
			if (m_RangeMaxSet && m_RangeMinSet && !m_RangeValueChcek) {
				if (max < m_MinValue || m_MaxValue < min) {
					m_MaxValue = CheckMax(min);
					m_MinValue = CheckMin(max);
				}
				m_RangeValueChcek = true;
			}
		}

		/// <summary>
		/// 小数点以下の桁数のチェック
		/// </summary>
		/// <param name="val">チェック値</param>
		/// <returns>True:エラー False:正常</returns>
		private bool DecimalCheck(string val)
		{
			try {
				// Returns true (error) when the text has more digits after the point than
				// ChekDecimalNumber: with 3, "1.2345" has length 6 and point index 1, so 6-1-1 = 4
				// > 3 and the key is refused.
				int length = val.Length;

				//何の型か
				switch (m_inpType) {
					case NumEditType.Single:
					case NumEditType.Double:
					case NumEditType.Angle:
						//「.」の位置
						int pos = val.IndexOf(".");
						if ((-1 != pos) && ((length - pos - 1) > m_DecimalNumber)) {
							return true;
						}
						break;
				}

			}
			catch {
			}

			return false;
		}
		#endregion

		#region オーバーライドしたメソッドの定義

		/// <summary>
		/// テキスト ボックスに Char オブジェクトを渡します
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			//表示可能文字、Backspace、リターンは無視
			if (e.KeyChar != '\b' && e.KeyChar != '\r' && !char.IsControl(e.KeyChar)) {
				// Backspace, Enter and other control characters pass straight through. For other
				// keys the text is rebuilt as it would be after the key replaces the selection:
				// Text "12.5" with the caret at 2 and '3' typed gives "123.5".
				string strVal = Text.Substring(0, this.SelectionStart) + e.KeyChar.ToString() + Text.Substring(this.SelectionStart + this.SelectionLength);
				//値が間違っている
				if (!IsValid(strVal, true)
						|| (m_RangeCheck && !IsRange(strVal, MAX_CHECK))
						|| (m_RangeCheck && strVal.Equals("-") && !IsRange(strVal, MIN_CHECK))
						|| (m_DecimalCheck && DecimalCheck(strVal))) {
					// Setting Handled stops the TextBox from inserting the character.
					e.Handled = true;
				}
				else if (e.KeyChar == ',' && m_inpType != NumEditType.CommaInt && m_inpType != NumEditType.CommaDouble
						&& m_inpType != NumEditType.CSD && m_inpType != NumEditType.IOM
						&& m_inpType != NumEditType.GIO && m_inpType != NumEditType.POINT) {
					// A comma is refused for every kind that is not a list kind.
					e.Handled = true;
				}
				else if (strVal.Length > 1 && e.KeyChar == '+') {
					// '+' and space are refused unless they would make up the whole text.
					e.Handled = true;
				}
				else if (strVal.Length > 1 && e.KeyChar == ' ') {
					e.Handled = true;
				}
				else if (strVal.Length > 1 && e.KeyChar == '-') {
					// Any minus sign after the first character refuses the key, so a minus is only
					// kept at the start.
					if (strVal.IndexOf('-', 1) != -1) {
						e.Handled = true;
					}
				}
				//２桁目が「0」
				else if (strVal.Length == 2 && e.KeyChar == '0') {
					// After a leading 0, a second 0 is refused, so "00" cannot be typed.
					if (strVal[0] == '0') {
						e.Handled = true;
					}
				}
				//２桁目が「.」以外
				else if (strVal.Length == 2 && e.KeyChar != '.') {
					// After a leading 0, only '.' may follow, so "05" is refused while "0.5" is
					// allowed.
					if (strVal[0] == '0') {
						e.Handled = true;
					}
				}
				//３桁目が「0」
				else if (strVal.Length == 3 && e.KeyChar == '0') {
					// The same two leading-zero rules for a negative number: "-00" and "-05" are
					// refused, "-0." is allowed.
					if (strVal[0] == '-' && strVal[1] == '0') {
						e.Handled = true;
					}
				}
				//３桁目が「.」以外
				else if (strVal.Length == 3 && e.KeyChar != '.') {
					if (strVal[0] == '-' && strVal[1] == '0') {
						e.Handled = true;
					}
				}
				//小数点以下数を測定して全長7桁となった
				else if (m_inpType == NumEditType.Single) {
					// Counts digits only by removing one for a minus and one for a point:
					// "-123.456" gives 8-2 = 6 and is kept, "1234567" gives 7 and is refused.
					int length = strVal.Length;
					if (strVal.IndexOf("-") != -1) {
						length--;
					}
					if (strVal.IndexOf(".") != -1) {
						length--;
					}
					if (length > 6) {
						e.Handled = true;
					}
				}
			}
			// Called for every key, refused or not, so subscribers to KeyPress still see the
			// Handled value set here.
			base.OnKeyPress(e);
		}

		/// <summary>
		/// TextBox（コントロール）の値が有効かどうか
		/// </summary>
		/// <param name="e"></param>
		protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			// Uses CheckKind as the IsRange flag; with ChkKind.Both both bounds are compared.
			if (m_RangeCheck && !IsRange(this.Text, (int)m_ChkKind)) {
				strMsg = "範囲外のデータが設定されています";
				strCap = "入力エラー";
				MessageBox.Show(strMsg, strCap, MessageBoxButtons.OK, MessageBoxIcon.Error);

				this.SelectAll();

				// Cancelling keeps focus in the box, with its text selected so the user can retype
				// it.
				e.Cancel = true;
			}

			base.OnValidating(e);
		}

		/// <summary>
		/// おおもとの描画処理を実行
		/// </summary>
		/// <param name="pe"></param>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
		{
			base.OnPaint(pe);
		}
		#endregion

		#region コントロールのイベント

		//Validating が発生する前に一度発生する
		//FormClosing の前でも発生する(DataGridView でエラーになるときだけかも)
		private void m_ToolTip_Popup(object sender, PopupEventArgs e)
		{
			// Suppresses any tooltip that is still registered while ToolTipVisible is false.
			if (!m_ToolTipVisible) {
				e.Cancel = true;
				return;
			}
		}
		#endregion

		#region ヘルパー関数
		//ポップアップテキストへの設定
		private void SetMinMaxPopup()
		{
			// Does nothing while the tooltip is hidden; otherwise replaces the tooltip with
			// "min～max" taken from the fields directly, so reading them here does not trigger
			// RangeValueCheck.
			if (!m_ToolTipVisible)
				return;

			m_ToolTip.RemoveAll(); //既存のToolTipを削除
			string str = m_MinValue.ToString() + "～" + m_MaxValue.ToString(); //Min, Max 値を追加する
			m_ToolTip.SetToolTip(this, str);
		}
		#endregion

		#region 小数点処理

        //************************************************************************
        //	機　能： 小数点以下切り捨て（小数点以下3桁まで有効）
        //	引　数： val    小数点以下を切り捨て対象値
        //	戻り値： 切り捨てた値
        //	備　考： 
        //************************************************************************
		public static double Floor(double val)
		{
			// Truncates toward zero at three decimals, with NaN treated as 0. 1.23456 becomes
			// 1234.56, floored to 1234, giving 1.234; -1.23456 becomes -1234.56, ceiled to -1234,
			// giving -1.234. The arithmetic is done in decimal, so the multiply and divide by 1000
			// add no binary rounding.
			if (Double.IsNaN(val)) {
				val = 0;
			}

			decimal work = (decimal)val * 1000;
			if (work > 0) {
				work = Math.Floor(work);
			}
			else {
				work = Math.Ceiling(work);
			}
			double value = (double)(work / 1000);
			return value;
		}

        //************************************************************************
        //	機　能： 小数点以下切り捨て（小数点以下は"###0.000" 形式にして３桁まで有効）
        //	引　数： val    小数点以下を切り捨て対象値
        //	戻り値： 切り捨て済み文字列
        //	備　考： 
        //************************************************************************
		public static string FloorToString(double val)
		{
			// Formats with the shared DispFormat, "####0.000" unless changed, so 1.23456 gives
			// "1.234".
			return Floor(val).ToString(m_DispFormat);
		}

		/// <summary>
		/// Going through decimal rounds the float to at most seven significant digits, so 0.1f
		/// returns 0.1 instead of the float's longer exact binary value as a double.
		/// </summary>
		public static double ConvetToDouble(float fval)
		{
			decimal dval = (decimal)fval;
			return (double)dval;
		}


		public static string FloorRpToString(double val)
		{
			// Adding about 0.0005 away from zero before truncating gives rounding half away from
			// zero at three decimals: 2.0006 becomes about 2.0011 and prints "2.001", while 2.0004
			// becomes about 2.0009 and prints "2.000".
			if (val >= 0) {
				//通常の数値
				val += 0.0005f;		//+はあり得ない
			}
			else {
				//負数対応
				val -= 0.0005f;
			}
			return Floor(val).ToString(m_DispFormat);
		}

		/// <summary>
		/// Applies the same shift of about 0.0005 away from zero as FloorRpToString but returns the
		/// shifted double without truncating it.
		/// </summary>
		public static double ConvetDoubleToDouble(double dval)
		{
			if (dval >= 0) {
				//通常の数値
				dval += 0.0005f;		//+はあり得ない
			}
			else {
				//負数対応
				dval -= 0.0005f;
			}
			return (double)dval;
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Release the resources used by this control
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// components owns the ToolTip created in InitializeComponent, so disposing it also
			// releases the tooltip.
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// m_ToolTip
			// 
			this.m_ToolTip.ShowAlways = true;
			this.m_ToolTip.AutoPopDelay = 9000;
			this.m_ToolTip.InitialDelay = 500;
			this.m_ToolTip.ReshowDelay = 500;
			this.m_ToolTip.Popup += new System.Windows.Forms.PopupEventHandler(this.m_ToolTip_Popup);
			this.ResumeLayout(false);

		}
		#endregion
	}

}
