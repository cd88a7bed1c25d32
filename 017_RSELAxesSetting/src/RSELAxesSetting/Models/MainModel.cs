/*
 * Holds the shared data behind the axis group assignment screens: lists of driver units, groups
 * and physical actuators, filled either over a named pipe or from built-in sample sets when the
 * pipe name is "pipetest". Callers reach everything through the static Instance. They call
 * Initialize first, which creates the pipe client, then GetDisplayData to fill the three lists.
 * SendSettingData then turns the edited group view models into Group objects and sends them, and
 * Termination closes the link. The conversion reads ActuatorList and GroupList from the last
 * GetDisplayData call. Outside test mode, GetDisplayData and SendSettingData use the pipe client,
 * so they need a successful Initialize that created it.
 */
using NamedPipeClient;
using System;
using System.Collections.Generic;
using System.Linq;
using RselAxesSetting.Definition;
using RselAxesSetting.Communication;
using RselAxesSetting.ViewModels;
using RselAxesSetting.RselCommon.ErrorCode;
using log4net;

namespace RselAxesSetting.Models
{
    /// <summary>
    /// モジュールモデル
    /// </summary>
    public class MainModel
    {
        private ILog _log = RselAxesSetting.Common.Logger.GetLogger();  //共通ログ
        /// <summary>
        /// シングルトンインスタンス
        /// </summary>
        public static MainModel Instance = new MainModel();

        /// <summary>
        /// パイプ通信クラス
        /// </summary>
        PipeCommunication PipeIF;

        /// <summary>
        /// 初期処理実施フラグの取得・設定
        /// </summary>
        public bool IsInitialized { get; private set; }

        /// <summary>
        /// 通信エラーの取得・設定
        /// </summary>
        public ErrorData GetDisplayErrorData { get; private set; }

        /// <summary>
        /// ドライバユニットコントローラリスト
        /// </summary>
        internal List<DriverUnit> DrvUnitList;

        /// <summary>
        /// グループのリスト
        /// </summary>
        internal List<Group> GroupList;

        /// <summary>
        /// 物理アクチュエータリスト
        /// </summary>
        internal List<Actuator> ActuatorList;



        /// <summary>
        /// プライベートコンストラクタ
        /// </summary>
        private MainModel()
        {
 
        }


        /// <summary>
        /// 初期化処理を行う
        /// </summary>
        public bool Initialize()
        {
            // Test mode: no pipe client is created and initialization counts as successful, so
            // later calls must check the same pipe name before touching PipeIF.
            if (RselCommon.Models.StartupData.PipeName == "pipetest")
            {
                IsInitialized = true;
            }
            else if (RselCommon.Models.StartupData.PipeName != null)
            {
                //パイプ通信のインスタンスを生成し初期化処理を実行
                PipeIF = new PipeCommunication(RselCommon.Models.StartupData.PipeName, RselCommon.Models.StartupData.FatalTimeOut, RselCommon.Models.StartupData.FatalTimeOutLong);
                // IsInitialized takes whatever the pipe client's own initialization reports, so a
                // failed connection leaves it false.
                IsInitialized = PipeIF.Initialize();
            }

            // When PipeName is null neither branch runs, and the previous IsInitialized value
            // (false on a first call) is returned.
            return IsInitialized;
        }

        /// <summary>
        /// 終了処理を行う
        /// </summary>
        public bool Termination()
        {
            // PipeIF stays null in test mode or when no pipe name was given, so there is nothing
            // to close and termination reports success.
            if (PipeIF == null) return true;
            
            return PipeIF.Termination();
        }



        /// <summary>
        /// エラーが存在する場合、エラーメッセージを返す
        /// </summary>
        /// <returns></returns>
        public string GetErrorMessage(string msg, ErrorData errorData)
        {
            // The result is empty, not the unformatted msg, when there is no error data.
            string errorStr = string.Empty;
            if (errorData == null) return errorStr;
            
            // A response error from the other side is shown with its number and name, e.g. errorNo
            // 12 and errorName "X" give "ERROR-12 X".
            if (errorData.errType == ErrorType.ErrorResponse)
            {
                errorStr = string.Format("ERROR-{0} {1}", errorData.errorNo, errorData.errorName);
            }
            else if (errorData.errType != ErrorType.Success)
            {
                // Any other non-success type, such as a communication failure, is reduced to the
                // text of APP_COM_ERROR with no further detail.
                errorStr = ErrorCode.APP_COM_ERROR.ToString();
            }
            
            // msg is used as a format string whose {0} receives the error text. For example, "Send
            // failed: {0}" becomes "Send failed: ERROR-12 X". On Success errorStr stays empty, so
            // the placeholder becomes an empty string.
            return string.Format(msg, errorStr);
        }


        /// <summary>
        /// 表示データ取得
        /// </summary>
        /// <returns></returns>
        public bool GetDisplayData()
        {
            ErrorData errorData = null;
            // In test mode the sample set is chosen by TestFlag: 1 gives the smaller all-AC
            // layout, 2 gives the reversed ordering, and any other value gives the default mixed
            // layout.
            if (RselCommon.Models.StartupData.PipeName == "pipetest")
            {
                //テストモード
                switch (RselCommon.Models.StartupData.TestFlag)
                {
                    case 1:
                        GetTestData1();
                        break;
                    case 2:
                        GetTestData2();
                        break;
                    default:
                        GetTestData0();
                        break;
                }
            }
            else
            {
                // The pipe call replaces ActuatorList, DrvUnitList and GroupList through its out
                // parameters. IsFirstBoot is passed on unchanged.
                if (PipeIF.GetDisplayData(RselCommon.Models.StartupData.IsFirstBoot, out ActuatorList, out DrvUnitList, out GroupList, out errorData) == false)
                {
                    //エラーがある場合はエラーメッセージを返す
                    GetDisplayErrorData = errorData;
                    // GetDisplayErrorData is written only on failure and is not cleared on
                    // success, so it is meaningful only right after a false result.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// グループ設定データ送信
        /// </summary>
        /// <returns></returns>
        public bool SendSettingData(IEnumerable<ActuatorGroupViewModel> ActuatorGroupsSource, MainViewKind kind, out ErrorData errorData)
        {
            // errorData is null on every early return, which GetErrorMessage turns into an empty
            // string.
            errorData = null;

            //接続なしの場合は処理しない
            if (RselCommon.Models.StartupData.PipeName == "pipetest") return true;

            //グループ設定がない場合は処理しない
            if (ActuatorGroupsSource == null) return true;

            // The view models are first converted against the stored ActuatorList and GroupList,
            // so GetDisplayData must have filled both beforehand.
            return PipeIF.SendSettingData(ConvertToGroupModel(ActuatorGroupsSource, kind), out errorData);
        }

        /// <summary>
        /// ペア番号を取得する
        /// </summary>
        /// <param name="actuatorVM"></param>
        /// <param name="kind"></param>
        /// <returns></returns>
        private int GetPairNo(ActuatorViewModel actuatorVM, ActuatorKind kind)
        {
            // Returns the view model's pair number only when its kind matches the requested kind,
            // otherwise 0. For a Synchro actuator with PairNo 3, asking for Synchro gives 3 and
            // asking for MultiSlider gives 0. A null PairNo also gives 0.
            int value = 0;
            if (actuatorVM.Kind == kind)
            {
                value = actuatorVM.PairNo == null ? 0 : actuatorVM.PairNo.Value;
            }
            return value;
        }


        /// <summary>
        /// パイプ送信用のアクチュエータモデルを取得する
        /// </summary>
        /// <param name="vm"></param>
        /// <returns></returns>
        private Actuator GetActuatorModel(ActuatorViewModel vm)
        {
            // Finds the received actuator at the same driver unit number and axis number, skipping
            // null list entries. The first match wins.
            Actuator actuatorModel = ActuatorList.Where(a => a != null).ToArray().Where(a => a.DriverUnitNo == vm.DriverUnitNo && a.DriverUnitAxisNo == vm.DriverUnitActuatorNo).FirstOrDefault();
            // With no match, a default Actuator is used so the caller can copy its fields without
            // null checks.
            if (actuatorModel == null)
            {
                actuatorModel = new Actuator();
            }

            return actuatorModel;
        }

        /// <summary>
        /// 送信用のデータに変換する
        /// </summary>
        /// <returns></returns>
        private List<Group> ConvertToGroupModel(IEnumerable<ActuatorGroupViewModel> actuatorGroupsSource, MainViewKind kind)
        {

            // Builds one Group per source entry, in source order. The result is later compared by
            // index with GroupList.
            List<Group> convertList = new List<Group>();

            // Count() and ElementAt are called on the IEnumerable on every pass, so the source is
            // re-enumerated each time.
            for (int i = 0; i < actuatorGroupsSource.Count(); i++)
            {
                //比較元の取得
                ActuatorGroupViewModel vm = actuatorGroupsSource.ElementAt(i);
                // Group numbers are 1-based: source index 0 becomes group 1.
                Group groupMd = new Group(i + 1);

                // A null entry still produces a group, so output positions stay aligned with
                // GroupList.
                if (vm == null)
                {
                    //比較元がnullの場合は、グループを未割付
                    for (int j = 0; j < 8; j++)
                    {
                        // Eight slots are filled here, so Group must provide at least eight
                        // LogicalActuators.
                        groupMd.LogicalActuators[j] = new Actuator();
                    }
                    convertList.Add(groupMd);
                    continue;
                }

                //表示クラスは、グループに所属するアクチュエータ数の最大分（今後増える可能性あり）アクチュエータクラスを持っているため、
                //クラスの数分ループする
                for (int j = 0; j < vm.ActuatorsSource.Count(); j++)
                {
                    // The slot index j in the view model becomes the slot index in
                    // LogicalActuators, so the view model must not hold more entries than the
                    // group has slots.
                    ActuatorViewModel vm2 = vm.ActuatorsSource[j];
                    if (vm2 == null)
                    {
                        //アクチュエータが未割付の場合は、初期値をセット
                        groupMd.LogicalActuators[j] = new Actuator();
                    }
                    else
                    {
                        // The received actuator supplies the values the screen does not edit:
                        // overapproach settings, multi-slider number and kind.
                        Actuator actModel = GetActuatorModel(vm2);

                        //アクチュエータ割付け設定送信データをセットする
                        Actuator logValue = new Actuator(vm2.DriverUnitNo);
                        logValue.DriverUnitAxisNo = vm2.DriverUnitActuatorNo;
                        logValue.ActuatorKindType = vm2.Kind;
                        // The view model's assignment numbers are 0-based and are sent 1-based.
                        // For example, AssignedGroupNo 0 with AssignedActuatorNo 2 is sent as
                        // GroupNo 1 and GroupAxisNo 3. Both must have values for any non-null
                        // actuator, or .Value throws.
                        logValue.GroupNo = vm2.AssignedGroupNo.Value + 1;
                        logValue.GroupAxisNo = vm2.AssignedActuatorNo.Value + 1;
                        // These three values are copied from the received data, so the screen's
                        // changes never alter them.
                        logValue.MSOverApproachPhysicalPlus = actModel.MSOverApproachPhysicalPlus;
                        logValue.MSOverApproachPhysicalMinus = actModel.MSOverApproachPhysicalMinus;
                        logValue.MultiSliderNo = actModel.MultiSliderNo;
                        // Each of the three pair numbers is nonzero only for its own kind, so at
                        // most one of them carries a value.
                        logValue.MultiSliderPairNo = GetPairNo(vm2, ActuatorKind.MultiSlider);
                        // The robot type is taken only when the received actuator is a Robot. It
                        // falls back to 0 if the view model is not a robot view model or has no
                        // CombiRobotType.
                        if (actModel.ActuatorKindType == ActuatorKind.Robot) logValue.RobotType = (vm2 as ActuatorRobotViewModel)?.CombiRobotType ?? 0;
                        logValue.SynchroPairNo = GetPairNo(vm2, ActuatorKind.Synchro);
                        logValue.UnitPairNo = GetPairNo(vm2, ActuatorKind.WristUnit);
                        // Only slots present in the view model are written. Any remaining slots
                        // keep what Group's constructor gave them.
                        groupMd.LogicalActuators[j] = logValue;
                    }
                }
                convertList.Add(groupMd);
            }

            //****************************************************
            // PIO制御総合チューニング画面のみの処理
            // 送信するデータにアクチュエータ（バルブ含む）の増減がない場合
            // FALにクリアを指示するフラグをセットする 
            //****************************************************
            bool[] groupEdit = new bool[convertList.Count];
            // The comparison against the received groups runs only for these two screens. For
            // other kinds groupEdit stays all false and is not used.
            if (kind == MainViewKind.OtherView ||
                kind == MainViewKind.OtherMultiActuatorGroupView)
            {
                // Each new group is compared with the received group at the same index, so
                // GroupList must hold at least as many groups as were converted.
                for (int i = 0; i < convertList.Count; i++)
                {
                    // グループごとの編集有無
                    groupEdit[i] = IsChangeGroupAssign(convertList[i], GroupList[i]);
                }

                // When no group's actuator membership differs from the received data, every group
                // is flagged NoMemClrRequired, not just some of them.
                if (groupEdit.Any(value => value) == false)
                {
                    foreach (var group in convertList)
                    {
                        // This flag is set only when nothing changed. It is never reset to false
                        // here, so it keeps its value from Group's constructor otherwise.
                        group.NoMemClrRequired = true;
                    }
                }

            }

            // On the group unassignment screen, each group also carries its own change result. A
            // group whose slots match the received data is sent with IsChanged false.
            if (kind == MainViewKind.OtherMultiActuatorGroupView)
            {
                // アクチュエータグループ割付解除画面
                for (int i = 0; i < convertList.Count; i++)
                {
                    // groupEdit was filled in the block above for this kind, so the index lines up
                    // with convertList.
                    convertList[i].IsChanged = groupEdit[i];
                }
            }

            // The list has exactly one group per source entry, including null entries.
            return convertList;
        }

        /// <summary>
        /// Reports whether any slot of the new group holds a different physical actuator than the
        /// received group. Only driver unit number and axis number count, so changes in kind, pair
        /// numbers or robot type are not seen as a change.
        /// </summary>
        private bool IsChangeGroupAssign(Group current, Group original)
        {

            // アクチュエータ情報をコピー
            Actuator[] curGrpActs = current.LogicalActuators;
            // The loop runs over the new group's length, so the received group must have at least
            // as many slots.
            Actuator[] orgGrpActs = original.LogicalActuators;

            // The first differing slot ends the scan with true.
            for (int idx = 0; idx < curGrpActs.Length; idx++)
            {
                // Null slots are treated as default actuators on both sides, so a null slot and a
                // default-filled slot compare equal.
                Actuator curValue = curGrpActs[idx] == null ? new Actuator() : curGrpActs[idx];
                Actuator orgValue = orgGrpActs[idx] == null ? new Actuator() : orgGrpActs[idx];

                // Moving the same actuator to another slot counts as a change, because each slot
                // is compared with the same slot index.
                if ((curValue.DriverUnitNo != orgValue.DriverUnitNo) ||
                    (curValue.DriverUnitAxisNo != orgValue.DriverUnitAxisNo))
                {
                    return true;
                }
            }

            // All slots matched, so the group's membership and order are unchanged.
            return false;
        }


        #region テストコード 仮想の通信でテストの場合に仮想データを作成するクラス

        /// <summary>
        /// 通常パターンのデータを作成する
        /// </summary>
        private void GetTestData0()
        {
            // Default sample set: eight actuators spread over five driver units numbered 0 to 4,
            // all in group 1 slots 1 to 8. The constructor argument is the driver unit number,
            // matching how ConvertToGroupModel builds actuators.
            Actuator logicalActuator0 = new Actuator(0);
            Actuator logicalActuator1 = new Actuator(0);
            Actuator logicalActuator2 = new Actuator(1);
            Actuator logicalActuator3 = new Actuator(2);
            Actuator logicalActuator4 = new Actuator(2);
            Actuator logicalActuator5 = new Actuator(3);
            Actuator logicalActuator6 = new Actuator(3);
            Actuator logicalActuator7 = new Actuator(4);

            // Image paths are built from the application's base directory, so the sample images
            // must sit under its img folder.
            string ap = AppDomain.CurrentDomain.BaseDirectory;

            // The driver unit axis number must equal the actuator's slot in its driver unit's
            // PhysicalActuators, because GetActuatorModel matches on unit and axis.
            logicalActuator0.DriverUnitAxisNo = 0;
            logicalActuator0.ActuatorImageFilePath = ap + @"img\Actuator\ACSERVO_24V\RCA-SA6C.jpg";
            logicalActuator0.ActuatorTypeName = "RCA-SA6C-30";
            logicalActuator0.DriverType = "ACSERVO_24V";
            logicalActuator0.std1 = 2;
            logicalActuator0.ActuatorSerial = "A50347932       ";

            // GroupNo and GroupAxisNo here are 1-based, the same form ConvertToGroupModel sends.
            logicalActuator0.GroupNo = 1;
            logicalActuator0.GroupAxisNo = 1;

            logicalActuator1.DriverUnitAxisNo = 1;
            logicalActuator1.ActuatorImageFilePath = ap + @"img\Actuator\ACSERVO_24V\RCA-SA5D.jpg";
            logicalActuator1.ActuatorTypeName = "RCA-SA5D-20";
            logicalActuator1.DriverType = "ACSERVO_24V";
            logicalActuator1.std1 = 4;
            logicalActuator1.GroupNo = 1;
            logicalActuator1.GroupAxisNo = 2;

            logicalActuator2.DriverUnitAxisNo = 0;
            logicalActuator2.ActuatorImageFilePath = ap + @"img\Actuator\PULSE\RCP6-SA4C.jpg";
            logicalActuator2.ActuatorTypeName = "RCP6-SA4C";
            logicalActuator2.DriverType = "PULSE_BU";
            logicalActuator2.std1 = 60;

            logicalActuator2.GroupNo = 1;
            logicalActuator2.GroupAxisNo = 3;


            logicalActuator3.DriverUnitAxisNo = 0;
            logicalActuator3.ActuatorImageFilePath = ap + @"img\Actuator\WU\WU-S.jpg";
            logicalActuator3.ActuatorTypeName = "WU(B)";
            // Actuators 3 and 4 form one wrist unit pair: both have UnitPairNo 1, with unit axes 1
            // and 2 on driver unit 2.
            logicalActuator3.ActuatorKindType = ActuatorKind.WristUnit;
            logicalActuator3.DriverType = "PULSE";
            logicalActuator3.std1 = 65535;
            logicalActuator3.GroupNo = 1;
            logicalActuator3.GroupAxisNo = 4;
            logicalActuator3.UnitType = UnitPairType.WristUnit;
            logicalActuator3.UnitAxisNo = 1;
            logicalActuator3.UnitPairNo = 1;


            logicalActuator4.DriverUnitAxisNo = 1;
            logicalActuator4.ActuatorImageFilePath = ap + @"img\Actuator\WU\WU-S.jpg";
            logicalActuator4.ActuatorTypeName = "WU(T)";
            logicalActuator4.ActuatorKindType = ActuatorKind.WristUnit;
            logicalActuator4.DriverType = "PULSE";
            logicalActuator4.std1 = 65535;
            logicalActuator4.GroupNo = 1;
            logicalActuator4.GroupAxisNo = 5;
            logicalActuator4.UnitType = UnitPairType.WristUnit;
            logicalActuator4.UnitAxisNo = 2;
            logicalActuator4.UnitPairNo = 1;


            // These last three actuators have no image path, which exercises display without an
            // image.
            logicalActuator5.DriverUnitAxisNo = 0;
            logicalActuator5.ActuatorTypeName = "UNKNOWN";
            logicalActuator5.DriverType = "DCBL_24V";
            logicalActuator5.std1 = 65535;
            logicalActuator5.GroupNo = 1;
            logicalActuator5.GroupAxisNo = 6;

            logicalActuator6.DriverUnitAxisNo = 1;
            logicalActuator6.ActuatorTypeName = "UNKNOWN";
            logicalActuator6.DriverType = "DCBL_24V";
            logicalActuator6.std1 = 65535;
            logicalActuator6.GroupNo = 1;
            logicalActuator6.GroupAxisNo = 7;

            logicalActuator7.DriverUnitAxisNo = 0;
            logicalActuator7.ActuatorTypeName = "UNKNOWN";
            logicalActuator7.DriverType = "ACSERVO_200V";
            logicalActuator7.std1 = 65535;
            logicalActuator7.GroupNo = 1;
            logicalActuator7.GroupAxisNo = 8;

            // The same Actuator objects are placed in ActuatorList, the driver unit slots and the
            // group slots, so changing one through any list changes it in all three.
            ActuatorList = new List<Actuator>();
            ActuatorList.Add(logicalActuator0);
            ActuatorList.Add(logicalActuator1);
            ActuatorList.Add(logicalActuator2);
            ActuatorList.Add(logicalActuator3);
            ActuatorList.Add(logicalActuator4);
            ActuatorList.Add(logicalActuator5);
            ActuatorList.Add(logicalActuator6);
            ActuatorList.Add(logicalActuator7);

            // Each driver unit gets a controller code, type name and type. Its PhysicalActuators
            // slots are indexed by axis number.
            DriverUnit driverUnit0 = new DriverUnit(0);
            driverUnit0.ControllerCode = 44092;
            driverUnit0.ControllerTypeName = "AC";
            driverUnit0.ControllerType = DriverUnitType.AC;

            driverUnit0.PhysicalActuators[0] = logicalActuator0;
            driverUnit0.PhysicalActuators[1] = logicalActuator1;

            DriverUnit driverUnit1 = new DriverUnit(1);
            driverUnit1.ControllerCode = 44633;
            driverUnit1.ControllerTypeName = "PCF";
            driverUnit1.ControllerType = DriverUnitType.PCF;

            driverUnit1.PhysicalActuators[0] = logicalActuator2;

            DriverUnit driverUnit2 = new DriverUnit(2);
            driverUnit2.ControllerCode = 44632;
            driverUnit2.ControllerTypeName = "PC";
            driverUnit2.ControllerType = DriverUnitType.PC;

            driverUnit2.PhysicalActuators[0] = logicalActuator3;
            driverUnit2.PhysicalActuators[1] = logicalActuator4;

            DriverUnit driverUnit3 = new DriverUnit(3);
            driverUnit3.ControllerCode = 44124;
            driverUnit3.ControllerTypeName = "DC";
            driverUnit3.ControllerType = DriverUnitType.DC;

            driverUnit3.PhysicalActuators[0] = logicalActuator5;
            driverUnit3.PhysicalActuators[1] = logicalActuator6;

            DriverUnit driverUnit4 = new DriverUnit(4);
            driverUnit4.ControllerCode = 43540;
            driverUnit4.ControllerTypeName = "SCON";
            driverUnit4.ControllerType = DriverUnitType.SCON;

            driverUnit4.PhysicalActuators[0] = logicalActuator7;



            DrvUnitList = new List<DriverUnit>();
            DrvUnitList.Add(driverUnit0);
            DrvUnitList.Add(driverUnit1);
            DrvUnitList.Add(driverUnit2);
            DrvUnitList.Add(driverUnit3);
            DrvUnitList.Add(driverUnit4);



            // Group 1 holds all eight actuators, in slots that match their GroupAxisNo values
            // minus one.
            Group group0 = new Group(1);
            group0.LogicalActuators[0] = logicalActuator0;
            group0.LogicalActuators[1] = logicalActuator1;
            group0.LogicalActuators[2] = logicalActuator2;
            group0.LogicalActuators[3] = logicalActuator3;
            group0.LogicalActuators[4] = logicalActuator4;
            group0.LogicalActuators[5] = logicalActuator5;
            group0.LogicalActuators[6] = logicalActuator6;
            group0.LogicalActuators[7] = logicalActuator7;

            // Group 2 keeps the slots Group's constructor gives it. IsChangeGroupAssign treats
            // null slots as default actuators, so the group counts as empty either way.
            Group group1 = new Group(2);

            // GroupList needs both groups because ConvertToGroupModel compares by index and may
            // send two groups.
            GroupList = new List<Group>();
            GroupList.Add(group0);
            GroupList.Add(group1);
        }


       /// <summary>
       /// アクチュエータ台数が5台と少ない
       /// </summary>
        private void GetTestData1()
        {
            // Smaller sample set: six identical AC actuators, two on each of driver units 0 to 2.
            // All are in group 1 slots 1 to 6.
            Actuator logicalActuator0 = new Actuator(0);
            Actuator logicalActuator1 = new Actuator(0);
            Actuator logicalActuator2 = new Actuator(1);
            Actuator logicalActuator3 = new Actuator(1);
            Actuator logicalActuator4 = new Actuator(2);
            Actuator logicalActuator5 = new Actuator(2);

            string ap = AppDomain.CurrentDomain.BaseDirectory;

            logicalActuator0.DriverUnitAxisNo = 0;
            logicalActuator0.ActuatorImageFilePath = ap + @"img\Actuator\ACSERVO_24V\RCA-SA6C.jpg";
            logicalActuator0.ActuatorTypeName = "RCA-SA6C-30";
            logicalActuator0.DriverType = "ACSERVO_24V";
            logicalActuator0.std1 = 2;
            // Only the serial strings differ between these actuators, so the screen can tell them
            // apart.
            logicalActuator0.ActuatorSerial = "A50347930       ";
            logicalActuator0.GroupNo = 1;
            logicalActuator0.GroupAxisNo = 1;

            logicalActuator1.DriverUnitAxisNo = 1;
            logicalActuator1.ActuatorImageFilePath = ap + @"img\Actuator\ACSERVO_24V\RCA-SA6C.jpg";
            logicalActuator1.ActuatorTypeName = "RCA-SA6C-30";
            logicalActuator1.DriverType = "ACSERVO_24V";
            logicalActuator1.std1 = 2;
            logicalActuator1.ActuatorSerial = "A50347931       ";
            logicalActuator1.GroupNo = 1;
            logicalActuator1.GroupAxisNo = 2;

            logicalActuator2.DriverUnitAxisNo = 0;
            logicalActuator2.ActuatorImageFilePath = ap + @"img\Actuator\ACSERVO_24V\RCA-SA6C.jpg";
            logicalActuator2.ActuatorTypeName = "RCA-SA6C-30";
            logicalActuator2.DriverType = "ACSERVO_24V";
            logicalActuator2.std1 = 2;
            logicalActuator2.ActuatorSerial = "A50347932       ";
            logicalActuator2.GroupNo = 1;
            logicalActuator2.GroupAxisNo = 3;

            logicalActuator3.DriverUnitAxisNo = 1;
            logicalActuator3.ActuatorImageFilePath = ap + @"img\Actuator\ACSERVO_24V\RCA-SA6C.jpg";
            logicalActuator3.ActuatorTypeName = "RCA-SA6C-30";
            logicalActuator3.DriverType = "ACSERVO_24V";
            logicalActuator3.std1 = 2;
            logicalActuator3.ActuatorSerial = "A50347933       ";
            logicalActuator3.GroupNo = 1;
            logicalActuator3.GroupAxisNo = 4;

            logicalActuator4.DriverUnitAxisNo = 0;
            logicalActuator4.ActuatorImageFilePath = ap + @"img\Actuator\ACSERVO_24V\RCA-SA6C.jpg";
            logicalActuator4.ActuatorTypeName = "RCA-SA6C-30";
            logicalActuator4.DriverType = "ACSERVO_24V";
            logicalActuator4.std1 = 2;
            logicalActuator4.ActuatorSerial = "A50347934       ";
            logicalActuator4.GroupNo = 1;
            logicalActuator4.GroupAxisNo = 5;

            logicalActuator5.DriverUnitAxisNo = 1;
            logicalActuator5.ActuatorImageFilePath = ap + @"img\Actuator\ACSERVO_24V\RCA-SA6C.jpg";
            logicalActuator5.ActuatorTypeName = "RCA-SA6C-30";
            logicalActuator5.DriverType = "ACSERVO_24V";
            logicalActuator5.std1 = 2;
            logicalActuator5.ActuatorSerial = "A50347935       ";
            logicalActuator5.GroupNo = 1;
            logicalActuator5.GroupAxisNo = 6;


            ActuatorList = new List<Actuator>();
            ActuatorList.Add(logicalActuator0);
            ActuatorList.Add(logicalActuator1);
            ActuatorList.Add(logicalActuator2);
            ActuatorList.Add(logicalActuator3);
            ActuatorList.Add(logicalActuator4);
            ActuatorList.Add(logicalActuator5);

            DriverUnit driverUnit0 = new DriverUnit(0);
            driverUnit0.ControllerCode = 44092;
            driverUnit0.ControllerTypeName = "AC";
            driverUnit0.ControllerType = DriverUnitType.AC;

            driverUnit0.PhysicalActuators[0] = logicalActuator0;
            driverUnit0.PhysicalActuators[1] = logicalActuator1;

            DriverUnit driverUnit1 = new DriverUnit(1);
            // All three driver units share the same controller code, name and type.
            driverUnit1.ControllerCode = 44092;
            driverUnit1.ControllerTypeName = "AC";
            driverUnit1.ControllerType = DriverUnitType.AC;

            driverUnit1.PhysicalActuators[0] = logicalActuator2;
            driverUnit1.PhysicalActuators[1] = logicalActuator3;

            DriverUnit driverUnit2 = new DriverUnit(2);
            driverUnit2.ControllerCode = 44092;
            driverUnit2.ControllerTypeName = "AC";
            driverUnit2.ControllerType = DriverUnitType.AC;

            driverUnit2.PhysicalActuators[0] = logicalActuator4;
            driverUnit2.PhysicalActuators[1] = logicalActuator5;

            DrvUnitList = new List<DriverUnit>();
            DrvUnitList.Add(driverUnit0);
            DrvUnitList.Add(driverUnit1);
            DrvUnitList.Add(driverUnit2);




            Group group0 = new Group(1);
            group0.LogicalActuators[0] = logicalActuator0;
            group0.LogicalActuators[1] = logicalActuator1;
            group0.LogicalActuators[2] = logicalActuator2;
            group0.LogicalActuators[3] = logicalActuator3;
            group0.LogicalActuators[4] = logicalActuator4;
            group0.LogicalActuators[5] = logicalActuator5;
            // Unused slots here hold explicit default actuators, not whatever Group's constructor
            // left, unlike the default set.
            group0.LogicalActuators[6] = new Actuator();
            group0.LogicalActuators[7] = new Actuator();

            // Group 2 is filled entirely with default actuators, so both received groups have
            // eight non-null slots.
            Group group1 = new Group(2);
            group1.LogicalActuators[0] = new Actuator();
            group1.LogicalActuators[1] = new Actuator();
            group1.LogicalActuators[2] = new Actuator();
            group1.LogicalActuators[3] = new Actuator();
            group1.LogicalActuators[4] = new Actuator();
            group1.LogicalActuators[5] = new Actuator();
            group1.LogicalActuators[6] = new Actuator();
            group1.LogicalActuators[7] = new Actuator();



            GroupList = new List<Group>();
            GroupList.Add(group0);
            GroupList.Add(group1);
        }

        /// <summary>
        /// ドライバユニットの並びがいろいろ
        /// </summary>
        private void GetTestData2()
        {
            // Sample set with the default set's unit layout but reversed group order: the actuator
            // on unit 0 axis 0 sits in group slot 8, and the one on unit 4 sits in slot 1.
            Actuator logicalActuator0 = new Actuator(0);
            Actuator logicalActuator1 = new Actuator(0);
            Actuator logicalActuator2 = new Actuator(1);
            Actuator logicalActuator3 = new Actuator(2);
            Actuator logicalActuator4 = new Actuator(2);
            Actuator logicalActuator5 = new Actuator(3);
            Actuator logicalActuator6 = new Actuator(3);
            Actuator logicalActuator7 = new Actuator(4);

            // This set has no image paths, and its type names encode unit and axis, e.g. "ac2_1"
            // is unit 2 axis 1.
            logicalActuator0.DriverUnitAxisNo = 0;
            logicalActuator0.ActuatorTypeName = "ac0_0";
            logicalActuator0.DriverType = "ACSERVO_24V";
            logicalActuator0.std1 = 2;
            logicalActuator0.ActuatorSerial = "A50347932       ";
            logicalActuator0.GroupNo = 1;
            // GroupAxisNo counts down from 8 to 1 across the actuators, matching the reversed
            // group slots below.
            logicalActuator0.GroupAxisNo = 8;

            logicalActuator1.DriverUnitAxisNo = 1;
            logicalActuator1.ActuatorTypeName = "ac0_1";
            logicalActuator1.DriverType = "ACSERVO_24V";
            logicalActuator1.std1 = 4;
            logicalActuator1.ActuatorSerial = "0000000012345678";
            logicalActuator1.GroupNo = 1;
            logicalActuator1.GroupAxisNo = 7;

            logicalActuator2.DriverUnitAxisNo = 0;
            logicalActuator2.ActuatorTypeName = "ac1_0";
            logicalActuator2.DriverType = "ACSERVO_200V";
            logicalActuator2.std1 = 69;
            logicalActuator2.ActuatorSerial = "A70347933       ";
            logicalActuator2.GroupNo = 1;
            logicalActuator2.GroupAxisNo = 6;

            logicalActuator3.DriverUnitAxisNo = 0;
            logicalActuator3.ActuatorTypeName = "ac2_0";
            logicalActuator3.DriverType = "PULSE";
            logicalActuator3.std1 = 65535;
            logicalActuator3.ActuatorSerial = "A70347934       ";
            logicalActuator3.GroupNo = 1;
            logicalActuator3.GroupAxisNo = 5;

            logicalActuator4.DriverUnitAxisNo = 1;
            logicalActuator4.ActuatorTypeName = "ac2_1";
            logicalActuator4.DriverType = "PULSE";
            logicalActuator4.std1 = 65535;
            logicalActuator4.ActuatorSerial = "A70347935       ";
            logicalActuator4.GroupNo = 1;
            logicalActuator4.GroupAxisNo = 4;

            logicalActuator5.DriverUnitAxisNo = 0;
            logicalActuator5.ActuatorTypeName = "ac3_0";
            logicalActuator5.DriverType = "PULSE_BU";
            logicalActuator5.std1 = 65535;
            logicalActuator5.ActuatorSerial = "A70347936       ";
            logicalActuator5.GroupNo = 1;
            logicalActuator5.GroupAxisNo = 3;

            logicalActuator6.DriverUnitAxisNo = 1;
            logicalActuator6.ActuatorTypeName = "ac3_1";
            logicalActuator6.DriverType = "PULSE_BU";
            logicalActuator6.std1 = 65535;
            logicalActuator6.ActuatorSerial = "A70347937       ";
            logicalActuator6.GroupNo = 1;
            logicalActuator6.GroupAxisNo = 2;

            logicalActuator7.DriverUnitAxisNo = 0;
            logicalActuator7.ActuatorTypeName = "ac4_0";
            logicalActuator7.DriverType = "DCBL_24V";
            logicalActuator7.std1 = 65535;
            logicalActuator7.ActuatorSerial = "A80347934       ";
            logicalActuator7.GroupNo = 1;
            logicalActuator7.GroupAxisNo = 1;

            // ControllerType is not set in this set, so each driver unit keeps its constructor's
            // default type.
            DriverUnit driverUnit0 = new DriverUnit(0);
            driverUnit0.ControllerCode = 44092;
            driverUnit0.ControllerTypeName = "AC";

            driverUnit0.PhysicalActuators[0] = logicalActuator0;
            driverUnit0.PhysicalActuators[1] = logicalActuator1;

            DriverUnit driverUnit1 = new DriverUnit(1);
            driverUnit1.ControllerCode = 44633;
            driverUnit1.ControllerTypeName = "PCF";

            driverUnit1.PhysicalActuators[0] = logicalActuator2;

            DriverUnit driverUnit2 = new DriverUnit(2);
            driverUnit2.ControllerCode = 44632;
            driverUnit2.ControllerTypeName = "PC";

            driverUnit2.PhysicalActuators[0] = logicalActuator3;
            driverUnit2.PhysicalActuators[1] = logicalActuator4;

            DriverUnit driverUnit3 = new DriverUnit(3);
            driverUnit3.ControllerCode = 44124;
            driverUnit3.ControllerTypeName = "DC";

            driverUnit3.PhysicalActuators[0] = logicalActuator5;
            driverUnit3.PhysicalActuators[1] = logicalActuator6;

            DriverUnit driverUnit4 = new DriverUnit(4);
            driverUnit4.ControllerCode = 43540;
            driverUnit4.ControllerTypeName = "SCON";

            driverUnit4.PhysicalActuators[0] = logicalActuator7;

            DrvUnitList = new List<DriverUnit>();
            DrvUnitList.Add(driverUnit0);
            DrvUnitList.Add(driverUnit1);
            DrvUnitList.Add(driverUnit2);
            DrvUnitList.Add(driverUnit3);
            DrvUnitList.Add(driverUnit4);

            Group group0 = new Group(1);
            // Slots are filled in reverse so each slot index plus one equals that actuator's
            // GroupAxisNo.
            group0.LogicalActuators[0] = logicalActuator7;
            group0.LogicalActuators[1] = logicalActuator6;
            group0.LogicalActuators[2] = logicalActuator5;
            group0.LogicalActuators[3] = logicalActuator4;
            group0.LogicalActuators[4] = logicalActuator3;
            group0.LogicalActuators[5] = logicalActuator2;
            group0.LogicalActuators[6] = logicalActuator1;
            group0.LogicalActuators[7] = logicalActuator0;

            // Group 2 has eight default actuators, so all of its slots compare as empty.
            Group group1 = new Group(2);
            group1.LogicalActuators[0] = new Actuator();
            group1.LogicalActuators[1] = new Actuator();
            group1.LogicalActuators[2] = new Actuator();
            group1.LogicalActuators[3] = new Actuator();
            group1.LogicalActuators[4] = new Actuator();
            group1.LogicalActuators[5] = new Actuator();
            group1.LogicalActuators[6] = new Actuator();
            group1.LogicalActuators[7] = new Actuator();

            // Unlike the other sets, ActuatorList is not rebuilt here, so it keeps whatever an
            // earlier load left in it. GetActuatorModel falls back to default actuators when no
            // match is found.
            GroupList = new List<Group>();
            GroupList.Add(group0);
            GroupList.Add(group1);
        }
        #endregion
    }
}
