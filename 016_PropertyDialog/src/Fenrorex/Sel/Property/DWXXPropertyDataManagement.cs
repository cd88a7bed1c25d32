/*
 * Holds the editable settings for a DWXX step, checks them, and turns them into a list of program
 * steps with a title step in front. GeneratePropertyData fills m_propertyDataFormat in a fixed
 * order, and every other member finds a value through m_identifierIndexer.IndexOf, so positions in
 * that list and in any collection passed in must line up. TypeLoop 0 selects a counted loop; any
 * other value hands control to TypeData, where 0 is a variable comparison and 1 an in/out flag
 * test, with TypeRightValue choosing a variable or a direct value on the right. CheckError,
 * PropertyToProgram and GenerateSupplementData all branch on these same choices, so a change to
 * one branch usually needs the matching change in the others.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Fenrorex.Sel.Property.ErrorCheck;
using Properties = Fenrorex.Sel.Property.Properties;

namespace Fenrorex.Sel.Property {
    /// <summary>
    /// Class to manage the property information of the process "DWXX".
    /// </summary>
    public sealed class DWXXPropertyDataManagement : BasePropertyDataManagement {
        /// <summary>
        /// Supplemental text for the step. It stays an empty list until GenerateSupplementData
        /// replaces it with a one-element list, so GetSupplementData throws for every index before
        /// that call.
        /// </summary>
        private List<string> m_supplementData = new List<string>();
        /// <summary>
        /// Paired with BaseLoopCountNoVariable so that each count variable number maps to its own
        /// pair of numbers two apart; the arithmetic is in PropertyToProgram.
        /// </summary>
        private readonly int BaseLoopCountNoflag    = 970;  // 繰り返しフラグの基準値
        /// <summary>
        /// Also passed to GeneratePropertyData as one of the numeric limits of the NoCountVariable
        /// entry, so the accepted count variable numbers and the offset arithmetic share this one
        /// base value.
        /// </summary>
        private readonly int BaseLoopCountNoVariable = 1075;    // 繰り返し回数格納変数の基準値

        #region " Constructor "
        /// <summary>
        /// Constructor of DWXXPropertyDataManagement class
        /// </summary>
        /// <param name="typeController">Robot controller type</param>
        public DWXXPropertyDataManagement(byte typeController) 
            : base(typeController) { }
        #endregion

        #region " PropertyToProgram Method "
        /// <summary>
        /// A method to generate the program code of the process from the set property information.
        /// </summary>
        /// <returns>result of generate</returns>
        internal override bool PropertyToProgram() {
            // Returns false without touching m_stepData when setup is not complete, so any steps
            // generated by an earlier call stay in place.
            if (!m_isCompletedSetting) {
                return false;
            }

            // Starts a fresh list on every call, so repeated generation replaces the previous
            // result instead of appending to it.
            m_stepData = new List<SelFunctionBlock.StepData>();

            // TypeLoop 0 is the counted-loop mode and every other value falls through to the
            // TypeData branches. Convert.ToInt32 throws if the stored value cannot be read as an
            // integer, so TypeLoop must hold a combo index by this point.
            int type = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.TypeLoopIdentifier)].PropertyValue);
            if (type.Equals(0)) {
                // The count variable number and the loop count are read as text and written into
                // the steps unchanged; only the count variable number is parsed, and only for the
                // offset arithmetic below.
                var noVariableCount    = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoCountVariableIdentifier)].PropertyValue);
                var loopCount          = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.CountLoopIdentifier)].PropertyValue);
                // Each count variable above the base moves the pair by two, so neighbouring
                // variables never share numbers: 1075 gives loopFlag 970 and noVariable 971, and
                // 1080 gives (1080 - 1075) * 2 = 10, so 980 and 981. Convert.ToInt32 throws
                // FormatException on an empty or non-numeric count variable, so this path depends
                // on a numeric value reaching it.
                var loopFlag           = Convert.ToString(BaseLoopCountNoflag + (Convert.ToInt32(noVariableCount) - BaseLoopCountNoVariable) * 2);
                var noVariable         = Convert.ToString(BaseLoopCountNoflag + (Convert.ToInt32(noVariableCount) - BaseLoopCountNoVariable) * 2 + 1);

                // Fixed first step with literal operands; the same six-step shape is produced for
                // every count variable, and only the derived numbers and the user's values change
                // between calls.
                m_stepData.Add(new SelFunctionBlock.StepData("", "", "", "DWEQ", "1074", "*1074", "", ""));
                // loopFlag fills the third and seventh argument positions of this LET step and is
                // the operand of BTOF below, while noVariable is the seventh argument of CPGE and
                // the third argument of BTOF and LEAV, so the two derived numbers are what tie
                // these steps together.
                m_stepData.Add(new SelFunctionBlock.StepData("", "N", loopFlag, "LET", noVariableCount, "0", loopFlag, ""));
                // CPGE takes the count variable and the loop count as its operands; the loop count
                // is passed as the text the user entered.
                m_stepData.Add(new SelFunctionBlock.StepData("", "", "", "CPGE", noVariableCount, loopCount, noVariable, ""));
                m_stepData.Add(new SelFunctionBlock.StepData("", "", noVariable, "BTOF", loopFlag, "", "", ""));
                // LEAV uses the same noVariable in the third position as BTOF, so both steps hang
                // on the result number produced by CPGE.
                m_stepData.Add(new SelFunctionBlock.StepData("", "", noVariable, "LEAV", "", "", "", ""));
                // The count variable and the literal 1 go into the ADD step, which closes the
                // counted-loop sequence; reordering these six steps changes which value each step
                // sees.
                m_stepData.Add(new SelFunctionBlock.StepData("", "", "", "ADD", noVariableCount, "1", "", ""));
            } else {
                // TypeData is read only in the non-counted mode; 0 selects a variable comparison
                // and 1 an in/out flag test.
                type = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.TypeDataIdentifier)].PropertyValue);
                if (type.Equals(0)) {
                    // The position of the operand choice is looked up once and reused after the
                    // empty step is added.
                    int optionNumber = m_identifierIndexer.IndexOf(Properties.Resources.SelectTypeOperandIdentifier);
                    // Adds an empty step first and fills its fields afterwards, because the
                    // command depends on the operand choice read next.
                    m_stepData.Add(new SelFunctionBlock.StepData("", "", "", "", "", "", "", ""));
                    type = Convert.ToInt32(m_propertyDataFormat[optionNumber].PropertyValue);
                    // The six cases match the six SelectTypeOperand candidates in
                    // GeneratePropertyData by position, so adding or reordering candidates needs
                    // the same change here. Any other value leaves Command empty.
                    switch (type) {
                        case 0:
                            m_stepData[0].Command = "DWEQ";
                            break;
                        case 1:
                            m_stepData[0].Command = "DWNE";
                            break;
                        case 2:
                            m_stepData[0].Command = "DWLE";
                            break;
                        case 3:
                            m_stepData[0].Command = "DWGE";
                            break;
                        case 4:
                            m_stepData[0].Command = "DWLT";
                            break;
                        case 5:
                            m_stepData[0].Command = "DWGT";
                            break;
                    }

                    // The left variable number goes into Operand1 as stored, without parsing.
                    m_stepData[0].Operand1 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoVariableIdentifier)].PropertyValue);

                    // TypeRightValue 0 means a variable on the right and 1 a direct value.
                    type = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.TypeRightValueIdentifier)].PropertyValue);
                    if (type.Equals(0)) {
                        // A variable on the right is written with a leading '*', so variable 12
                        // becomes "*12", while a direct value is written exactly as entered.
                        m_stepData[0].Operand2 = "*" + Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoRightVariableIdentifier)].PropertyValue);
                    } else {
                        type = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.TypeRightValueIdentifier)].PropertyValue);
                        // Any TypeRightValue other than 0 or 1 leaves Operand2 empty.
                        if (type.Equals(1)) {
                            m_stepData[0].Operand2 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.DirectDataIdentifier)].PropertyValue);
                        }
                    }
                } else {
                    // Any TypeData other than 0 or 1 adds no steps here, so only the title step
                    // ends up in the result.
                    type = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.TypeDataIdentifier)].PropertyValue);
                    if (type.Equals(1)) {
                        // Adds a fixed first step with literal operands and then a LEAV step; the
                        // LEAV step sits at index 1, which the lines below rely on.
                        m_stepData.Add(new SelFunctionBlock.StepData("", "", "", "DWEQ", "1092", "*1092", "", ""));
                        m_stepData.Add(new SelFunctionBlock.StepData("", "", "", "LEAV", "", "", "", ""));

                        // The flag number chosen by the user becomes the condition of the LEAV
                        // step, taken as text without parsing.
                        m_stepData[1].Condition = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoInOutFlagIdentifier)].PropertyValue);

                        type = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.SelectCndOnOffIdentifier)].PropertyValue);
                        // SelectCndOnOff 1 keeps the condition as it is; 0 or any other value
                        // negates it by setting Not to "N".
                        if (!type.Equals(1)) {
                            m_stepData[1].Not = "N";
                        }
                    }
                }
            }

            // The title step is inserted last because the code above edits steps at index 0 and 1;
            // inserting it first would shift those indices onto the wrong steps.
            m_stepData.Insert(0, new SelFunctionBlock.StepData(Properties.Resources.DWXXTitle));

            return true;
        }
        #endregion

        #region " GenerateStateUseOutPortVariable Method "
        /// <summary>
        /// Adds nothing of its own; the result comes entirely from BasePropertyDataManagement.
        /// </summary>
        internal override bool GenerateStateUseOutPortVariable() {
            return base.GenerateStateUseOutPortVariable();
        }
        #endregion

        #region " GenerateSupplementData Method "
        /// <summary>
        /// A method to regenerate the supplemental information of the process.
        /// </summary>
        internal void GenerateSupplementData() {
            // Rebuilds the list with a single empty entry, so index 0 exists after every call and
            // stays empty when the loop count cannot be parsed.
            m_supplementData = new List<string> { "" };
            //繰り返し回数指定の場合
            if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.TypeLoopIdentifier)].PropertyValue).Equals(0)) {
                int loopCount;
                //繰り返し回数の数値が取得できたら
                if (int.TryParse(Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.CountLoopIdentifier)].PropertyValue), out loopCount)) {
                    m_supplementData[0] = string.Format(Properties.Resources.CommonStrings_LoopCount, loopCount);
                }
            }
            else {
                // Every non-counted mode gets the same fixed text, whatever TypeData holds.
                m_supplementData[0] = Properties.Resources.SupplementData01;
            }
        }
        #endregion

        #region " GetSupplementData Method "
        /// <summary>
        /// A method to get the supplemental information of the process.
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>Supplemental information</returns>
        internal string GetSupplementData(int index) {
            string supplementData = "";
            try {
                // An index outside the list throws ArgumentOutOfRangeException, which the catch
                // passes on unchanged; after GenerateSupplementData only index 0 is valid.
                supplementData = m_supplementData[index];
            } catch {
                throw;
            }
            return supplementData;
        }
        #endregion

        #region " CheckError Method "
        /// <summary>
        /// Returns a map from property position to error text, and an empty map means no error was
        /// found. Only the fields of the branch chosen by TypeLoop, TypeData and TypeRightValue are
        /// checked, the same branches PropertyToProgram follows, so values in the other branches
        /// never produce errors.
        /// </summary>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData) {
            var errors = new Dictionary<int, string>();

            try {
                #region " Check Parameters "
                // A null collection, a different count or identifiers in a different order throw
                // instead of returning errors, because every lookup below reads the passed
                // collection by the positions of m_propertyDataFormat.
                if (propertyData == null) {
                    throw new ArgumentNullException();
                }

                if (propertyData.Count != m_propertyDataFormat.Count) {
                    throw new ArgumentException();
                }

                for (int i = 0; i < propertyData.Count; i++) {
                    // Compares identifiers position by position, so the same set of properties in
                    // another order is rejected.
                    if (propertyData[i].PropertyIdentifier != m_propertyDataFormat[i].PropertyIdentifier) {
                        throw new ArgumentException();
                    }
                }
                #endregion

                // Reset to empty after each recorded error so the next check starts clean, though
                // each check also assigns it afresh.
                var err = string.Empty;

                //繰り返し回数
                if (Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Properties.Resources.TypeLoopIdentifier)].PropertyValue).Equals(0)) {
                    err = CheckCountLoop(propertyData);
                    if (!err.Equals(string.Empty)) {
                        // The key is the position of the checked field; each position is added at
                        // most once per call, so Add never meets a duplicate key.
                        errors.Add(m_identifierIndexer.IndexOf(Properties.Resources.CountLoopIdentifier), err);
                        err = string.Empty;
                    }

                    // The count variable is checked even when the loop count already failed, so
                    // both errors can be reported together.
                    err = CheckNoCountVariable(propertyData);
                    if (!err.Equals(string.Empty)) {
                        errors.Add(m_identifierIndexer.IndexOf(Properties.Resources.NoCountVariableIdentifier), err);
                        err = string.Empty;
                    }
                } else {    //繰り返し変数
                    // TypeData values other than 0 or 1 check nothing and leave the map empty.
                    if(Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Properties.Resources.TypeDataIdentifier)].PropertyValue).Equals(0))
                    {
                        // The left variable is checked before the right-hand value, and both
                        // errors can appear in the same result.
                        err = CheckNoLeftVariable(propertyData);
                        if (!err.Equals(string.Empty)) {
                            errors.Add(m_identifierIndexer.IndexOf(Properties.Resources.NoVariableIdentifier), err);
                            err = string.Empty;
                        }

                        // TypeRightValue values other than 0 or 1 skip both right-hand checks.
                        if (Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Properties.Resources.TypeRightValueIdentifier)].PropertyValue).Equals(0)) {
                            err = CheckNoRightVariable(propertyData);
                            if (!err.Equals(string.Empty)) {
                                errors.Add(m_identifierIndexer.IndexOf(Properties.Resources.NoRightVariableIdentifier), err);
                                err = string.Empty;
                            }
                        } else if (Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Properties.Resources.TypeRightValueIdentifier)].PropertyValue).Equals(1)) {
                            // The direct value is checked only when TypeRightValue is 1, matching
                            // the only case where PropertyToProgram writes it.
                            err = CheckDirectData(propertyData);
                            if (!err.Equals(string.Empty)) {
                                errors.Add(m_identifierIndexer.IndexOf(Properties.Resources.DirectDataIdentifier), err);
                                err = string.Empty;
                            }
                        }
                    } else if(Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Properties.Resources.TypeDataIdentifier)].PropertyValue).Equals(1)) {
                        // The flag number is checked only when TypeData is 1; the on/off choice is
                        // a combo value and has no check of its own.
                        err = CheckInOutPortFlag(propertyData);
                        if (!err.Equals(string.Empty)) {
                            errors.Add(m_identifierIndexer.IndexOf(Properties.Resources.NoInOutFlagIdentifier), err);
                            err = string.Empty;
                        }
                    }
                }
            } catch {
                // Exceptions from the parameter checks and from the detail checks, such as
                // conversion errors on non-numeric values, reach the caller unchanged.
                throw;
            }

            return errors;
        }

        #region " DetailCheck Method "
        /// <summary>
        /// A Method to execute the CountLoop's detail error check.
        /// </summary>
        /// <param name="propertyData">A set of property information to be checked.　If it is null, the check is performed on the property information held in this class.</param>
        /// <returns>Error message.Empty if there is no error.</returns>
        internal string CheckCountLoop(Collection<PropertyData> propertyData) {
            Collection<PropertyData> localPropertyData;
            var err = string.Empty;
            int targetIndex;

            // With null input, builds a collection from the stored formats through
            // GetPropertyData, so the same check runs on the current settings.
            if (propertyData != null) {
                localPropertyData = propertyData;
            } else {
                localPropertyData = new Collection<PropertyData>();
                foreach (var propertyDataFormat in m_propertyDataFormat) {
                    localPropertyData.Add(propertyDataFormat.GetPropertyData());
                }
            }
            // The position comes from the identifier and is used both in the checked collection
            // and in m_propertyDataFormat, which is why CheckError demands matching order.
            targetIndex = m_identifierIndexer.IndexOf(Properties.Resources.CountLoopIdentifier);
            // An empty value is not reported as an error here.
            if (!string.IsNullOrEmpty(Convert.ToString(localPropertyData[targetIndex].PropertyValue))) {
                if (Convert.ToDouble(localPropertyData[targetIndex].PropertyValue) < m_propertyDataFormat[targetIndex].PropertyMinValue ||
                    m_propertyDataFormat[targetIndex].PropertyMaxValue < Convert.ToDouble(localPropertyData[targetIndex].PropertyValue)) {
                    err = Properties.Resources.ErrorString001
                        + "\r\n" + m_propertyDataFormat[targetIndex].PropertyMinValue + "-" + m_propertyDataFormat[targetIndex].PropertyMaxValue;
                }
            }
            return err;
        }

        /// <summary>
        /// A Method to execute the NoCountVariable's detail error check.
        /// </summary>
        /// <param name="propertyData">A set of property information to be checked.　If it is null, the check is performed on the property information held in this class.</param>
        /// <returns>Error message.Empty if there is no error.</returns>
        internal string CheckNoCountVariable(Collection<PropertyData> propertyData) {
            Collection<PropertyData> localPropertyData;
            var err = string.Empty;
            int targetIndex;

            if (propertyData != null) {
                localPropertyData = propertyData;
            } else {
                localPropertyData = new Collection<PropertyData>();
                foreach (var propertyDataFormat in m_propertyDataFormat) {
                    localPropertyData.Add(propertyDataFormat.GetPropertyData());
                }
            }
            // Same empty-skip and range rule as CheckCountLoop, applied to the count variable
            // number; PropertyToProgram uses this number in its offset arithmetic, so these bounds
            // also limit loopFlag and noVariable.
            targetIndex = m_identifierIndexer.IndexOf(Properties.Resources.NoCountVariableIdentifier);
            if (!string.IsNullOrEmpty(Convert.ToString(localPropertyData[targetIndex].PropertyValue))) {
                if (Convert.ToDouble(localPropertyData[targetIndex].PropertyValue) < m_propertyDataFormat[targetIndex].PropertyMinValue ||
                    m_propertyDataFormat[targetIndex].PropertyMaxValue < Convert.ToDouble(localPropertyData[targetIndex].PropertyValue)) {
                    err = Properties.Resources.ErrorString001
                        + "\r\n" + m_propertyDataFormat[targetIndex].PropertyMinValue + "-" + m_propertyDataFormat[targetIndex].PropertyMaxValue;
                }
            }
            return err;
        }

        /// <summary>
        /// A Method to execute the NoVariable's detail error check.
        /// </summary>
        /// <param name="propertyData">A set of property information to be checked.　If it is null, the check is performed on the property information held in this class.</param>
        /// <returns>Error message.Empty if there is no error.</returns>
        internal string CheckNoLeftVariable(Collection<PropertyData> propertyData) {
            Collection<PropertyData> localPropertyData;
            var err = string.Empty;

            // With null input, the stored settings are checked through copies made by
            // GetPropertyData.
            if (propertyData != null) {
                localPropertyData = propertyData;
            } else {
                localPropertyData = new Collection<PropertyData>();
                foreach (var propertyDataFormat in m_propertyDataFormat) {
                    localPropertyData.Add(propertyDataFormat.GetPropertyData());
                }
            }

            // An empty value returns no error; otherwise VariableErrorCheck for this controller
            // type decides, and its message is returned as given. The value is converted with
            // Convert.ToInt32 before validation.
            if (!string.IsNullOrEmpty(Convert.ToString(localPropertyData[m_identifierIndexer.IndexOf(Properties.Resources.NoVariableIdentifier)].PropertyValue))) {
                var targetDefine = VariableErrorCheck.TypeVariable.Undefine;
                var check = new VariableErrorCheck(this.m_typeController, targetDefine);

                err = check.ValidateData(
                    Convert.ToInt32(
                        localPropertyData[m_identifierIndexer.IndexOf(Properties.Resources.NoVariableIdentifier)].PropertyValue));
            }
            return err;
        }

        /// <summary>
        /// A Method to execute the NoRightVariable's detail error check.
        /// </summary>
        /// <param name="propertyData">A set of property information to be checked.　If it is null, the check is performed on the property information held in this class.</param>
        /// <returns>Error message.Empty if there is no error.</returns>
        internal string CheckNoRightVariable(Collection<PropertyData> propertyData)
        {
            Collection<PropertyData> localPropertyData;
            var err = string.Empty;

            // With null input, the stored settings are checked through copies made by
            // GetPropertyData.
            if (propertyData != null)
            {
                localPropertyData = propertyData;
            }
            else
            {
                localPropertyData = new Collection<PropertyData>();
                foreach (var propertyDataFormat in m_propertyDataFormat)
                {
                    localPropertyData.Add(propertyDataFormat.GetPropertyData());
                }
            }

            // Same rule as CheckNoLeftVariable, applied to the right-hand variable number.
            if (!string.IsNullOrEmpty(Convert.ToString(localPropertyData[m_identifierIndexer.IndexOf(Properties.Resources.NoRightVariableIdentifier)].PropertyValue)))
            {
                var targetDefine = VariableErrorCheck.TypeVariable.Undefine;
                var check = new VariableErrorCheck(this.m_typeController, targetDefine);

                err = check.ValidateData(Convert.ToInt32(
                        localPropertyData[m_identifierIndexer.IndexOf(Properties.Resources.NoRightVariableIdentifier)].PropertyValue));
            }
            return err;
        }

        /// <summary>
        /// A Method to execute the InOutPortFlag's detail error check.
        /// </summary>
        /// <param name="propertyData">A set of property information to be checked.　If it is null, the check is performed on the property information held in this class.</param>
        /// <returns>Error message.Empty if there is no error.</returns>
        internal string CheckInOutPortFlag(Collection<PropertyData> propertyData)
        {
            Collection<PropertyData> localPropertyData;
            var err = string.Empty;

            // With null input, the stored settings are checked through copies made by
            // GetPropertyData.
            if (propertyData != null) {
                localPropertyData = propertyData;
            } else {
                localPropertyData = new Collection<PropertyData>();
                foreach (var propertyDataFormat in m_propertyDataFormat) {
                    localPropertyData.Add(propertyDataFormat.GetPropertyData());
                }
            }

            // Uses InOutPortFlagErrorCheck instead of VariableErrorCheck, so flag numbers are
            // judged by a separate rule set for this controller type.
            if (!string.IsNullOrEmpty(Convert.ToString(localPropertyData[m_identifierIndexer.IndexOf(Properties.Resources.NoInOutFlagIdentifier)].PropertyValue))) {
                var targetDefine = InOutPortFlagErrorCheck.TypeInOutFlag.Undefine;
                var check = new InOutPortFlagErrorCheck(this.m_typeController, targetDefine);

                err = check.ValidateData(
                    Convert.ToInt32(
                        localPropertyData[m_identifierIndexer.IndexOf(Properties.Resources.NoInOutFlagIdentifier)].PropertyValue));
            }
            return err;
        }

        /// <summary>
        /// A Method to execute the CheckDirectData's detail error check.
        /// </summary>
        /// <param name="propertyData">A set of property information to be checked.　If it is null, the check is performed on the property information held in this class.</param>
        /// <returns>Error message.Empty if there is no error.</returns>
        internal string CheckDirectData(Collection<PropertyData> propertyData) {
            Collection<PropertyData> localPropertyData;
            string err = string.Empty;
            int targetIndex;

            // With null input, the stored settings are checked through copies made by
            // GetPropertyData.
            if (propertyData != null) {
                localPropertyData = propertyData;
            } else {
                localPropertyData = new Collection<PropertyData>();
                foreach (var propertyDataFormat in m_propertyDataFormat) {
                    localPropertyData.Add(propertyDataFormat.GetPropertyData());
                }
            }
            targetIndex = m_identifierIndexer.IndexOf(Properties.Resources.DirectDataIdentifier);
            // Same empty-skip and range rule as CheckCountLoop, with the bounds of the DirectData
            // entry; the comparison uses doubles, so fractional and negative direct values are
            // compared as entered.
            if (!string.IsNullOrEmpty(Convert.ToString(localPropertyData[targetIndex].PropertyValue))) {
                if (Convert.ToDouble(localPropertyData[targetIndex].PropertyValue) < m_propertyDataFormat[targetIndex].PropertyMinValue ||
                    m_propertyDataFormat[targetIndex].PropertyMaxValue < Convert.ToDouble(localPropertyData[targetIndex].PropertyValue)) {
                    err = Properties.Resources.ErrorString001
                        + "\r\n" + m_propertyDataFormat[targetIndex].PropertyMinValue + "-" + m_propertyDataFormat[targetIndex].PropertyMaxValue;
                }
            }
            return err;
        }
        #endregion
        #endregion

        #region " Property "
        /// <summary>
        /// Get / Set the property "TypeLoop".
        /// </summary>
        internal string TypeLoop {
            // Like the other properties below, the getter finds the stored entry through its
            // identifier's position and returns its value as text through Convert.ToString.
            get {
                return Convert.ToString(
                    m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.TypeLoopIdentifier)].PropertyValue);
            }
            // Like the other setters below, stores the string as given, with no validation; errors
            // surface only when CheckError or PropertyToProgram reads the value.
            set {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.TypeLoopIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Get / Set the property "CountLoop".
        /// </summary>
        internal string CountLoop {
            get {
                return Convert.ToString(
                    m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.CountLoopIdentifier)].PropertyValue);
            }
            set {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.CountLoopIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Get / Set the property "NoCountVariable".
        /// </summary>
        internal string NoCountVariable {
            get {
                return Convert.ToString(
                    m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoCountVariableIdentifier)].PropertyValue);
            }
            set {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoCountVariableIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Get / Set the property "TypeData".
        /// </summary>
        internal string TypeData {
            get {
                return Convert.ToString(
                    m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.TypeDataIdentifier)].PropertyValue);
            }
            set {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.TypeDataIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Get / Set the property "NoVariable".
        /// </summary>
        internal string NoVariable {
            get {
                return Convert.ToString(
                    m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoVariableIdentifier)].PropertyValue);
            }
            set {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoVariableIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Get / Set the property "SelectTypeOperand".
        /// </summary>
        internal string SelectTypeOperand {
            get {
                return Convert.ToString(
                    m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.SelectTypeOperandIdentifier)].PropertyValue);
            }
            set {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.SelectTypeOperandIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Get / Set the property "TypeRightValue".
        /// </summary>
        internal string TypeRightValue {
            get {
                return Convert.ToString(
                    m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.TypeRightValueIdentifier)].PropertyValue);
            }
            set {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.TypeRightValueIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Get / Set the property "NoRightVariable".
        /// </summary>
        internal string NoVariable2 {
            // NoVariable2 reads the NoRightVariable entry, the variable number on the right-hand
            // side.
            get {
                return Convert.ToString(
                    m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoRightVariableIdentifier)].PropertyValue);
            }
            set {
                // Writes the NoRightVariable entry, the value PropertyToProgram prefixes with '*'.
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoRightVariableIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Get / Set the property "DirectData".
        /// </summary>
        internal string DirectData {
            get {
                return Convert.ToString(
                    m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.DirectDataIdentifier)].PropertyValue);
            }
            set {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.DirectDataIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Get / Set the property "NoInOutFlag".
        /// </summary>
        internal string NoInOutFlag {
            get {
                return Convert.ToString(
                    m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoInOutFlagIdentifier)].PropertyValue);
            }
            set {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.NoInOutFlagIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Get / Set the property "SelectCndOnOff".
        /// </summary>
        internal string SelectCndOnOff {
            get {
                return Convert.ToString(
                    m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.SelectCndOnOffIdentifier)].PropertyValue);
            }
            set {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.SelectCndOnOffIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Get the propertyCandidate "SelectTypeOperand".
        /// </summary>
        internal ReadOnlyCollection<string> SelectTypeOperandList {
            // Wraps the candidate list in a read-only view instead of copying it, so callers see
            // later changes to the stored candidates but cannot change them; its six entries line
            // up with the switch cases in PropertyToProgram.
            get {
                return new ReadOnlyCollection<string>(
                    m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.SelectTypeOperandIdentifier)].PropertyCandidate);
            }
        }

        /// <summary>
        /// Get the propertyCandidate "SelectCndOnOff".
        /// </summary>
        internal ReadOnlyCollection<string> SelectCndOnOffList {
            // Same read-only view over the on/off candidates; index 1 keeps the flag condition as
            // it is in PropertyToProgram.
            get {
                return new ReadOnlyCollection<string>(
                    m_propertyDataFormat[m_identifierIndexer.IndexOf(Properties.Resources.SelectCndOnOffIdentifier)].PropertyCandidate);
            }
        }
        #endregion

        #region " GeneratePropertyData Method "
        /// <summary>
        /// Entry order here is the order CheckError demands of incoming collections. Each later
        /// entry names a controlling identifier and a value compared with LinkOpeType.Equal:
        /// CountLoop and NoCountVariable follow TypeLoop 0, TypeData follows TypeLoop 1,
        /// NoVariable, SelectTypeOperand and TypeRightValue follow TypeData 0, NoRightVariable and
        /// DirectData follow TypeRightValue 0 and 1, and NoInOutFlag and SelectCndOnOff follow
        /// TypeData 1, matching the branches of PropertyToProgram and CheckError.
        /// </summary>
        protected override void GeneratePropertyData() {
            // TypeLoop
            this.m_propertyDataFormat.Add(
                new PropertyDataFormat(
                    Properties.Resources.TypeLoopIdentifier,
                    0,
                    Properties.Resources.TypeLoopName,
                    0.0,
                    0.0,
                    0,
                    new List<string> { Properties.Resources.TypeLoop001, Properties.Resources.TypeLoop002 },
                    PropertyDataFormat.EditType.Combo,
                    true,
                    null,
                    PropertyDataFormat.LinkOpeType.Equal,
                    null,
                    true,
                    ""
                ));

            // CountLoop
            this.m_propertyDataFormat.Add(
                new PropertyDataFormat(
                    Properties.Resources.CountLoopIdentifier,
                    null,
                    Properties.Resources.CountLoopName,
                    99999.0,
                    1.0,
                    0,
                    null,
                    PropertyDataFormat.EditType.Num,
                    true,
                    Properties.Resources.TypeLoopIdentifier,
                    PropertyDataFormat.LinkOpeType.Equal,
                    0,
                    true,
                    ""
                ));

            // NoCountVariable
            this.m_propertyDataFormat.Add(
                new PropertyDataFormat(
                    Properties.Resources.NoCountVariableIdentifier,
                    null,
                    Properties.Resources.NoCountVariableName,
                    1089,
                    BaseLoopCountNoVariable,
                    0,
                    null,
                    PropertyDataFormat.EditType.Num,
                    true,
                    Properties.Resources.TypeLoopIdentifier,
                    PropertyDataFormat.LinkOpeType.Equal,
                    0,
                    true,
                    ""
                    ));

            // TypeData
            this.m_propertyDataFormat.Add(
                new PropertyDataFormat(
                    Properties.Resources.TypeDataIdentifier,
                    0,
                    Properties.Resources.TypeDataName,
                    0.0,
                    0.0,
                    0,
                    new List<string> { Properties.Resources.TypeData001, Properties.Resources.TypeData002 },
                    PropertyDataFormat.EditType.Combo,
                    true,
                    Properties.Resources.TypeLoopIdentifier,
                    PropertyDataFormat.LinkOpeType.Equal,
                    1,
                    true,
                    ""
                    )); 
            
            // NoVariable
            this.m_propertyDataFormat.Add(
                new PropertyDataFormat(
                    Properties.Resources.NoVariableIdentifier,
                    null,
                    Properties.Resources.NoVariableName,
                    2599,
                    1.0,
                    0,
                    null,
                    PropertyDataFormat.EditType.Num,
                    true,
                    Properties.Resources.TypeDataIdentifier,
                    PropertyDataFormat.LinkOpeType.Equal,
                    0,
                    true,
                    ""
                ));

            // SelectTypeOperand
            this.m_propertyDataFormat.Add(
                new PropertyDataFormat(
                    Properties.Resources.SelectTypeOperandIdentifier,
                    0,
                    Properties.Resources.SelectTypeOperandName,
                    0.0,
                    0.0,
                    0,
                    new List<string> { Properties.Resources.SelectTypeOperand001, Properties.Resources.SelectTypeOperand002, Properties.Resources.SelectTypeOperand003, Properties.Resources.SelectTypeOperand004, Properties.Resources.SelectTypeOperand005, Properties.Resources.SelectTypeOperand006 },
                    PropertyDataFormat.EditType.Combo,
                    true,
                    Properties.Resources.TypeDataIdentifier,
                    PropertyDataFormat.LinkOpeType.Equal,
                    0,
                    true,
                    ""
                ));

            // TypeRightValue
            this.m_propertyDataFormat.Add(
                new PropertyDataFormat(
                    Properties.Resources.TypeRightValueIdentifier,
                    0,
                    Properties.Resources.TypeRightValueName,
                    0.0,
                    0.0,
                    0,      
                    new List<string> { Properties.Resources.TypeRightValue001, Properties.Resources.TypeRightValue002 },
                    PropertyDataFormat.EditType.Combo,
                    true,
                    Properties.Resources.TypeDataIdentifier,
                    PropertyDataFormat.LinkOpeType.Equal,
                    0,
                    true,
                    ""
                ));

            // NoRightVariable
            this.m_propertyDataFormat.Add(
                new PropertyDataFormat(
                    Properties.Resources.NoRightVariableIdentifier,
                    null,
                    Properties.Resources.NoRightVariableName,
                    2599,
                    1.0,
                    0,
                    null,
                    PropertyDataFormat.EditType.Num,
                    true,
                    Properties.Resources.TypeRightValueIdentifier,
                    PropertyDataFormat.LinkOpeType.Equal,
                    0,
                    true,
                    ""
                ));

            // DirectData
            this.m_propertyDataFormat.Add(
                new PropertyDataFormat(
                    Properties.Resources.DirectDataIdentifier,
                    null,
                    Properties.Resources.DirectDataName,
                    99999998.999999,
                    -9999998.999999,
                    6,
                    null,
                    PropertyDataFormat.EditType.Num,
                    true,
                    Properties.Resources.TypeRightValueIdentifier,
                    PropertyDataFormat.LinkOpeType.Equal,
                    1,
                    true,
                    ""
                ));

            // NoInOutFlag
            this.m_propertyDataFormat.Add(
                new PropertyDataFormat(
                    Properties.Resources.NoInOutFlagIdentifier,
                    null,
                    Properties.Resources.NoInOutFlagName,
                    6999,
                    0.0,
                    0,
                    null,
                    PropertyDataFormat.EditType.Num,
                    true,
                    Properties.Resources.TypeDataIdentifier,
                    PropertyDataFormat.LinkOpeType.Equal,
                    1,
                    true,
                    ""
                    ));

            // SelectCndOnOff
            this.m_propertyDataFormat.Add(
                new PropertyDataFormat(
                    Properties.Resources.SelectCndOnOffIdentifier,
                    0,
                    Properties.Resources.SelectCndOnOffName,
                    0.0,
                    0.0,
                    0,
                    new List<string> { Properties.Resources.SelectCndOnOff001_IFXX, Properties.Resources.SelectCndOnOff002_IFXX },
                    PropertyDataFormat.EditType.Combo,
                    true,
                    Properties.Resources.TypeDataIdentifier,
                    PropertyDataFormat.LinkOpeType.Equal,
                    1,
                    true,
                    ""
                ));
        }
        #endregion
    }
}
