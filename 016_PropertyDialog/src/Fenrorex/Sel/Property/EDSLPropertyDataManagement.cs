/*
 * Produces one fixed EDSL step with no editable settings: the constructor marks setup complete and
 * turns breakpoints off, GeneratePropertyData adds no entries, and error checking and out-port
 * state come entirely from the base class.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace Fenrorex.Sel.Property
{
    public sealed class EDSLPropertyDataManagement : BasePropertyDataManagement
    {
        #region " Constructor "
        /// <summary>
        /// Constructor of EDSLPropertyDataManagement class
        /// </summary>
        /// <param name="typeController">Robot controller type</param>
        public EDSLPropertyDataManagement(byte typeController)
            : base(typeController)
        {
            // Set here because there is nothing to fill in, so the step counts as ready as soon as
            // it is created.
            this.m_isCompletedSetting = true;
            this.m_isEnabledBreakPoint = false;
        }
        #endregion

        #region " PropertyToProgram Method "
        /// <summary>
        /// A method to generate the program code of the process from the set property information.
        /// </summary>
        /// <returns>result of generate</returns>
        internal override bool PropertyToProgram()
        {
            // Each call replaces the list with a single EDSL step whose other fields are empty, so
            // the result is the same every time and the method always returns true.
            m_stepData = new List<SelFunctionBlock.StepData>();

            m_stepData.Add(
                    new SelFunctionBlock.StepData("", "", "", "EDSL", "", "", "", ""));

            return true;
        }
        #endregion

        #region " GenerateStateUseOutPortVariable Method "
        internal override bool GenerateStateUseOutPortVariable()
        {
            return base.GenerateStateUseOutPortVariable();
        }
        #endregion

        #region " CheckError Method "
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            return base.CheckError(propertyData);
        }
        #endregion


        #region " GeneratePropertyData Method "
        protected override void GeneratePropertyData() { }
        #endregion
    }
}
