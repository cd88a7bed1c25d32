using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Fenrorex.Sel.Property {
    /// <summary>
    /// Class to manage the property information of the process "EXIT".
    /// </summary>
    public sealed class EXITPropertyDataManagement : BasePropertyDataManagement {
        #region " Constructor "
        /// <summary>
        /// Constructor of EXITPropertyDataManagement class
        /// </summary>
        /// <param name="typeController">Robot controller type</param>
        internal EXITPropertyDataManagement(byte typeController) 
            : base(typeController) {
            // EXIT has no properties, so it is marked complete at once and PropertyToProgram never
            // waits for a setting.
            this.m_isCompletedSetting = true;
        }
        #endregion

        #region " PropertyToProgram Method "
        /// <summary>
        /// A method to generate the program code of the process from the set property information.
        /// </summary>
        /// <returns>result of generate</returns>
        internal override bool PropertyToProgram() {
            // Always replaces the steps with one EXIT step and returns true, with no title step in
            // front of it.
            this.m_stepData = new List<SelFunctionBlock.StepData>();

            this.m_stepData.Add(
                    new SelFunctionBlock.StepData("", "", "", "EXIT", "", "", "", ""));

            return true;
        }
        #endregion

        #region " GenerateStateUseOutPortVariable Method "
        internal override bool GenerateStateUseOutPortVariable() {
            return base.GenerateStateUseOutPortVariable();
        }
        #endregion

        #region " CheckError Method "
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData) {
            return base.CheckError(propertyData);
        }
        #endregion


        #region " GeneratePropertyData Method "
        protected override void GeneratePropertyData() { }
        #endregion
    }
}
