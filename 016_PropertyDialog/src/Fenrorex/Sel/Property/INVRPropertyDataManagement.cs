/*
 * Holds the property items of an INVR step, checks them and turns them into SEL program steps.
 * GeneratePropertyData fixes the item order, and every method reads items by the position that
 * m_identifierIndexer gives for an identifier. CheckError takes a candidate item collection and
 * requires it to match that order. It returns error messages keyed by item position. Once
 * m_isCompletedSetting is set, PropertyToProgram builds an IN or INB step, then LET, DIV and LET
 * steps through variables 199 and 99, all under a title step. GenerateStateUseOutPortVariable
 * lists the variable numbers and comments those steps use, and the internal properties read and
 * write single items as strings.
 */
namespace Fenrorex.Sel.Property
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using Fenrorex.Sel.Property.ErrorCheck;
    using Fenrorex.Sel.Property.Properties;
    using Fenrorex.Sel.SelFunctionBlock;

    /// <summary>
    /// Please refer to the supplementary explanation "Expression of property data management class" for the class.
    /// </summary>
    sealed public class INVRPropertyDataManagement : BasePropertyDataManagement
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="typeController">Manipulator type. (The manipulator type specified in the ActionExecution property is stored.)</param>
        public INVRPropertyDataManagement(byte typeController)
            : base(typeController)
        {
        }

        /// <summary>
        /// Generate SEL program from property data.
        /// </summary>
        /// <returns>Conversion end flag</returns>
        internal override Boolean PropertyToProgram()
        {
            // When one or more values are not set, I do not do it.
            Boolean returnValue = false;
            // Nothing is generated until every value is set. In that case the method returns
            // false, and m_stepData keeps whatever it held before the call.
            if (m_isCompletedSetting == true)
            {
                // A new list replaces any earlier steps, so calling this again rebuilds the
                // program from the current values instead of appending to the old one.
                m_stepData = new List<StepData>();

                // Converted to the number of digits from which PORT is output.
                Int32 memberPower;

                // Data to be set depending on the case of TYPE IN DATA
                if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeInDataIdentifier)].PropertyValue).Equals(0))
                {
                    // In the case of "port selection"
                    m_stepData.Add(new StepData("", "", "", "IN", "", "", "", ""));

                    // keyValue is the position of START IN PORT. Its value becomes Operand1 of the
                    // IN step, and the same position is read again below to compute the end of the
                    // range.
                    Int32 keyValue = m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier);
                    m_stepData[0].Operand1 = Convert.ToString(m_propertyDataFormat[keyValue].PropertyValue);

                    // USE SIGNAL may be empty in port selection. TryParse only tests whether it
                    // holds a number; the parsed value is overwritten before it is used.
                    Int32 useSignalValue = m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier);
                    Int32 convertValue;
                    if (Int32.TryParse(Convert.ToString(m_propertyDataFormat[useSignalValue].PropertyValue), out convertValue) == true)
                    {
                        // PERIPHERAL DEVICE MONITOR START is selected && USE SIGNAL is not "" (blank)
                        convertValue = Convert.ToInt32(m_propertyDataFormat[keyValue].PropertyValue);
                        // Operand2 is the last port of the range: start port plus signal count
                        // minus one. For example, start 16 with 8 signals gives 16 + 8 - 1 = 23,
                        // so the step covers ports 16 to 23. When USE SIGNAL is empty or not a
                        // number, Operand2 stays empty.
                        convertValue = convertValue + Convert.ToInt32(m_propertyDataFormat[useSignalValue].PropertyValue) - 1;

                        // Operand2 is written as decimal text. Like Operand1, it is taken straight
                        // from the stored item values, without any check made here.
                        m_stepData[0].Operand2 = Convert.ToString(convertValue);
                    }
                }
                else
                {
                    // In the case of "Port specification"
                    m_stepData.Add(new StepData("", "", "", "INB", "", "", "", ""));
                    // In port specification the INB step also takes START IN PORT as Operand1, but
                    // its second operand comes from the digit selection instead of a signal count.
                    m_stepData[0].Operand1 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier)].PropertyValue);

                    // DIGIT IN PORT stores the selected position in its candidate list, not the
                    // digit count itself. The step takes the candidate text at that position as
                    // Operand2; for example, position 1 gives the second entry of the list.
                    Int32 digitValue = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitInPortIdentifier)].PropertyValue);
                    m_stepData[0].Operand2 = m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitInPortIdentifier)].PropertyCandidate[digitValue];
                }

                // Get the value to be multiplied by the decimal point.
                Int32 decimalValue = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DecimalInPortIdentifier)].PropertyValue);

                // Calculate the value to multiply by the decimal point.
                memberPower = (Int32)System.Math.Pow(10, decimalValue);
                // DECIMAL IN PORT also holds a list position, and it is used here as the power of
                // ten: position 0 gives 1, and position 2 gives 100. The LET step takes the
                // operands 199 and "*99", and the DIV step that follows takes 199 and that power
                // as text, "100" for position 2.
                m_stepData.Add(new StepData(string.Empty, string.Empty, string.Empty, "LET", "199", "*99", string.Empty, string.Empty));
                // Steps are appended in a fixed order, IN/INB at 0, LET at 1, DIV at 2 and LET at
                // 3. The index-based assignments below depend on that order.
                m_stepData.Add(new StepData(string.Empty, string.Empty, string.Empty, "DIV", "199", Convert.ToString(memberPower), string.Empty, string.Empty));

                // Porting the integer part.
                m_stepData.Add(new StepData(string.Empty, string.Empty, string.Empty, "LET", string.Empty, "*199", string.Empty, string.Empty));
                // Index 3 is the second LET step. Its Operand1 is the VARIABLE NO value, and its
                // comment is the VARIABLE NAME value, which may be empty.
                m_stepData[3].Operand1 = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue);
                m_stepData[3].Comment = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NameVariableIdentifier)].PropertyValue);

                // The title is inserted last, at position 0. Inserting it before the index-based
                // assignments above would shift every step by one, and m_stepData[3] would then
                // point at the DIV step instead of the final LET.
                m_stepData.Insert(0, new StepData(Resources.INVRTitle));

                returnValue = true;
            }

            // Returns true only when the steps were actually built in this call.
            return returnValue;
        }

        /// <summary>
        /// Function to generate ports and variables to be used.
        /// </summary>
        internal override Boolean GenerateStateUseOutPortVariable()
        {
            // Both collections are recreated on every call, so numbers and comments from an
            // earlier set of values are dropped.
            m_noUseVariable = new List<Int32>();
            m_commentUseVariable = new Dictionary<Int32, String>();

            // Add variable 99
            m_noUseVariable.Add(99);

            // Add variable 199
            m_noUseVariable.Add(199);

            // Variable number used for internal processing
            Int32 valueIndex = m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier);
            // With no VARIABLE NO, only 99 and 199 are reported and no comment is recorded. The
            // method still returns true, as it does on every path.
            if (string.IsNullOrEmpty(Convert.ToString(m_propertyDataFormat[valueIndex].PropertyValue)) == true)
            {
                return true;
            }

            // Skips the add when the user picked 99 or 199, so each number appears once. For
            // example, VARIABLE NO 199 leaves the list as 99, 199.
            if (m_noUseVariable.IndexOf(Convert.ToInt32(m_propertyDataFormat[valueIndex].PropertyValue)) < 0)
            {
                m_noUseVariable.Add(Convert.ToInt32(m_propertyDataFormat[valueIndex].PropertyValue));
            }

            // The number is kept so the comment below can be keyed to the same variable that was
            // listed above.
            Int32 noVariableValue = Convert.ToInt32(m_propertyDataFormat[valueIndex].PropertyValue);

            // Variable name used as the comment of the variable
            valueIndex = m_identifierIndexer.IndexOf(Resources.NameVariableIdentifier);
            // An empty VARIABLE NAME leaves the number listed but without any comment entry.
            if (string.IsNullOrEmpty(Convert.ToString(m_propertyDataFormat[valueIndex].PropertyValue)) == true)
            {
                return true;
            }

            if (m_commentUseVariable.ContainsKey(noVariableValue) == false)
            {
                // The comment is keyed by variable number, one entry per number.
                m_commentUseVariable.Add(noVariableValue, Convert.ToString(m_propertyDataFormat[valueIndex].PropertyValue));
            }

            return true;
        }

        /// <summary>
        /// It is a function to check the input data set by validation.
        /// </summary>
        /// <param name="propertyData"> Item to check at once.</param>
        /// <returns>Check result / List of error location key and error content storage.</returns>
        internal override Dictionary<Int32, String> CheckError(Collection<PropertyData> propertyData)
        {
            // Keys are item positions from m_identifierIndexer, and values are error messages. An
            // empty dictionary means no error was found.
            Dictionary<Int32, String> returnValue = new Dictionary<Int32, String>();

            try
            {
                // Malformed input throws instead of being reported: a null collection gives
                // ArgumentNullException.
                if (propertyData == null)
                {
                    throw new ArgumentNullException();
                }

                // propertyData must hold exactly as many items as m_propertyDataFormat, in the
                // same identifier order, because every check below reads items by position. A
                // count or identifier mismatch gives ArgumentException.
                if (propertyData.Count != m_propertyDataFormat.Count)
                {
                    throw new ArgumentException();
                }

                for (Int32 counter = 0; counter < propertyData.Count; counter++)
                {
                    // Throw an exception if the property names are different
                    if (propertyData[counter].PropertyIdentifier != m_propertyDataFormat[counter].PropertyIdentifier)
                    {
                        throw new ArgumentException();
                    }
                }

                String errorMessage = string.Empty;

                // START IN PORT is checked first for both input types, so its key may already hold
                // a message when the digit check runs.
                errorMessage = CheckStartInPort(propertyData);
                if (errorMessage.Equals(string.Empty) == false)
                {
                    returnValue.Add(m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier), errorMessage);
                    errorMessage = string.Empty;
                }

                // Check error according to setting type
                if (Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.TypeInDataIdentifier)].PropertyValue).Equals(0))
                {
                    // Error check in the case of "port selection"
                    errorMessage = CheckUseSignal(propertyData);
                    if (errorMessage.Equals(string.Empty) == false)
                    {
                        // In port selection, a USE SIGNAL error is stored under its own item key.
                        returnValue.Add(m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier), errorMessage);
                        errorMessage = string.Empty;
                    }
                }
                else
                {
                    // Error check in the case of "port specification"
                    errorMessage = CheckDigitInPort(propertyData);
                    // In port specification, a digit range error is reported under the START IN
                    // PORT key, and only when that key is still free. Dictionary.Add throws on a
                    // duplicate key, and the start port message found earlier takes precedence.
                    if (errorMessage.Equals(string.Empty) == false
                        && returnValue.ContainsKey(m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier)) == false)
                    {
                        returnValue.Add(m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier), errorMessage);
                        errorMessage = string.Empty;
                    }
                }

                // Error check of variable number.
                errorMessage = CheckNoVariable(propertyData);
                // VARIABLE NO is checked whatever the input type, after the port checks.
                if (errorMessage != string.Empty)
                {
                    returnValue.Add(m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier), errorMessage);
                    errorMessage = string.Empty;
                }
            }
            catch
            {
                // A bare rethrow keeps the original stack trace, so callers see the argument
                // exceptions above unchanged.
                throw;
            }

            return returnValue;
        }

        /// <summary>
        /// Start port check.
        /// Check whether the start port is an acceptable input port.
        /// </summary>
        internal String CheckStartInPort(Collection<PropertyData> propertyData)
        {
            // index comes back from PreparateValidationData and locates the checked item in
            // validationData.
            Int32 index;

            // Preprocessing of validation.
            Collection<PropertyData> validationData = this.PreparateValidationData(propertyData, Resources.StartInPortIdentifier, out index);
            String returnValue = string.Empty;

            // An empty start port yields no message. Otherwise the number is validated as an input
            // port for m_typeController. Callers treat an empty result as no error.
            if (string.IsNullOrEmpty(Convert.ToString(validationData[index].PropertyValue)) == false)
            {
                InOutPortFlagErrorCheck validateData = new InOutPortFlagErrorCheck(m_typeController, InOutPortFlagErrorCheck.TypeInOutFlag.InPort);
                returnValue = validateData.ValidateData(Convert.ToInt32(validationData[index].PropertyValue));
            }

            return returnValue;
        }

        /// <summary>
        /// PORT specification error detection.
        /// Check that every input port covered by the specified number of digits (4 ports per digit) from the start port is acceptable.
        /// </summary>
        internal String CheckDigitInPort(Collection<PropertyData> propertyData)
        {
            Int32 index;

            // Preprocessing of validation.
            Collection<PropertyData> validationData = this.PreparateValidationData(propertyData, Resources.DigitInPortIdentifier, out index);
            String returnValue = string.Empty;

            // The start port is read from validationData at its m_identifierIndexer position, so
            // validationData is read in the same item order as m_propertyDataFormat.
            Int32 inPortKey = m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier);
            // With no start port there is no range to check, and the result stays empty.
            if (string.IsNullOrEmpty(Convert.ToString(validationData[inPortKey].PropertyValue)) == false)
            {
                InOutPortFlagErrorCheck inOutPortFlag = new InOutPortFlagErrorCheck(m_typeController, InOutPortFlagErrorCheck.TypeInOutFlag.InPort);

                Int32 startInPort = Convert.ToInt32(validationData[inPortKey].PropertyValue);

                // Converted to the number of digits from which PORT is output.
                Int32 digitInPort = Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitInPortIdentifier)].PropertyCandidate[Convert.ToInt32(validationData[index].PropertyValue)]);

                // Each selected digit spans 4 ports. For example, start 100 with a candidate of 2
                // checks ports 100 through 107. The candidate text is read from
                // m_propertyDataFormat, while the selected position comes from validationData.
                for (Int32 counter = startInPort; counter < (startInPort + (digitInPort * 4)); counter++)
                {
                    // The loop stops at the first port that fails, so the message concerns only
                    // that port. If every port passes, the last result is empty.
                    returnValue = inOutPortFlag.ValidateData(counter);
                    if (returnValue != string.Empty)
                    {
                        break;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Check for setting value of Use signal.
        /// </summary>
        internal String CheckUseSignal(Collection<PropertyData> propertyData)
        {
            Int32 index;

            // Preprocessing of validation.
            Collection<PropertyData> validationData = this.PreparateValidationData(propertyData, Resources.UseSignalIdentifier, out index);
            String returnValue = string.Empty;

            // If the start port or the use signal is empty, validation is not performed.
            Int32 inPortKey = m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier);

            // Both START IN PORT and USE SIGNAL must be set; otherwise no check is done and the
            // result is empty.
            if (string.IsNullOrEmpty(Convert.ToString(validationData[inPortKey].PropertyValue)) == false && string.IsNullOrEmpty(Convert.ToString(validationData[index].PropertyValue)) == false)
            {
                InOutPortFlagErrorCheck inOutPortFlag = new InOutPortFlagErrorCheck(m_typeController, InOutPortFlagErrorCheck.TypeInOutFlag.InPort);

                Int32 startInPort = Convert.ToInt32(validationData[inPortKey].PropertyValue);

                // Number of signals used from the start port.
                Int32 digitInPort = Convert.ToInt32(validationData[index].PropertyValue);

                // One port is checked per signal; for example, start 100 with 8 signals covers
                // ports 100 to 107. The loop stops at the first port that fails.
                for (Int32 counter = startInPort; counter < (startInPort + digitInPort); counter++)
                {
                    returnValue = inOutPortFlag.ValidateData(counter);
                    if (returnValue != string.Empty)
                    {
                        break;
                    }
                }

                // Range check.
                if (Convert.ToInt32(validationData[index].PropertyValue) < m_propertyDataFormat[index].PropertyMinValue
                    || m_propertyDataFormat[index].PropertyMaxValue < Convert.ToInt32(validationData[index].PropertyValue))
                {
                    // A signal count outside the format's PropertyMinValue to PropertyMaxValue
                    // replaces any port message. The result is ErrorString001, a line break and
                    // "min-max".
                    returnValue = Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[index].PropertyMinValue + "-" + m_propertyDataFormat[index].PropertyMaxValue;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Check variable number.
        /// The variable type to be checked depends on the variable type (local/global) and on whether a decimal position is set.
        /// </summary>
        internal String CheckNoVariable(Collection<PropertyData> propertyData)
        {
            Int32 index;

            // Unlike the other checks, no port validation is involved here: only the variable
            // number, its type and the decimal selection matter.
            Collection<PropertyData> validationData = this.PreparateValidationData(propertyData, Resources.NoVariableIdentifier, out index);
            String returnValue = string.Empty;

            Int32 variableTypeKey = m_identifierIndexer.IndexOf(Resources.TypeVariableIdentifier);
            // digitInPort here is the position of the DECIMAL IN PORT item, not a digit count.
            Int32 digitInPort = m_identifierIndexer.IndexOf(Resources.DecimalInPortIdentifier);

            // An empty VARIABLE NO gives no message.
            if (string.IsNullOrEmpty(Convert.ToString(validationData[index].PropertyValue)) == false)
            {
                VariableErrorCheck.TypeVariable tempTypeVariable = VariableErrorCheck.TypeVariable.Undefine;

                // The type checked depends on two items. With decimal position 0, variable type 0
                // gives Local and 1 gives Global. With any other decimal position, they give
                // LocalReal and GlobalReal. Any other variable type value leaves Undefine.
                if (Convert.ToInt32(validationData[digitInPort].PropertyValue).Equals(0))
                {
                    // Setting value of decimal "0"
                    if (Convert.ToInt32(validationData[variableTypeKey].PropertyValue).Equals(0))
                    {
                        // Local
                        tempTypeVariable = VariableErrorCheck.TypeVariable.Local;
                    }
                    else if (Convert.ToInt32(validationData[variableTypeKey].PropertyValue).Equals(1))
                    {
                        // Global
                        tempTypeVariable = VariableErrorCheck.TypeVariable.Global;
                    }
                }
                else
                {
                    // Setting value of decimal other than "0"
                    if (Convert.ToInt32(validationData[variableTypeKey].PropertyValue).Equals(0))
                    {
                        // Local
                        tempTypeVariable = VariableErrorCheck.TypeVariable.LocalReal;
                    }
                    else if (Convert.ToInt32(validationData[variableTypeKey].PropertyValue).Equals(1))
                    {
                        // Global
                        tempTypeVariable = VariableErrorCheck.TypeVariable.GlobalReal;
                    }
                }

                // The variable number is validated against the chosen type for m_typeController,
                // and that result becomes the returned message.
                VariableErrorCheck validateData = new VariableErrorCheck(m_typeController, tempTypeVariable);
                returnValue = validateData.ValidateData(Convert.ToInt32(validationData[index].PropertyValue));
            }

            return returnValue;
        }

        /// <summary>
        /// PropertyData generation
        /// </summary>
        protected override void GeneratePropertyData()
        {
            // +--------------------------+
            // |TYPE IN DATA              |
            // +--------------------------+
            m_propertyDataFormat.Add(
                new PropertyDataFormat(
                    Resources.TypeInDataIdentifier
                    , 0
                    , Properties.Resources.TypeInDataName
                    , 0
                    , 0
                    , 0
                    , new List<String>
                    {
                        Properties.Resources.TypeInData001,      //Port selection
                        Properties.Resources.TypeInData002       //Port specification
                    }
                    , PropertyDataFormat.EditType.Combo
                    , true
                    , null
                    , PropertyDataFormat.LinkOpeType.Equal
                    , null
                    , true
                    , string.Empty
                ));

            // +--------------------------+
            // |DIGIT IN PORT             |
            // +--------------------------+
            m_propertyDataFormat.Add(
                new PropertyDataFormat(
                    Resources.DigitInPortIdentifier
                    , 0
                    , Resources.DigitInPortName
                    , 0
                    , 0
                    ,0
                    , new List<String>
                    {
                        Resources.DigitInPort001
                        , Resources.DigitInPort002
                        , Resources.DigitInPort003
                        , Resources.DigitInPort004
                        , Resources.DigitInPort005
                        , Resources.DigitInPort006
                        , Resources.DigitInPort007
                    }
                    , PropertyDataFormat.EditType.Combo
                    , true
                    , Resources.TypeInDataIdentifier
                    , PropertyDataFormat.LinkOpeType.Equal
                    , 1
                    , true
                    , string.Empty
                ));

            // +--------------------------+
            // |START IN PORT             |
            // +--------------------------+
            m_propertyDataFormat.Add(
                new PropertyDataFormat(
                    Resources.StartInPortIdentifier
                    , null
                    , Resources.StartInPortName
                    , 3999
                    , 0
                    ,0
                    , null
                    , PropertyDataFormat.EditType.Num
                    , true
                    , null
                    , PropertyDataFormat.LinkOpeType.Equal
                    , null
                    , true
                    , string.Empty
                ));

            // +--------------------------+
            // |USE SIGNAL                |
            // +--------------------------+
            m_propertyDataFormat.Add(
                new PropertyDataFormat(
                    Resources.UseSignalIdentifier
                    , null
                    , Resources.UseSignalName
                    , 32
                    , 1
                    ,0
                    , null
                    , PropertyDataFormat.EditType.Num
                    , true
                    , Resources.TypeInDataIdentifier
                    , PropertyDataFormat.LinkOpeType.Equal
                    , 0
                    , true
                    , string.Empty
                ));

            // +--------------------------+
            // |DECIMAL IN PORT           |
            // +--------------------------+
            m_propertyDataFormat.Add(
                new PropertyDataFormat(
                    Resources.DecimalInPortIdentifier
                    , 0
                    , Resources.DecimalInPortName
                    , 0
                    , 0
                    ,0
                    , new List<String>
                    {
                        Resources.DecimalInPort001
                        ,Resources.DecimalInPort002
                        ,Resources.DecimalInPort003
                        ,Resources.DecimalInPort004
                        ,Resources.DecimalInPort005
                        ,Resources.DecimalInPort006
                        ,Resources.DecimalInPort007
                    }
                    , PropertyDataFormat.EditType.Combo
                    , true
                    , null
                    , PropertyDataFormat.LinkOpeType.Equal
                    , null
                    , true
                    , string.Empty
                ));

            // +--------------------------+
            // |VARIABLE TYPE             |
            // +--------------------------+
            m_propertyDataFormat.Add(
                new PropertyDataFormat(
                    Resources.TypeVariableIdentifier
                    , 0
                    , Resources.TypeVariableName
                    , 0
                    , 0
                    , 0
                    , new List<String>
                    {
                        Properties.Resources.TypeVariable001       //local
                        , Properties.Resources.TypeVariable002     //global
                    }
                    , PropertyDataFormat.EditType.Combo
                    , true
                    , Resources.TypeDataIdentifier
                    , PropertyDataFormat.LinkOpeType.Equal
                    , Resources.TypeData001
                    , true
                    , string.Empty
                ));

            // +--------------------------+
            // |VARIABLE NO               |
            // +--------------------------+
            m_propertyDataFormat.Add(
                new PropertyDataFormat(
                    Resources.NoVariableIdentifier
                    , null
                    , Resources.NoVariableName
                    , 2599
                    , 1
                    ,0
                    , null
                    , PropertyDataFormat.EditType.Num 
                    , true
                    , null
                    , PropertyDataFormat.LinkOpeType.Equal
                    , null
                    , true
                    , string.Empty
                ));

            // +--------------------------+
            // |VARIABLE NAME             |
            // +--------------------------+
            m_propertyDataFormat.Add(
                new PropertyDataFormat(
                    Resources.NameVariableIdentifier
                    , null
                    , Resources.NameVariableName
                    ,0
                    , 0
                    ,0
                    , null
                    , PropertyDataFormat.EditType.Text 
                    , false
                    , null
                    , PropertyDataFormat.LinkOpeType.Equal
                    , null
                    , true
                    , string.Empty
                ));

        }

        #region Property

        /// <summary>
        /// Type IN DATA
        /// </summary>
        internal String TypeInData
        {
            get
            {
                // Convert.ToString turns a null value into an empty string, so an unset item reads
                // as empty.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeInDataIdentifier)].PropertyValue);
            }
            set
            {
                // Stores the string as given. PropertyToProgram and CheckError later convert it
                // with Convert.ToInt32 and compare it with 0, so this item needs numeric text.
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeInDataIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// DEGIT IN PORT
        /// </summary>
        internal String DigitInPort
        {
            get
            {
                // Returns the selected list position as text, not the candidate entry at that
                // position.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitInPortIdentifier)].PropertyValue);
            }
            set
            {
                // The value is a position in DigitInPortList, and PropertyToProgram indexes the
                // candidates with it.
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitInPortIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// START IN PORT
        /// </summary>
        internal String StartInPort
        {
            get
            {
                // Read as text; the checks convert it to a port number only when it is not empty.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier)].PropertyValue);
            }
            set
            {
                // Becomes Operand1 of the IN or INB step and the first port of every range check.
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.StartInPortIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// DECIMAL IN PORT
        /// </summary>
        internal String DecimalInPort
        {
            get
            {
                // Returns the selected position, which PropertyToProgram uses as the power of ten
                // for the DIV step.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DecimalInPortIdentifier)].PropertyValue);
            }
            set
            {
                // The value must be a position in DecimalPortList. Besides the power of ten,
                // CheckNoVariable uses 0 here to choose a non-real variable type.
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DecimalInPortIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// DECIMAL IN Port list
        /// </summary>
        internal IEnumerable<String> DecimalPortList
        {
            get
            {
                // The position of an entry in this list is the value that DecimalInPort holds.
                return m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DecimalInPortIdentifier)].PropertyCandidate;
            }
        }

        /// <summary>
        /// DEGIT IN PORT list
        /// </summary>
        internal IEnumerable<String> DigitInPortList
        {
            get
            {
                // Entries must be numeric text, because CheckDigitInPort converts the selected
                // entry to the digit count that sets the range of ports checked.
                return m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DigitInPortIdentifier)].PropertyCandidate;
            }
        }

        /// <summary>
        /// USE SIGNAL
        /// </summary>
        internal String UseSignal
        {
            get
            {
                // Returns empty when no signal count is set, which port selection allows.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier)].PropertyValue);
            }
            set
            {
                // When the stored value is not a number, PropertyToProgram leaves Operand2 of the
                // IN step empty.
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.UseSignalIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Variable TYPE
        /// </summary>
        internal String TypeVariable
        {
            get
            {
                // CheckNoVariable reads 0 as local and 1 as global.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeVariableIdentifier)].PropertyValue);
            }
            set
            {
                // Stored as text; any value other than 0 or 1 leaves the checked variable type at
                // Undefine.
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeVariableIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Variable NO
        /// </summary>
        internal String NoVariable
        {
            get
            {
                // Becomes Operand1 of the final LET step, and GenerateStateUseOutPortVariable
                // lists it.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue);
            }
            set
            {
                // An empty value skips both the variable check and its entry in the variable list.
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoVariableIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Variable NAME
        /// </summary>
        internal String NameVariable
        {
            get
            {
                // Becomes the comment of the final LET step.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NameVariableIdentifier)].PropertyValue);
            }
            set
            {
                // An empty name still lets the program be built, but no comment entry is made for
                // the variable.
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NameVariableIdentifier)].PropertyValue = value;
            }
        }

        #endregion Property
    }
}
