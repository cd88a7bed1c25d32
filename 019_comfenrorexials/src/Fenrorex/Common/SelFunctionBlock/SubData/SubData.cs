using System.Runtime.Serialization;

namespace Fenrorex.Common.SelFunctionBlock.SubData
{
    /// <summary>
	/// Class of zone data.
	/// </summary>
    public class ZoneData
    {
        #region Class MemberVariables

        // Maximum
        private int m_max;

        // Minimum
        private int m_min;

        // No.Output
        private int m_noOutPort;

        #endregion Class MemberVariables

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public ZoneData()
        { }

        /// <summary>
        /// Constructor.
        /// </summary>
		/// <param name="max">Maximum</param>
		/// <param name="min">Minimum</param>
        /// <param name="noOutPort">No.OutPot</param>
        public ZoneData(int max, int min, int noOutPort)
        {
            // The arguments are max first, then min, and they are stored as given. Swapping them
            // at a call site goes unnoticed here.
            this.m_max = max;

            this.m_min = min;

            this.m_noOutPort = noOutPort;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="zoneData">ZoneData</param>
        public ZoneData(ZoneData zoneData)
        {
            // A null source gives a zone with max, min and out port all 0 instead of throwing.
            if (zoneData != null)
            {
                this.m_max      = zoneData.Max;

                this.m_min      = zoneData.Min;

                this.m_noOutPort = zoneData.NoOutPort;
            }
        }

        #endregion Constructor

        #region Class Property

        /// <summary>
        /// Property of maximum.
        /// </summary>
		public int Max
        {
            // The properties are read-only, so a zone cannot be changed after construction. A
            // modified zone needs a new instance.
            get { return this.m_max; }
        }

        /// <summary>
        /// Property of minimum.
        /// </summary>
        public int Min
        {
            get { return this.m_min; }
        }

        /// <summary>
        /// Property of noOutPort.
        /// </summary>
        public int NoOutPort
        {
            get { return this.m_noOutPort; }
        }

        #endregion Class Property
    }

    /// <summary>
	/// Class of Avd data.
	/// </summary>
    public class AvdData
    {
        #region Class MemberVariables

        // Acceleration
        private int m_acceleration;

        //Velocity
        private int m_velocity;

        //Deceleration
        private int m_deceleration;

        #endregion Class MemberVariables

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public AvdData()
        { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="acceleration">Acceleration</param>
        /// <param name="velocity">Velocity</param>
        /// <param name="deceleration">Deceleration</param>
        public AvdData(int acceleration, int velocity, int deceleration)
        {
            // The order is acceleration, velocity, deceleration. Values are stored as given, with
            // no range applied.
            this.m_acceleration = acceleration;

            this.m_velocity = velocity;

            this.m_deceleration = deceleration;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="avdData">AvdData</param>
        public AvdData(AvdData avdData)
        {
            // A null source gives acceleration, velocity and deceleration all 0 instead of
            // throwing.
            if (avdData != null)
            {
                this.m_acceleration = avdData.Acceleration;

                this.m_velocity = avdData.Velocity;

                this.m_deceleration = avdData.Deceleration;
            }
        }

        #endregion Constructor

        #region Class Property

        /// <summary>
        /// Property of Acceleration.
        /// </summary>
        public int Acceleration
        {
            // The properties are read-only, so the values are fixed once the object is built.
            get { return this.m_acceleration; }
        }

        /// <summary>
        /// Property of Velocity.
        /// </summary>
        public int Velocity
        {
            get { return this.m_velocity; }
        }

        /// <summary>
        /// Property of Deceleration.
        /// </summary>
        public int Deceleration
        {
            get { return this.m_deceleration; }
        }

        #endregion Class Property
    }

    /// <summary>
    /// Class of information of DIO board.
    /// </summary>
    [DataContractAttribute(Name = "DioBoardData")]
    public class DioBoardData
    {
        #region Class MemberVariables

        // DIO board name.
        private string m_dioBoardName;

        // Parameter of DIO board.
        private string m_parameter;
        
        // The number of input poornts.
        private int m_inPortPoints;

        // The number of output poornts.
        private int m_outPortPoints;

        #endregion Class MemberVariables

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public DioBoardData()
        { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dioBoardName">DIO board name</param>
        /// <param name="parameter">Parameter</param>
        /// <param name="inPortPoints">No. input ports</param>
        /// <param name="outPortPoints">No. output ports</param>
        public DioBoardData(string dioBoardName, string parameter, int inPortPoints, int outPortPoints)
        {
            // The properties below carry the data contract. Their Name values are the element
            // names in serialized data, so changing a Name breaks reading data written earlier,
            // while renaming a C# property does not.
            this.m_dioBoardName = dioBoardName;

            this.m_parameter = parameter;

            this.m_inPortPoints = inPortPoints;

            this.m_outPortPoints = outPortPoints;
        }

        #endregion Constructor

        #region Class Property

        /// <summary>
        /// Property of DIO board name.
        /// </summary>
        [DataMemberAttribute(Name = "TypeName")]
        public string DioBoardName
        {
            // This is serialized as "TypeName", not "DioBoardName". The setter is needed so
            // deserialization can fill the value.
            get
            {
                return this.m_dioBoardName;
            }
            set
            {
                this.m_dioBoardName = value;
            }
        }

        /// <summary>
        /// Property of Parameter.
        /// </summary>
        [DataMemberAttribute(Name = "Parameter")]
        public string Parameter
        {
            get
            {
                return this.m_parameter;
            }
            set
            {

                this.m_parameter = value;
            }
        }

        /// <summary>
        /// Property of the number of input poornts.
        /// </summary>
        [DataMemberAttribute(Name = "InputPoints")]
        public int InPortPoints
        {
            // This is serialized as "InputPoints".
            get
            {
                return this.m_inPortPoints;
            }
            set
            {
                this.m_inPortPoints = value;
            }
        }

        /// <summary>
        /// Property of the number of output poornts.
        /// </summary>
        [DataMemberAttribute(Name = "OutputPoints")]
        public int OutPortPoints
        {
            // This is serialized as "OutputPoints".
            get
            {
                return this.m_outPortPoints;
            }
            set
            {
                this.m_outPortPoints = value;
            }
        }        
        #endregion Class Property
    }
}
