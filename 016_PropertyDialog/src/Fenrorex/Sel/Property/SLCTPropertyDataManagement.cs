/*
 * Holds the settings of a SLCT selection step and turns them into program rows, in one of two
 * modes: comparing a variable against a value for each branch, or branching on in/out flags.
 * GeneratePropertyData fills m_propertyDataFormat with every field of both modes in a fixed order,
 * and each lookup turns an identifier into a position through m_identifierIndexer.IndexOf. The
 * dialog reads and writes fields by identifier, and CheckError validates a whole edited copy of
 * that list. PropertyToProgram rebuilds base m_stepData and the separate branch list exposed by
 * the indexer, but only when m_isCompletedSetting is true. GenerateSupplementData builds matching
 * display lines, and GetSupplementData reads them back.
 */
using Fenrorex.Sel.Property.ErrorCheck;
using Fenrorex.Sel.Property.Properties;
using Fenrorex.Sel.SelFunctionBlock;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// Both modes keep all their fields in one list at the same time; the stored type field decides
    /// which half PropertyToProgram, GenerateSupplementData, GetQuantityBranches and
    /// SetQuantityBranches read.
    /// </summary>
    public sealed class SLCTPropertyDataManagement : BasePropertyDataManagement
    {
        /// <summary>
        /// Bound for the per-branch loops in GeneratePropertyData, which run while the branch
        /// number is below it, so branch numbers 1 through 7 get fields.
        /// </summary>
        public static readonly int MaxBranches = 8;
        /// <summary>
        /// Display lines built by GenerateSupplementData and read by GetSupplementData; the list is
        /// empty until the first generation, so any read before that throws.
        /// </summary>
        private List<string> m_supplementData = new List<string>();
        /// <summary>
        /// Branch rows rebuilt by PropertyToProgram and served by the indexer. They are kept apart
        /// from base m_stepData, which holds the title, any LET rows and the SLCT row.
        /// </summary>
        private List<StepData> m_branchesStepData = new List<StepData>();

        /// <summary>
        /// The controller type byte goes to the base constructor; the error checkers later read
        /// m_typeController.
        /// </summary>
        public SLCTPropertyDataManagement(byte typeController)
            : base(typeController)
        { }

        internal override bool PropertyToProgram()
        {
            // When the settings are incomplete, returns false and leaves both step lists as they
            // were, so rows from an earlier build survive.
            if (!m_isCompletedSetting)
            {
                return false;
            }
            // Both lists are replaced rather than appended to, so every successful call rebuilds
            // them from scratch.
            base.m_stepData = new List<StepData>();
            m_branchesStepData = new List<StepData>();
            // The SLCT row starts the list; in flag mode LET rows are later inserted ahead of it,
            // and the title row always goes first.
            base.m_stepData.Add(new StepData("", "", "", "SLCT", "", "", "", ""));
            // Type 0 selects variable comparison; any other value takes the flag branch below.
            int _type = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue);
            if (_type.Equals(0))
            {
                string _variable = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue);
                // The stored value is an index into the count field's candidate list, and the
                // candidate text is parsed as the branch count; e.g. a stored index of 1 whose
                // candidate reads "3" gives three branches.
                int _maxBranch = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.QuantityBranchesVariableIdentifier)].PropertyCandidate[Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.QuantityBranchesVariableIdentifier)].PropertyValue)]);
                for (int _direction = 1; _direction <= _maxBranch; ++_direction)
                {
                    // Each branch row starts out carrying the left-hand variable number. Its
                    // command and right operand are filled below at position _direction - 1,
                    // because branches are numbered from 1.
                    this.m_branchesStepData.Add(new StepData("", "", "", "", _variable, "", "", ""));
                    int _index = m_identifierIndexer.IndexOf((Resources.SelectTypeOperandIdentifier + _direction));
                    _type = Convert.ToInt32(m_propertyDataFormat[_index].PropertyValue);
                    // Maps the comparison candidate index to a command: 0 WHEQ, 1 WHNE, 2 WHLE, 3
                    // WHGE, 4 WHLT, 5 WHGT; any other index leaves the command as constructed.
                    switch (_type)
                    {
                        case 0:
                            this.m_branchesStepData[_direction - 1].Command = "WHEQ";
                            break;
                        case 1:
                            this.m_branchesStepData[_direction - 1].Command = "WHNE";
                            break;
                        case 2:
                            this.m_branchesStepData[_direction - 1].Command = "WHLE";
                            break;
                        case 3:
                            this.m_branchesStepData[_direction - 1].Command = "WHGE";
                            break;
                        case 4:
                            this.m_branchesStepData[_direction - 1].Command = "WHLT";
                            break;
                        case 5:
                            this.m_branchesStepData[_direction - 1].Command = "WHGT";
                            break;
                    }

                    // Right-value type 0 means another variable, written with a leading asterisk,
                    // so variable 12 becomes "*12".
                    _type = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf((Resources.TypeRightValueIdentifier + _direction))].PropertyValue);
                    if (_type.Equals(0))
                    {
                        this.m_branchesStepData[_direction - 1].Operand2 = ("*" + Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier + _direction)].PropertyValue));
                    }
                    else
                    {
                        _type = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf((Resources.TypeRightValueIdentifier + _direction))].PropertyValue);
                        // Only type 1 writes the direct value as entered; any other type leaves
                        // Operand2 as constructed.
                        if (_type.Equals(1))
                        {
                            this.m_branchesStepData[_direction - 1].Operand2 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DirectDataIdentifier + _direction)].PropertyValue);
                        }
                    }
                }
            }
            else
            {
                // Control flags are numbered up from this base, one per branch: branch n uses 1093
                // + n - 1, so branch 1 uses 1093 and branch 3 uses 1095.
                const int _CTRL_FLAG_START_NO = 1093;       //制御出力フラグ開始番号
                // 分岐する数取得
                int _maxBranch = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.QuantityBranchesInOutFlagIdentifier)].PropertyCandidate[Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.QuantityBranchesInOutFlagIdentifier)].PropertyValue)]);
                for (int _direction = 1; _direction <= _maxBranch; ++_direction)
                {
                    // Each branch row tests its own control flag for equality with 1, so a branch
                    // is taken when the LET rows below have set that flag.
                    m_branchesStepData.Add(new StepData("", "", "", "WHEQ", Convert.ToString(_CTRL_FLAG_START_NO + _direction - 1), "1", "", ""));
                    // 移動処理をする前に演算式を入れる
                    m_stepData.Insert(0, new StepData("", "", "", "LET", Convert.ToString(_CTRL_FLAG_START_NO + _direction - 1), "1", "", ""));
                    // The LET row that sets the flag to 1 runs on the condition of the user's
                    // chosen in/out flag number.
                    m_stepData[0].Condition = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier + _direction)].PropertyValue); // フラグ指定
                    _type = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf((Resources.SelectCndOnOffIdentifier + _direction))].PropertyValue);
                    // Candidate index 1 inverts the condition with N, so the control flag is set
                    // when the chosen in/out flag is off.
                    if (_type.Equals(1))     // オフ
                    {
                        m_stepData[0].Not = "N";		// 反転
                    }
                    // The reset row is inserted at position 0 after the conditional row, so the
                    // flag is cleared before it is conditionally set. Because each branch puts its
                    // pair in front, later branches come first: with two branches and the title
                    // added, the order is title, LET 1094=0, LET 1094=1, LET 1093=0, LET 1093=1,
                    // SLCT.
                    m_stepData.Insert(0, new StepData("", "", "", "LET", Convert.ToString(_CTRL_FLAG_START_NO + _direction - 1), "0", "", ""));
                }

            }
            // Both modes end the branch list with an OTHE row, so it always has one more row than
            // the branch count.
            this.m_branchesStepData.Add(new StepData("", "", "", "OTHE", "", "", "", ""));
            // The title row goes to the very front, ahead of any LET rows.
            base.m_stepData.Insert(0, new StepData(Resources.SLCTTitle));
            return true;
        }

        /// <summary>
        /// Adds nothing of its own; the base implementation decides the result.
        /// </summary>
        internal override bool GenerateStateUseOutPortVariable()
        {
            return base.GenerateStateUseOutPortVariable();
        }

        /// <summary>
        /// Uses the same mode split and branch count as PropertyToProgram, but it does not check
        /// m_isCompletedSetting, and it replaces the list on each call.
        /// </summary>
        internal void GenerateSupplementData()
        {
			m_supplementData = new List<string> ();
            if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue).Equals(0))
            {
                // AXの数値入手
                string _variable = Resources.SupplementData06 + Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue);
                // The left side of every line is the SupplementData06 prefix followed by the
                // variable number.
                int maxBranch = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.QuantityBranchesVariableIdentifier)].PropertyCandidate[Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.QuantityBranchesVariableIdentifier)].PropertyValue)]);
                for (int _direction = 1; _direction <= maxBranch; ++_direction)
                {
                    // 比較式入手
                    int _currentValue = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf((Resources.SelectTypeOperandIdentifier + _direction))].PropertyValue);
                    // The comparison text is the candidate string at the chosen index, so a line
                    // reads left variable, operator text, right side.
                    string _comp = m_propertyDataFormat[m_identifierIndexer.IndexOf((Resources.SelectTypeOperandIdentifier + _direction))].PropertyCandidate[_currentValue];
                    if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf((Resources.TypeRightValueIdentifier + _direction))].PropertyValue).Equals(0))
                    {
                        // A variable on the right gets the same prefix as the left; e.g. left 5
                        // and right variable 7 give prefix+5, the operator text, then prefix+7.
                        m_supplementData.Add(_variable + _comp + Resources.SupplementData06 + Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier + _direction)].PropertyValue));

                    }
                    else if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf((Resources.TypeRightValueIdentifier + _direction))].PropertyValue).Equals(1))
                    {
                        // A direct value is appended as entered, without the prefix. A right-value
                        // type other than 0 or 1 adds no line for that branch.
                        m_supplementData.Add(_variable + _comp + Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DirectDataIdentifier + _direction)].PropertyValue));
                    }
                }

            }
            else
            {
                int _maxBranch = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.QuantityBranchesInOutFlagIdentifier)].PropertyCandidate[Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.QuantityBranchesInOutFlagIdentifier)].PropertyValue)]);
                for (int _direction = 1; _direction <= _maxBranch; ++_direction)
                {
                    // オンオフ取得
                    int _currentValue = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf((Resources.SelectCndOnOffIdentifier + _direction))].PropertyValue);
                    string _onoff = m_propertyDataFormat[m_identifierIndexer.IndexOf((Resources.SelectCndOnOffIdentifier + _direction))].PropertyCandidate[_currentValue];
                    // Each flag line is the chosen on/off candidate text followed by the in/out
                    // flag number.
                    m_supplementData.Add(_onoff + Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier + _direction)].PropertyValue));
                }
            }
            // A closing line is added after the branch lines in both modes, at the place the OTHE
            // row takes in the branch list.
            m_supplementData.Add(Resources.SupplementData07);
        }

        /// <summary>
        /// An index outside the list throws ArgumentOutOfRangeException from the list indexer, and
        /// the catch rethrows it unchanged.
        /// </summary>
        internal string GetSupplementData(int index)
        {
            string _buf="";
            try
            {
                _buf = m_supplementData[index];
            }
            catch
            {
                throw;
            }
            return _buf;
        }

        /// <summary>
        /// Gets the branch count for the current mode by parsing the chosen candidate text of that
        /// mode's count field, the same way PropertyToProgram does.
        /// </summary>
        internal int GetQuantityBranches()
        {
            int _maxBranch;
            int _value;
            if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue).Equals(0))
            {
                _value = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.QuantityBranchesVariableIdentifier)].PropertyValue);
                _maxBranch = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.QuantityBranchesVariableIdentifier)].PropertyCandidate[_value]);
            }
            else
            {
                _value = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.QuantityBranchesInOutFlagIdentifier)].PropertyValue);
                _maxBranch = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.QuantityBranchesInOutFlagIdentifier)].PropertyCandidate[_value]);
            }
            return _maxBranch;
        }

        /// <summary>
        /// Does the reverse of GetQuantityBranches: it finds the candidate whose text equals the
        /// number's decimal string and stores that index. List IndexOf returns -1 when no candidate
        /// matches.
        /// </summary>
        internal void SetQuantityBranches(int value)
        {
            if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue).Equals(0))
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.QuantityBranchesVariableIdentifier)].PropertyValue = m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.QuantityBranchesVariableIdentifier)].PropertyCandidate.IndexOf(Convert.ToString(value));
            }
            else
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.QuantityBranchesInOutFlagIdentifier)].PropertyValue = m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.QuantityBranchesInOutFlagIdentifier)].PropertyCandidate.IndexOf(Convert.ToString(value));
            }
        }

        /// <summary>
        /// Returns error messages keyed by field position; an empty dictionary means the edited
        /// values passed.
        /// </summary>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            Dictionary<int, string> _errorValues = new Dictionary<int, string>();
            try
            {
                // The collection must be non-null, the same length as the format list, and carry
                // the same identifiers in the same order. That way a position from
                // m_identifierIndexer means the same field in both lists. Any mismatch throws
                // instead of adding a message.
                if (propertyData == null)
                {
                    throw new ArgumentNullException();
                }
                else if (propertyData.Count != m_propertyDataFormat.Count)
                {
                    throw new ArgumentException();
                }
                else
                {
                    for (int _index = 0; _index < propertyData.Count; ++_index)
                    {
                        if (propertyData[_index].PropertyIdentifier != m_propertyDataFormat[_index].PropertyIdentifier)
                        {
                            throw new ArgumentException();
                        }
                    }
                }

                string _buf = string.Empty;

                // A changed choice in either branch-count field is returned as the only error, so
                // no other field is checked in that pass. The comparison is between stored
                // candidate indexes, not branch numbers.
                if (!Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.QuantityBranchesVariableIdentifier)].PropertyValue).Equals(Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.QuantityBranchesVariableIdentifier)].PropertyValue)))
                {
                    _errorValues.Add(m_identifierIndexer.IndexOf(Resources.QuantityBranchesVariableIdentifier), Resources.QuantityBranchesChangeError);
					return _errorValues;
                }
                if (!Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.QuantityBranchesInOutFlagIdentifier)].PropertyValue).Equals(Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.QuantityBranchesInOutFlagIdentifier)].PropertyValue)))
                {
					_errorValues.Add(m_identifierIndexer.IndexOf(Resources.QuantityBranchesInOutFlagIdentifier), Resources.QuantityBranchesChangeError);
                    return _errorValues;
				}
				// The mode comes from the edited data. Branch counts below come from the stored
				// format, which equals the edited count once the checks above have passed.
				int _type = Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue);
                if (_type.Equals(0))
                {

					// An empty string from a checker means the value passed; a non-empty one is
					// recorded under that field's position and _buf is cleared for the next check.
					_buf = CheckNoLeftVariable(propertyData);
					if (_buf != string.Empty)
					{
						_errorValues.Add(m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier), _buf);
						_buf = string.Empty;
					}
                    int maxBranch = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.QuantityBranchesVariableIdentifier)].PropertyCandidate[Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.QuantityBranchesVariableIdentifier)].PropertyValue)]);
                    for (int _direction = 1; _direction <= maxBranch; ++_direction)
                    {
						// Only the right-hand field that the branch uses is checked: type 0 checks
						// the variable number, type 1 the direct value.
						_type = Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf((Resources.TypeRightValueIdentifier + _direction))].PropertyValue);
                        if (_type.Equals(0))
                        {
							_buf = CheckNoRightVariable(propertyData, _direction);
							if (_buf != string.Empty)
							{
                                _errorValues.Add(m_identifierIndexer.IndexOf((Resources.NoRightVariableIdentifier + _direction)), _buf);
								_buf = string.Empty;
							}
                        }
                        else if (_type.Equals(1))
                        {
							_buf = CheckDirectData(propertyData, _direction);
							if (_buf != string.Empty)
							{
								_errorValues.Add(m_identifierIndexer.IndexOf((Resources.DirectDataIdentifier + _direction)), _buf);
								_buf = string.Empty;
							}
                        }

                    }

                }
                else if (_type.Equals(1))
                {
                    // Flag mode checks only the in/out flag numbers; the on/off choices are not
                    // checked here.
                    int _maxBranch = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.QuantityBranchesInOutFlagIdentifier)].PropertyCandidate[Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.QuantityBranchesInOutFlagIdentifier)].PropertyValue)]);
                    for (int _direction = 1; _direction <= _maxBranch; ++_direction)
                    {
                        _buf = CheckInOutPortFlag(propertyData, _direction);
                        if (_buf != string.Empty)
                        {
                            _errorValues.Add(m_identifierIndexer.IndexOf((Resources.NoInOutFlagIdentifier + _direction)), _buf);
                            _buf = string.Empty;
                        }
                    }
                }

            }
            catch
            {
                throw;
            }
            return _errorValues;
        }

        /// <summary>
        /// Reads from the given collection, or from a snapshot of the stored values when it is
        /// null. Returns an empty string when the value is valid or the field is empty.
        /// </summary>
        internal string CheckNoLeftVariable(Collection<PropertyData> propertyData)
        {
            // インデックス計算
            int index = this.m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier);
            // An identifier missing from the indexer throws rather than returning a message.
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            string _buf = string.Empty;

            // データ取得
            Collection<PropertyData> _getData;
            if (propertyData != null)
            {
                _getData = propertyData;
            }
            else
            {
                _getData = new Collection<PropertyData>();
                // With no collection given, each format entry adds its own PropertyData in list
                // order, so positions still match m_identifierIndexer.
                foreach (PropertyDataFormat _format in m_propertyDataFormat)
                {
                    _getData.Add(_format.GetPropertyData());
                }
            }
            // 入力チェック
            if (!string.IsNullOrEmpty(Convert.ToString(_getData[index].PropertyValue)))
            {
                // An empty value skips validation. Otherwise the value is converted to int, which
                // throws on non-numeric text, and is checked by VariableErrorCheck with the
                // Undefine variable type.
                VariableErrorCheck.TypeVariable _type = VariableErrorCheck.TypeVariable.Undefine;
                VariableErrorCheck _checkVariable = new VariableErrorCheck(m_typeController, _type);
                _buf = _checkVariable.ValidateData(Convert.ToInt32(_getData[index].PropertyValue));
            }
            return _buf;
        }

        /// <summary>
        /// Works like CheckNoLeftVariable for one branch's right-hand variable. Here index is the
        /// branch number appended to the identifier, e.g. 2 selects branch 2's field, not list
        /// position 2.
        /// </summary>
        internal string CheckNoRightVariable(Collection<PropertyData> propertyData, int index)
        {
			// インデックス計算
			int _index = this.m_identifierIndexer.IndexOf(Resources.NoRightVariableIdentifier + index);
			if (_index < 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			string _buf = string.Empty;

			// データ取得
			Collection<PropertyData> _getData;
			if (propertyData != null)
			{
				_getData = propertyData;

			}
			else
			{
				_getData = new Collection<PropertyData>();
				foreach (PropertyDataFormat _format in m_propertyDataFormat)
				{
					_getData.Add(_format.GetPropertyData());
				}
			}
			// 入力チェック
			if (!string.IsNullOrEmpty(Convert.ToString(_getData[_index].PropertyValue)))
			{
				VariableErrorCheck.TypeVariable _type = VariableErrorCheck.TypeVariable.Undefine;
				VariableErrorCheck _checkVariable = new VariableErrorCheck(m_typeController, _type);
				_buf = _checkVariable.ValidateData(Convert.ToInt32(_getData[_index].PropertyValue));
			}
			return _buf;
        }

        /// <summary>
        /// Same pattern for one branch's in/out flag number, checked by InOutPortFlagErrorCheck
        /// with the Undefine flag type.
        /// </summary>
        internal string CheckInOutPortFlag(Collection<PropertyData> propertyData, int index)
        {
            // インデックス計算
            int _index = this.m_identifierIndexer.IndexOf(Resources.NoInOutFlagIdentifier + index);
            if (_index < 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            string _buf = string.Empty;

            // データ取得
            Collection<PropertyData> _getData;
            if (propertyData != null)
            {
                _getData = propertyData;

            }
            else
            {
                _getData = new Collection<PropertyData>();
                foreach (PropertyDataFormat _format in m_propertyDataFormat)
                {
                    _getData.Add(_format.GetPropertyData());
                }
            }
            // 入力チェック
            if (!string.IsNullOrEmpty(Convert.ToString(_getData[_index].PropertyValue)))
            {
                InOutPortFlagErrorCheck.TypeInOutFlag _type = InOutPortFlagErrorCheck.TypeInOutFlag.Undefine;
                InOutPortFlagErrorCheck _checkVariable = new InOutPortFlagErrorCheck(m_typeController, _type);
                _buf = _checkVariable.ValidateData(Convert.ToInt32(_getData[_index].PropertyValue));
            }
            return _buf;
        }

        /// <summary>
        /// Checks one branch's direct value against the minimum and maximum on its own format
        /// entry, with no checker class.
        /// </summary>
        internal string CheckDirectData(Collection<PropertyData> propertyData, int index)
        {
			// インデックス計算
			int _index = this.m_identifierIndexer.IndexOf(Resources.DirectDataIdentifier + index);
			if (_index < 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			string _buf = string.Empty;

			// データ取得
			Collection<PropertyData> _getData;
			if (propertyData != null)
			{
				_getData = propertyData;

			}
			else
			{
				_getData = new Collection<PropertyData>();
				foreach (PropertyDataFormat _format in m_propertyDataFormat)
				{
					_getData.Add(_format.GetPropertyData());
				}
			}
			// 入力チェック
			if (!string.IsNullOrEmpty(Convert.ToString(_getData[_index].PropertyValue)))
			{
                if(Convert.ToDouble(_getData[_index].PropertyValue) < m_propertyDataFormat[_index].PropertyMinValue ||
                   Convert.ToDouble(_getData[_index].PropertyValue) > m_propertyDataFormat[_index].PropertyMaxValue)
                {
                    // The message is ErrorString001, a line break, then the limits written as
                    // min-max.
                    _buf = Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[_index].PropertyMinValue + "-" + m_propertyDataFormat[_index].PropertyMaxValue;
                }
			}
			return _buf;
        }

        /// <summary>
        /// Writes one field by identifier. Unknown identifiers are ignored, a value the format
        /// entry rejects is dropped, and any exception during the check is swallowed, so the caller
        /// gets no signal either way.
        /// </summary>
        internal void SetPropertyDialogData(string propertyIdentifier, string value)
        {
            if (m_identifierIndexer.IndexOf(propertyIdentifier) < 0)
            {
                return;
            }
            try
            {
                PropertyData _propertyData = new PropertyData(propertyIdentifier, value);
                if (m_propertyDataFormat[m_identifierIndexer.IndexOf(propertyIdentifier)].CheckPropertyData(_propertyData))
                {
                    m_propertyDataFormat[m_identifierIndexer.IndexOf(propertyIdentifier)].PropertyValue = value;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// An unknown identifier gives an empty string, and a null value also reads as empty
        /// through Convert.ToString.
        /// </summary>
        internal string GetPropertyDialogData(string propertyIdentifier)
        {
            string _buf = string.Empty;
            if (m_identifierIndexer.IndexOf(propertyIdentifier) < 0)
            {
                return _buf;
            }

            return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(propertyIdentifier)].PropertyValue);
        }

        /// <summary>
        /// Reads and writes the mode field directly, without the format entry's own check; a set
        /// stores the given string as the value.
        /// </summary>
        internal string TypeData
        {
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeDataIdentifier)].PropertyValue = value; }
        }

        /// <summary>
        /// Reads and writes the left-hand variable number directly, with no validation on set.
        /// </summary>
        internal string NoLeftVariable
        {
            get { return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue); }
            set { m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue = value; }
        }

        /// <summary>
        /// Branch 1's candidate list serves for every branch, since GeneratePropertyData gives each
        /// branch the same entries. The wrapper is a read-only view over that list.
        /// </summary>
        internal ReadOnlyCollection<string> SelectTypeOperandList
        {
            get { return new ReadOnlyCollection<string>(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectTypeOperandIdentifier + "1")].PropertyCandidate); }
        }

        internal ReadOnlyCollection<string> SelectCndOnOffList
        {
            // Same approach for the on/off choices, taken from flag branch 1.
            get { return new ReadOnlyCollection<string>(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.SelectCndOnOffIdentifier + "1")].PropertyCandidate); }
        }

        /// <summary>
        /// Rows from the last successful PropertyToProgram, counted from zero: index n - 1 is
        /// branch n, and the last index is the OTHE row.
        /// </summary>
        internal StepData this[int index]
        {
            get { return m_branchesStepData[index]; }
        }

        /// <summary>
        /// The order of the Add calls fixes each field's position, which the identifier lookups
        /// rely on and which CheckError demands of the collections it receives.
        /// </summary>
        protected override void GeneratePropertyData()
        {
            //=====================================================================//
            // 形式
            //=====================================================================//
			base.m_propertyDataFormat.Add(new PropertyDataFormat(Resources.TypeDataIdentifier, 0, Resources.TypeDataName, 0, 0, 0,
				new List<string>() { Resources.TypeData001, Resources.TypeData002 }, PropertyDataFormat.EditType.Combo, true, null, PropertyDataFormat.LinkOpeType.Equal, null, true, ""));

			// The variable-mode count and the variable number are linked to the mode field with
			// Equal and 0, the same value PropertyToProgram tests to pick variable mode.
			base.m_propertyDataFormat.Add(new PropertyDataFormat(Resources.QuantityBranchesVariableIdentifier, 0, Resources.QuantityBranchesName, 0, 0, 0,
				new List<string>() { Resources.QuantityBranches001, Resources.QuantityBranches002, Resources.QuantityBranches003, Resources.QuantityBranches004, Resources.QuantityBranches005, Resources.QuantityBranches006 },
				PropertyDataFormat.EditType.Combo, true, Resources.TypeDataIdentifier, PropertyDataFormat.LinkOpeType.Equal, 0, true, ""));
			base.m_propertyDataFormat.Add(new PropertyDataFormat(Resources.NoVariableIdentifier, null, Resources.NoVariableName, 2599, 1, 0, null,
				PropertyDataFormat.EditType.Num, true, Resources.TypeDataIdentifier, PropertyDataFormat.LinkOpeType.Equal, 0, true, ""));
            // Each branch adds four fields in this order: comparison, right-value type, right
            // variable, direct value. The first two link to the count field with GreaterThan and
            // _num - 3, which gives -2 for branch 1, 0 for branch 3 and 4 for branch 7.
            for (int _num = 1; _num < MaxBranches; ++_num)
            {
				base.m_propertyDataFormat.Add(new PropertyDataFormat(Resources.SelectTypeOperandIdentifier + _num, 0, Resources.SelectTypeOperandName + _num, 0, 0, 0,
					new List<string>() { Resources.SelectTypeOperand001, Resources.SelectTypeOperand002, Resources.SelectTypeOperand003, Resources.SelectTypeOperand004, Resources.SelectTypeOperand005, Resources.SelectTypeOperand006 },
					PropertyDataFormat.EditType.Combo, true, Resources.QuantityBranchesVariableIdentifier, PropertyDataFormat.LinkOpeType.GreaterThan, _num - 3, true, ""));
				base.m_propertyDataFormat.Add(new PropertyDataFormat(Resources.TypeRightValueIdentifier + _num, 0, Resources.TypeRightValueName + _num, 0, 0, 0,
					new List<string>() { Resources.TypeRightValue001, Resources.TypeRightValue002 }, PropertyDataFormat.EditType.Combo, true,
					Resources.QuantityBranchesVariableIdentifier, PropertyDataFormat.LinkOpeType.GreaterThan, _num - 3, true, ""));
				// The right variable links to its own branch's right-value type with 0, and the
				// direct value with 1, the same two cases PropertyToProgram and CheckError handle.
				base.m_propertyDataFormat.Add(new PropertyDataFormat(Resources.NoRightVariableIdentifier + _num, null, Resources.NoRightVariableName + _num, 2599, 1, 0, null,
					PropertyDataFormat.EditType.Num, true, Resources.TypeRightValueIdentifier + _num, PropertyDataFormat.LinkOpeType.Equal, 0, true, ""));

                // 入力値 範囲にあわせる
				base.m_propertyDataFormat.Add(new PropertyDataFormat(Resources.DirectDataIdentifier + _num, null, Resources.DirectDataName + _num, 99999998.999999, -9999998.999999, 0, null,
					PropertyDataFormat.EditType.Num, true, Resources.TypeRightValueIdentifier + _num, PropertyDataFormat.LinkOpeType.Equal, 1, true, ""));
            }
            //=====================================================================//
            // 内容
            //=====================================================================//
			base.m_propertyDataFormat.Add(new PropertyDataFormat(Resources.QuantityBranchesInOutFlagIdentifier, 0, Resources.QuantityBranchesName, 0, 0, 0,
				new List<string>() { Resources.QuantityBranches001, Resources.QuantityBranches002, Resources.QuantityBranches003, Resources.QuantityBranches004, Resources.QuantityBranches005, Resources.QuantityBranches006 },
				 PropertyDataFormat.EditType.Combo, true, Resources.TypeDataIdentifier, PropertyDataFormat.LinkOpeType.Equal, 1, true, ""));
            // The flag-mode count is linked to the mode field with 1. Each flag branch then adds a
            // flag number and an on/off choice, linked to that count with the same _num - 3
            // thresholds.
            for (int _num = 1; _num < MaxBranches; ++_num)
            {
				base.m_propertyDataFormat.Add(new PropertyDataFormat(Resources.NoInOutFlagIdentifier + _num, null, Resources.NoInOutFlagName + _num, 6999, 0, 0, null,
					PropertyDataFormat.EditType.Num, true, Resources.QuantityBranchesInOutFlagIdentifier, PropertyDataFormat.LinkOpeType.GreaterThan, _num - 3, true, ""));
				// On/off index 1 is the choice PropertyToProgram treats as off and marks with N.
				base.m_propertyDataFormat.Add(new PropertyDataFormat(Resources.SelectCndOnOffIdentifier + _num, 0, Resources.SelectCndOnOffName + _num, 0, 0, 0,
					new List<string>() { Resources.SelectCndOnOff001_Common, Resources.SelectCndOnOff002_Common }, PropertyDataFormat.EditType.Combo, true,
					Resources.QuantityBranchesInOutFlagIdentifier, PropertyDataFormat.LinkOpeType.GreaterThan, _num - 3, true, ""));
            }
        }

    }
}
