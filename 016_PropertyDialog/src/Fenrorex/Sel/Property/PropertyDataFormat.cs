/*
 * Extends PropertyData with the rules for one editable property: display name, numeric range,
 * decimal digits, combo candidates, edit type, required and enabled flags, link settings and an
 * explanation. The management classes build lists of these in GeneratePropertyData and read the
 * limits and flags from them when checking input and generating steps. SetPropertyData accepts a
 * new identifier and value only after CheckPropertyData passes them for this instance's edit type.
 * GetPropertyData hands back a plain PropertyData holding just the identifier and value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// プロパティフォーマットのクラスです。
    /// プロパティデータ、別クラス用生成から主に使用されるクラスです。
    /// </summary>
    public class PropertyDataFormat : PropertyData
    {
        /* メンバ変数定義 */
        protected double m_propertyMinValue;            // 入力最小値
        /// <summary>
        /// Stored and exposed through QuantityDeciamlDigit; the checks in this class do not use it.
        /// </summary>
        protected int m_quantityDeciamlDigit;           // 小数桁数

        /// <summary>
        /// Selects the CheckPropertyData branch used for every value of this row.
        /// </summary>
        protected EditType m_editType;                  // データ編集方法
        protected bool m_required;                      // 必須

        /// <summary>
        /// The three link fields are stored and exposed as given; nothing in this class evaluates
        /// them.
        /// </summary>
        protected string m_linkIdentifier;              // リンクする識別子
        protected LinkOpeType m_linkOpeType;            // 演算方法
        protected object m_linkValue;           // リンク先の値
        protected bool m_isEnabled;                     // 編集可能か

        protected string m_propertyName = string.Empty;                                             // プロパティ名称
        /// <summary>
        /// The default of 100 survives only when the copy constructor receives null, since the main
        /// constructor always overwrites it.
        /// </summary>
        protected double m_propertyMaxValue = 100;      // 最大値
        /// <summary>
        /// Never null: the constructors replace it only with a non-null list.
        /// </summary>
        protected List<string> m_propertyCandidate = new List<string>();                            // 入力候補
        protected string m_explanation = string.Empty;  // 説明文
        
        /// <summary>
        /// プロパティフォーマットのクラスです。
        /// </summary>
        /// <param name="identifier">識別文字列</param>
        /// <param name="value">デフォルト値</param>
        /// <param name="name">名称</param>
        /// <param name="maxValue">最大値</param>
        /// <param name="minValue">最小値</param>
        /// <param name="quantityDeciamlDigit">小数桁数</param>
        /// <param name="candidate">入力候補</param>
        /// <param name="editType">編集方法</param>
        /// <param name="required">必須フラグ</param>
        /// <param name="linkIdentifier">リンク先の識別子</param>
        /// <param name="linkOpeType">演算方法</param>
        /// <param name="linkValue">リンク先の値</param>
        /// <param name="isEnabled">編集可能か</param>
        /// <param name="explanation">説明文</param>
        public PropertyDataFormat(string identifier, object value, 
                                    string name, double maxValue, double minValue, int quantityDeciamlDigit, List<string> candidate, 
                                    EditType editType, bool required, string linkIdentifier = null, LinkOpeType linkOpeType = LinkOpeType.Equal, object linkValue = null, 
                                    bool isEnabled = true, string explanation = "")
        {
            this.m_propertyIdentifier = identifier;
            // The default value is kept as an object, without any check against the edit type or
            // range.
            this.m_propertyValue = value;

            this.m_propertyName = name;
            this.m_propertyMaxValue = maxValue;
            this.m_propertyMinValue = minValue;
            this.m_quantityDeciamlDigit = quantityDeciamlDigit;
            if (candidate != null)
            {
                // The caller's list is stored by reference, so later changes to that list show up
                // here. A null candidate keeps the empty default.
                this.m_propertyCandidate = candidate;
            }

            this.m_editType = editType;
            this.m_required = required;

            this.m_linkIdentifier = linkIdentifier;
            this.m_linkOpeType = linkOpeType;
            this.m_linkValue = linkValue;
            this.m_isEnabled = isEnabled;
            this.m_explanation = explanation;
        }

        /// <summary>
        /// プロパティフォーマットのコピーコンストラクタです。
        /// </summary>
        /// <param name="propertyDataFormat">プロパティフォーマット</param>
        public PropertyDataFormat(PropertyDataFormat propertyDataFormat)
        {
            // A null source leaves every field here at its declared default: empty name, maximum
            // 100, empty candidate list, Text edit type, and false for required and enabled.
            if (propertyDataFormat != null)
            {
                this.m_propertyIdentifier = propertyDataFormat.PropertyIdentifier;
                this.m_propertyValue = propertyDataFormat.PropertyValue;

                this.m_propertyName = propertyDataFormat.PropertyName;
                this.m_propertyMaxValue = propertyDataFormat.PropertyMaxValue;
                this.m_propertyMinValue = propertyDataFormat.PropertyMinValue;
                this.m_quantityDeciamlDigit = propertyDataFormat.QuantityDeciamlDigit;
                if (propertyDataFormat.PropertyCandidate != null)
                {
                    // Candidates are copied into a new list, so the copy does not share its list
                    // with the source. The value and link value objects are shared references.
                    this.m_propertyCandidate = new List<string>();
                    foreach (var item in propertyDataFormat.PropertyCandidate)
                    {
                        this.m_propertyCandidate.Add(item);
                    }
                }

                this.m_editType = propertyDataFormat.PropertyEditType;
                this.m_required = propertyDataFormat.PropertyRequierd;

                this.m_linkIdentifier = propertyDataFormat.LinkIdentifier;
                this.m_linkOpeType = propertyDataFormat.LinkOperatorType;
                this.m_linkValue = propertyDataFormat.LinkValue;
                this.m_isEnabled = propertyDataFormat.IsEnabled;
                this.m_explanation = propertyDataFormat.Explanation;
            }
        }

        /// <summary>
        /// Getプロパティデータです。
        /// </summary>
        /// <returns>
        /// 現在値です。
        /// </returns>
        public PropertyData GetPropertyData()
        {
            // Only the identifier and value travel in the returned object; the format metadata
            // stays here.
            return new PropertyData(this.m_propertyIdentifier, this.m_propertyValue);
        }

        /// <summary>
        /// Setプロパティデータです。
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        /// <returns>
        /// 結果です。
        /// </returns>
        public bool SetPropertyData(PropertyData propertyData)
        {
            bool functionEnd = false;

            try
            {
                if (propertyData == null)
                {
                    throw new ArgumentNullException();
                }

                /* 入力チェック */
                if (this.CheckPropertyData(propertyData))
                {   // OKの場合はプロパティに代入
                    // The identifier is taken from the argument as well; it is not compared with
                    // this row's own identifier.
                    this.m_propertyIdentifier = propertyData.PropertyIdentifier;
                    this.m_propertyValue = propertyData.PropertyValue;

                    functionEnd = true;
                }
            }
            catch
            {
                throw;
            }

            // False means the value was rejected and the row kept its previous identifier and
            // value; invalid Num and Check values throw instead of returning false.
            return functionEnd;
        }

        /// <summary>
        /// 入力値妥当性をチェックするメソッドです。
        /// </summary>
        /// <returns>
        /// 結果です。
        /// </returns>
        public bool CheckPropertyData(PropertyData propertyData)
        {
            bool functionEnd = false;

            try
            {
                if (propertyData == null)
                {
                    throw new ArgumentNullException();
                }

                // The branch depends on this row's edit type, not on the incoming value. Every
                // accepted case falls through to Text with goto case, the only place functionEnd
                // becomes true.
                switch (this.m_editType)
                {
                    case EditType.Combo:
                        {   // コンボのとき

                            int comboIndex;

                            // 数字かどうか
                            if (!Int32.TryParse(Convert.ToString(propertyData.PropertyValue), out comboIndex))
                            {
                                // Combo values must parse as an int: "1" passes, while "a" or
                                // "1.0" return false.
                                return false;   // NGなら終わり
                            }

                            // The index must fall within the candidates: with three candidates,
                            // 0-2 pass and 3 returns false.
                            if (comboIndex < 0 || this.PropertyCandidate.Count <= comboIndex)
                            {
                                return false;
                            }
                        }
                        goto case EditType.Text;
                    case EditType.Check:
                        {   // チェックボタンのとき

                            // boolかどうか
                            if (propertyData.PropertyValue.GetType() != typeof(bool))
                            {
                                // A Check row needs an actual bool object; the string "true"
                                // throws rather than returning false.
                                throw new ArgumentOutOfRangeException();
                            }
                        }
                        goto case EditType.Text;
                    case EditType.Num:
                        {   // 数値編集のとき

                            double num;

                            // 数字かどうか
                            if (!Double.TryParse(Convert.ToString(propertyData.PropertyValue), out num) && !string.IsNullOrEmpty(Convert.ToString(propertyData.PropertyValue)))
                            {
                                // Num accepts empty or null values and anything Double.TryParse
                                // reads, such as "1.5". Only non-empty unparsable text like "abc"
                                // throws. Minimum and maximum are not checked here.
                                throw new ArgumentOutOfRangeException();
                            }
                        }
                        goto case EditType.Text;
                    case EditType.Text:
                        {
                            // Text accepts any value.
                            functionEnd = true;         // OKならtrueで終わり
                        }
                        break;
                    default:
                        // Reached only for an int cast to EditType outside the four defined
                        // values.
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch
            {
                throw;
            }
            return functionEnd;
        }

        #region Propertie用宣言

        /// <summary>
        /// プロパティ名称のプロパティです。
        /// </summary>
        /// <returns>
        /// プロパティ名称
        /// </returns>
        public string PropertyName
        {
            get
            {
                return this.m_propertyName;
            }
        }

        /// <summary>
        /// プロパティ値の最大値です。
        /// </summary>
        /// <returns>
        /// プロパティ値の最大値
        /// </returns>
        public double PropertyMaxValue
        {
            get
            {
                return this.m_propertyMaxValue;
            }
        }

        /// <summary>
        /// プロパティ値の最小値です。
        /// </summary>
        /// <returns>
        /// プロパティ値の最小値
        /// </returns>
        public double PropertyMinValue
        {
            get
            {
                return this.m_propertyMinValue;
            }
        }

        /// <summary>
        /// Decimal places given to the constructor.
        /// </summary>
        public int QuantityDeciamlDigit
        {
            get
            {
                return this.m_quantityDeciamlDigit;
            }
        }

        /// <summary>
        /// 候補のプロパティです。
        /// </summary>
        /// <returns>
        /// 候補
        /// </returns>
        public List<string> PropertyCandidate
        {
            get
            {
                // Returns a new list on each call, so callers cannot change the stored candidates
                // through it.
                List<string> returnValue = new List<string>(this.m_propertyCandidate);
                return returnValue;
            }
        }

        /// <summary>
        /// 編集方法プロパティです。
        /// </summary>
        /// <returns>
        /// 編集方法
        /// </returns>
        public EditType PropertyEditType
        {
            get
            {
                return this.m_editType;
            }
        }

        /// <summary>
        /// 必須かどうかのプロパティです。
        /// </summary>
        /// <returns>
        /// 必須かどうか
        /// </returns>
        public bool PropertyRequierd
        {
            get
            {
                return this.m_required;
            }
        }

        /// <summary>
        /// リンク先identifierプロパティです。
        /// </summary>
        /// <returns>
        /// リンク先identifier
        /// </returns>
        public string LinkIdentifier
        {
            get
            {
                return this.m_linkIdentifier;
            }
        }

        /// <summary>
        /// 演算子プロパティです。
        /// </summary>
        /// <returns>
        /// 演算子
        /// </returns>
        public LinkOpeType LinkOperatorType
        {
            get
            {
                return this.m_linkOpeType;
            }
        }

        /// <summary>
        /// 演算値プロパティです。
        /// </summary>
        /// <returns>
        /// 演算値
        /// </returns>
        public object LinkValue
        {
            get
            {
                return this.m_linkValue;
            }
        }

        /// <summary>
        /// 編集可能かどうかのプロパティです。
        /// </summary>
        /// <returns>
        /// 編集可能かどうか
        /// </returns>
        public bool IsEnabled
        {
            get
            {
                return this.m_isEnabled;
            }
        }

        /// <summary>
        /// 説明文のプロパティです。
        /// </summary>
        /// <returns>
        /// 説明文
        /// </returns>
        public string Explanation
        {
            get
            {
                return this.m_explanation;
            }
        }
        #endregion

        #region Enum用宣言
        /// <summary>
        /// 編集方法種別
        /// </summary>
        public enum EditType
        {
            /// <summary>
            /// Text is 0, so an EditType field left at its default behaves as Text; the next three
            /// members take 1, 2 and 3.
            /// </summary>
            Text = 0,
            Num,
            Combo,
            Check,

            // 別版の綴り（010 プロパティウィンドウ/ダイアログ）
            FreeInput = Text,
            /// <summary>
            /// Each alias equals a base member, so EditType.Numeric is EditType.Num and takes the
            /// Num branch in CheckPropertyData without extra cases.
            /// </summary>
            TextBox = Text,
            Numeric = Num,
            ET_NUMBER = Num,
            Enum = Combo,
            WordWrapCombo = Combo,
            Boolean = Check,
        }

        /// <summary>
        /// 演算方法種別
        /// </summary>
        public enum LinkOpeType
        {
            /// <summary>
            /// Equal is 0 and is also the constructor's default link operation; the next three
            /// members take 1, 2 and 3.
            /// </summary>
            Equal = 0,
            NotEqual,
            GreaterThan,
            LessThan,

            // 別版の綴り（010 プロパティウィンドウ/ダイアログ）
            EQUAL = Equal,
            /// <summary>
            /// These aliases share the values of the base members, so comparing either spelling
            /// gives the same result.
            /// </summary>
            NOT_EQUAL = NotEqual,
            Greater = GreaterThan,
            GREATER = GreaterThan,
            Less = LessThan,
            LESS = LessThan,
        }
        #endregion
    }
}
