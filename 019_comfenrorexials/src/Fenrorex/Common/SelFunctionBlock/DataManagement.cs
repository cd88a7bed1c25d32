using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Collections.Generic;

using Fenrorex.Common.SelFunctionBlock.Management;
using Fenrorex.Common.SelFunctionBlock.Data;

namespace Fenrorex.Common.SelFunctionBlock
{
    /// <summary>
    /// Class to manage input-output assignment, etc.
    /// </summary>
    public class DataManagement
    {
        // State of using out port flag
        private object m_lockStateUseOutPortFlag = new object();

        // State of using variable
        private object m_lockStateUseVariable = new object();

        // Quantity of the group axis that disables the range check
        private readonly int DisableCheckRangeGroupAxis = 0;

        // Quantity of the group axis
        private Int32 m_quantityGroupAxis;

        // IO Allocation Range Information
        private Collection<IoAllocationRangeData> m_ioAllocationRangeData;

        // IO Selected Function Information
        private Collection<IoSelectedFunctionData> m_ioSelectedFuunctionData;

        // IO Output Settings
        private Collection<IoOutSetting> m_ioOutSettingData;

        // Axis Parameter Information
        private Collection<AxisParameterData> m_axisParameterData;

        // State of using out port flag
        private StateUseOutPortFlag m_stateUseOutPortFlag;

        // State of using variable
        private StateUseVariable m_stateUseVariable;

        // Controller type
        private Management.CommonDefine.TypeController m_typeController;

        // State of whether project opens or not
        private bool m_connectedController;

        // Pattern to use group axis in SEP file
        private Collection<bool> m_patternAxisGroup;

        // State of completed the initalization data
        private bool m_completedInitialize;

        #region Class Method

        /// <summary>
        /// Initialize management data.
        /// </summary>
        /// <param name="typeController">Controller type</param>
        public void InitializeMagangementData(Management.CommonDefine.TypeController typeController)
        {
            // The controller data is loaded before any field is assigned, so a load failure leaves
            // the previous state untouched. A failure in the Int32 conversion comes after
            // m_typeController is set, and m_completedInitialize stays as it was.
            try
            {
                // Load defined controller data
                var defindedControllerData = DefinedControllerData.LoadDefinedContolloerData(typeController);

                // Controller type
                this.m_typeController = typeController;

                // Quantity of the group axis
                this.m_quantityGroupAxis = System.Convert.ToInt32(defindedControllerData.MaxQuantityAxisGroup);

                // IO Allocation Range Information
                this.m_ioAllocationRangeData = new Collection<IoAllocationRangeData>();

                // IO Selected Function Information
                this.m_ioSelectedFuunctionData = new Collection<IoSelectedFunctionData>();

                // IO Output Settings
                this.m_ioOutSettingData = new Collection<IoOutSetting>();

                // Axis Parameter Information
                this.m_axisParameterData = new Collection<AxisParameterData>();

                // The list always holds at least one entry. A quantity of 4 gives 1 + 3 = 4 slots.
                // A quantity of 0 skips the loop and leaves the single slot that the axis
                // accessors use in that case.
                this.m_axisParameterData.Add(new AxisParameterData());

                for (int index = 0; index < (this.m_quantityGroupAxis - 1); index++)
                {
                    this.m_axisParameterData.Add(new AxisParameterData());
                }

                // State of using out port flag
                this.m_stateUseOutPortFlag = new StateUseOutPortFlag();
                // Both usage-state objects are rebuilt for the new controller type, so counts and
                // comments from an earlier initialization are dropped here.
                this.m_stateUseOutPortFlag.InitializeData(typeController);

                // State of using variable
                this.m_stateUseVariable = new StateUseVariable();
                this.m_stateUseVariable.InitializeData(typeController);

                // State of whether project opens or not
                this.m_connectedController = false;

                // State of completed the initalization data
                this.m_completedInitialize = true;
            }
            catch
            {
                // The exception is rethrown with its original stack, so callers see the failure
                // from the loader or the state objects directly.
                throw;
            }
        }

        /// <summary>
        /// Initialize data of state out port and variable.
        /// </summary>
        /// <param name="typeController">Controller type</param>
        public void InitialStateOutPortVariableData(Management.CommonDefine.TypeController typeController)
        {
            // An undefined enum value is rejected before anything else runs, so no state is
            // touched in that case.
            if( !Enum.IsDefined(typeof(Management.CommonDefine.TypeController), typeController))
            {
                throw new ArgumentOutOfRangeException();
            }

            try
            {
                // Before InitializeMagangementData has finished once, this call does nothing.
                // Afterwards it resets only the out port and variable usage state. The IO
                // collections, axis data, pattern and ConnectedController are kept.
                if(this.m_completedInitialize)
                {
                    // State of using out port flag
                    this.m_stateUseOutPortFlag = new StateUseOutPortFlag();
                    this.m_stateUseOutPortFlag.InitializeData(typeController);

                    // State of using variable
                    this.m_stateUseVariable = new StateUseVariable();
                    this.m_stateUseVariable.InitializeData(typeController);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Set data of IO selected function.
        /// </summary>
        /// <param name="ioSelectedFunctionData">IO selected function</param>
        public void AddIoSelectedFunctionData(IoSelectedFunctionData ioSelectedFunctionData)
        {
            try
            {
                // A new instance built from the argument is stored, never the argument object
                // itself. Calling any Add, Get or Count method before InitializeMagangementData
                // hits a null collection.
                this.m_ioSelectedFuunctionData.Add(new IoSelectedFunctionData(ioSelectedFunctionData));
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Acquire data of IO selected function.
        /// </summary>
        /// <param name="index">Index</param>
        public IoSelectedFunctionData GetIoSelectedFunctionData(int index)
        {
            try
            {
                // The index is 1-based: index 1 reads element 0. Index 0 or Count + 1 throws
                // ArgumentOutOfRangeException from the collection indexer. Each call returns a new
                // instance.
                return new IoSelectedFunctionData(this.m_ioSelectedFuunctionData[index - 1]);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Count data of IO selected function.
        /// </summary>
        public int CountIoSelectedFunctionData()
        {
            try
            {
                return this.m_ioSelectedFuunctionData.Count;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Set data of IO allocation Range.
        /// </summary>
        /// <param name="ioAllocationRangeData">IO allocation Range</param>
        public void AddIoAllocationRangeData(IoAllocationRangeData ioAllocationRangeData)
        {
            try
            {
                // Same rule as the selected function data: a new instance built from the argument
                // is stored, and the list grows in call order.
                this.m_ioAllocationRangeData.Add(new IoAllocationRangeData(ioAllocationRangeData));
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Acquire data of IO allocation range.
        /// </summary>
        /// <param name="index">Index</param>
        public IoAllocationRangeData GetIoAllocationRangeData(int index)
        {
            try
            {
                // The index is 1-based here too, so 1 to Count is the valid range.
                return new IoAllocationRangeData(this.m_ioAllocationRangeData[index - 1]);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Count data of IO Allocation Range.
        /// </summary>
        public int CountIoAllocationRangeData()
        {
            try
            {
                return this.m_ioAllocationRangeData.Count;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Set IO Outpot Setting.
        /// </summary>
        /// <param name="ioOutSetting">IO Outpot Setting</param>
        public void AddIoOutSetting(IoOutSetting ioOutSetting)
        {
            try
            {
                this.m_ioOutSettingData.Add(new IoOutSetting(ioOutSetting));
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Acquire IO Outpot Setting.
        /// </summary>
        /// <param name="index">Index</param>
        public IoOutSetting GetIoOutSettingData(int index)
        {
            try
            {
                // The index is 1-based. An index of Count + 1 or more throws
                // ArgumentOutOfRangeException.
                return new IoOutSetting(this.m_ioOutSettingData[index - 1]);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Count data of IO Outpot Setting.
        /// </summary>
        public int CountIoOutSettingData()
        {
            try
            {
                return this.m_ioOutSettingData.Count;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Set axis parameter data.
        /// </summary>
        /// <param name="noGroupAxis">No. Group-axis</param>
        /// <param name="axisParameterData">Axis parameter data</param>
        public void SetAxisParameterData(int noGroupAxis, AxisParameterData axisParameterData)
        {
            try
            {
                int index = 0;

                // With a group axis quantity of 0 the range check is off, and every noGroupAxis
                // maps to slot 0. Otherwise noGroupAxis is 1-based: axis 3 goes to slot 2, and 0
                // or quantity + 1 throws ArgumentOutOfRangeException.
                if (this.m_quantityGroupAxis != this.DisableCheckRangeGroupAxis)
                {
                    index = noGroupAxis - 1;
                }

                // Unlike the Add methods, the caller's object itself is stored, so later changes
                // to it show up in this data.
                this.m_axisParameterData[index] = axisParameterData;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Acquire axis parameter data.
        /// </summary>
        /// <param name="noGroupAxis">No. Group-axis</param>
        public AxisParameterData GetAxisParameterData(int noGroupAxis)
        {
            AxisParameterData axisParameterData;

            try
            {
                int index = 0;

                // Same mapping as SetAxisParameterData, so a set and a get with the same
                // noGroupAxis always reach the same slot.
                if (this.m_quantityGroupAxis != this.DisableCheckRangeGroupAxis)
                {
                    index = noGroupAxis - 1;
                }

                // The stored object itself is returned, so changes made by the caller alter the
                // held data.
                axisParameterData = this.m_axisParameterData[index];
            }
            catch
            {
                throw;
            }

            return axisParameterData;
        }

        /// <summary>
        /// Set count of the using out port.
        /// </summary>
        /// <param name="noProgram">No of program</param>
        /// <param name="noOutPort">No. out port</param>
        /// <param name="count">Count up</param>
        public void SetStateUseOutPort(int noProgram, int noOutPort, ushort count)
        {
            try
            {
                // Until the flag state has finished initializing, the count is silently dropped
                // rather than raising an error.
                if (this.m_stateUseOutPortFlag.IsCompletedInitializeData)
                {
                    this.m_stateUseOutPortFlag.SetStateUseOutPortFlag(noProgram, noOutPort, count);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Acquire count of use out port.
        /// </summary>
        /// <param name="noProgram">No. program</param>
        /// <param name="noOutPort">No. out port</param>
        public ushort GetStateUseOutPort(int noProgram, int noOutPort)
        {
            // When the flag state is not initialized, 0 is returned, the same as a port with no
            // recorded use.
            ushort count = 0;

            try
            {
                if (this.m_stateUseOutPortFlag.IsCompletedInitializeData)
                {
                    count = this.m_stateUseOutPortFlag.GetStateUseOutPortFlag(noProgram, noOutPort);
                }
            }
            catch
            {
                throw;
            }

            return count;
        }

        /// <summary>
        /// Acquire list of using out port.
        /// </summary>
        /// <param name="typeOutPortFlag">Type of out port flag</param>
        /// <param name="noProgram">No. program</param>
        public Collection<ushort> GetStateUseOutPortList(Management.CommonDefine.TypeOutPortFlag typeOutPortFlag, int noProgram)
        {
            // An empty collection is returned, never null, when the flag state is not initialized.
            Collection<ushort> collection = new Collection<ushort>();

            try
            {
                if (this.m_stateUseOutPortFlag.IsCompletedInitializeData)
                {
                    collection = this.m_stateUseOutPortFlag.GetStateUseOutPortFlagList(typeOutPortFlag, noProgram);
                }
            }
            catch
            {
                throw;
            }

            return collection;
        }

        /// <summary>
        /// Set count of using the variable.
        /// </summary>
        /// <param name="noProgram">No. program</param>
        /// <param name="noVariable">No. variable</param>
        /// <param name="count">Count up</param>
        public void SetStateUseVariable(int noProgram, int noVariable, ushort count)
        {
            try
            {
                // Until the variable state has finished initializing, the count is silently
                // dropped.
                if (this.m_stateUseVariable.IsCompletedInitializeData)
                {
                    this.m_stateUseVariable.SetStateUseVariable(noProgram, noVariable, count);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Acquire count of using the variable.
        /// </summary>
        /// <param name="noProgram">No. program</param>
        /// <param name="noVariable">No. variable</param>
        public ushort GetStateUseVariable(int noProgram, int noVariable)
        {
            // When the variable state is not initialized, 0 is returned.
            ushort count = 0;

            try
            {
                if (this.m_stateUseVariable.IsCompletedInitializeData)
                {
                    count = this.m_stateUseVariable.GetStateUseVariable(noProgram, noVariable);
                }
            }
            catch
            {
                throw;
            }

            return count;
        }

        /// <summary>
        /// Acquire list of using variable.
        /// </summary>
        /// <param name="typeVariable">Variable type</param>
        /// <param name="noProgram">No. program</param>
        public Collection<ushort> GetStateUseVariableList(Management.CommonDefine.TypeVariable typeVariable, int noProgram)
        {
            // An empty collection is returned, never null, when the variable state is not
            // initialized.
            Collection<ushort> collection = new Collection<ushort>();

            try
            {
                if (this.m_stateUseVariable.IsCompletedInitializeData)
                {
                    collection = this.m_stateUseVariable.GetStateUseVariableList(typeVariable, noProgram);
                }
            }
            catch
            {
                throw;
            }

            return collection;
        }

        /// <summary>
        /// Set comment string to check using variable.
        /// </summary>
        /// <param name="noProgram">No. program</param>
        /// <param name="noVariable">No. variable</param>
        /// <param name="stepComment">Comment string to check using variable</param>
        public void SetCommentCheckStateUseVariable(int noProgram, int noVariable, string stepComment)
        {
            try
            {
                // The null check comes before the initialization guard, so a null comment throws
                // even when the call would otherwise do nothing.
                if (stepComment == null)
                {
                    throw new ArgumentNullException();
                }

                if (this.m_stateUseVariable.IsCompletedInitializeData)
                {
                    this.m_stateUseVariable.AddUseVariableComment(noProgram, noVariable, stepComment);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Delete comment string to check using variable.
        /// </summary>
        /// <param name="noProgram">No. program</param>
        /// <param name="noVariable">No. variable</param>
        /// <param name="stepComment">Comment string to check using variable</param>
        public void DeleteCommentCheckStateUseVariable(int noProgram, int noVariable, string stepComment)
        {
            try
            {
                // As in SetCommentCheckStateUseVariable, a null comment throws whether or not the
                // variable state is initialized.
                if (stepComment == null)
                {
                    throw new ArgumentNullException();
                }

                if (this.m_stateUseVariable.IsCompletedInitializeData)
                {
                    this.m_stateUseVariable.DeleteUseVariableComment(noProgram, noVariable, stepComment);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Acquire comment string to check using variable.
        /// </summary>
        /// <param name="noProgram">No. program</param>
        /// <param name="noVariable">No. variable</param>
        public System.Collections.ObjectModel.Collection<string> GetCommentCheckStateUseVariable(int noProgram, int noVariable)
        {
            // An empty collection is returned, never null, when the variable state is not
            // initialized.
            Collection<string> collection = new Collection<string>();

            try
            {
                if (this.m_stateUseVariable.IsCompletedInitializeData)
                {
                    collection = this.m_stateUseVariable.GetVariableComment(noProgram, noVariable);
                }
            }
            catch
            {
                throw;
            }

            return collection;
        }

        /// <summary>
        /// Acquire list of comment string to check using variable.
        /// </summary>
        /// <param name="typeVariable">Type of variable</param>
        /// <param name="noProgram">No. program</param>
        public IDictionary<int, Collection<string>> GetCommentCheckStateUseVariableList(Management.CommonDefine.TypeVariable typeVariable, int noProgram)
        {
            // An empty dictionary is returned, never null, when the variable state is not
            // initialized.
            IDictionary<int, Collection<string>> dictionary = new Dictionary<int, Collection<string>>();

            try
            {
                if (this.m_stateUseVariable.IsCompletedInitializeData)
                {
                    dictionary = this.m_stateUseVariable.GetUseVariableCommentList(typeVariable, noProgram);
                }
            }
            catch
            {
                throw;
            }

            return dictionary;
        }

        /// <summary>
        /// Set pattern to use group axis in SEP file.
        /// </summary>
        /// <param name="patternAxisGroup">Information of pattern to use group axis in SEP file</param>
        public void SetPatternAxisGroup(Collection<bool> patternAxisGroup)
        {
            try
            {
                // The caller's values are copied into a new list, so later edits to the argument
                // do not change the stored pattern. A null argument throws ArgumentNullException
                // from the List constructor.
                List<bool> list = new List<bool>(patternAxisGroup);

                this.m_patternAxisGroup = new Collection<bool>(list);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Acquire pattern to use group axis in SEP file.
        /// </summary>
        public Collection<bool> GetPatternAxisGroup()
        {
            List<bool> list;

            try
            {
                // The caller gets a fresh copy each time. Calling this before SetPatternAxisGroup
                // throws ArgumentNullException, because the field is still null.
                list = new List<bool>(this.m_patternAxisGroup);

            }
            catch
            {
                throw;
            }

            return new Collection<bool>(list);

        }

        #endregion Class Method

        #region Class Property

        /// <summary>
        /// Property of controller type.
        /// </summary>
        public Management.CommonDefine.TypeController TypeController
        {
            get { return this.m_typeController; }
        }

        /// <summary>
        /// Property of state of whether project opens or not.
        /// </summary>
        public bool ConnectedController
        {
            // InitializeMagangementData resets this to false, but InitialStateOutPortVariableData
            // leaves it alone.
            set { this.m_connectedController = value; }
            get { return this.m_connectedController; }
        }

        /// <summary>
        /// Property of state of completed the initalization data.
        /// </summary>
        public bool CompletedInitialize
        {
            // This becomes true only after every step of InitializeMagangementData has succeeded.
            // Nothing here sets it back to false.
            get { return this.m_completedInitialize; }
        }

        #endregion Class Property
    }
}
