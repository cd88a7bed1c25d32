/*
 * A settings holder for a project: the controller type, robot types and models for two robots,
 * their initial positions as integer lists, a version value and a speed value. Every value is a
 * public read-write property with a private backing field, the shape XmlSerializer can read and
 * write.
 */
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace IXASimulator
{
	public class ProjectClass
	{
		private int m_versionInfomation;
		private int m_controllerType;
		private string m_robotType1;
		private string m_robotType2;
		private string m_robotModel1;
		private string m_robotModel2;
		private Collection<int> m_robotInitialPosition1;
		private Collection<int> m_robotInitialPosition2;
		private int m_calculateSpeed;

		public int VersionInfomation
		{
			get { return m_versionInfomation; }
			set { m_versionInfomation = value; }
		}

		public int ControllerType
		{
			get { return m_controllerType; }
			set { m_controllerType = value; }
		}

		public string RobotType1
		{
			get { return m_robotType1; }
			set { m_robotType1 = value; }
		}

		public string RobotType2
		{
			get { return m_robotType2; }
			set { m_robotType2 = value; }
		}

		public string RobotModel1
		{
			get { return m_robotModel1; }
			set { m_robotModel1 = value; }
		}

		public string RobotModel2
		{
			get { return m_robotModel2; }
			set { m_robotModel2 = value; }
		}

		/// <summary>
		/// Null until a setter or CreateRobotPosision1 assigns it, so callers must check or create
		/// it before use.
		/// </summary>
		public Collection<int> RobotInitialPosition1
		{
			get { return m_robotInitialPosition1; }
			set { m_robotInitialPosition1 = value; }
		}

		public Collection<int> RobotInitialPosition2
		{
			get { return m_robotInitialPosition2; }
			set { m_robotInitialPosition2 = value; }
		}

		public int CalculateSpeed
		{
			get { return m_calculateSpeed; }
			set { m_calculateSpeed = value; }
		}

		//ロボットの初期位置情報を作成
		public void CreateRobotPosision1()
		{ 
			// Each call builds a new four-element list, replacing any list set earlier along with
			// changes made to it; CreateRobotPosision2 builds the same four values for the second
			// robot.
			m_robotInitialPosition1 = new Collection<int>
			{
				90000,	//THP1
				0,		//ALM1
				0,		//ARM1
				-90000	//TRT1
			};
		}

		//ロボットの初期位置情報を作成
		public void CreateRobotPosision2()
		{
			m_robotInitialPosition2 = new Collection<int>
			{
				90000,	//THP1
				0,		//ALM1
				0,		//ARM1
				-90000	//TRT1
			};
		}
	}
}
