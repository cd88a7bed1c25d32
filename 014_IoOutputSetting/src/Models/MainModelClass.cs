/*
 * Keeps the editable I/O setup of a controller in memory: input function settings, output function
 * settings and monitor data. It moves that setup to and from a host application through a
 * named-pipe client. Each setting has a ListId that ties its entry in a function or monitor list
 * to one or more entries in the matching port list. The editing methods set EditData and, for
 * settings marked Pack, renumber the following packed settings onto the next free ports. Port
 * checks combine those lists with the reserved ports and field bus ranges. Initialize must run
 * first, because it opens the pipe and loads the power supply units, axis groups and reserved
 * ports that the other methods rely on.
 */
using System.Collections.Generic;
using IoOutputSetting.Communication;
using IoOutputSetting.Common.Enum;
using System;

namespace IoOutputSetting.Models
{
	/// <summary>
	/// Port ranges used throughout: inputs cover 0–299 and 1000–3999, and outputs cover 300–599 and
	/// 4000–6999. The values 4000 for inputs and 7000 for outputs lie just past these ranges and
	/// serve as a parking spot while packed settings are renumbered.
	/// </summary>
	public class MainModelClass
	{
		#region ----- Public Properties -----

		/// <summary>
		/// Created by Initialize. Every method that reads from or writes to the application goes
		/// through it, so calling one of them before Initialize fails with a null reference.
		/// </summary>
		public PipeCommunication PipeApplication { get; set; }                              // 通信
		public event EventHandler EventHandlerMonitorPortNumberChanged;                     // モニタデータのポート番号が変更された時に発生
		public event EventHandler EventHandlerOutputPortNumberChanged;                      // 出力機能設定のポート番号が変更された時に発生
		public event EventHandler EventHandlerInputPortNumberChanged;                       // 入力機能設定のポート番号が変更された時に発生
		public event EventHandler EventHandlerSetComboBoxItems;                             // 入力機能番号0の機能選択が変更された時に発生
		/// <summary>
		/// Filled by GetReservedPortForApplication. CheckReservedPort asks it about a port, and
		/// every caller in this class reads a false answer as the port being reserved or unusable.
		/// </summary>
		public ReservedPortClass ReservedPort { get; set; } = new ReservedPortClass();      // 予約済みポートコントロール
		public OutputPortListModelClass OutputPortList { get; set; } = new OutputPortListModelClass();      // 出力ポートリストのModelクラス
		public InputPortListModelClass InputPortList { get; set; } = new InputPortListModelClass();         // 入力ポートリストのModelクラス
		/// <summary>
		/// Set by every editing method, often before that method's checks, so it stays true even
		/// when the edit fails. Nothing in this class sets it back to false.
		/// </summary>
		public bool EditData { get; set; } = false;          // データが編集されたかどうかのフラグ
		public bool InputDisable { get; set; } = false;      // 模擬信号の実行を許可するかどうかのフラグ

		// モニタ、出力、入力機能設定が作成されるごとに更新する
		public AxisGroupDataClass AxisGroupData = new AxisGroupDataClass();
		// SBCが書き換えたときに更新する
		public IoFieldBusDataClass IoFieldBusData = new IoFieldBusDataClass();
		/// <summary>
		/// Receives port symbol names only when Initialize runs online. Entries are added here but
		/// never cleared.
		/// </summary>
		public PortSymbolNameDataClass PortSymbolNameData = new PortSymbolNameDataClass();

		#endregion

		#region 高機能モード

		private bool _byteSwap;
		/// <summary>
		/// The setter marks EditData only on a real change, so assigning the current value again
		/// leaves the edited flag alone.
		/// </summary>
		public bool ByteSwap
		{
			get { return _byteSwap; }
			set {
                if (_byteSwap != value)
                {
                    _byteSwap = value;
                    EditData = true;
                }
            }
		}

		private bool _wordSwap;
		/// <summary>
		/// Follows the same change-only rule as ByteSwap. Both flags are passed to the pipe with
		/// every monitor slot written by SetMonitorDataSettingForApplication.
		/// </summary>
		public bool WordSwap
		{
			get { return _wordSwap; }
			set {
                if (_wordSwap != value)
                {
                    _wordSwap = value;
                    EditData = true;
                }
            }
		}

		/// <summary>
		/// Reads both swap flags from the application, and on failure the current values stay
		/// untouched. The values go through the property setters, so loading values that differ
		/// from the current ones also sets EditData.
		/// </summary>
		public bool GetAdvancedSettingFromApplication()
		{
			NamedPipeClient.ErrorData error;
			bool byteSwap = false;
			bool wordSwap = false;

			if (!PipeApplication.GetAdvancedSetting(out byteSwap, out wordSwap, out error))
			{
				return false;
			}

			ByteSwap = byteSwap;
			WordSwap = wordSwap;

			return true;
		}
		#endregion

		#region 入力機能設定

		/// <summary>
		/// Returns the value from InputPortList.AddFunctionSetting unchanged. No Pack renumbering
		/// happens when a setting is added.
		/// </summary>
		public int AddInputFunctionSetting(InputFunctionSetting pSetting)
		{
			EditData = true;
			return InputPortList.AddFunctionSetting(pSetting);
		}

		/// <summary>
		/// Empties both the port list and the function list, unlike ClearOutputFunctionSetting,
		/// which keeps monitor ports. SetInputFunctionAutoAllocation calls this so it can start
		/// from nothing.
		/// </summary>
		public void ClearInputFunctionSetting()
		{
			EditData = true;
			InputPortList.PortList.Clear();
			InputPortList.FunctionList.Clear();
		}

		/// <summary>
		/// Only function number 0 takes the longer path. Its old value is read first so that, once
		/// the new value is stored, a changed FunctionSelect raises EventHandlerSetComboBoxItems.
		/// Other function numbers are stored directly. EditData is set even when listId is unknown
		/// and false is returned.
		/// </summary>
		public bool SetInputFunctionSetting(int listId, InputFunctionSetting pSetting)
		{
			EditData = true;
			if (pSetting.FunctionNumber != 0)
			{
				return InputPortList.SetFunctionSetting(listId, pSetting);
			}

			InputFunctionSetting oldSetting = default(InputFunctionSetting);
			if (!InputPortList.GetFunctionSetting(listId, ref oldSetting))
			{
				return false;
			}

			if (!InputPortList.SetFunctionSetting(listId, pSetting))
			{
				return false;
			}

			// Compares against the value read before the write, so storing the same FunctionSelect
			// again raises no event.
			if (pSetting.FunctionSelect != oldSetting.FunctionSelect)
			{
				if (EventHandlerSetComboBoxItems != null)
				{
					EventHandlerSetComboBoxItems(this, EventArgs.Empty);
				}
			}

			return true;
		}

		public bool GetInputFunctionSetting(int listId, ref InputFunctionSetting pSetting)
		{
			return InputPortList.GetFunctionSetting(listId, ref pSetting);
		}

		public bool GetInputFunctionSettingFromIndex(int index, ref InputFunctionSetting pSetting)
		{
			return InputPortList.GetFunctionSettingFromIndex(index, ref pSetting);
		}

		public bool GetInputFunctionSettingFromList(List<int> listId, ref InputFunctionSetting pSetting)
		{
			return InputPortList.GetFunctionSettingFromList(listId, ref pSetting);
		}

		public List<int> GetInputListIdFromPortNumber(int portNumber)
		{
			return InputPortList.GetListIdFromPortNumber(portNumber);
		}

		public int GetInputPortNumberFromListId(int listId)
		{
			return InputPortList.GetPortListPortNumberFromListId(listId);
		}

		// 入力ポートの状態を取得
		public PortStatus GetInputPortStatus(int portNumber)
		{
			if (!InputPortList.CheckPortRange(portNumber))
			{
				return PortStatus.OutOfRange;
			}

			ItemsInputPortClass foundPort = null;
			for (int i = 0; i < InputPortList.PortList.Count; i++)
			{
				if (portNumber != InputPortList.PortList[i].PortNumber)
				{
					continue;
				}

				InputFunctionSetting setting = default(InputFunctionSetting);
				if (!InputPortList.GetFunctionSetting(InputPortList.PortList[i].ListId, ref setting))
				{
					return PortStatus.DuplicateSetting;
				}

				if (foundPort != null)
				{
					return PortStatus.DuplicateSetting;
				}
				foundPort = InputPortList.PortList[i];
			}

			if (foundPort == null)
			{
				if (!CheckReservedPort(portNumber))
				{
					return PortStatus.Reserved;
				}
				if (IoFieldBusData.CheckFieldBusInputPort(portNumber))
				{
					return PortStatus.FieldBus;
				}
				return PortStatus.NonFieldBus;
			}

			if (!CheckReservedPort(portNumber))
			{
				return PortStatus.DuplicateSetting;
			}

			return PortStatus.Function;
		}

		// 入力ポートのエラー状態を取得
		public List<PortStatus> GetInputPortErrorStatusList(int portNumber)
		{
			List<PortStatus> statusList = new List<PortStatus>();
			if (!InputPortList.CheckPortRange(portNumber))
			{
				statusList.Add(PortStatus.OutOfRange);
				return statusList;
			}

			ItemsInputPortClass foundPort = null;
			bool duplicate = false;
			for (int i = 0; i < InputPortList.PortList.Count; i++)
			{
				if (portNumber != InputPortList.PortList[i].PortNumber)
				{
					continue;
				}

				InputFunctionSetting setting = default(InputFunctionSetting);
				if (!InputPortList.GetFunctionSetting(InputPortList.PortList[i].ListId, ref setting))
				{
					continue;
				}

				if (foundPort != null)
				{
					duplicate = true;
					break;
				}
				foundPort = InputPortList.PortList[i];
			}

			if ((foundPort != null) && !CheckReservedPort(portNumber))
			{
				statusList.Add(PortStatus.DoNotUse);
			}

			if (duplicate)
			{
				statusList.Add(PortStatus.DuplicateSetting);
			}

			return statusList;
		}

		// 未使用の入力ポート番号を取得
		private int GetUnusedInputPortNumber(int portNumber)
		{
			if (portNumber < 0)
			{
				portNumber = 0;
			}
			else if ((portNumber > 299) && (portNumber < 1000))
			{
				portNumber = 1000;
			}
			else if (portNumber > 3999)
			{
				return -1;
			}

			while (true)
			{
				// A port counts as used when any port entry holds it. Entries parked at 4000
				// therefore never block this range.
				if (InputPortList.GetPortListIndexFromPortNumber(portNumber) >= 0)
				{
					portNumber++;
				}
				else if (!CheckReservedPort(portNumber))
				{
					portNumber++;
				}
				else
				{
					return portNumber;
				}

				if ((portNumber > 299) && (portNumber < 1000))
				{
					portNumber = 1000;
				}
				else if (portNumber > 3999)
				{
					return -1;
				}
			}
		}

		/// <summary>
		/// Repacks from the setting with this listId, starting the search from the previous
		/// setting's port. An index of 0 or less from the lookup returns false, because there is no
		/// predecessor to pack after. If the setting's Pack flag is not set, nothing moves and true
		/// is returned.
		/// </summary>
		public bool EnableInputFunctionFillSetting(int listId)
		{
			EditData = true;
			int index = InputPortList.GetFunctionListIndexFromListId(listId);
			if (index <= 0)
			{
				return false;
			}

			int previousListId = InputPortList.FunctionList[index - 1].ListId;
			int previousPortNumber = InputPortList.GetPortListPortNumberFromListId(previousListId);
			return PackInputFunctionPortNumber(index, previousPortNumber);
		}

		/// <summary>
		/// Moves one setting to portNumber. If the setting right after it in FunctionList is marked
		/// Pack, the packed run is then renumbered to follow the new port. Returns true with no
		/// change when the port already has that value, and false when listId has no port entry.
		/// Only the first port entry with that ListId is changed.
		/// </summary>
		public bool ChangeInputFunctionPortNumber(int listId, int portNumber)
		{
			EditData = true;
			bool found = false;
			for (int i = 0; i < InputPortList.PortList.Count; i++)
			{
				if (InputPortList.PortList[i].ListId == listId)
				{
					if (InputPortList.PortList[i].PortNumber == portNumber)
					{
						return true;
					}
					found = true;
					break;
				}
			}

			if (!found)
			{
				return false;
			}

			for (int i = 0; i < InputPortList.PortList.Count; i++)
			{
				if (InputPortList.PortList[i].ListId == listId)
				{
					InputPortList.PortList[i].PortNumber = portNumber;
					break;
				}
			}

			// If listId is missing from FunctionList, this ends at Count + 1 and the check that
			// follows returns true.
			int nextIndex = 0;
			while ((nextIndex < InputPortList.FunctionList.Count) && (InputPortList.FunctionList[nextIndex].ListId != listId))
			{
				nextIndex++;
			}
			nextIndex++;

			if (InputPortList.FunctionList.Count <= nextIndex)
			{
				return true;
			}

			if (!InputPortList.FunctionList[nextIndex].Pack)
			{
				return true;
			}

			return PackInputFunctionPortNumber(nextIndex, portNumber);
		}

		// 詰めて配置する設定のポート番号を振り直す
		private bool PackInputFunctionPortNumber(int index, int portNumber)
		{
			EditData = true;
			if (InputPortList.FunctionList.Count <= index)
			{
				return true;
			}

			if (!InputPortList.FunctionList[index].Pack)
			{
				return true;
			}

			if ((index > 0) && (InputPortList.GetPortListPortNumberFromListId(InputPortList.FunctionList[index - 1].ListId) < 0))
			{
				return true;
			}

			// 対象のポートを一旦範囲外へ退避
			for (int i = index; i < InputPortList.FunctionList.Count; i++)
			{
				if (!InputPortList.FunctionList[i].Pack)
				{
					break;
				}
				if (!InputPortList.SetPortListPortNumberFromListId(InputPortList.FunctionList[i].ListId, 4000))
				{
					return false;
				}
			}

			for (int i = index; i < InputPortList.FunctionList.Count; i++)
			{
				if (!InputPortList.FunctionList[i].Pack)
				{
					break;
				}

				int newPortNumber = GetUnusedInputPortNumber(portNumber);
				// When no free port is left, the setting lands on 3999, the last input port, even
				// if that port is taken.
				if (newPortNumber == -1)
				{
					newPortNumber = 3999;
				}

				if (!InputPortList.SetPortListPortNumberFromListId(InputPortList.FunctionList[i].ListId, newPortNumber))
				{
					return false;
				}
				portNumber = newPortNumber;
			}

			// Raised once after the whole run has moved, not once per setting.
			if (EventHandlerInputPortNumberChanged != null)
			{
				EventHandlerInputPortNumberChanged(this, EventArgs.Empty);
			}

			return true;
		}

		// 入力機能設定の自動割付
		public void SetInputFunctionAutoAllocation()
		{
			EditData = true;
			ClearInputFunctionSetting();

			int[] functionSelectList = { 1, 0, 0, 1, 0, 0, 0, 1, 1, 1, 1, 1, 1, 1, 0, 0 };
			InputFunctionSetting setting = default(InputFunctionSetting);
			for (int functionNumber = 0; functionNumber < functionSelectList.Length; functionNumber++)
			{
				setting.FunctionNumber = functionNumber;
				setting.FunctionSelect = functionSelectList[functionNumber];
				setting.PortNumber = functionNumber;
				setting.Pack = false;
				AddInputFunctionSetting(setting);
			}
		}

		public List<SettingErrorStatus> GetInputFunctionErrorStatusList(int listId)
		{
			List<SettingErrorStatus> errorList = new List<SettingErrorStatus>();
			InputFunctionSetting setting = default(InputFunctionSetting);
			if (!InputPortList.GetFunctionSetting(listId, ref setting))
			{
				errorList.Add(SettingErrorStatus.InvalidParameter);
				return errorList;
			}

			if ((setting.FunctionNumber < 0) || (setting.FunctionSelect < 0) || (setting.PortNumber < 0))
			{
				errorList.Add(SettingErrorStatus.NotSetItems);
				return errorList;
			}

			foreach (PortStatus status in GetInputPortErrorStatusList(setting.PortNumber))
			{
				if (status == PortStatus.DuplicateSetting)
				{
					errorList.Add(SettingErrorStatus.DuplicateSetting);
				}
				else if (status == PortStatus.DoNotUse)
				{
					errorList.Add(SettingErrorStatus.DoNotUse);
				}

				if (status == PortStatus.OutOfRange)
				{
					errorList.Add(SettingErrorStatus.OutOfRange);
				}
			}

			return errorList;
		}

		// プログラム番号の入力信号が連続して割り付けられているか確認
		public SettingErrorStatus CheckInputFunctionProgramStartSignalSetting()
		{
			List<InputFunctionSetting> settingList = new List<InputFunctionSetting>();
			InputFunctionSetting setting = default(InputFunctionSetting);
			if (!InputPortList.GetFunctionSettingFromIndex(0, ref setting))
			{
				return SettingErrorStatus.InvalidParameter;
			}

			int startIndex = 7;
			if (setting.FunctionSelect > 2)
			{
				startIndex = 8;
			}

			for (int index = startIndex; index < 15; index++)
			{
				if (!InputPortList.GetFunctionSettingFromIndex(index, ref setting))
				{
					return SettingErrorStatus.InvalidParameter;
				}

				if ((startIndex == 7) && (index == 14) && (setting.FunctionSelect > 0))
				{
					setting.FunctionSelect--;
				}
				settingList.Add(setting);
			}

			// First pass: once a selected item has been followed by an unselected one, any later
			// selected item means the run was broken.
			bool selected = false;
			bool interrupted = false;
			foreach (InputFunctionSetting item in settingList)
			{
				if (item.FunctionSelect == 1)
				{
					selected = true;
					if (interrupted)
					{
						return SettingErrorStatus.InvalidProgramNumberSetting;
					}
				}
				else if (selected)
				{
					interrupted = true;
				}
			}

			// Second pass: the first selected item fixes the start port, and each later one must
			// be exactly one higher. A negative start port fails.
			int lastPortNumber = -1;
			foreach (InputFunctionSetting item in settingList)
			{
				if (item.FunctionSelect != 1)
				{
					continue;
				}

				if (lastPortNumber < 0)
				{
					if (item.PortNumber < 0)
					{
						return SettingErrorStatus.InvalidProgramNumberSetting;
					}
					lastPortNumber = item.PortNumber;
				}
				else
				{
					lastPortNumber++;
					if (item.PortNumber != lastPortNumber)
					{
						return SettingErrorStatus.InvalidProgramNumberSetting;
					}
				}
			}

			return SettingErrorStatus.NoError;
		}

		public bool GetInputFunctionSettingFromApplication()
		{
			InputFunctionSetting[] settings = new InputFunctionSetting[16];
			NamedPipeClient.ErrorData error;

			for (int i = 0; i < settings.Length; i++)
			{
				if (!GetInputFunctionSettingFromIndex(i, ref settings[i]))
				{
					return false;
				}
			}

			if (!PipeApplication.GetInputFunctionSetting(settings, 16, out error))
			{
				return false;
			}

			for (int i = 0; i < settings.Length; i++)
			{
				if (!SetInputFunctionSetting(settings[i].ListId, settings[i]))
				{
					return false;
				}
			}

			return true;
		}

		private bool SetInputFunctionSettingForApplication()
		{
			InputFunctionSetting setting = default(InputFunctionSetting);
			for (int index = 0; index < 16; index++)
			{
				if (!GetInputFunctionSettingFromIndex(index, ref setting))
				{
					return false;
				}

				NamedPipeClient.ErrorData error;
				if (!PipeApplication.SetInputFunctionSetting(index, ref setting, out error))
				{
					return false;
				}
			}

			return true;
		}

		#endregion

		#region モニタデータ設定

		public int AddMonitorDataSetting(MonitorDataSetting pSetting)
		{
			EditData = true;
			return OutputPortList.AddMonitorSetting(pSetting);
		}

		public bool RemoveMonitorDataSetting(int listId)
		{
			EditData = true;
			int portIndex = OutputPortList.GetPortListIndexFromListId(listId);
			if (portIndex < 0)
			{
				return false;
			}

			int monitorIndex = OutputPortList.GetMonitorListIndexFromListId(listId);
			if (monitorIndex < 0)
			{
				return false;
			}

			// Captured before removal because both lists change after this point.
			ItemsMonitorDataClass removedMonitor = OutputPortList.MonitorList[monitorIndex];
			int removedPortNumber = OutputPortList.PortList[portIndex].PortNumber;

			OutputPortList.MonitorList.RemoveAt(monitorIndex);
			// Walks backwards so RemoveAt does not shift entries still to be checked, since a
			// monitor can own several entries.
			for (int i = OutputPortList.PortList.Count - 1; i >= 0; i--)
			{
				if (listId == OutputPortList.PortList[i].ListId)
				{
					OutputPortList.PortList.RemoveAt(i);
				}
			}

			if (monitorIndex >= OutputPortList.MonitorList.Count)
			{
				return true;
			}

			if (!OutputPortList.MonitorList[monitorIndex].Pack)
			{
				return true;
			}

			if (!removedMonitor.Pack)
			{
				OutputPortList.MonitorList[monitorIndex].Pack = false;
			}

			return PackMonitorDataPortNumber(monitorIndex, removedPortNumber);
		}

		public void ClearMonitorDataSetting()
		{
			EditData = true;
			for (int i = OutputPortList.PortList.Count - 1; i >= 0; i--)
			{
				if (OutputPortList.PortList[i].Monitor)
				{
					OutputPortList.PortList.RemoveAt(i);
				}
			}
			OutputPortList.MonitorList.Clear();
		}

		public bool SetMonitorDataSetting(int listId, MonitorDataSetting pSetting)
		{
			EditData = true;
			return OutputPortList.SetMonitorSetting(listId, pSetting);
		}

		public bool GetMonitorDataSetting(int listId, ref MonitorDataSetting pSetting)
		{
			return OutputPortList.GetMonitorSetting(listId, ref pSetting);
		}

		public bool GetMonitorDataSettingFromList(List<int> listId, ref MonitorDataSetting pSetting)
		{
			return OutputPortList.GetMonitorSettingFromList(listId, ref pSetting);
		}

		public bool GetMonitorDataSettingFromIndex(int index, ref MonitorDataSetting pSetting)
		{
			return OutputPortList.GetMonitorSettingFromIndex(index, ref pSetting);
		}

		public List<int> GetOutputListIdFromPortNumber(int portNumber)
		{
			return OutputPortList.GetListIdFromPortNumber(portNumber);
		}

		public int GetOutputPortNumberFromListId(int listId)
		{
			return OutputPortList.GetPortListPortNumberFromListId(listId);
		}

		// 出力ポートの状態を取得
		public PortStatus GetOutputPortStatus(int portNumber)
		{
			if (!OutputPortList.CheckPortRange(portNumber))
			{
				return PortStatus.OutOfRange;
			}

			ItemsOutputPortClass foundPort = null;
			bool functionAssigned = false;
			bool unusedFunction = false;
			for (int i = 0; i < OutputPortList.PortList.Count; i++)
			{
				if (portNumber != OutputPortList.PortList[i].PortNumber)
				{
					continue;
				}

				if (!OutputPortList.PortList[i].Monitor)
				{
					OutputFunctionSetting setting = default(OutputFunctionSetting);
					if (!OutputPortList.GetFunctionSetting(OutputPortList.PortList[i].ListId, ref setting))
					{
						return PortStatus.DuplicateSetting;
					}

					if (setting.FunctionSelect == 0)
					{
						if (functionAssigned)
						{
							return PortStatus.DuplicateSetting;
						}
						unusedFunction = true;
					}
					else if (foundPort == null)
					{
						if (unusedFunction)
						{
							return PortStatus.DuplicateSetting;
						}
						foundPort = OutputPortList.PortList[i];
						functionAssigned = true;
					}
					else
					{
						return PortStatus.DuplicateSetting;
					}
				}
				else if (foundPort == null)
				{
					foundPort = OutputPortList.PortList[i];
				}
				else
				{
					return PortStatus.DuplicateSetting;
				}
			}

			// With no owner, a reserved port wins first. Next, a port held only by unused
			// functions still reports Function. Otherwise the field bus range decides.
			if (foundPort == null)
			{
				if (!CheckReservedPort(portNumber))
				{
					return PortStatus.Reserved;
				}
				if (unusedFunction)
				{
					return PortStatus.Function;
				}
				if (IoFieldBusData.CheckFieldBusOutputPort(portNumber))
				{
					return PortStatus.FieldBus;
				}
				return PortStatus.NonFieldBus;
			}

			// An owned port that is also reserved is reported as DuplicateSetting.
			if (!CheckReservedPort(portNumber))
			{
				return PortStatus.DuplicateSetting;
			}

			if (!foundPort.Monitor)
			{
				return PortStatus.Function;
			}

			// A monitor port reports Monitor1–Monitor9 by the owning monitor's position in
			// MonitorList, and position 9 or later also gives Monitor9. Example: the third monitor
			// gives Monitor3.
			int monitorIndex = 0;
			while ((monitorIndex < OutputPortList.MonitorList.Count) && (foundPort.ListId != OutputPortList.MonitorList[monitorIndex].ListId))
			{
				monitorIndex++;
			}

			PortStatus[] monitorStatusList =
			{
				PortStatus.Monitor1, PortStatus.Monitor2, PortStatus.Monitor3,
				PortStatus.Monitor4, PortStatus.Monitor5, PortStatus.Monitor6,
				PortStatus.Monitor7, PortStatus.Monitor8, PortStatus.Monitor9,
			};
			if (monitorIndex < monitorStatusList.Length)
			{
				return monitorStatusList[monitorIndex];
			}
			return PortStatus.Monitor9;
		}

		// 出力ポートのエラー状態を取得
		public List<PortStatus> GetOutputPortErrorStatusList(int portNumber)
		{
			List<PortStatus> statusList = new List<PortStatus>();
			if (!OutputPortList.CheckPortRange(portNumber))
			{
				statusList.Add(PortStatus.OutOfRange);
				return statusList;
			}

			ItemsOutputPortClass foundPort = null;
			bool duplicate = false;
			bool functionAssigned = false;
			bool unusedFunction = false;
			for (int i = 0; i < OutputPortList.PortList.Count; i++)
			{
				if (portNumber != OutputPortList.PortList[i].PortNumber)
				{
					continue;
				}

				if (!OutputPortList.PortList[i].Monitor)
				{
					OutputFunctionSetting setting = default(OutputFunctionSetting);
					if (!OutputPortList.GetFunctionSetting(OutputPortList.PortList[i].ListId, ref setting))
					{
						continue;
					}

					if (setting.FunctionSelect == 0)
					{
						if (functionAssigned)
						{
							duplicate = true;
							break;
						}
						unusedFunction = true;
						continue;
					}

					if (foundPort == null)
					{
						if (unusedFunction)
						{
							duplicate = true;
							break;
						}
						foundPort = OutputPortList.PortList[i];
						functionAssigned = true;
						continue;
					}

					duplicate = true;
					break;
				}

				if (foundPort != null)
				{
					duplicate = true;
					break;
				}
				foundPort = OutputPortList.PortList[i];
			}

			if ((foundPort != null) && !CheckReservedPort(portNumber))
			{
				statusList.Add(PortStatus.DoNotUse);
			}

			if (duplicate)
			{
				statusList.Add(PortStatus.DuplicateSetting);
			}

			return statusList;
		}

		// 未使用の出力ポート番号を取得
		private int GetUnusedOutputPortNumber(int portNumber, int size, bool checkFieldBus)
		{
			if (portNumber < 300)
			{
				portNumber = 300;
			}
			else if ((portNumber > 599) && (portNumber < 4000))
			{
				portNumber = 4000;
			}
			else if (portNumber > 6999)
			{
				return -1;
			}

			while (true)
			{
				int portIndex = OutputPortList.GetPortListIndexFromPortNumber(portNumber);
				if (portIndex >= 0)
				{
					if (size == 1)
					{
						portNumber++;
					}
					else
					{
						int monitorIndex = -1;
						for (int i = 0; i < OutputPortList.MonitorList.Count; i++)
						{
							if (OutputPortList.PortList[portIndex].ListId == OutputPortList.MonitorList[i].ListId)
							{
								monitorIndex = i;
								break;
							}
						}

						if (monitorIndex < 0)
						{
							portNumber++;
						}
						else
						{
							// Example: a 32-port monitor starting at 4000 makes a search from 4000
							// continue at 4032, which is already on a boundary.
							List<int> listIdList = GetOutputListIdFromPortNumber(portNumber);
							portNumber = GetOutputPortNumberFromListId(listIdList[0]) + OutputPortList.MonitorList[monitorIndex].DataSize;
						}

						if (size > 1)
						{
							portNumber = ExcOutputPortNumber(portNumber);
						}
					}
				}
				else if (!CheckReservedPort(portNumber))
				{
					portNumber++;
					if (size > 1)
					{
						portNumber = ExcOutputPortNumber(portNumber);
					}
				}
				else
				{
					if (size == 1)
					{
						return portNumber;
					}

					// The block is checked through GetOutputPortStatus, so reserved, duplicated,
					// monitor or function ports inside it all count as taken.
					int checkPortNumber = portNumber;
					bool usable = true;
					for (int i = 0; i < size; i++, checkPortNumber++)
					{
						PortStatus status = GetOutputPortStatus(checkPortNumber);
						bool free;
						if (checkFieldBus)
						{
							free = (status == PortStatus.FieldBus);
						}
						else
						{
							free = (status == PortStatus.FieldBus) || (status == PortStatus.NonFieldBus);
						}

						if (!free)
						{
							// On failure the next candidate is the boundary at or after the end of
							// this block. Example: a failed 32-port block at 300 moves on to 332.
							checkPortNumber = ExcOutputPortNumber(portNumber + size);
							usable = false;
							break;
						}
					}

					if (usable)
					{
						return portNumber;
					}
					portNumber = checkPortNumber;
				}

				// Jumps the gap between the two output ranges and ends the search past the last
				// port.
				if ((portNumber > 599) && (portNumber < 4000))
				{
					portNumber = 4000;
				}
				else if (portNumber > 6999)
				{
					return -1;
				}
			}
		}

		// ポート番号を16ポート単位の境界に切り上げる
		private int ExcOutputPortNumber(int portNumber)
		{
			int basePortNumber = 0;
			if (portNumber > 4000)
			{
				basePortNumber = 4000;
			}
			else if (portNumber > 300)
			{
				basePortNumber = 300;
			}

			int offset = portNumber - basePortNumber;
			int roundUp = 0;
			if (offset % 16 != 0)
			{
				roundUp = 16;
			}

			return 16 * (offset / 16) + roundUp + basePortNumber;
		}

		public bool EnableMonitorDataFillSetting(int listId)
		{
			EditData = true;
			int index = OutputPortList.GetMonitorListIndexFromListId(listId);
			if (index <= 0)
			{
				return false;
			}

			int previousListId = OutputPortList.MonitorList[index - 1].ListId;
			int previousPortNumber = OutputPortList.GetPortListPortNumberFromListId(previousListId);
			return PackMonitorDataPortNumber(index, previousPortNumber);
		}

		public bool ChangeMonitorDataPortNumber(int listId, int portNumber)
		{
			EditData = true;
			bool found = false;
			for (int i = 0; i < OutputPortList.PortList.Count; i++)
			{
				if (OutputPortList.PortList[i].ListId == listId)
				{
					if (OutputPortList.PortList[i].PortNumber == portNumber)
					{
						return true;
					}
					found = true;
					break;
				}
			}

			if (!found)
			{
				return false;
			}

			int newPortNumber = portNumber;
			for (int i = 0; i < OutputPortList.PortList.Count; i++)
			{
				if (OutputPortList.PortList[i].ListId == listId)
				{
					OutputPortList.PortList[i].PortNumber = newPortNumber;
					newPortNumber++;
				}
			}

			int nextIndex = 0;
			while ((nextIndex < OutputPortList.MonitorList.Count) && (OutputPortList.MonitorList[nextIndex].ListId != listId))
			{
				nextIndex++;
			}
			nextIndex++;

			if (OutputPortList.MonitorList.Count <= nextIndex)
			{
				return true;
			}

			if (!OutputPortList.MonitorList[nextIndex].Pack)
			{
				return true;
			}

			return PackMonitorDataPortNumber(nextIndex, portNumber);
		}

		// 詰めて配置するモニタデータのポート番号を振り直す
		private bool PackMonitorDataPortNumber(int index, int portNumber)
		{
			EditData = true;
			if (OutputPortList.MonitorList.Count <= index)
			{
				return true;
			}

			if (!OutputPortList.MonitorList[index].Pack)
			{
				return true;
			}

			if ((index > 0) && (OutputPortList.GetPortListPortNumberFromListId(OutputPortList.MonitorList[index - 1].ListId) < 0))
			{
				return true;
			}

			// 対象のポートを一旦範囲外へ退避
			for (int i = index; i < OutputPortList.MonitorList.Count; i++)
			{
				if (!OutputPortList.MonitorList[i].Pack)
				{
					break;
				}
				if (!OutputPortList.SetPortListPortNumberFromListId(OutputPortList.MonitorList[i].ListId, 7000, OutputPortList.MonitorList[i].DataSize))
				{
					return false;
				}
			}

			for (int i = index; i < OutputPortList.MonitorList.Count; i++)
			{
				if (!OutputPortList.MonitorList[i].Pack)
				{
					break;
				}

				int dataSize = OutputPortList.MonitorList[i].DataSize;
				int newPortNumber = GetUnusedOutputPortNumber(portNumber, dataSize, true);
				if (newPortNumber == -1)
				{
					newPortNumber = 6992 - dataSize;
				}

				if (!OutputPortList.SetPortListPortNumberFromListId(OutputPortList.MonitorList[i].ListId, newPortNumber, dataSize))
				{
					return false;
				}
				portNumber = newPortNumber;
			}

			if (EventHandlerMonitorPortNumberChanged != null)
			{
				EventHandlerMonitorPortNumberChanged(this, EventArgs.Empty);
			}

			return true;
		}

		// データサイズ変更に合わせてポート番号を振り直す
		public bool ChangeMonitorDataSize(int listId)
		{
			EditData = true;
			int index = OutputPortList.GetMonitorListIndexFromListId(listId);
			// An index at or past the end returns true with nothing moved.
			if (OutputPortList.MonitorList.Count <= index)
			{
				return true;
			}

			int portNumber = OutputPortList.GetPortListPortNumberFromListId(listId);
			if (!OutputPortList.SetPortListPortNumberFromListId(OutputPortList.MonitorList[index].ListId, 7000, OutputPortList.MonitorList[index].DataSize))
			{
				return false;
			}

			for (int i = index + 1; i < OutputPortList.MonitorList.Count; i++)
			{
				if (!OutputPortList.MonitorList[i].Pack)
				{
					break;
				}
				if (!OutputPortList.SetPortListPortNumberFromListId(OutputPortList.MonitorList[i].ListId, 7000, OutputPortList.MonitorList[i].DataSize))
				{
					return false;
				}
			}

			int newPortNumber = portNumber;
			if (OutputPortList.MonitorList[index].Pack)
			{
				newPortNumber = GetUnusedOutputPortNumber(newPortNumber, OutputPortList.MonitorList[index].DataSize, true);
				if (newPortNumber == -1)
				{
					newPortNumber = 6992 - OutputPortList.MonitorList[index].DataSize;
				}
			}

			if (!OutputPortList.SetPortListPortNumberFromListId(OutputPortList.MonitorList[index].ListId, newPortNumber, OutputPortList.MonitorList[index].DataSize))
			{
				return false;
			}
			portNumber = newPortNumber;

			for (int i = index + 1; i < OutputPortList.MonitorList.Count; i++)
			{
				if (!OutputPortList.MonitorList[i].Pack)
				{
					break;
				}

				int dataSize = OutputPortList.MonitorList[i].DataSize;
				newPortNumber = GetUnusedOutputPortNumber(portNumber, dataSize, true);
				if (newPortNumber == -1)
				{
					newPortNumber = 6992 - dataSize;
				}

				if (!OutputPortList.SetPortListPortNumberFromListId(OutputPortList.MonitorList[i].ListId, newPortNumber, dataSize))
				{
					return false;
				}
				portNumber = newPortNumber;
			}

			if (EventHandlerMonitorPortNumberChanged != null)
			{
				EventHandlerMonitorPortNumberChanged(this, EventArgs.Empty);
			}

			return true;
		}

		// モニタデータの自動割付
		public bool SetMonitorDataAutoAllocation()
		{
			EditData = true;
			int validAxisNum = AxisGroupData.GetValidAxisNum();
			if (validAxisNum == 0)
			{
				return false;
			}

			ClearMonitorDataSetting();

			int monitorPerAxis = MonitorMaxSettingNumber / validAxisNum;
			if (monitorPerAxis < 1)
			{
				monitorPerAxis = 1;
			}

			// Starts at 300 under automatic field bus allocation, otherwise at the configured
			// field bus output start.
			int portNumber = 300;
			if (!IoFieldBusData.AutoAllocation)
			{
				portNumber = IoFieldBusData.FieldBus_OutputPort_Begin;
			}

			int[] functionNumberList = { 2, 6, 7, 8, 11 };
			int[] dataSizeList = { 32, 16, 16, 16, 32 };
			MonitorDataSetting setting = default(MonitorDataSetting);
			for (int axisIndex = 0; (axisIndex < validAxisNum) && (axisIndex < MonitorMaxSettingNumber / monitorPerAxis); axisIndex++)
			{
				int axisGroupNumber;
				int axisNumber;
				if (!AxisGroupData.GetAxisDataFromIndex(axisIndex, out axisGroupNumber, out axisNumber))
				{
					return false;
				}

				for (int item = 0; (item < functionNumberList.Length) && (item < monitorPerAxis); item++)
				{
					// Each search starts at the previous monitor's port, which that monitor now
					// occupies, so it moves past its data size to the next 16-port boundary.
					// Passing false lets non-field-bus ports be used. Example: a first monitor at
					// 300 with 32 ports puts the next search on 332.
					portNumber = GetUnusedOutputPortNumber(portNumber, dataSizeList[item], false);
					if (portNumber < 0)
					{
						return false;
					}

					setting.PortNumber = portNumber;
					setting.AxisGroupNumber = axisGroupNumber;
					setting.AxisNumber = axisNumber;
					setting.FunctionNumber = functionNumberList[item];
					setting.DataSize = dataSizeList[item];
					setting.Pack = false;
					AddMonitorDataSetting(setting);
				}

				if (monitorPerAxis >= functionNumberList.Length)
				{
					return true;
				}
			}

			return true;
		}

		public SettingErrorStatus CheckMonitorData(int listId)
		{
			MonitorDataSetting setting = default(MonitorDataSetting);
			if (!OutputPortList.GetMonitorSetting(listId, ref setting))
			{
				return SettingErrorStatus.InvalidParameter;
			}

			if ((setting.AxisGroupNumber < 0) || (setting.AxisNumber < 0) || (setting.DataSize < 0) || (setting.FunctionNumber < 0) || (setting.PortNumber < 0))
			{
				return SettingErrorStatus.NotSetItems;
			}

			bool nonFieldBusPort = false;
			int portNumber = setting.PortNumber;
			for (int i = 0; i < setting.DataSize; i++)
			{
				PortStatus status = GetOutputPortStatus(portNumber);
				if (status == PortStatus.DuplicateSetting)
				{
					return SettingErrorStatus.DuplicateSetting;
				}
				if (status == PortStatus.OutOfRange)
				{
					return SettingErrorStatus.OutOfRange;
				}
				if (!CheckReservedPort(portNumber))
				{
					return SettingErrorStatus.DuplicateSetting;
				}
				if (!IoFieldBusData.CheckFieldBusOutputPort(portNumber))
				{
					nonFieldBusPort = true;
				}
				portNumber++;
			}

			ItemsMonitorDataClass target = null;
			foreach (ItemsMonitorDataClass monitor in OutputPortList.MonitorList)
			{
				if (listId == monitor.ListId)
				{
					target = monitor;
					break;
				}
			}

			if (target != null)
			{
				// A copy of the list, so removing the target leaves MonitorList unchanged.
				List<ItemsMonitorDataClass> otherList = OutputPortList.MonitorList.GetRange(0, OutputPortList.MonitorList.Count);
				otherList.Remove(target);
				foreach (ItemsMonitorDataClass other in otherList)
				{
					if ((target.AxisGroupNumber == other.AxisGroupNumber) && (target.AxisNumber == other.AxisNumber) && (target.FunctionNumber == other.FunctionNumber))
					{
						return SettingErrorStatus.SameSetting;
					}
				}
			}

			if (nonFieldBusPort)
			{
				return SettingErrorStatus.NonFieldBus;
			}

			return SettingErrorStatus.NoError;
		}

		public List<SettingErrorStatus> GetMonitorDataErrorStatusList(int listId)
		{
			List<SettingErrorStatus> errorList = new List<SettingErrorStatus>();
			MonitorDataSetting setting = default(MonitorDataSetting);
			if (!OutputPortList.GetMonitorSetting(listId, ref setting))
			{
				return errorList;
			}

			if ((setting.AxisGroupNumber < 0) || (setting.AxisNumber < 0) || (setting.DataSize < 0) || (setting.FunctionNumber < 0) || (setting.PortNumber < 0))
			{
				errorList.Add(SettingErrorStatus.NotSetItems);
				return errorList;
			}

			int portNumber = setting.PortNumber;
			bool duplicate = false;
			bool outOfRange = false;
			bool nonFieldBus = false;
			bool doNotUse = false;
			for (int i = 0; i < setting.DataSize; i++)
			{
				foreach (PortStatus status in GetOutputPortErrorStatusList(portNumber))
				{
					if (status == PortStatus.DuplicateSetting)
					{
						duplicate = true;
					}
					else if (status == PortStatus.DoNotUse)
					{
						doNotUse = true;
					}

					if (status == PortStatus.OutOfRange)
					{
						outOfRange = true;
					}
				}

				if (!IoFieldBusData.CheckFieldBusOutputPort(portNumber))
				{
					nonFieldBus = true;
				}
				portNumber++;
			}

			ItemsMonitorDataClass target = null;
			foreach (ItemsMonitorDataClass monitor in OutputPortList.MonitorList)
			{
				if (listId == monitor.ListId)
				{
					target = monitor;
					break;
				}
			}

			if (target != null)
			{
				List<ItemsMonitorDataClass> otherList = OutputPortList.MonitorList.GetRange(0, OutputPortList.MonitorList.Count);
				otherList.Remove(target);
				foreach (ItemsMonitorDataClass other in otherList)
				{
					if ((target.AxisGroupNumber == other.AxisGroupNumber) && (target.AxisNumber == other.AxisNumber) && (target.FunctionNumber == other.FunctionNumber))
					{
						errorList.Add(SettingErrorStatus.SameSetting);
						break;
					}
				}
			}

			if (duplicate)
			{
				errorList.Add(SettingErrorStatus.DuplicateSetting);
			}
			if (outOfRange)
			{
				errorList.Add(SettingErrorStatus.OutOfRange);
			}
			if (nonFieldBus)
			{
				errorList.Add(SettingErrorStatus.NonFieldBus);
			}
			if (doNotUse)
			{
				errorList.Add(SettingErrorStatus.DoNotUse);
			}

			return errorList;
		}

		public bool GetMonitorDataSettingFromApplication()
		{
			List<MonitorDataSetting> settingList;
			NamedPipeClient.ErrorData error;
			if (!PipeApplication.GetMonitorDataSetting(out settingList, MonitorMaxSettingNumber, PowerSupplyUnits, out error))
			{
				return false;
			}

			ClearMonitorDataSetting();
			foreach (MonitorDataSetting setting in settingList)
			{
				AddMonitorDataSetting(setting);
			}

			return true;
		}

		private bool SetMonitorDataSettingForApplication()
		{
			bool byteSwap = ByteSwap;
			bool wordSwap = WordSwap;
			for (int index = 0; index < MonitorMaxSettingNumber; index++)
			{
				MonitorDataSetting setting = default(MonitorDataSetting);
				if (!GetMonitorDataSettingFromIndex(index, ref setting))
				{
					// 未設定
					setting.FunctionNumber = -1;
				}

				NamedPipeClient.ErrorData error;
				if (!PipeApplication.SetMonitorDataSetting(index, ref setting, byteSwap, wordSwap, out error))
				{
					return false;
				}
			}

			return true;
		}

		#endregion

		#region 出力機能設定

		public int AddOutputFunctionSetting(OutputFunctionSetting pSetting)
		{
			EditData = true;
			return OutputPortList.AddFunctionSetting(pSetting);
		}

		public void ClearOutputFunctionSetting()
		{
			EditData = true;
			foreach (var function in OutputPortList.FunctionList)
			{
				for (int i = OutputPortList.PortList.Count - 1; i >= 0; i--)
				{
					if (OutputPortList.PortList[i].ListId == function.ListId)
					{
						OutputPortList.PortList.RemoveAt(i);
					}
				}
			}
			OutputPortList.FunctionList.Clear();
		}

		public bool SetOutputFunctionSetting(int listId, OutputFunctionSetting pSetting)
		{
			EditData = true;
			return OutputPortList.SetFunctionSetting(listId, pSetting);
		}

		public bool GetOutputFunctionSetting(int listId, ref OutputFunctionSetting pSetting)
		{
			return OutputPortList.GetFunctionSetting(listId, ref pSetting);
		}

		public bool GetOutputFunctionSettingFromIndex(int index, ref OutputFunctionSetting pSetting)
		{
			return OutputPortList.GetFunctionSettingFromIndex(index, ref pSetting);
		}

		public bool GetOutputFunctionSettingFromList(List<int> listId, ref OutputFunctionSetting pSetting)
		{
			return OutputPortList.GetFunctionSettingFromList(listId, ref pSetting);
		}

		public bool EnableOutputFunctionFillSetting(int listId)
		{
			EditData = true;
			int index = OutputPortList.GetFunctionListIndexFromListId(listId);
			if (index <= 0)
			{
				return false;
			}

			int previousListId = OutputPortList.FunctionList[index - 1].ListId;
			int previousPortNumber = OutputPortList.GetPortListPortNumberFromListId(previousListId);
			return PackOutputFunctionPortNumber(index, previousPortNumber);
		}

		public bool ChangeOutputFunctionPortNumber(int listId, int portNumber)
		{
			EditData = true;
			bool found = false;
			for (int i = 0; i < OutputPortList.PortList.Count; i++)
			{
				if (OutputPortList.PortList[i].ListId == listId)
				{
					if (OutputPortList.PortList[i].PortNumber == portNumber)
					{
						return true;
					}
					found = true;
					break;
				}
			}

			if (!found)
			{
				return false;
			}

			for (int i = 0; i < OutputPortList.PortList.Count; i++)
			{
				if (OutputPortList.PortList[i].ListId == listId)
				{
					OutputPortList.PortList[i].PortNumber = portNumber;
					break;
				}
			}

			int nextIndex = 0;
			while ((nextIndex < OutputPortList.FunctionList.Count) && (OutputPortList.FunctionList[nextIndex].ListId != listId))
			{
				nextIndex++;
			}
			nextIndex++;

			if (OutputPortList.FunctionList.Count <= nextIndex)
			{
				return true;
			}

			if (!OutputPortList.FunctionList[nextIndex].Pack)
			{
				return true;
			}

			return PackOutputFunctionPortNumber(nextIndex, portNumber);
		}

		// 詰めて配置する設定のポート番号を振り直す
		private bool PackOutputFunctionPortNumber(int index, int portNumber)
		{
			EditData = true;
			if (OutputPortList.FunctionList.Count <= index)
			{
				return true;
			}

			if (!OutputPortList.FunctionList[index].Pack)
			{
				return true;
			}

			if ((index > 0) && (OutputPortList.GetPortListPortNumberFromListId(OutputPortList.FunctionList[index - 1].ListId) < 0))
			{
				return true;
			}

			// 対象のポートを一旦範囲外へ退避
			for (int i = index; i < OutputPortList.FunctionList.Count; i++)
			{
				if (!OutputPortList.FunctionList[i].Pack)
				{
					break;
				}
				if (!OutputPortList.SetPortListPortNumberFromListId(OutputPortList.FunctionList[i].ListId, 7000, 1))
				{
					return false;
				}
			}

			for (int i = index; i < OutputPortList.FunctionList.Count; i++)
			{
				if (!OutputPortList.FunctionList[i].Pack)
				{
					break;
				}

				int newPortNumber = GetUnusedOutputPortNumber(portNumber, 1, false);
				if (newPortNumber == -1)
				{
					newPortNumber = 6999;
				}

				if (!OutputPortList.SetPortListPortNumberFromListId(OutputPortList.FunctionList[i].ListId, newPortNumber, 1))
				{
					return false;
				}
				portNumber = newPortNumber;
			}

			if (EventHandlerOutputPortNumberChanged != null)
			{
				EventHandlerOutputPortNumberChanged(this, EventArgs.Empty);
			}

			return true;
		}

		// 出力機能設定の自動割付
		public void SetOutputFunctionAutoAllocation()
		{
			EditData = true;
			ClearOutputFunctionSetting();

			int[] initialFunctionSelectList = { 2, 3, 2 };
			OutputFunctionSetting setting = default(OutputFunctionSetting);
			for (int functionNumber = 0; functionNumber < 32; functionNumber++)
			{
				setting.FunctionNumber = functionNumber;
				setting.FunctionSelect = (functionNumber < initialFunctionSelectList.Length) ? initialFunctionSelectList[functionNumber] : 0;
				setting.PortNumber = (functionNumber < 16) ? (300 + functionNumber) : -1;
				setting.Pack = false;
				AddOutputFunctionSetting(setting);
			}
		}

		public List<SettingErrorStatus> GetOutputFunctionErrorStatusList(int listId)
		{
			List<SettingErrorStatus> errorList = new List<SettingErrorStatus>();
			OutputFunctionSetting setting = default(OutputFunctionSetting);
			if (!OutputPortList.GetFunctionSetting(listId, ref setting))
			{
				errorList.Add(SettingErrorStatus.InvalidParameter);
				return errorList;
			}

			if ((setting.FunctionNumber < 0) || (setting.FunctionSelect < 0) || (setting.PortNumber < 0))
			{
				if ((setting.FunctionNumber >= 16) && (setting.FunctionSelect == 0))
				{
					return errorList;
				}
				errorList.Add(SettingErrorStatus.NotSetItems);
				return errorList;
			}

			foreach (PortStatus status in GetOutputPortErrorStatusList(setting.PortNumber))
			{
				if ((setting.FunctionSelect != 0) && (status == PortStatus.DoNotUse))
				{
					errorList.Add(SettingErrorStatus.DoNotUse);
				}
				if (status == PortStatus.DuplicateSetting)
				{
					errorList.Add(SettingErrorStatus.DuplicateSetting);
				}
				if (status == PortStatus.OutOfRange)
				{
					errorList.Add(SettingErrorStatus.OutOfRange);
				}
			}

			return errorList;
		}

		public bool GetOutputFunctionSettingFromApplication()
		{
			OutputFunctionSetting[] settings = new OutputFunctionSetting[16];
			NamedPipeClient.ErrorData error;

			for (int i = 0; i < settings.Length; i++)
			{
				if (!GetOutputFunctionSettingFromIndex(i, ref settings[i]))
				{
					return false;
				}
			}

			if (!PipeApplication.GetOutputFunctionSetting(settings, 16, out error))
			{
				return false;
			}

			for (int i = 0; i < settings.Length; i++)
			{
				if (!SetOutputFunctionSetting(settings[i].ListId, settings[i]))
				{
					return false;
				}
			}

			// 領域2
			for (int i = 0; i < settings.Length; i++)
			{
				if (!GetOutputFunctionSettingFromIndex(16 + i, ref settings[i]))
				{
					return false;
				}
			}

			if (!PipeApplication.GetOutputFunctionArea2Setting(settings, 16, out error))
			{
				return false;
			}

			for (int i = 0; i < settings.Length; i++)
			{
				if ((settings[i].FunctionNumber > 15) && (settings[i].FunctionSelect == 0))
				{
					settings[i].PortNumber = -1;
					settings[i].Pack = false;
				}

				if (!SetOutputFunctionSetting(settings[i].ListId, settings[i]))
				{
					return false;
				}
			}

			return true;
		}

		private bool SetOutputFunctionSettingForApplication()
		{
			OutputFunctionSetting setting = default(OutputFunctionSetting);
			for (int index = 0; index < 32; index++)
			{
				if (!GetOutputFunctionSettingFromIndex(index, ref setting))
				{
					return false;
				}

				NamedPipeClient.ErrorData error;
				if (!PipeApplication.SetOutputFunctionSetting(index, ref setting, out error))
				{
					return false;
				}
			}

			return true;
		}

		#endregion

		// 必要なパラメータを読み込み
		public bool Initialize(string pipename, bool online)
		{
			PipeApplication = new PipeCommunication(pipename, 30000);
			// ポートを開く
			if (!PipeApplication.Initialize()) {
				return false;
			}

			Online = online;
			if (Online)
			{
				GetOutputPortSymbolForApplication(300, 599);        // システム出力
				GetOutputPortSymbolForApplication(4000, 6999);      // ユーザー出力
				GetInputPortSymbolForApplication(0, 299);           // システム入力
				GetInputPortSymbolForApplication(1000, 3999);       // ユーザー入力
			}

			if (!GetPowerSupplyUnitsForApplication())
			{
				return false;
			}

			// 軸グループ情報の読み込み
			if (!GetAxisGroupInfoFromApplication())
			{
				// GetAxisGroupInfoFromApplication clears at its start, but a failure partway
				// through leaves some axes set, and this call clears them.
				AxisGroupData.Clear();
			}

			// 予約済みポート番号を読む
			if (!GetReservedPortForApplication())
			{
				return false;
			}

			return true;
		}

		// アプリからポートシンボルの取得
		private void GetOutputPortSymbolForApplication(int portNumber, int maxPortNumber)
		{
			for (; portNumber <= maxPortNumber; portNumber++)
			{
				int[] portNumberList;
				string[] symbolList;
				NamedPipeClient.ErrorData error;

				if (!PipeApplication.GetOutputPortSymbols(portNumber, out portNumberList, out symbolList, out error)) {
					break;
				}

				for (int i = 0; i < 16; i++)
				{
					if ((portNumberList[i] >= portNumber) && (portNumberList[i] <= maxPortNumber))
					{
                        PortSymbolNameData.AddOutputPortSymbol(portNumberList[i], symbolList[i]);
						portNumber = portNumberList[i];
					}
					else if (portNumberList[i] > portNumber)
					{
						if (i == 0)
						{
							portNumber = maxPortNumber;
							break;
						}
						else
						{
							break;
						}
					}
					else
					{
						return;
					}
				}
			}
		}

		// アプリからポートシンボルの取得
		private void GetInputPortSymbolForApplication(int portNumber, int maxPortNumber)
		{
			for (; portNumber < maxPortNumber; portNumber++)
			{
				int[] portNumberList;
				string[] symbolList;
				NamedPipeClient.ErrorData error;

				if (!PipeApplication.GetInputPortSymbols(portNumber, out portNumberList, out symbolList, out error)) {
					break;
				}

				for (int i = 0; i < 16; i++)
				{
					if ((portNumberList[i] >= portNumber) && (portNumberList[i] <= maxPortNumber))
					{
                        PortSymbolNameData.AddInputPortSymbol(portNumberList[i], symbolList[i]);
						portNumber = portNumberList[i];
					}
					else if ((portNumberList[i] > portNumber) || (portNumberList[i] < 0))
					{
						if (i == 0)
						{
							portNumber = maxPortNumber;
							break;
						}
						else
						{
							break;
						}
					}
				}
			}
		}

		private bool GetPowerSupplyUnitsForApplication()
		{
			int powerSupplyUnits;
			NamedPipeClient.ErrorData error;

			if (!PipeApplication.GetPowerSupplyUnits(out powerSupplyUnits, out error))
			{
				return false;
			}

			PowerSupplyUnits = powerSupplyUnits;

			return true;
		}

		private bool GetReservedPortForApplication()
		{
			// 今のポートデータをクリア
			ReservedPort.Clear();

			// 予約済みポートを読み込む
			List<int> portNumberList;
			NamedPipeClient.ErrorData error;
			if (!PipeApplication.GetReservedPortNumber(out portNumberList, AxisGroupData.GetAxisBitData(), out error))
			{
				return false;
			}

			foreach (int portNumber in portNumberList)
			{
				if (portNumber > 0)
				{
					ReservedPort.Add(portNumber);
				}
			}

			return true;
		}

		// 本体に書き込み
		public bool SetParameterForApplication()
		{
			if (!SetMonitorDataSettingForApplication())
			{
				return false;
			}

			if (!SetOutputFunctionSettingForApplication())
			{
				return false;
			}

			if (!SetInputFunctionSettingForApplication())
			{
				return false;
			}

			// オンラインモードのときのみ実施
			if (Online)
			{
				// 書き込まれたパラメータをFROMに焼く
				NamedPipeClient.ErrorData error;
				if (!PipeApplication.WriteSettingDataForFROM(out error))
				{
					return false;
				}
			}

			return true;
		}

		// エラーがあるか確認
		private bool CheckReservedPort(int portNumber)
		{
			return ReservedPort.CheckPort(portNumber);
		}

		#region monitorDataSetting

		private bool _inputMonitorSetting = false;
		/// <summary>
		/// Setter only: every assignment raises EventHandlerInputMonitorSetting, whatever the
		/// value.
		/// </summary>
		private bool InputMonitorSettingExecute
		{
			set
			{
				_inputMonitorSetting = value;
				if (EventHandlerInputMonitorSetting != null)
				{
					EventHandlerInputMonitorSetting(this, System.EventArgs.Empty);
				}
			}
		}
		public event EventHandler EventHandlerInputMonitorSetting;
		public void InputMonitorSetting()
		{
			InputMonitorSettingExecute = true;
		}

		private bool _deleteMonitorSetting = false;
		/// <summary>
		/// Setter only: every assignment raises EventHandlerDeleteMonitorSetting.
		/// </summary>
		private bool DeleteMonitorSettingExecute
		{
			set
			{
				_deleteMonitorSetting = value;
				if (EventHandlerDeleteMonitorSetting != null)
				{
					EventHandlerDeleteMonitorSetting(this, System.EventArgs.Empty);
				}
			}
		}
		public event EventHandler EventHandlerDeleteMonitorSetting;
		/// <summary>
		/// The event is raised after the removal even when RemoveMonitorDataSetting returns false.
		/// </summary>
		public void DeleteMonitorSetting(int listId)
		{
			RemoveMonitorDataSetting(listId);
			DeleteMonitorSettingExecute = true;
		}

		/// <summary>
		/// Number of monitor slots. It divides the slots in auto allocation, bounds the monitor
		/// reads and writes with the application, and matches the nine Monitor statuses.
		/// </summary>
		public const int MonitorMaxSettingNumber = 9;

		#endregion

		#region funcionSetting

		private bool _inputOutputFuncionSetting = false;
		/// <summary>
		/// Setter only: every assignment raises EventHandlerInputOutputFunctionSetting.
		/// </summary>
		private bool InputOutputFunctionSettingExecute
		{
			set
			{
				_inputOutputFuncionSetting = value;
				if (EventHandlerInputOutputFunctionSetting != null)
				{
					EventHandlerInputOutputFunctionSetting(this, EventArgs.Empty);
				}
			}
		}
		public event EventHandler EventHandlerInputOutputFunctionSetting;
		public void InputOutputFunctionSetting()
		{
			InputOutputFunctionSettingExecute = true;
		}

		private bool _inputInputFuncionSetting = false;
		/// <summary>
		/// Setter only: every assignment raises EventHandlerInputInputFunctionSetting.
		/// </summary>
		private bool InputInputFunctionSettingExecute
		{
			set
			{
				_inputInputFuncionSetting = value;
				if (EventHandlerInputInputFunctionSetting != null)
				{
					EventHandlerInputInputFunctionSetting(this, EventArgs.Empty);
				}
			}
		}
		public event EventHandler EventHandlerInputInputFunctionSetting;
		public void InputInputFunctionSetting()
		{
			InputInputFunctionSettingExecute = true;
		}
		#endregion
		// アプリから軸グループ情報を読み込み
		public bool GetAxisGroupInfoFromApplication()
		{
			int[] pAxisGroupInfo = new int[8];

			AxisGroupData.Clear();
			for (int group = 1; group < 3; group++)
			{
				NamedPipeClient.ErrorData error;
				if (!PipeApplication.GetAxisGroupInfo (group, pAxisGroupInfo, 8, out error)) {
					return false;
				}

				for (int i = 0; i < 8; i++)
				{
					if (((pAxisGroupInfo[i] & 0xf) != 0) && ((pAxisGroupInfo[i] & 0xf) < 3))
					{
						if (!AxisGroupData.SetData(group, i + 1))
						{
							return false;
						}
					}
				}
			}

			return true;
		}

		public bool GetIoFieldBusInfoFromApplication()
		{
			int[] pIoFieldBus = new int[17];

			NamedPipeClient.ErrorData error;
			if (!PipeApplication.GetIoFieldBusInfo (pIoFieldBus, 17, out error)) {
				return false;
			}

			if (pIoFieldBus[0] == 0)
			{
				IoFieldBusData.AutoAllocation = false;

				var portNumber = pIoFieldBus[16];
				if (OutputPortList.CheckPortRange(portNumber))
				{
					IoFieldBusData.FieldBus_OutputPort_Begin = portNumber;
				}

				portNumber = pIoFieldBus[15];
				if (InputPortList.CheckPortRange(portNumber))
				{
					IoFieldBusData.FieldBus_InputPort_Begin = portNumber;
				}
			}
			else
			{
				IoFieldBusData.AutoAllocation = true;
			}

			var size = pIoFieldBus[14];
			if ((size >= 0) && (size <= 1024))
			{
				IoFieldBusData.FieldBus_OutputPort_Num = size;
			}

			size = pIoFieldBus[13];
			if ((size >= 0) && (size <= 1024))
			{
				IoFieldBusData.FieldBus_InputPort_Num = size;
			}

			return true;
		}

		// モニタ取得要求
		public bool GetMonitorDataFromController(int portNumber, int dataSize, ref uint monitorData)
		{
			return PipeApplication.GetMonitorData(portNumber, dataSize, ref monitorData);
		}

		/// <summary>
		/// Defaults to true, but Initialize always overwrites it. It decides whether port symbols
		/// are read there and whether the FROM write happens in SetParameterForApplication.
		/// </summary>
		private bool Online { get; set; } = true;               // true : オンライン ( .exeが起動中 )、false : オフライン
		/// <summary>
		/// Set only by Initialize and passed along with the monitor settings request.
		/// </summary>
		public int PowerSupplyUnits { get; set; } = 0;          // 電源ユニット数
	}
}
