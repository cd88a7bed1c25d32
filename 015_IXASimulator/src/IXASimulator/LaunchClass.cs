/*
 * Starts the simulator and carries out the manager's commands. The default constructor creates a
 * hidden native window whose handle is handed to Virfit, then loads the project file from the
 * local application data folder. It starts Virfit, and only if that succeeds does it create the
 * SimulationEngine. The latest instance is kept in a static field for GetLaunchClass.
 * StopSimulation writes the project back to the same file; ResetSimulation and VirfitActivation
 * use the engine directly, so they need LaunchResult to be true first.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace IXASimulator
{
	/// <summary>
	/// シミュレータの起動と、管理画面からの指令 (終了・リセット・再アクティベート) の処理。
	/// project.xml を読み、Virfit を起動してロボットを読み込み、シミュレーションエンジンを動かす。
	/// </summary>
	public class LaunchClass
	{
		// 管理画面が指令 (WM_CLOSE, 0x8000, 0x8001) を送るウィンドウの名前
		public const string WindowName = "IXA-Simulator";

		private static LaunchClass m_launchClass;
		/// <summary>
		/// Keeps the NativeWindow object reachable from a static field; only its handle is passed
		/// on to Virfit.
		/// </summary>
		private static object m_window;	// 指令を受け取るウィンドウ (NativeWindow)
		private readonly IntPtr m_handle;
		private readonly string m_folder;
		private readonly ProjectClass m_prjClass;
		private readonly RobotDataClass m_robotDataClass = new RobotDataClass();
		private readonly ExternalInterfaceClass m_extInterface = new ExternalInterfaceClass();
		private readonly SimulationEngine m_engine;
		/// <summary>
		/// True only when Virfit started in the constructor; otherwise m_engine stays null.
		/// </summary>
		private readonly bool m_launchResult;

		public LaunchClass()
			: this(CreateWindow(), Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Def.Simulatorfolder.Replace('\\', Path.DirectorySeparatorChar)))
		{
		}

		internal LaunchClass(IntPtr handle, string folder)
		{
			m_launchClass = this;
			m_handle = handle;
			m_folder = folder;
			m_prjClass = LoadProject();
			// If Virfit fails to start, m_engine stays null and LaunchResult stays false;
			// StopSimulation tolerates that, the other two commands do not.
			if (StartVirfit())
			{
				m_engine = new SimulationEngine(m_prjClass, m_extInterface, m_robotDataClass);
				m_launchResult = true;
			}
		}

		public static LaunchClass GetLaunchClass
		{
			get { return m_launchClass; }
		}

		public bool LaunchResult
		{
			get { return m_launchResult; }
		}

		// 終了: シミュレーションを止め、ロボットの位置をプロジェクトに保存して Virfit を終了する
		public void StopSimulation()
		{
			if (m_engine != null)
			{
				m_engine.StopSimulation();
			}
			// Creates the folder in case the project was built from defaults because no file
			// existed; File.Create replaces any earlier file.
			Directory.CreateDirectory(m_folder);
			using (FileStream fs = File.Create(Path.Combine(m_folder, Def.ProjectFileName)))
			{
				new XmlSerializer(typeof(ProjectClass)).Serialize(fs, m_prjClass);
			}
			m_extInterface.TerminateVirfit();
		}

		// リセット: ロボットを初期位置に戻してシミュレーションを始め直す
		public void ResetSimulation()
		{
			m_engine.StopSimulation();
			// Both initial positions are regenerated, discarding the saved ones, and pushed to
			// Virfit before the engine restarts.
			m_prjClass.CreateRobotPosision1();
			m_prjClass.CreateRobotPosision2();
			ShowRobotPosition();
			m_engine.ReStartSimulation();
		}

		// 再アクティベート: Virfit につなぎ直してロボットを読み込み直し、シミュレーションを始め直す
		public void VirfitActivation()
		{
			m_engine.StopSimulation();
			m_extInterface.TerminateVirfit();
			// If Virfit does not start again, the engine is left stopped.
			if (StartVirfit())
			{
				m_engine.ReStartSimulation();
			}
		}

		private static IntPtr CreateWindow()
		{
			System.Windows.Forms.NativeWindow window = new System.Windows.Forms.NativeWindow();
			window.CreateHandle(new System.Windows.Forms.CreateParams { Caption = WindowName });
			m_window = window;
			return window.Handle;
		}

		private ProjectClass LoadProject()
		{
			ProjectClass prj = new ProjectClass();
			string path = Path.Combine(m_folder, Def.ProjectFileName);
			if (File.Exists(path))
			{
				using (FileStream fs = File.OpenRead(path))
				{
					prj = (ProjectClass)new XmlSerializer(typeof(ProjectClass)).Deserialize(fs);
				}
			}
			// A missing file, a missing list or a list of fewer than 4 values gets default
			// positions, because ShowRobotPosition reads indexes 0 to 3.
			if (prj.RobotInitialPosition1 == null || prj.RobotInitialPosition1.Count < 4)
			{
				prj.CreateRobotPosision1();
			}
			if (prj.RobotInitialPosition2 == null || prj.RobotInitialPosition2.Count < 4)
			{
				prj.CreateRobotPosision2();
			}
			return prj;
		}

		// Virfit を起動してロボット (RAXD は2台) を読み込み、保存された位置に置く
		private bool StartVirfit()
		{
			IntPtr handle = m_handle;
			// A non-zero result from VirfitStart means failure, and no robot is loaded.
			if (m_extInterface.VirfitStart(ref handle) != 0)
			{
				return false;
			}
			int robotId = 0;
			// TypeXselNON loads no robot model; TypeXselRAXD also loads a second model file named
			// from RobotModel2.
			if (m_prjClass.ControllerType != Def.TypeXselNON)
			{
				m_extInterface.ReadRobotLibrary(Path.Combine(m_folder, m_prjClass.RobotModel1 + ".xml"), 0, 0, 0, 0, 0, 0, ref robotId);
			}
			if (m_prjClass.ControllerType == Def.TypeXselRAXD)
			{
				m_extInterface.ReadRobotLibrary(Path.Combine(m_folder, m_prjClass.RobotModel2 + ".xml"), 0, 0, 0, 0, 0, 0, ref robotId);
			}
			ShowRobotPosition();
			return true;
		}

		private void ShowRobotPosition()
		{
			ShowRobotPosition(0, m_prjClass.RobotInitialPosition1);
			if (m_prjClass.ControllerType == Def.TypeXselRAXD)
			{
				ShowRobotPosition(1, m_prjClass.RobotInitialPosition2);
			}
		}

		private void ShowRobotPosition(int robotId, System.Collections.ObjectModel.Collection<int> position)
		{
			// Positions are stored as integers in thousandths and sent divided by 1000.0, so 12500
			// becomes 12.5. Only the first four values are used.
			m_extInterface.UpdateStructureJoint(robotId, 0, position[0] / 1000.0, position[1] / 1000.0, position[2] / 1000.0, position[3] / 1000.0);
		}
	}
}
