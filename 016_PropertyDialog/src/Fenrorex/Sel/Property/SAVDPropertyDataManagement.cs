/*
 * Describes one block's velocity and acceleration settings as an ordered list of property formats,
 * checks edited values against that list, and turns the stored values into program steps.
 * GeneratePropertyData appends the entries to m_propertyDataFormat in a fixed order. Every other
 * member assumes that the position m_identifierIndexer.IndexOf gives for an identifier is also
 * that entry's position in m_propertyDataFormat and in any collection a caller passes in.
 * CheckError first confirms that a caller's collection lines up with the formats, then
 * CheckSetAvdData runs only the range checks that apply to the chosen velocity and acceleration
 * types and returns messages keyed by position. Once m_isCompletedSetting is set,
 * PropertyToProgram rebuilds m_stepData from PropertyToAVDProgram, which reads the stored values
 * rather than a caller's collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using Fenrorex.Sel.SelFunctionBlock;
using Fenrorex.Sel.Property.Properties;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// Class for managing AVD value
    /// </summary>
    public class SAVDPropertyDataManagement: BasePropertyDataManagement
    {
        /// <summary>
        /// Because the parameterless constructor is private, outside code must supply a controller
        /// type. This one fixes the type at 23, which is not one of the types 17, 20 or 21 that
        /// GenerateAVDPropertyData treats specially.
        /// </summary>
        private SAVDPropertyDataManagement()
            :base((byte)23)
        {
        }

        /// <summary>
        /// Constructor for AVD property.
        /// </summary>
        /// <param name="typeController">Controller type number.</param>
        public SAVDPropertyDataManagement(byte typeController)
            :base(typeController)
        {
        }

        /// <summary>
        /// Check completed for setting and convert property value to program.
        /// </summary>
        /// <returns>Return true if property value is completed for setting.</returns>
        internal override bool PropertyToProgram()
        {
            // Returns false and leaves m_stepData as it was while m_isCompletedSetting is false,
            // so callers keep the earlier steps until the settings are complete.
            bool result = false;
            if (m_isCompletedSetting == true)
            {
                // reset content
                this.m_stepData = new List<StepData>();
                // Generate to program from propertydata
                this.m_stepData.AddRange(this.PropertyToAVDProgram());

                // The result is true whenever the steps were rebuilt, even if none were produced.
                // For example, velocity type 2 with acceleration type 1 gives an empty m_stepData
                // and still returns true.
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Use base.GenerateStateUseOutPortVariable method.
        /// </summary>
        /// <returns>Return the result of the base method.</returns>
        internal override bool GenerateStateUseOutPortVariable()
        {
            // Adds nothing to the base behaviour; the call and its result are passed straight
            // through.
            return base.GenerateStateUseOutPortVariable();
        }

        /// <summary>
        /// Error check method for AVD property.
        /// </summary>
        /// <param name="propertyData">Check parameter.</param>
        /// <returns>Return of the error check result.If it has no problem, Dictionary do not have value.</returns>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            // Validates in two stages. First the shape of propertyData is compared against
            // m_propertyDataFormat, then the values go through CheckSetAvdData. Shape problems are
            // thrown as exceptions, while values out of range come back as messages keyed by
            // position.
            Dictionary<int, string> result = new Dictionary<int, string>();
            try
            {
                if (propertyData == null)
                {
                    // A null collection is reported by exception rather than as an entry in the
                    // result.
                    throw new ArgumentNullException();
                }

                // Identifiers are compared position by position over the format count, because
                // every later check addresses propertyData with positions taken from
                // m_identifierIndexer. A shorter collection fails here when its indexer is read
                // past the end, and extra trailing entries are never looked at.
                for (int i = 0; i < m_propertyDataFormat.Count; i++)
                {
                    if (propertyData[i].PropertyIdentifier != m_propertyDataFormat[i].PropertyIdentifier)
                    {
                        // A collection of the right length with an identifier out of place is
                        // rejected, since the range checks would otherwise read another entry's
                        // value.
                        throw new ArgumentException();
                    }
                }

                // Check error method.
                result = CheckSetAvdData(propertyData);
            }
            catch
            {
                // Exceptions from the checks reach the caller unchanged, for example a
                // FormatException when a mode or range value is non-numeric text.
                throw;
            }


            // An empty dictionary means every checked value is within its range.
            return result;
        }

        /// <summary>
        /// Check Velocity Proportion setting value.
        /// </summary>
        /// <param name="propertyData">Input property data.</param>
        /// <returns>Check result for Velocity Proportion setting value.If it has no problem, return string.Empty.</returns>
        internal string CheckProportionVels(Collection<PropertyData> propertyData = null)
        {
            //Identifier check.
            int index = m_identifierIndexer.IndexOf(Resources.ProportionVelsIdentifier);
            // A negative index means m_identifierIndexer has no entry for this identifier. That is
            // treated as a caller error, not as a failed check.
            if (index < 0)
            {
                //Contoroller setting no ProportionVels.
                throw new ArgumentOutOfRangeException();
            }

            Collection<PropertyData> deltaPropertyData;
            string ret = string.Empty;

            // With no collection passed, the check runs on a snapshot built from the current
            // formats through GetPropertyData. This lets the same method validate either edited
            // values or the stored ones.
            if (propertyData != null)
            {
                deltaPropertyData = propertyData;
            }
            else
            {
                deltaPropertyData = new Collection<PropertyData>();
                foreach(PropertyDataFormat format in m_propertyDataFormat)
                {
                    deltaPropertyData.Add(format.GetPropertyData());
                }
            }

            if (string.IsNullOrEmpty(Convert.ToString(deltaPropertyData[index].PropertyValue)) == false)
            {
                // check min-max value
                if (Convert.ToDouble(deltaPropertyData[index].PropertyValue) < m_propertyDataFormat[index].PropertyMinValue || m_propertyDataFormat[index].PropertyMaxValue < Convert.ToDouble(deltaPropertyData[index].PropertyValue))
                {
                    // Both bounds are inclusive. For example, with a minimum of 1 and a maximum of
                    // 100, the value 100 passes, while 150 yields ErrorString001, a line break and
                    // the text 1-100.
                    ret = Resources.ErrorString001 +  "\r\n" + m_propertyDataFormat[index].PropertyMinValue + "-" + m_propertyDataFormat[index].PropertyMaxValue;
                }
            }
            // An empty string means the value passed or was not set.
            return ret;
        }


        /// <summary>
        /// Check Acceleration Proportion setting value.
        /// </summary>
        /// <param name="propertyData">Input property data.</param>
        /// <returns>Check result for Acceleration Proportion setting value.If it has no problem, return string.Empty.</returns>
        internal string CheckProportionAccs(Collection<PropertyData> propertyData = null)
        {
            //Identifier check.
            int index = m_identifierIndexer.IndexOf(Resources.ProportionAccsIdentifier);
            // Same range check, applied to the ProportionAccs entry. CheckSetAvdData calls it only
            // in acceleration type 0, and only when that entry's stored format is enabled.
            if (index < 0)
            {
                //Contoroller setting no ProportionAccs.
                throw new ArgumentOutOfRangeException();
            }

            Collection<PropertyData> deltaPropertyData;
            string ret = string.Empty;

            // The caller's collection is read at the same index as m_propertyDataFormat, so it
            // must be in format order, which CheckError confirms before calling here.
            if (propertyData != null)
            {
                deltaPropertyData = propertyData;
            }
            else
            {
                deltaPropertyData = new Collection<PropertyData>();
                foreach (PropertyDataFormat format in m_propertyDataFormat)
                {
                    deltaPropertyData.Add(format.GetPropertyData());
                }
            }

            if (string.IsNullOrEmpty(Convert.ToString(deltaPropertyData[index].PropertyValue)) == false)
            {
                // check min-max value
                if (Convert.ToDouble(deltaPropertyData[index].PropertyValue) < m_propertyDataFormat[index].PropertyMinValue || m_propertyDataFormat[index].PropertyMaxValue < Convert.ToDouble(deltaPropertyData[index].PropertyValue))
                {
                    // The message shows the format's bounds, not the rejected value.
                    ret = Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[index].PropertyMinValue + "-" + m_propertyDataFormat[index].PropertyMaxValue;
                }
            }
            return ret;
        }

        /// <summary>
        /// Check Deceleration Proportion setting value.
        /// </summary>
        /// <param name="propertyData">Input property data.</param>
        /// <returns>Check result for Deceleration Proportion setting value.If it has no problem, return string.Empty.</returns>
        internal string CheckProportionDcls(Collection<PropertyData> propertyData = null)
        {
            //Identifier check.
            int index = m_identifierIndexer.IndexOf(Resources.ProportionDclsIdentifier);
            // Same range check for ProportionDcls. It is reached from CheckSetAvdData under the
            // same conditions as the ProportionAccs check, and only after it.
            if (index < 0)
            {
                //Contoroller setting no ProportionDcls.
                throw new ArgumentOutOfRangeException();
            }

            Collection<PropertyData> deltaPropertyData;
            string ret = string.Empty;

            if (propertyData != null)
            {
                deltaPropertyData = propertyData;
            }
            else
            {
                // The check only reads the snapshot or the caller's collection; nothing is written
                // back to the formats.
                deltaPropertyData = new Collection<PropertyData>();
                foreach (PropertyDataFormat format in m_propertyDataFormat)
                {
                    deltaPropertyData.Add(format.GetPropertyData());
                }
            }

            if (string.IsNullOrEmpty(Convert.ToString(deltaPropertyData[index].PropertyValue)) == false)
            {
                // check min-max value
                if (Convert.ToDouble(deltaPropertyData[index].PropertyValue) < m_propertyDataFormat[index].PropertyMinValue || m_propertyDataFormat[index].PropertyMaxValue < Convert.ToDouble(deltaPropertyData[index].PropertyValue))
                {
                    ret = Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[index].PropertyMinValue + "-" + m_propertyDataFormat[index].PropertyMaxValue;
                }
            }
            return ret;
        }
        /// <summary>
        /// Check Velocity Data value.
        /// </summary>
        /// <param name="propertyData">Input property data.</param>
        /// <returns>Check result for Velocity Data value.If it has no problem, return string.Empty.</returns>
        internal string CheckVelocityData(Collection<PropertyData> propertyData = null)
        {
            //Identifier check.
            int index = m_identifierIndexer.IndexOf(Resources.VelocityDataIdentifier);
            // Range check for VelocityData. CheckSetAvdData calls it only when the velocity type
            // is 0, and there it runs whether or not ProportionVels is enabled.
            if (index < 0)
            {
                //Contoroller setting no VelocityData.
                throw new ArgumentOutOfRangeException();
            }

            Collection<PropertyData> deltaPropertyData;
            string ret = string.Empty;

            if (propertyData != null)
            {
                deltaPropertyData = propertyData;
            }
            else
            {
                deltaPropertyData = new Collection<PropertyData>();
                foreach (PropertyDataFormat format in m_propertyDataFormat)
                {
                    deltaPropertyData.Add(format.GetPropertyData());
                }
            }

            // A value exactly at the minimum or maximum passes, because only strict comparisons
            // reject it.
            if (string.IsNullOrEmpty(Convert.ToString(deltaPropertyData[index].PropertyValue)) == false)
            {
                // check min-max value
                if (Convert.ToDouble(deltaPropertyData[index].PropertyValue) < m_propertyDataFormat[index].PropertyMinValue || m_propertyDataFormat[index].PropertyMaxValue < Convert.ToDouble(deltaPropertyData[index].PropertyValue))
                {
                    ret = Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[index].PropertyMinValue + "-" + m_propertyDataFormat[index].PropertyMaxValue;
                }
            }
            return ret;
        }

        /// <summary>
        /// Check Acceleration Data value.
        /// </summary>
        /// <param name="propertyData">Input property data.</param>
        /// <returns>Check result for Acceleration Data value.If it has no problem, return string.Empty.</returns>
        internal string CheckAccelerationData(Collection<PropertyData> propertyData = null)
        {
            //Identifier check.
            int index = m_identifierIndexer.IndexOf(Resources.AccelerationDataIdentifier);
            // Range check for AccelerationData. CheckSetAvdData calls it whenever the acceleration
            // type is 0, whatever the enabled state of the proportion entries.
            if (index < 0)
            {
                //Contoroller setting no AccelerationData.
                throw new ArgumentOutOfRangeException();
            }

            Collection<PropertyData> deltaPropertyData;
            string ret = string.Empty;

            if (propertyData != null)
            {
                deltaPropertyData = propertyData;
            }
            else
            {
                deltaPropertyData = new Collection<PropertyData>();
                foreach (PropertyDataFormat format in m_propertyDataFormat)
                {
                    deltaPropertyData.Add(format.GetPropertyData());
                }
            }

            if (string.IsNullOrEmpty(Convert.ToString(deltaPropertyData[index].PropertyValue)) == false)
            {
                // check min-max value
                if (Convert.ToDouble(deltaPropertyData[index].PropertyValue) < m_propertyDataFormat[index].PropertyMinValue || m_propertyDataFormat[index].PropertyMaxValue < Convert.ToDouble(deltaPropertyData[index].PropertyValue))
                {
                    // For this entry the bounds come from a format whose step is 0.01, so the text
                    // after the line break can hold fractional bounds.
                    ret = Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[index].PropertyMinValue + "-" + m_propertyDataFormat[index].PropertyMaxValue;
                }
            }
            return ret;
        }

        /// <summary>
        /// Check Deceleration Data value.
        /// </summary>
        /// <param name="propertyData">Input property data.</param>
        /// <returns>Check result for Deceleration Data value.If it has no problem, return string.Empty.</returns>
        internal string CheckDecelerationData(Collection<PropertyData> propertyData = null)
        {
            //Identifier check.
            int index = m_identifierIndexer.IndexOf(Resources.DecelerationDataIdentifier);
            // Range check for DecelerationData. It runs right after the AccelerationData check, so
            // both can report in the same call.
            if (index < 0)
            {
                //Contoroller setting no DecelerationData.
                throw new ArgumentOutOfRangeException();
            }

            Collection<PropertyData> deltaPropertyData;
            string ret = string.Empty;

            if (propertyData != null)
            {
                deltaPropertyData = propertyData;
            }
            else
            {
                deltaPropertyData = new Collection<PropertyData>();
                foreach (PropertyDataFormat format in m_propertyDataFormat)
                {
                    deltaPropertyData.Add(format.GetPropertyData());
                }
            }

            if (string.IsNullOrEmpty(Convert.ToString(deltaPropertyData[index].PropertyValue)) == false)
            {
                // check min-max value
                if (Convert.ToDouble(deltaPropertyData[index].PropertyValue) < m_propertyDataFormat[index].PropertyMinValue || m_propertyDataFormat[index].PropertyMaxValue < Convert.ToDouble(deltaPropertyData[index].PropertyValue))
                {
                    ret = Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[index].PropertyMinValue + "-" + m_propertyDataFormat[index].PropertyMaxValue;
                }
            }
            return ret;
        }

        /// <summary>
        /// Check Proportion VLMX setting value.
        /// </summary>
        /// <param name="propertyData">Input property data.</param>
        /// <returns>Check result for Proportion VLMX setting value.If it has no problem, return string.Empty.</returns>
        internal string CheckProportionVlmx(Collection<PropertyData> propertyData = null)
        {
            //Identifier check.
            int index = m_identifierIndexer.IndexOf(Resources.ProportionVlmxIdentifier);
            // Range check for ProportionVlmx. CheckSetAvdData calls it only when the velocity type
            // is 1, the type in which its value becomes the OVRD argument.
            if (index < 0)
            {
                //Contoroller setting no ProportionVlmx.
                throw new ArgumentOutOfRangeException();
            }

            Collection<PropertyData> deltaPropertyData;
            string ret = string.Empty;

            if (propertyData != null)
            {
                deltaPropertyData = propertyData;
            }
            else
            {
                deltaPropertyData = new Collection<PropertyData>();
                foreach (PropertyDataFormat format in m_propertyDataFormat)
                {
                    deltaPropertyData.Add(format.GetPropertyData());
                }
            }

            if (string.IsNullOrEmpty(Convert.ToString(deltaPropertyData[index].PropertyValue)) == false)
            {
                // check min-max value
                if (Convert.ToDouble(deltaPropertyData[index].PropertyValue) < m_propertyDataFormat[index].PropertyMinValue || m_propertyDataFormat[index].PropertyMaxValue < Convert.ToDouble(deltaPropertyData[index].PropertyValue))
                {
                    ret = Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[index].PropertyMinValue + "-" + m_propertyDataFormat[index].PropertyMaxValue;
                }
            }
            return ret;
        }

        /// <summary>
        /// Convert propertydata to program
        /// </summary>
        /// <returns>StepData of program.</returns>
        protected internal List<StepData> PropertyToAVDProgram()
        {
            //Declaration DataList
            List<StepData> dataList = new List<StepData>();

            // Make program for AVD
            // Velocity setting (VEL or OVRD)
            if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeSettingVelIdentifier)].PropertyValue).Equals(0))
            {
                // VEL mode
                if (m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.ProportionVelsIdentifier)].IsEnabled)
                {
                    // Modes are read from m_propertyDataFormat, and a null type value converts to
                    // 0, which selects this branch. In velocity type 0 a VCCS step carrying the
                    // ProportionVels value comes first, but only when that entry's format is
                    // enabled.
                    string outStringVCCS = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.ProportionVelsIdentifier)].PropertyValue);
                    dataList.Add(new StepData(string.Empty, string.Empty, string.Empty, "VCCS", outStringVCCS, string.Empty, string.Empty, string.Empty));
                }
                // VEL is always written in velocity type 0. If VelocityData is unset, its argument
                // is an empty string.
                string outStringVelocityData = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.VelocityDataIdentifier)].PropertyValue);
                // Each step places the command in the fourth StepData argument and its value in
                // the fifth; the other arguments stay empty.
                dataList.Add(new StepData(string.Empty, string.Empty, string.Empty, "VEL", outStringVelocityData, string.Empty, string.Empty, string.Empty));

            }
            else if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeSettingVelIdentifier)].PropertyValue).Equals(1))
            {
                // OVRD Mode
                if (m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.ProportionVelsIdentifier)].IsEnabled)
                {
                    // Velocity type 1 repeats the optional VCCS step. Any other type, such as 2,
                    // adds no velocity steps at all.
                    string outStringVCCS = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.ProportionVelsIdentifier)].PropertyValue);
                    dataList.Add(new StepData(string.Empty, string.Empty, string.Empty, "VCCS", outStringVCCS, string.Empty, string.Empty, string.Empty));
                }
                // VLMX is written with no argument and always precedes OVRD. This branch therefore
                // yields VCCS (if enabled), VLMX, OVRD.
                dataList.Add(new StepData(string.Empty, string.Empty, string.Empty, "VLMX", string.Empty, string.Empty, string.Empty, string.Empty));
                string outStringOVRD = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.ProportionVlmxIdentifier)].PropertyValue);
                dataList.Add(new StepData(string.Empty, string.Empty, string.Empty, "OVRD", outStringOVRD, string.Empty, string.Empty, string.Empty));

            }

            // Acceleration setting (ACC and DCL or DCLS)
            if (Convert.ToInt32(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeSettingAccDclIdentifier)].PropertyValue).Equals(0))
            {
                // ACC and DCL mode
                if (m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.ProportionAccsIdentifier)].IsEnabled)
                {
                    // In acceleration type 0 the order is ACCS and DCLS when each is enabled, then
                    // ACC and DCL. Any other acceleration type adds no acceleration steps.
                    string outStringACCS = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.ProportionAccsIdentifier)].PropertyValue);
                    dataList.Add(new StepData(string.Empty, string.Empty, string.Empty, "ACCS", outStringACCS, string.Empty, string.Empty, string.Empty));

                }
                if (m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.ProportionDclsIdentifier)].IsEnabled)
                {
                    string outStringDCLS = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.ProportionDclsIdentifier)].PropertyValue);
                    dataList.Add(new StepData(string.Empty, string.Empty, string.Empty, "DCLS", outStringDCLS, string.Empty, string.Empty, string.Empty));

                }
                // Values are written as stored, with no range check here. Validation happens only
                // through CheckError and the Check methods.
                string outStringACC = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.AccelerationDataIdentifier)].PropertyValue);
                dataList.Add(new StepData(string.Empty, string.Empty, string.Empty, "ACC", outStringACC, string.Empty, string.Empty, string.Empty));
                string outStringDCL = Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DecelerationDataIdentifier)].PropertyValue);
                dataList.Add(new StepData(string.Empty, string.Empty, string.Empty, "DCL", outStringDCL, string.Empty, string.Empty, string.Empty));

            }

            // For example, velocity type 0 with ProportionVels enabled at 50 and VelocityData 200,
            // plus acceleration type 1, yields two steps: VCCS 50 then VEL 200.
            return dataList;
        }
        
        /// <summary>
        /// Generate AVD Property Data List.
        /// </summary>
        protected internal void GenerateAVDPropertyData()
        {
            //TypeSettingVel
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.TypeSettingVelIdentifier, 2, Resources.TypeSettingVelName, 0, 0, 0,
                new List<string>() { Resources.TypeSettingVel001, Resources.TypeSettingVel002, Resources.TypeSettingVel003 }, PropertyDataFormat.EditType.Combo, true,
                null, PropertyDataFormat.LinkOpeType.Equal, null, true, string.Empty));

            //ProportionVels
            if (m_typeController == 17 || m_typeController == 20 || m_typeController == 21)
            {
                // Controller types 17, 20 and 21 get this entry with both boolean arguments true,
                // and all other types get them false. Its link names TypeSettingVel with NotEqual
                // and 2, matching PropertyToAVDProgram, which writes VCCS only in velocity types 0
                // and 1.
                m_propertyDataFormat.Add(new PropertyDataFormat(Resources.ProportionVelsIdentifier, null, Resources.ProportionVelsName, 100, 1, 0, null, PropertyDataFormat.EditType.Num, true,
                    Resources.TypeSettingVelIdentifier, PropertyDataFormat.LinkOpeType.NotEqual, 2, true, string.Empty));
            }
            else
            {
                // The entry is added even in its disabled form, so later entries keep the same
                // positions for every controller type. Entries are appended in this order, which
                // fixes the positions used as error keys.
                m_propertyDataFormat.Add(new PropertyDataFormat(Resources.ProportionVelsIdentifier, null, Resources.ProportionVelsName, 100, 1, 0, null, PropertyDataFormat.EditType.Num, false,
                    Resources.TypeSettingVelIdentifier, PropertyDataFormat.LinkOpeType.NotEqual, 2, false, string.Empty));
            }


            //VelocityData
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.VelocityDataIdentifier, null, Resources.VelocityDataName, 9999, 1, 0, null, PropertyDataFormat.EditType.Num, true,
                Resources.TypeSettingVelIdentifier, PropertyDataFormat.LinkOpeType.Equal, 0, true, string.Empty));

            //ProportionVlmx
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.ProportionVlmxIdentifier, null, Resources.ProportionVlmxName, 100, 1, 0, null, PropertyDataFormat.EditType.Num, true,
                Resources.TypeSettingVelIdentifier, PropertyDataFormat.LinkOpeType.Equal, 1, true, string.Empty));

            //TypeSettingAccDcl
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.TypeSettingAccDclIdentifier, 1, Resources.TypeSettingAccDclName, 0, 0, 0,
                new List<string>() { Resources.TypeSettingAccDcl001, Resources.TypeSettingAccDcl003 }, PropertyDataFormat.EditType.Combo, true,
                null, PropertyDataFormat.LinkOpeType.Equal, null, true, string.Empty));

            //proportionAccs
            if (m_typeController == 17 || m_typeController == 20 || m_typeController == 21)
            {
                // ProportionAccs follows the same controller split. It is linked to
                // TypeSettingAccDcl with Equal and 0, the only acceleration type in which ACCS can
                // be written.
                m_propertyDataFormat.Add(new PropertyDataFormat(Resources.ProportionAccsIdentifier, null, Resources.ProportionAccsName, 100, 1, 0, null, PropertyDataFormat.EditType.Num, true,
                    Resources.TypeSettingAccDclIdentifier, PropertyDataFormat.LinkOpeType.Equal, 0, true, string.Empty));
            }
            else
            {
                // As with ProportionVels, the disabled form still takes a position, so
                // ProportionDcls and the data entries after it do not shift.
                m_propertyDataFormat.Add(new PropertyDataFormat(Resources.ProportionAccsIdentifier, null, Resources.ProportionAccsName, 100, 1, 0, null, PropertyDataFormat.EditType.Num, false,
                    Resources.TypeSettingAccDclIdentifier, PropertyDataFormat.LinkOpeType.Equal, 0, false, string.Empty));
            }


            //proportionDcls
            if (m_typeController == 17 || m_typeController == 20 || m_typeController == 21)
            {
                // ProportionDcls mirrors ProportionAccs in both its controller split and its link
                // to acceleration type 0.
                m_propertyDataFormat.Add(new PropertyDataFormat(Resources.ProportionDclsIdentifier, null, Resources.ProportionDclsName, 100, 1, 0, null, PropertyDataFormat.EditType.Num, true,
                    Resources.TypeSettingAccDclIdentifier, PropertyDataFormat.LinkOpeType.Equal, 0, true, string.Empty));
            }
            else
            {
                // For other controller types, IsEnabled on this entry decides in
                // PropertyToAVDProgram and CheckSetAvdData whether DCLS is written and checked.
                m_propertyDataFormat.Add(new PropertyDataFormat(Resources.ProportionDclsIdentifier, null, Resources.ProportionDclsName, 100, 1, 0, null, PropertyDataFormat.EditType.Num, false,
                    Resources.TypeSettingAccDclIdentifier, PropertyDataFormat.LinkOpeType.Equal, 0, false, string.Empty));
            }


            //AccelerationData
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.AccelerationDataIdentifier, null, Resources.AccelerationDataName, 9.99, 0.01, 2, null, PropertyDataFormat.EditType.Num, true,
                Resources.TypeSettingAccDclIdentifier, PropertyDataFormat.LinkOpeType.Equal, 0, true, string.Empty));

            //DecelerationData
            m_propertyDataFormat.Add(new PropertyDataFormat(Resources.DecelerationDataIdentifier, null, Resources.DecelerationDataName, 9.99, 0.01, 2, null, PropertyDataFormat.EditType.Num, true,
                Resources.TypeSettingAccDclIdentifier, PropertyDataFormat.LinkOpeType.Equal, 0, true, string.Empty));


        }

        /// <summary>
        /// Check method of AVD property.
        /// </summary>
        /// <param name="propertyData">check paramater.</param>
        /// <returns>Return of the error check result.If it has no problem, Dictionary do not have value.</returns>
        protected internal Dictionary<int, string> CheckSetAvdData(Collection<PropertyData> propertyData)
        {
            // Keys are positions from m_identifierIndexer, so a caller can tie each message to its
            // entry. Each key is added at most once per call, because the velocity branches
            // exclude each other and each identifier is checked once.
            Dictionary<int, string> retList = new Dictionary<int, string>();
            string ret = string.Empty;

            // Velocity checker
            if (Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.TypeSettingVelIdentifier)].PropertyValue).Equals(0))
            {
                // VEL mode
                if (m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.ProportionVelsIdentifier)].IsEnabled)
                {
                    // The mode comes from the caller's propertyData, but whether the proportion
                    // entry is checked follows IsEnabled on the stored format. A disabled entry is
                    // therefore never checked, even if the caller supplies a value.
                    ret = CheckProportionVels(propertyData);
                    if (ret != string.Empty)
                    {
                        retList.Add(m_identifierIndexer.IndexOf(Resources.ProportionVelsIdentifier), ret);
                        ret = string.Empty;
                    }
                }
                // Velocity Data
                ret = CheckVelocityData(propertyData);
                // A failing VelocityData check is recorded alongside any ProportionVels message,
                // so both can appear together.
                if (ret != string.Empty)
                {
                    retList.Add(m_identifierIndexer.IndexOf(Resources.VelocityDataIdentifier), ret);
                    ret = string.Empty;
                }
            }
            else if (Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.TypeSettingVelIdentifier)].PropertyValue).Equals(1))
            {
                // OVRD Mode
                if (m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.ProportionVelsIdentifier)].IsEnabled)
                {
                    ret = CheckProportionVels(propertyData);
                    if (ret != string.Empty)
                    {
                        retList.Add(m_identifierIndexer.IndexOf(Resources.ProportionVelsIdentifier), ret);
                        ret = string.Empty;
                    }
                }
                // Proportion VLMX
                ret = CheckProportionVlmx(propertyData);
                // A velocity type other than 0 or 1 skips every velocity check, so values for
                // entries the chosen type does not use are never reported.
                if (ret != string.Empty)
                {
                    retList.Add(m_identifierIndexer.IndexOf(Resources.ProportionVlmxIdentifier), ret);
                    ret = string.Empty;
                }

            }

            // Acceleration and Deceleration checker
            if (Convert.ToInt32(propertyData[m_identifierIndexer.IndexOf(Resources.TypeSettingAccDclIdentifier)].PropertyValue).Equals(0))
            {
                // ACC and DCL mode
                if (m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.ProportionAccsIdentifier)].IsEnabled)
                {
                    // The ACCS check follows the same rule as VCCS, consulting the stored format's
                    // IsEnabled rather than the caller's data.
                    ret = CheckProportionAccs(propertyData);
                    if (ret != string.Empty)
                    {
                        retList.Add(m_identifierIndexer.IndexOf(Resources.ProportionAccsIdentifier), ret);
                        ret = string.Empty;
                    }

                }
                if (m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.ProportionDclsIdentifier)].IsEnabled)
                {
                    ret = CheckProportionDcls(propertyData);
                    if (ret != string.Empty)
                    {
                        retList.Add(m_identifierIndexer.IndexOf(Resources.ProportionDclsIdentifier), ret);
                        ret = string.Empty;
                    }

                }
                // ACC and DCL are checked in acceleration type 0 regardless of the proportion
                // entries. Any other acceleration type skips all four checks.
                ret = CheckAccelerationData(propertyData);
                if (ret != string.Empty)
                {
                    retList.Add(m_identifierIndexer.IndexOf(Resources.AccelerationDataIdentifier), ret);
                    ret = string.Empty;
                }
                ret = CheckDecelerationData(propertyData);
                if (ret != string.Empty)
                {
                    retList.Add(m_identifierIndexer.IndexOf(Resources.DecelerationDataIdentifier), ret);
                    ret = string.Empty;
                }

            }
            // return error result for check.
            return retList;
        }


        /// <summary>
        /// Each of these properties reads or writes one stored value by identifier, and the
        /// identifier must be present in m_identifierIndexer. Getters pass the value through
        /// Convert.ToString, so null comes back as an empty string.
        /// </summary>
        internal string TypeSettingVel 
        { 
            get 
            { 
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeSettingVelIdentifier)].PropertyValue); 
            }
            set 
            { 
                // The setter stores the text as given, with no check. PropertyToAVDProgram and
                // CheckSetAvdData parse this value with Convert.ToInt32, so text that is not an
                // integer makes them throw.
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeSettingVelIdentifier)].PropertyValue = value; 
            }
        }
        /// <summary>
        /// Setting ProportionVels changes the argument written with VCCS, but not whether VCCS is
        /// written; that depends on IsEnabled.
        /// </summary>
        internal string ProportionVels
        {
            get
            {
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.ProportionVelsIdentifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.ProportionVelsIdentifier)].PropertyValue = value;
            }
        }
        /// <summary>
        /// VelocityData becomes the VEL argument, and only in velocity type 0.
        /// </summary>
        internal string VelocityData 
        { 
            get
            {
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.VelocityDataIdentifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.VelocityDataIdentifier)].PropertyValue = value;
            }
        }
        /// <summary>
        /// ProportionVlmx feeds the OVRD step in velocity type 1, not the VLMX step, which is
        /// always written without an argument.
        /// </summary>
        internal string ProportionVlmx 
        { 
            get
            {
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.ProportionVlmxIdentifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.ProportionVlmxIdentifier)].PropertyValue = value;
            }
        }
        /// <summary>
        /// Like TypeSettingVel, this value is parsed as an integer elsewhere; only 0 produces
        /// acceleration steps and checks.
        /// </summary>
        internal string TypeSettingAccDcl 
        { 
            get 
            {
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeSettingAccDclIdentifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.TypeSettingAccDclIdentifier)].PropertyValue = value;
            }
        }
        /// <summary>
        /// Used as the ACCS argument when the entry is enabled and the acceleration type is 0.
        /// </summary>
        internal string ProportionAccs
        {
            get
            {
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.ProportionAccsIdentifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.ProportionAccsIdentifier)].PropertyValue = value;
            }
        }
        /// <summary>
        /// Used as the DCLS argument under the same conditions as ProportionAccs.
        /// </summary>
        internal string ProportionDcls
        {
            get
            {
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.ProportionDclsIdentifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.ProportionDclsIdentifier)].PropertyValue = value;
            }
        }
        /// <summary>
        /// Written as the ACC argument in acceleration type 0; the stored text is not range-checked
        /// on assignment.
        /// </summary>
        internal string AccelerationData 
        { 
            get
            {
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.AccelerationDataIdentifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.AccelerationDataIdentifier)].PropertyValue = value;
            }
        }
        /// <summary>
        /// Written as the DCL argument right after ACC in acceleration type 0.
        /// </summary>
        internal string DecelerationData 
        { 
            get
            {
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DecelerationDataIdentifier)].PropertyValue);
            }
            set
            {
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.DecelerationDataIdentifier)].PropertyValue = value;
            }
        }

        /// <summary>
        /// Generate setting value for each controll.
        /// </summary>
        protected override void GeneratePropertyData()
        {
            // Entries are appended to m_propertyDataFormat, so each entry's position comes from
            // the order in GenerateAVDPropertyData.
            GenerateAVDPropertyData();
        }
    }
}
