using System;
using System.IO;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Reflection;
using System.Xml.Serialization;
using System.Text;

using Fenrorex.Common.SelFunctionBlock.Management;

namespace Fenrorex.Common.SelFunctionBlock.Data
{
    /// <summary>
    /// Class of defined controller data.
    /// </summary>
    [DataContractAttribute]
    public class DefinedControllerData
    {
        #region Class MemberVariables

        // Maximum quantity of registed axis group
        private uint m_maxQuantityAxisGroup = 0;

        // Maximum quantity of registed axis group task
        private uint m_maxQuantityTask = 0;

        // Maximum quantity of axis
        private byte m_maxQuantityAxis = 8;

        // Quantity of program in SEP file.
        private uint m_quantityProgram = 255;

        // State of enabled global integer variable 2 in expansion instruction
        private bool m_enabledGlobaleIntegerVariable2 = true;

        // Maximum length of step comment
        private uint m_maxLengthStepComment = 18;

        // Minimum assignment number of global integer variable
        private Collection<int> m_minNoGlobalIntegerVariable = new Collection<int>();
        
        // Maximum assignment number of global integer variable
        private Collection<int> m_maxNoGlobalIntegerVariable = new Collection<int>();

        // Minimum assignment number of global real number variable
        private Collection<int> m_minNoGlobalRealVariable = new Collection<int>();

        // Maximum assignment number of global real number variable
        private Collection<int> m_maxNoGlobalRealVariable = new Collection<int>();
        
        // Minimum assignment number of local integer variable
        private Collection<int> m_minNoLocalIntegerVariable = new Collection<int>();
        
        // Maximum assignment number of local integer variable
        private Collection<int> m_maxNoLocalIntegerVariable = new Collection<int>();
        
        // Minimum assignment number of local real number variable
        private Collection<int> m_minNoLocalRealVariable = new Collection<int>();
        
        // Maximum assignment number of local real number variable
        private Collection<int> m_maxNoLocalRealVariable = new Collection<int>();

        // Minimum assignment number of inport
        private Collection<int> m_minNoInPort = new Collection<int>();
        
        // Maximum assignment number of inport
        private Collection<int> m_maxNoInPort = new Collection<int>();

        // Minimum assignment number of outport
        private Collection<int> m_minNoOutPort = new Collection<int>();
        
        // Maximum assignment number of outport
        private Collection<int> m_maxNoOutPort = new Collection<int>();

        // Minimum assignment number of local flag
        private Collection<int> m_minNofLocalFlag = new Collection<int>();

        // Maximum assignment number of local flag
        private Collection<int> m_maxNofLocalFlag = new Collection<int>();

        // Minimum assignment number of global flag
        private Collection<int> m_minNoGlobalFlag = new Collection<int>();

        // Maximum assignment number of global flag
        private Collection<int> m_maxNoGlobalFlag = new Collection<int>();

        // Minimum assignment number of virtual inport / outport
        private Collection<int> m_minNoVirtualInOutPort = new Collection<int>();

        // Maximum assignment number of virtual inport / outport
        private Collection<int> m_maxNoVirtualInOutPort = new Collection<int>();

        // Minimum number of program
        private int m_minNoProgram = 1;

        // Maximum number of program
        private int m_maxNoProgram = 255;

        #endregion  Class MemberVariables

        #region Class Property

        /// <summary>
        /// Property of maximum quantity of registed axis group.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "MaxQuantityAxisGroup")]
        public uint MaxQuantityAxisGroup
        {
            // XmlSerializer ignores DataMemberAttribute. When loading from the embedded XML, each
            // element therefore matches the property name, not the Name given here, and renaming a
            // property stops its value from loading. Members absent from the XML keep their field
            // initializers, so MaxQuantityAxisGroup stays 0.
            get { return this.m_maxQuantityAxisGroup; }
            set { this.m_maxQuantityAxisGroup = value; }
        }

        /// <summary>
        /// Property of maximum quantity of registed axis group task.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "MaxQuantityTask")]
        public uint MaxQuantityTask
        {
            get { return this.m_maxQuantityTask; }
            set { this.m_maxQuantityTask = value; }
        }

        /// <summary>
        /// Property of maximum quantity of axis.
        /// </summary> 
        [DataMemberAttribute(IsRequired = false, Name = "MaxQuantityAxis")]
        public byte MaxQuantityAxis
        {
            // The byte range limits this to 0..255. It stays 8 when the resource XML has no
            // element for it.
            get { return this.m_maxQuantityAxis; }
            set { this.m_maxQuantityAxis = value; }
        }

        /// <summary>
        /// Property of quantity of program in SEP file.
        /// </summary> 
        [DataMemberAttribute(IsRequired = false, Name = "QuantityProgram")]
        public uint QuantityProgram
        {
            // The default of 255 matches the program numbers MinNoProgram 1 through MaxNoProgram
            // 255, which is 255 programs.
            get { return this.m_quantityProgram; }
            set { this.m_quantityProgram = value; }
        }

        /// <summary>
        /// Property of state of enabled global integer variable 2 in expansion instruction.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "EnabledGlobaleIntegerVariable2")]
        public bool EnabledGlobaleIntegerVariable2
        {
            get { return this.m_enabledGlobaleIntegerVariable2; }
            set { this.m_enabledGlobaleIntegerVariable2 = value; }
        }

        /// <summary>
        /// Property of maximum length of step comment.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "MaxLengthStepComment")]
        public uint MaxLengthStepComment
        {
            get { return this.m_maxLengthStepComment; }
            set { this.m_maxLengthStepComment = value; }
        }

        /// <summary>
        /// Property of minimum assignment number of global integer variable.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "MinNoGlobalIntegerVariable")]
        public Collection<int> MinNoGlobalIntegerVariable
        {
            // An element missing from the XML leaves this collection empty rather than null. The
            // setter accepts null, so a caller that assigns null makes later reads return null.
            get { return this.m_minNoGlobalIntegerVariable; }
            set { this.m_minNoGlobalIntegerVariable = value; }
        }

        /// <summary>
        /// Property of maximum assignment number of global integer variable.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "MaxNoGlobalIntegerVariable")]
        public Collection<int> MaxNoGlobalIntegerVariable
        {
            get { return this.m_maxNoGlobalIntegerVariable; }
            set { this.m_maxNoGlobalIntegerVariable = value; }
        }

        /// <summary>
        /// Property of minimum assignment number of global real number variable.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "MinNoGlobalRealVariable")]
        public Collection<int> MinNoGlobalRealVariable
        {
            get { return this.m_minNoGlobalRealVariable; }
            set { this.m_minNoGlobalRealVariable = value; }
        }

        /// <summary>
        /// Property of maximum assignment number of global real number variable.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "MaxNoGlobalRealVariable")]
        public Collection<int> MaxNoGlobalRealVariable
        {
            get { return this.m_maxNoGlobalRealVariable; }
            set { this.m_maxNoGlobalRealVariable = value; }
        }

        /// <summary>
        /// Property of minimum assignment number of local integer variable.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "MinNoLocalIntegerVariable")]
        public Collection<int> MinNoLocalIntegerVariable
        {
            get { return this.m_minNoLocalIntegerVariable; }
            set { this.m_minNoLocalIntegerVariable = value; }
        }

        /// <summary>
        /// Property of maximum assignment number of local integer variable.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "MaxNoLocalIntegerVariable")]
        public Collection<int> MaxNoLocalIntegerVariable
        {
            get { return this.m_maxNoLocalIntegerVariable; }
            set { this.m_maxNoLocalIntegerVariable = value; }
        }

        /// <summary>
        /// Property of minimum assignment number of local real number variable.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "MinNoLocalRealVariable")]
        public Collection<int> MinNoLocalRealVariable
        {
            get { return this.m_minNoLocalRealVariable; }
            set { this.m_minNoLocalRealVariable = value; }
        }

        /// <summary>
        /// Property of maximum assignment number of local real number variable.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "MaxNoLocalRealVariable")]
        public Collection<int> MaxNoLocalRealVariable
        {
            get { return this.m_maxNoLocalRealVariable; }
            set { this.m_maxNoLocalRealVariable = value; }
        }

        /// <summary>
        /// Property of minimum assignment number of inport.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "MinNoInPort")]
        public Collection<int> MinNoInPort
        {
            get { return this.m_minNoInPort; }
            set { this.m_minNoInPort = value; }
        }

        /// <summary>
        /// Property of maximum assignment number of inport.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "MaxNoInPort")]
        public Collection<int> MaxNoInPort
        {
            get { return this.m_maxNoInPort; }
            set { this.m_maxNoInPort = value; }
        }

        /// <summary>
        /// Property of minimum assignment number of outport.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "MinNoOutPort")]
        public Collection<int> MinNoOutPort
        {
            get { return this.m_minNoOutPort; }
            set { this.m_minNoOutPort = value; }
        }

        /// <summary>
        /// Property of maximum assignment number of outport.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "MaxNoOutPort")]
        public Collection<int> MaxNoOutPort
        {
            get { return this.m_maxNoOutPort; }
            set { this.m_maxNoOutPort = value; }
        }

        /// <summary>
        /// Property of minimum assignment number of local flag.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "MinNoLocalFlag")]
        public Collection<int> MinNoLocalFlag
        {
            // The backing field is m_minNofLocalFlag, but the XML element and contract name are
            // MinNoLocalFlag.
            get { return this.m_minNofLocalFlag; }
            set { this.m_minNofLocalFlag = value; }
        }

        /// <summary>
        /// Property of maximum assignment number of local flag.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "MaxNoLocalFlag")]
        public Collection<int> MaxNoLocalFlag
        {
            get { return this.m_maxNofLocalFlag; }
            set { this.m_maxNofLocalFlag = value; }
        }

        /// <summary>
        /// Property of minimum assignment number of global flag.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "MinNoGlobalFlag")]
        public Collection<int> MinNoGlobalFlag
        {
            get { return this.m_minNoGlobalFlag; }
            set { this.m_minNoGlobalFlag = value; }
        }

        /// <summary>
        /// Property of maximum assignment number of global flag.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "MaxNoGlobalFlag")]
        public Collection<int> MaxNoGlobalFlag
        {
            get { return this.m_maxNoGlobalFlag; }
            set { this.m_maxNoGlobalFlag = value; }
        }

        /// <summary>
        /// Property of minimum assignment number of virtual inport / outport.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "MinNoVirtualInOutPort")]
        public Collection<int> MinNoVirtualInOutPort
        {
            get { return this.m_minNoVirtualInOutPort; }
            set { this.m_minNoVirtualInOutPort = value; }
        }

        /// <summary>
        /// Property of maximum assignment number of virtual inport / outport.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "MaxNoVirtualInOutPort")]
        public Collection<int> MaxNoVirtualInOutPort
        {
            get { return this.m_maxNoVirtualInOutPort; }
            set { this.m_maxNoVirtualInOutPort = value; }
        }

        /// <summary>
        /// Property of minimum number of program.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "MinNoProgram")]
        public int MinNoProgram
        {
            get { return this.m_minNoProgram; }
            set { this.m_minNoProgram = value; }
        }

        /// <summary>
        /// Property of maximum number of program.
        /// </summary>
        [DataMemberAttribute(IsRequired = false, Name = "MaxNoProgram")]
        public int MaxNoProgram
        {
            get { return this.m_maxNoProgram; }
            set { this.m_maxNoProgram = value; }
        }

        /// <summary>
        /// Property of number of break point per program (StaticConstants.MaxBreakPointsPerProgram, FENROREXProtocol.SetBreakPoint: 10).
        /// </summary>
        public int BreakPointNum { get; set; } = 10;
        
        #endregion Class Property

        #region Class Method

        /// <summary>
        /// Load defined contolloer data.
        /// </summary>
        /// <param name="typeController">Controller type</param>
        public static DefinedControllerData LoadDefinedContolloerData(byte typeController)
        {
            try
            {
                // Any byte is accepted by the cast. Only 17..23 match a case in the enum overload,
                // so 0 or 24 reaches the default branch and throws ArgumentOutOfRangeException.
                // The negative special-case members can never come out of a byte.
                return DefinedControllerData.LoadDefinedContolloerData((CommonDefine.TypeController)typeController);
            }
            catch
            {
                // The exception is rethrown with its stack trace intact, so callers see exactly
                // what the enum overload threw.
                throw;
            }
        }

        /// <summary>
        /// Load defined contolloer data.
        /// </summary>
        /// <param name="typeController">Controller type</param>
        public static DefinedControllerData LoadDefinedContolloerData(CommonDefine.TypeController typeController)
        {
            DefinedControllerData data = null;

            StreamReader stream = null;

            XmlSerializer serializer = null;

            // The finished name must equal the embedded resource's manifest name, and that match
            // is case-sensitive. For Rsel it becomes
            // "Fenrorex.Common.SelFunctionBlock.XmlData.DefinedContolloerData-RSEL.xml", spelled
            // as it stands.
            StringBuilder resourceName = new StringBuilder("Fenrorex.Common.SelFunctionBlock.XmlData.DefinedContolloerData-");

            try
            {
                // The switch compares values, so every alias in TypeController picks the same file
                // as its base member; RSEL and SAVD_C7 both load RSEL.xml. An alias cannot be
                // given its own case label, because that would duplicate a value.
                switch (typeController)
                {
                    case CommonDefine.TypeController.MselPCPG:
                        resourceName.Append("MSELPCPG.xml");
                        break;

                    case CommonDefine.TypeController.MselPCXPGX:
                        resourceName.Append("MSELPCXPGX.xml");
                        break;

                    case CommonDefine.TypeController.XselRASA:
                        resourceName.Append("XSELRASA.xml");
                        break;

                    case CommonDefine.TypeController.XselRAXSAX:
                        resourceName.Append("XSELRAXSAX.xml");
                        break;

                    case CommonDefine.TypeController.XselRAXDSAXD:
                        resourceName.Append("XSELRAXDSAXD.xml");
                        break;

                    case CommonDefine.TypeController.IaMortion:
                        resourceName.Append("IAMortion.xml");
                        break;

                    case CommonDefine.TypeController.Rsel:
                        resourceName.Append("RSEL.xml");
                        break;

                    default:
                        // Unknown or negative controller types throw here instead of returning
                        // null.
                        throw new ArgumentOutOfRangeException("Incompatible Controller");
                }

                // The resource is looked up only in this assembly. If the name is not found,
                // GetManifestResourceStream returns null and the StreamReader constructor throws
                // ArgumentNullException. In that case stream stays null for the finally block.
                stream = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName.ToString()));

                // XmlSerializer builds the result through the parameterless constructor, which is
                // why the field initializers act as defaults for absent elements.
                serializer = new XmlSerializer(typeof(DefinedControllerData));

                // The root element must be DefinedControllerData. Malformed XML or a mismatched
                // root surfaces as InvalidOperationException from Deserialize.
                data = (DefinedControllerData)serializer.Deserialize(stream);
            }
            catch
            {
                throw;
            }
            finally
            {
                // This runs on success and on every failure. Closing the reader also closes the
                // resource stream under it. It is skipped when the switch threw before any reader
                // existed.
                if (stream != null)
                {
                    stream.Close();
                }

                if (serializer != null)
                {
                    serializer = null;
                }
            }

            // Reaching this line means Deserialize returned; every failure has already propagated
            // as an exception.
            return data;
        }

        #endregion Class Method
    }
}
