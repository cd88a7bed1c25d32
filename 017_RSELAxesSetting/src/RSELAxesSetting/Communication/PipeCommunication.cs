/*
 * Bridges the axis-setting screens and the controller process through a single Command instance,
 * whose pipe name and timeouts come from the constructor. GetDisplayData asks for the connected
 * driver units and their actuators, relabels them, and sorts them into robot, wrist-unit, synchro
 * and multi-slider combinations from their serials and slider numbers. Outside the first boot it
 * also reads the stored group parameters and releases any group slot whose settings contradict
 * that pairing. SendSettingData goes the other way: it turns multi-slider neighbours into group
 * axis numbers, writes every group slot, then saves, flashes and resets the controller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using RselAxesSetting.Common;
using RselAxesSetting.Communication.ActuatorImage;
using RselAxesSetting.Definition;
using NamedPipeClient;
using Logger = RselAxesSetting.Common.Logger;

namespace RselAxesSetting.Communication
{
    /// <summary>
    /// Every pipe request goes through the one Command instance. The name tables below turn numeric
    /// axis roles into display labels. The string markers are written into ActuatorSerial during
    /// pairing. The dummy-serial counter further down is static, so all instances share it.
    /// </summary>
    public class PipeCommunication
    {
        /// <summary>
        /// ロガークラスのインスタンスを取得します。
        /// </summary>
        private log4net.ILog _log = Logger.GetLogger();

        /// <summary>
        /// コントローラ制御プロセスに通信処理を要求するためのクラスのインスタンスを取得します。
        /// </summary>
        private Command command = new Command();

        /// <summary>
        /// 軸名(ロボット)
        /// </summary>
        private string[] RobotAxisName = new string[] { "C1", "C2", "C3", "R", "B", "T", "C1 Slave" };

        /// <summary>
        /// 軸名(ウリストユニット)
        /// </summary>
        private string[] WristUnitAxisName = new string[] { "", "WU(B)", "WU(T)" };

        /// <summary>
        /// 軸名(同期)
        /// </summary>
        private string[] SynchroAxisName = new string[] { "-M", "-S" };

        /// <summary>
        /// 軸名(マルチスライダー)
        /// </summary>
        private string MultiSliderAxisName = "MS";

        /// <summary>
        /// 不明な場合の文字列。
        /// </summary>
        private string UnknownName = "UNKNOWN";

        /// <summary>
        /// シリアル番号0。
        /// </summary>
        private string BlankSerial = "0000000000000000";

        /// <summary>
        /// ダミーシリアル番号の接頭文字列。
        /// </summary>
        private string DummySerialPrefix = "DMYSERIAL";

        /// <summary>
        /// 組み合わせの候補。
        /// </summary>
        private string SelectionCandidate = "Candidate";

        /// <summary>
        /// Leaves the Command's pipe name and timeouts as they are.
        /// </summary>
        public PipeCommunication()
        {
            
        }

        public PipeCommunication(string name, int time, int timeL)
        {
            _log.Debug(string.Format("pipename={0} time={1} timeL={2}", name, time, timeL));
            command.PipeName = name;
            // Timeouts arrive in seconds and are stored in milliseconds, so time = 30 becomes
            // 30000; the long fatal-error timeout is converted the same way.
            command.FatalErrTimeout = time * 1000;
            command.FatalErrTimeoutLong = timeL * 1000;
        }

        /// <summary>
        /// Flexドライバガイダンスツールを初期化します。
        /// </summary>
        /// <returns>成功時 True、失敗時 False を返します。</returns>
        public bool Initialize()
        {
            // Initialize and Termination only pass through the Command result; no state of this
            // class changes.
            return command.Initialize();
        }

        /// <summary>
        /// Flexドライバガイダンスツールを終了する前の後始末を行います。
        /// </summary>
        /// <returns>成功時 True を返します。</returns>
        public bool Termination()
        {
            return command.Termination();
        }

        /// <summary>
        /// [通信] 表示データを取得します。
        /// </summary>
        /// <param name="IsFirstBoot">初回起動判定</param>
        /// <param name="actuatorList">アクチュエータリスト</param>
        /// <param name="driverUnitList">単体ユニットリスト</param>
        /// <param name="groupList">グループリスト</param>
        /// <param name="errorData">エラーデータ</param>
        /// <returns>成功時 true, 失敗時 false を返します。</returns>
        public bool GetDisplayData(bool IsFirstBoot, out List<Actuator> actuatorList, out List<DriverUnit> driverUnitList, out List<Group> groupList, out ErrorData errorData)
        {
            _log.Info("IN");
            // The out lists are created before any request, so a caller gets empty, non-null lists
            // even when an early failure returns false; errorData stays null unless a Command call
            // fills it.
            actuatorList = new List<Actuator>();
            driverUnitList = new List<DriverUnit>();
            groupList = new List<Group>();
            errorData = null;

            // 単体ユニット一覧(存在するもののみ)を取得する
            string slaveControllerInfo;
            // スレーブコントローラ単位取得
            if (!command.GetSlaveControllerInfo(out slaveControllerInfo, out errorData))
            {
                return false;
            }

            // Each character of the reply stands for one driver unit by position, and only '1'
            // creates a DriverUnit whose zero-based number is that index, so a reply of "0110"
            // yields units 1 and 2.
            for (var slaveIndex = 0; slaveIndex < slaveControllerInfo.Length; slaveIndex++)
            {
                if (slaveControllerInfo[slaveIndex] == '1')
                {
                    DriverUnit dummyDriverUnit = new DriverUnit(slaveIndex);
                    driverUnitList.Add(dummyDriverUnit);
                }
            }

            for (int i = 0; i < driverUnitList.Count; i++)
            {
                var driverUnit = driverUnitList[i];

                // スレーブユニット単位取得
                SlaveControllerData slaveControllerData = null;
                // スレーブユニット2軸分取得
                List<ActuatorData2> Actuator2List = null;
                try
                {
                    // The Command side counts units from 1 while DriverUnit counts from 0, hence
                    // the +1. A false result or an exception ends the whole load with false,
                    // leaving the lists partly filled.
                    if (!command.GetActuatorImplementation2(driverUnit.DriverUnitNo + 1, out slaveControllerData, out Actuator2List, out errorData))
                    {
                        _log.Error(string.Format("GetActuatorImplementation2 error: slaveUnitNo={0}", driverUnit.DriverUnitNo + 1));
                        return false;
                    }
                }
                catch(Exception ex)
                {
                    _log.Error(ex.Message);
                    return false;
                }

                driverUnit.ControllerCode = slaveControllerData.ControllerCode;
                driverUnit.ControllerTypeName = slaveControllerData.ControllerType;
                // AC is the fallback type and stays whenever the reported type text does not parse
                // as a DriverUnitType.
                driverUnit.ControllerType = DriverUnitType.AC;
                DriverUnitType typeDriverUnit;
                if (Enum.TryParse(slaveControllerData.ControllerType, out typeDriverUnit))
                {
                    driverUnit.ControllerType = typeDriverUnit;
                }

                // Slots are indexed by driver unit axis number, so a slot left null means no
                // actuator on that axis.
                var actuators = new Actuator[StaticConstants.ActuatorNumPerDriverUnit];
                foreach (var actuator2 in Actuator2List)
                {
                    // Only non-null entries whose SlaveAxisNo is at most 1 become actuators.
                    if (actuator2 != null 
                        && actuator2.SlaveAxisNo <= 1)
                    {
                        // SlaveUnitNo comes back one-based and is stored zero-based, matching
                        // DriverUnit numbering and the lookup in GetActuatorExist.
                        var actuator = new Actuator(actuator2.SlaveUnitNo - 1);
                        actuator.DriverUnitAxisNo = actuator2.SlaveAxisNo;
                        actuator.ActuatorTypeName = actuator2.ActuatorTypeName;
                        actuator.DriverType = actuator2.DriverType;
                        actuator.std1 = actuator2.std1;
                        actuator.UnitType = actuator2.UnitType;
                        actuator.UnitAxisNo = actuator2.UnitAxisNo;
                        actuator.RobotType = actuator2.RobotType;
                        actuator.RobotAxisNo = actuator2.RobotAxisNo;
                        actuator.SynchroAxisType = actuator2.SyncroAxisType;
                        actuator.MultiSliderTotal = actuator2.MultiSliderTotal;
                        actuator.MultiSliderNo = actuator2.MultiSliderNo;
                        actuator.MSOverApproachPhysicalPlus = actuator2.MSOverApproachPlus;
                        actuator.MSOverApproachPhysicalMinus = actuator2.MSOverApproachMinus;
                        // A serial equal to BlankSerial is kept as string.Empty. The pairing
                        // passes read that as having no serial: such axes are skipped in
                        // wrist-unit serial matching and go to the serial-less pool for
                        // multi-sliders.
                        actuator.ActuatorSerial = actuator2.ActuatorSerial == BlankSerial ? string.Empty : actuator2.ActuatorSerial;

                        actuatorList.Add(actuator);
                        // The same actuator object sits in actuatorList and in the unit's slot
                        // array, so later changes to kind, group or pair numbers show in both.
                        actuators[actuator.DriverUnitAxisNo] = actuator;
                    }
                }

                driverUnit.PhysicalActuators = actuators;
                driverUnitList[i] = driverUnit;
            }

            // The order of these three passes matters. Names are rewritten first because the
            // wrist-unit pass matches on labels such as "B" and "WU(B)". Image paths come last
            // because the robot image is chosen only once ActuatorKindType is Robot.
            SetSpecialActuatorTypeName(ref actuatorList);

            // Kinds are assigned robot first, then wrist unit, synchro and multi-slider. Each
            // later pass looks only at actuators still Single, so an actuator claimed earlier is
            // never reclassified.
            SetActuatorKindType(ref actuatorList);

            SetActuatorImagePath(ref actuatorList);

            //グループパラメータ関連は初回起動では取得しない
            if (!IsFirstBoot)
            {
                // グループパラメータ取得
                for (var groupNo = 1; groupNo <= StaticConstants.ActuatorGroupNum; groupNo++)
                {
                    List<ActuatorData> axisList;
                    // A false return aborts only when errorData is set; a failure without error
                    // data goes on with whatever axisList holds.
                    if (!command.GetAxisGroupParameter(groupNo, out axisList, out errorData)
                        && errorData != null)
                    {
                        _log.Error(string.Format("GetAxisGroupParameter fail. groupNo={0} {1}", groupNo, errorData.errorName));
                        return false;
                    }

                    // A Group is added for every group number, even one with no matched axes, so
                    // on success groupList holds ActuatorGroupNum entries in group order.
                    // ReleaseLogicalAxis and SendSettingData index it that way.
                    var group = new Group(groupNo);
                    // The position in axisList is the group axis, so index i maps to GroupAxisNo i
                    // + 1 and to LogicalActuators[i]. A listed axis with no connected actuator
                    // leaves that slot empty, so positions keep their gaps.
                    for (var i = 0; i < axisList.Count; i++)
                    {
                        var axis = axisList[i];
                        if (axis != null)
                        {
                            var actuator = GetActuatorExist(actuatorList, axis);
                            if (actuator != null)
                            {
                                actuator.GroupNo = groupNo;
                                actuator.GroupAxisNo = i + 1;
                                
                                // The synchro, unit and over-approach parameters stored for this
                                // group axis are read per actuator, and any failure aborts the
                                // whole load.
                                if (!GetSpecialParameterData(ref actuator, out errorData))
                                {
                                    return false;
                                }
                                group.LogicalActuators[i] = actuator;
                            }
                        }
                    }
                    groupList.Add(group);
                }

                // Validation runs the robot, wrist-unit, synchro and multi-slider checks in that
                // order. It clears the group slot of any actuator whose stored setting disagrees
                // with its kind or pairing.
                CheckLogicalActuator(ref actuatorList, ref groupList);
            }
            
            _log.Info("OUT");
            return true;
        }

        /// <summary>
        /// アクチュエータの画像ファイルパスを設定する。
        /// </summary>
        /// <param name="actuatorList">アクチュエータリスト</param>
        private void SetActuatorImagePath(ref List<Actuator> actuatorList)
        {
            // Picks one image per actuator. Robot-type actuators get the robot-type image only
            // when the robot pass marked them Robot. Wrist-unit members get the shared wrist-unit
            // image, and ordinary axes the image for their driver type and std1. Multi-slider axes
            // (total 2 or more) and robot-type actuators not marked Robot get no path here.
            foreach(var actuator in actuatorList)
            {
                if(actuator != null)
                {

                    if (actuator.RobotType != CombiRobotType.None)
                    {
                        if (actuator.ActuatorKindType == ActuatorKind.Robot)
                        {
                            actuator.ActuatorImageFilePath = ActuatorImage.ImageData.GetSpecialImageFilePath(actuator.RobotType);
                        }
                    }
                    else if (actuator.UnitType == UnitPairType.WristUnit)
                    {
                        actuator.ActuatorImageFilePath = ActuatorImage.ImageData.GetSpecialImageFilePath(UnitPairType.WristUnit);
                    }
                    else if (actuator.MultiSliderTotal < 2)
                    {
                        actuator.ActuatorImageFilePath = ActuatorImage.ImageData.GetImageFilePath(actuator.DriverType, actuator.std1);
                    }
                    _log.Debug(String.Format("ActuatorImageFilePath={0}", actuator.ActuatorImageFilePath));
                }
            }
        }

        /// <summary>
        /// アクチュエータの専用表記の名称を設定する。
        /// </summary>
        /// <param name="actuatorList">アクチュエータリスト</param>
        private void SetSpecialActuatorTypeName(ref List<Actuator> actuatorList)
        {
            // Rewrites ActuatorTypeName into the label used for special axes. At most one rule
            // applies per actuator, tried in the order robot, wrist unit, synchro, multi-slider,
            // and the "----" replacement can be overwritten by it. An exception, for example a
            // RobotAxisNo above 7 indexing past RobotAxisName, is logged and ends the pass, so
            // later actuators keep their reported names.
            try
            {
                foreach (var actuator in actuatorList)
                {
                    if(actuator != null)
                    {
                        if (actuator.ActuatorTypeName == "----")
                        {
                            actuator.ActuatorTypeName = UnknownName;
                        }

                        if(actuator.RobotType != CombiRobotType.None
                            && actuator.RobotAxisNo > 0)
                        {
                            // RobotAxisNo is one-based: 1 gives "C1", 4 gives "R" and 7 gives "C1
                            // Slave".
                            actuator.ActuatorTypeName = RobotAxisName[actuator.RobotAxisNo - 1];
                        }
                        else if(actuator.UnitType == UnitPairType.WristUnit 
                            && actuator.UnitAxisNo > 0 
                            && actuator.UnitAxisNo < 3)
                        {
                            // UnitAxisNo indexes the table directly because slot 0 is empty: 1
                            // gives "WU(B)" and 2 gives "WU(T)".
                            actuator.ActuatorTypeName = WristUnitAxisName[actuator.UnitAxisNo];
                        }
                        else if(actuator.SynchroAxisType != SynchroAxisType.None)
                        {
                            // The suffix is appended to the reported name. The integer value of
                            // the synchro type minus one picks the entry, so a value of 1 adds
                            // "-M" and 2 adds "-S".
                            actuator.ActuatorTypeName = string.Format("{0}{1}", actuator.ActuatorTypeName, SynchroAxisName[(int)actuator.SynchroAxisType - 1]);
                        }
                        else if(actuator.MultiSliderTotal >= 2)
                        {
                            actuator.ActuatorTypeName = MultiSliderAxisName;
                        }
                        _log.Debug(string.Format("ActuatorTypeName={0}", actuator.ActuatorTypeName));
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error(string.Format("{0}", ex.Message));
                return;
            }
            
        }


        /// <summary>
        /// アクチュエータの種別を設定する。
        /// </summary>
        /// <param name="actuatorList">アクチュエータリスト</param>
        private void SetActuatorKindType(ref List<Actuator> actuatorList)
        {
            //ロボットの判定
            SetActuatorKindRobot(ref actuatorList);

            //WUの判定
            SetActuatorKindWristUnit(ref actuatorList);

            //同期の判定
            SetActuatorKindSynchro(ref actuatorList);

            //マルチスライダーの判定
            SetActuatorKindMultiSlider(ref actuatorList);
        }

        /// <summary>
        /// アクチュエータの種別をロボットとして設定する。
        /// </summary>
        /// <param name="actuatorList">アクチュエータリスト</param>
        private void SetActuatorKindRobot(ref List<Actuator> actuatorList)
        {
            // Only a set of 6 or 7 robot-type actuators can form a robot. All of them must share
            // the first one's RobotType, and their RobotAxisNo values must cover 1 to the count; a
            // number outside that range is ignored and leaves a gap. Example with six actuators
            // numbered 1,2,3,4,5,5: slot 6 stays false, so none becomes Robot and all stay Single
            // for the later passes.
            var robotActuators = actuatorList.Where(actuator => actuator.RobotType != CombiRobotType.None).ToList();
            if (robotActuators.Count == 6
                || robotActuators.Count == 7)
            {
                var robotType = robotActuators[0].RobotType;
                var robotAxis = new bool[robotActuators.Count];
                foreach(var robotAxisActuator in robotActuators)
                {
                    if(robotType != robotAxisActuator.RobotType)
                    {
                        _log.Info("Robot type does not match.");
                        return;
                    }

                    if(robotAxisActuator.RobotAxisNo > 0
                       && robotAxisActuator.RobotAxisNo <= robotActuators.Count)
                    {
                        robotAxis[robotAxisActuator.RobotAxisNo - 1] = true;
                    }
                }

                if(robotAxis.Where(axis => !axis).Count() > 0)
                {
                    _log.Info("Robot axis number is not complete.");
                    return;
                } 

                foreach(var actuator in robotActuators)
                {
                    actuator.ActuatorKindType = ActuatorKind.Robot;
                }
            }
        }

        /// <summary>
        /// アクチュエータの種別をウリストユニットとして設定する。
        /// </summary>
        /// <param name="actuatorList">アクチュエータリスト</param>
        private void SetActuatorKindWristUnit(ref List<Actuator> actuatorList)
        {
            // Works on a snapshot of the Single actuators taken before any pairing. Step 1 pairs
            // the first actuators labelled exactly "B" and "T" under fixed pair number 1. The rest
            // pairs "WU(B)" with "WU(T)" axes: equal serials give a fixed pair number, and a
            // guessed match gets pair 0 with IsPairChangeable set.
            var singleActuators = actuatorList.Where(actuator => actuator.ActuatorKindType == ActuatorKind.Single).ToList();
            var combination = 1;
            //組み合わせ探し(単体のユニットのみ対象)
            //ｼﾘｱﾙ判定
            //1.B、Tシリアルの単体グループの組み合わせを見つける
            var actuatorB = singleActuators.Where(actuator => actuator.ActuatorTypeName == "B").FirstOrDefault();
            var actuatorT = singleActuators.Where(actuator => actuator.ActuatorTypeName == "T").FirstOrDefault();
            if (actuatorB != null && actuatorT != null)
            {
                // Step 1 also assigns the unit axis roles, 1 for B and 2 for T, which
                // CheckLogicalWristUnit later uses to find B axes and check their order.
                actuatorB.UnitAxisNo = 1;
                actuatorT.UnitAxisNo = 2;

                SetSpecialAxisPair(ref actuatorB, ActuatorKind.WristUnit, combination);
                SetSpecialAxisPair(ref actuatorT, ActuatorKind.WristUnit, combination);

                combination++;
            }

            //2.B、Tシリアルを片方持つ単体で残りをグループAxisNo順で各1つ目と2つ目をシリアル有のものと無いのもので残りを順番で組み合わせる
            var actuatorBList = singleActuators.Where(actuator => actuator.ActuatorTypeName == WristUnitAxisName[1]).ToList();
            var actuatorTList = singleActuators.Where(actuator => actuator.ActuatorTypeName == WristUnitAxisName[2]).ToList();
            if (actuatorBList.Count == 0
                || actuatorTList.Count == 0)
            {
                return;
            }

            // With exactly one T axis (held in bTargetActuator), a B sharing its non-empty serial
            // forms a fixed pair with it. Otherwise the T is joined to the first B as a changeable
            // pair. Any other B axes stay Single.
            if (actuatorTList.Count == 1)
            {
                //B軸1シリアル Once（同一シリアル探し）
                var bTargetActuator = actuatorTList[0];
                var targetActuator = actuatorBList.Where(actuator => actuator.ActuatorSerial == actuatorTList[0].ActuatorSerial).FirstOrDefault();
                if (targetActuator == null
                    || bTargetActuator.ActuatorSerial == string.Empty)
                {
                    targetActuator = actuatorBList[0];

                    SetSpecialAxisPair(ref targetActuator, ActuatorKind.WristUnit, 0, true);
                    SetSpecialAxisPair(ref bTargetActuator, ActuatorKind.WristUnit, 0, true);
                }
                else
                {
                    SetSpecialAxisPair(ref targetActuator, ActuatorKind.WristUnit, combination);
                    SetSpecialAxisPair(ref bTargetActuator, ActuatorKind.WristUnit, combination);
                }
                
                return;
            }

            // With several T axes, each B that has a serial is fixed-paired only when exactly one
            // T carries that same serial. Example: B serials X,Y and T serials X,Z give one fixed
            // pair for X and leave B(Y) and T(Z), which the next step joins as a changeable pair.
            for (var bAxisIndex = 0; bAxisIndex < actuatorBList.Count; bAxisIndex++)
            {
                var bTarget = actuatorBList[bAxisIndex];
                // 除外シリアル
                if (bTarget.ActuatorSerial == string.Empty)
                {
                    continue;
                }
                // 一致するシリアルをカウントする
                List<Actuator> matchActuators =  actuatorTList.Where(actuator => actuator.ActuatorSerial == bTarget.ActuatorSerial).ToList();
                if (matchActuators.Count == 1)
                {
                    //D:一つ持ち
                    var tTarget = matchActuators[0];
                    SetSpecialAxisPair(ref bTarget, ActuatorKind.WristUnit, combination);
                    SetSpecialAxisPair(ref tTarget, ActuatorKind.WristUnit, combination);

                    combination++;
                    continue;
                }
            }

            //A:残りの片方と残り
            IEnumerable<Actuator> leftBActuators = actuatorBList.Where(actuator => actuator.ActuatorKindType == ActuatorKind.Single).ToList();
            // Leftovers are whatever is still Single after serial matching. Exactly one of each
            // becomes a changeable pair. If either side is empty nothing more happens. Otherwise
            // every leftover B and T is marked WristUnit with pair 0 and changeable.
            IEnumerable<Actuator> leftTActuators = actuatorTList.Where(actuator => actuator.ActuatorKindType == ActuatorKind.Single).ToList();
            if (leftBActuators.Count() == 1
                && leftTActuators.Count() == 1)
            {
                var bLeft = leftBActuators.ElementAt(0);
                var tLeft = leftTActuators.ElementAt(0);

                SetSpecialAxisPair(ref bLeft, ActuatorKind.WristUnit, 0, true);
                SetSpecialAxisPair(ref tLeft, ActuatorKind.WristUnit, 0, true);
                
                return;
            }

            if (leftBActuators.Count() == 0
                || leftTActuators.Count() == 0)
            {
                return;
            }
            leftTActuators = leftTActuators.Concat(leftBActuators);
            for (var leftIndex = 0; leftIndex < leftTActuators.Count(); leftIndex++)
            {
                var leftActuator = leftTActuators.ElementAt(leftIndex);
                SetSpecialAxisPair(ref leftActuator, ActuatorKind.WristUnit, 0, true);
            }
        }

        /// <summary>
        /// アクチュエータの種別を同期として設定する。
        /// </summary>
        /// <param name="actuatorList">アクチュエータリスト</param>
        private void SetActuatorKindSynchro(ref List<Actuator> actuatorList)
        {
            // Pairs synchro masters with slaves among the Single actuators. One master and one
            // slave form fixed pair 1. One slave with several masters is joined to the first
            // master as a changeable pair, and the other masters stay Single. Several slaves make
            // every master and slave a changeable synchro axis with pair 0. Without at least one
            // master and one slave nothing changes.
            var singleActuators = actuatorList.Where(actuator => actuator.ActuatorKindType == ActuatorKind.Single).ToList();
            var combination = 1;
            //組み合わせ探し(単体のユニットのみ対象)
            //マスター、スレーブ軸単体ユニットの組み合わせを見つける
            var synchroMasters = singleActuators.Where(actuator => actuator.SynchroAxisType == SynchroAxisType.Master);
            var synchroSlaves = singleActuators.Where(actuator => actuator.SynchroAxisType == SynchroAxisType.Slave);
            if (synchroMasters.Count() == 0
                || synchroSlaves.Count() == 0)
            {
                return;
            }

            if (synchroSlaves.Count() == 1)
            {
                var masterAxis = synchroMasters.ElementAt(0);
                var slaveAxis = synchroSlaves.ElementAt(0);

                if (synchroMasters.Count() == 1)
                {
                    SetSpecialAxisPair(ref masterAxis, ActuatorKind.Synchro, combination);
                    SetSpecialAxisPair(ref slaveAxis, ActuatorKind.Synchro, combination);
                    
                    return;
                }

                SetSpecialAxisPair(ref masterAxis, ActuatorKind.Synchro, 0, true);
                SetSpecialAxisPair(ref slaveAxis, ActuatorKind.Synchro, 0, true);
                return;
            }
            
            synchroMasters = synchroMasters.Concat(synchroSlaves);
            for (var synchroIndex = 0; synchroIndex < synchroMasters.Count(); synchroIndex++)
            {
                var synchroAxis = synchroMasters.ElementAt(synchroIndex);
                SetSpecialAxisPair(ref synchroAxis, ActuatorKind.Synchro, 0, true);
            }

        }

        /// <summary>
        /// アクチュエータの種別をマルチスライダーとして設定する。
        /// </summary>
        /// <param name="actuatorList">アクチュエータリスト</param>
        private void SetActuatorKindMultiSlider(ref List<Actuator> actuatorList)
        {
            // Groups the multi-slider axes that are still Single. Axes with a serial are settled
            // one serial at a time by FinalizeMultisliderCombination, which may pull serial-less
            // axes in to fill gaps. The serial-less axes that remain are then grouped by
            // FinalizeBlankSerialCombination. Anything still Single at the end becomes a
            // changeable multi-slider with pair 0 unless afterList holds it; afterList keeps the
            // groups judged AllSingle and a lone serial-less axis.
            var singleActuators = actuatorList.Where(actuator => actuator.ActuatorKindType == ActuatorKind.Single).ToList();
            var serialNo = 1;
            var allMultiSliderAxis = singleActuators.Where(actuator => actuator.MultiSliderTotal >= 2 && actuator.MultiSliderNo != 0).ToList();
            if (allMultiSliderAxis.Count == 0)
            {
                return;
            }
            // Axes without a serial form the pool used to fill gaps in serial groups; axes with a
            // serial are grouped by equal serial.
            var blankSerial = allMultiSliderAxis.Where(actuator => actuator.ActuatorSerial == string.Empty).ToList();
            var exitSerial = allMultiSliderAxis.Where(actuator => actuator.ActuatorSerial != string.Empty).ToList();

            //共通シリアルの組み合わせ
            IEnumerable<Actuator> afterList = new List<Actuator>();
            // Each round takes every axis sharing the first axis's serial, ordered by slider
            // number, and continues with the other serials ordered by total. exitSerial loses at
            // least that first axis every round, so the loop ends.
            while (exitSerial.Count > 0)
            {
                //一つ目のシリアルを起点にする
                var firstActuator = exitSerial[0];
                //起点と同じシリアルを抜き出す
                var sameSerial = exitSerial.Where(actuator => actuator.ActuatorSerial == firstActuator.ActuatorSerial).OrderBy(actuator => actuator.MultiSliderNo).ToList();
                //起点と別のシリアル。ループ継続用
                var diffSerial = exitSerial.Where(actuator => actuator.ActuatorSerial != firstActuator.ActuatorSerial).OrderBy(actuator => actuator.MultiSliderTotal).ToList();

                // sameSerial and blankSerial go by ref because the check may insert serial-less
                // axes into the group and remove them from the pool. Success gives the group the
                // next pair number. PairChangeable marks it changeable with pair 0. AllSingle
                // leaves it Single and records it so the final sweep skips it.
                var status = FinalizeMultisliderCombination(ref sameSerial, ref blankSerial, diffSerial);
                if (status == FinalizeStatus.Success)
                {
                    for(var setIndex = 0; setIndex < sameSerial.Count; setIndex++)
                    {
                        var setAxis = sameSerial[setIndex];
                        SetSpecialAxisPair(ref setAxis, ActuatorKind.MultiSlider, serialNo);
                    }
                    serialNo++;
                }
                else if(status == FinalizeStatus.PairChangeable)
                {
                    for(var changeableIndex = 0; changeableIndex < sameSerial.Count; changeableIndex++)
                    {
                        var changeableActuator = sameSerial[changeableIndex];
                        SetSpecialAxisPair(ref changeableActuator, ActuatorKind.MultiSlider, 0, pairChangeable:true);
                    }
                }
                else
                {
                    afterList = afterList.Concat(sameSerial);
                }
                exitSerial = diffSerial;
            }

            // Serial-less axes still in the pool are grouped by total here. serialNo continues
            // from the serial groups, so pair numbers stay distinct across both sources.
            FinalizeBlankSerialCombination(ref blankSerial, ref serialNo);

            if(blankSerial.Count == 1)
            {
                afterList = afterList.Concat(blankSerial);
            }

            // The sweep reads ActuatorKindType after all pairing, so it only considers axes that
            // no step has claimed.
            var removeSingleAxis = allMultiSliderAxis.Where(actuator => actuator.ActuatorKindType == ActuatorKind.Single).ToList();
            for(var removeIndex = 0; removeIndex < removeSingleAxis.Count; removeIndex++)
            {
                var removeActuator = removeSingleAxis[removeIndex];
                if (!afterList.Contains(removeActuator))
                {
                    SetSpecialAxisPair(ref removeActuator, ActuatorKind.MultiSlider, 0, pairChangeable: true);
                }
            }
        }

        /// <summary>
        /// 一致するアクチュエータを取得する
        /// </summary>
        /// <param name="ActuatorList">アクチュエータリスト</param>
        /// <param name="groupAxis">グループの軸データ</param>
        /// <returns></returns>
        private Actuator GetActuatorExist(List<Actuator> ActuatorList,ActuatorData groupAxis)
        {
            // Returns the first actuator on the same driver unit and axis, converting the group
            // entry's one-based SlaveUnitNo to zero-based. Returns null when no connected actuator
            // matches.
            Actuator actuator = null;
            foreach (var listActuator in ActuatorList)
            {
                if (listActuator != null
                    && listActuator.DriverUnitNo == groupAxis.SlaveUnitNo - 1
                    && listActuator.DriverUnitAxisNo == groupAxis.SlaveAxisNo)
                {
                    actuator = listActuator;
                    break;
                }
            }

            return actuator;
        }

        /// <summary>
        /// 一致するマルチスライダーの組み合わせを最終確定化する。
        /// </summary>
        /// <param name="sameSerial">同一シリアルリスト</param>
        /// <param name="blankSerialList">空白シリアルリスト</param>
        /// <param name="diffSerial">異なるシリアルリスト</param>
        /// <returns>組み合わせの確定状態を返します。</returns>
        private FinalizeStatus FinalizeMultisliderCombination(ref List<Actuator> sameSerial, ref List<Actuator> blankSerialList, List<Actuator> diffSerial)
        {
            // Decides whether the axes sharing one serial form a complete multi-slider. They must
            // agree on total and repeat no slider number, otherwise the result is AllSingle. Step
            // 3 then walks slider numbers 1 to total over the list, which the caller sorted by
            // number, and fills each gap from the serial-less pool.
            var result = FinalizeStatus.Success;

            // Step1: 同一のTotal数になっているか
            if (!IsSameMultisliderTotal(sameSerial))
            {
                //単軸動作とする
                return FinalizeStatus.AllSingle;
            }

            // Step2: No番号に重複がないか
            if (!IsDuplicateMultisliderNo(sameSerial))
            {
                //単軸動作とする
                return FinalizeStatus.AllSingle;
            }

            // Step3: 抜けているNoを空白シリアルから探してリストに埋め込む
            var first = sameSerial[0];
            var allnoCheck = first.MultiSliderTotal;
            var checkIndex = 1;
            // Worked example: total 3 and a serial group numbered 1 and 3. At i = 0, number 1
            // matches checkIndex 1. At i = 1, number 3 exceeds checkIndex 2, so the single
            // serial-less axis with total 3 and number 2 is inserted at index 1, giving 1,2,3. At
            // i = 2, number 3 matches.
            for (var i = 0; i < allnoCheck; i++)
            {
                // A gap exists when the list has run out before position i or the entry there
                // carries a higher number than the one expected.
                if (i >= sameSerial.Count
                    || sameSerial[i].MultiSliderNo > checkIndex)
                {
                    var baseActuator = first;
                    var blanks = blankSerialList.Where(actuator => actuator.MultiSliderTotal == baseActuator.MultiSliderTotal && actuator.MultiSliderNo == checkIndex).ToList();
                    if(blanks.Count == 0)
                    {
                        // blank無しにつき、全部単軸動作とする
                        return FinalizeStatus.AllSingle;
                    }
                    else if(blanks.Count == 1)
                    {
                        sameSerial.Insert(i, blanks[0]);
                        blankSerialList.RemoveAt(blankSerialList.IndexOf((blanks[0])));
                        // Even a unique filler makes the group AllSingle when it could instead
                        // complete another serial's group. The caller then keeps the whole group,
                        // filler included, Single.
                        if (IsOtherCombinationExists(blanks[0], diffSerial, blankSerialList))
                        {
                            return FinalizeStatus.AllSingle;
                        }
                    }
                    else
                    {
                        // With several possible fillers, all of them are tagged SelectionCandidate
                        // so FinalizeBlankSerialCombination leaves them out, and the status
                        // becomes PairChangeable. Decrementing i and allnoCheck keeps i on the
                        // same list entry while checkIndex still advances, since nothing was
                        // inserted for this number.
                        result = FinalizeStatus.PairChangeable;
                        foreach (var blank in blanks)
                        {
                            blank.ActuatorSerial = SelectionCandidate;
                        }
                        i--;
                        allnoCheck--;
                    }
                }
                checkIndex++;
            }
            return result;
        }

        /// <summary>
        /// 他のアクチュエータと組み合わせが可能かどうかチェックする。
        /// </summary>
        /// <param name="onlyOne">単一アクチュエータ</param>
        /// <param name="diffSerial">異なるシリアルリスト</param>
        /// <param name="blankSerialList">空白シリアルリスト</param>
        /// <returns>組み合わせ可能時は true, 不可な時は false を返します。</returns>
        private bool IsOtherCombinationExists(Actuator onlyOne, List<Actuator> diffSerial, List<Actuator> blankSerialList)
        {
            // For each axis of the other serials, takes that axis's whole serial group. The filler
            // could belong there when the group lacks its slider number and the filler, the group
            // and the remaining serial-less pool form an exact 1..total sequence. A group is
            // examined once per member, which does not change the answer.
            for (var i = 0; i < diffSerial.Count; i++)
            {
                var targetSerial = diffSerial[i].ActuatorSerial;
                var targetList = diffSerial.Where(axis => axis.ActuatorSerial == targetSerial).ToList();
                if (targetList.Where(axis => axis.MultiSliderNo == onlyOne.MultiSliderNo).ToList().Count == 0
                    && CanMakeCombination(onlyOne, targetList, blankSerialList))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 組み合わせが可能か判定する
        /// </summary>
        /// <param name="onlyOne">単一アクチュエータ</param>
        /// <param name="sameList">組み合わせターゲットリスト</param>
        /// <param name="blankSerialList">空白シリアルリスト</param>
        /// <returns>組み合わせ可能時は true, 不可な時は false を返します。</returns>
        private bool CanMakeCombination(Actuator onlyOne, List<Actuator> sameList, List<Actuator> blankSerialList)
        {
            // Merges the candidate, the target group and the whole serial-less pool, keeps the
            // items with the candidate's total ordered by number, and asks IsAllNumberAvailable.
            // Example: total 2, candidate number 2, target number 1 and no other serial-less axis
            // of total 2 gives 1,2, so true. One extra serial-less axis of total 2 makes the count
            // 3 and the answer false.
            List<Actuator> addOneList = new List<Actuator> { onlyOne };
            addOneList.AddRange(sameList);
            addOneList.AddRange(blankSerialList);

            var sameTotalList = addOneList.Where(actuator => actuator.MultiSliderTotal == onlyOne.MultiSliderTotal).OrderBy(actuator => actuator.MultiSliderNo).ToList();
            if (IsAllNumberAvailable(sameTotalList))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 空白シリアルの組み合わせを最終確定化する。
        /// </summary>
        /// <param name="blankSerialList">空白シリアルリスト</param>
        /// <param name="combination">組み合わせ番号</param>
        private void FinalizeBlankSerialCombination(ref List<Actuator> blankSerialList, ref int combination)
        {
            // Candidates tagged by FinalizeMultisliderCombination get their serial cleared back to
            // empty and are left out of grouping. notCandidate is taken before the clearing so the
            // tag still separates them. The rest are handled one total at a time: a complete
            // 1..total sequence gets the next pair number, and anything else only receives dummy
            // serials while its kind stays Single.
            var notCandidate = blankSerialList.Where(actuator => actuator.ActuatorSerial != SelectionCandidate).ToList();
            foreach(var remainingCandidate in blankSerialList.Where(actuator => actuator.ActuatorSerial == SelectionCandidate).ToList())
            {
                remainingCandidate.ActuatorSerial = string.Empty;
            }

            while (notCandidate.Count > 0)
            {
                //ブランクのシリアルから候補を抜き出す
                var firstActuator = notCandidate[0];
                var sameTotal = notCandidate.Where(actuator => actuator.MultiSliderTotal == firstActuator.MultiSliderTotal).OrderBy(actuator => actuator.MultiSliderNo).ToList();
                var otherTotal = notCandidate.Where(actuator => actuator.MultiSliderTotal != firstActuator.MultiSliderTotal).ToList();

                if (IsAllNumberAvailable(sameTotal))
                {
                    for(var setIndex = 0; setIndex < sameTotal.Count; setIndex++)
                    {
                        var setAxis = sameTotal[setIndex];
                        SetSpecialAxisPair(ref setAxis, ActuatorKind.MultiSlider, combination);
                    }
                    combination++;
                }
                else
                {
                    //番号が連続していない時の対応
                    //Step1: Noが１つだけの要素がないか
                    var dummyTargetBase = new List<Actuator>();
                    // Example: serial-less axes of total 3 numbered 1,1,2 fail the sequence check.
                    // Only number 2 appears once, so only that axis goes into dummyTargetBase and
                    // gets a dummy serial.
                    for(var baseIndex = 0; baseIndex < sameTotal.Count; baseIndex++)
                    {
                        var targetAxis = sameTotal[baseIndex];
                        var sameList = sameTotal.Where(actuator => actuator.MultiSliderNo == targetAxis.MultiSliderNo).ToList();
                        if(sameList.Count == 1)
                        {
                            dummyTargetBase.Add(targetAxis);
                        }
                    }
                    
                    // When every number repeats, each axis numbered 1 gets its own dummy serial;
                    // if none is numbered 1, no axis is tagged.
                    if(dummyTargetBase.Count == 0)
                    {
                        //1軸が無い場合
                        var aloneTargets = sameTotal.Where(actuator => actuator.MultiSliderNo == 1).ToList();
                        foreach(var aloneTarget in aloneTargets)
                        {
                            dummyTargetBase = new List<Actuator> { aloneTarget };
                            SetDummySerial(ref dummyTargetBase);
                        }
                    }
                    else
                    {
                        SetDummySerial(ref dummyTargetBase);
                    }
                }
                // Moving on to the other totals drops every axis of the current total, so each
                // round shrinks the list and the loop ends.
                notCandidate = otherTotal;
            }
        }

        /// <summary>
        /// シリアル一致判定
        /// </summary>
        /// <param name="sameSerial">同一シリアル</param>
        /// <returns>成功時 True, 失敗時 False を返します。</returns>
        private bool IsSameMultisliderTotal(List<Actuator> sameSerial)
        {
            //リストの中のTotal数が同じかチェック
            for (var i = 0; i < sameSerial.Count - 1; i++)
            {
                // True for an empty or one-item list. Otherwise adjacent items must share
                // MultiSliderTotal, which means the whole list does.
                var target = sameSerial[i];
                var second = sameSerial[i + 1];
                if (target.MultiSliderTotal != second.MultiSliderTotal)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 重複番号チェック
        /// </summary>
        /// <param name="sameSerial">返却リスト</param>
        /// <returns>成功時 True, 失敗時 False を返します。</returns>
        private bool IsDuplicateMultisliderNo(List<Actuator> sameSerial)
        {
            //リストの中のTotal数と指定番号を照らし合わせて繰り返しがないか
            for (var i = 0; i < sameSerial.Count - 1; i++)
            {
                // Returns false as soon as a slider number occurs more than once and true
                // otherwise. The last item is never the base of a check, but any repeat involving
                // it is found from the earlier item.
                var firstActuator = sameSerial[i];
                var dupulicateList = sameSerial.Where(actuator => actuator.MultiSliderNo == firstActuator.MultiSliderNo).ToList();
                if (dupulicateList.Count > 1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 順序番号チェック
        /// </summary>
        /// <param name="sameTotal">同一Totalリスト</param>
        /// <returns>成功時 True, 失敗時 False を返します。</returns>
        private bool IsAllNumberAvailable(List<Actuator> sameTotal)
        {
            // Requires exactly total items, the first numbered 1 and each next one higher by one,
            // so a list sorted by number passes only as 1,2,...,total. It reads the first item, so
            // the list must not be empty; both callers always pass at least one axis.
            if (sameTotal.Count != sameTotal[0].MultiSliderTotal)
            {
                return false;
            }

            if (sameTotal[0].MultiSliderNo != 1)
            {
                return false;
            }

            for (var i = 0; i < sameTotal.Count - 1; i++)
            {
                var targetAxis = sameTotal[i];
                var nextAxis = sameTotal[i + 1];
                if (targetAxis.MultiSliderNo + 1 != nextAxis.MultiSliderNo)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Static, so every instance shares it; it is only incremented, so each SetDummySerial call
        /// produces a new suffix for the life of the process.
        /// </summary>
        static private int staticNum;

        /// <summary>
        /// ダミーシリアルの設定
        /// </summary>
        /// <param name="sameTotal">必要リスト(同一Totalリスト)</param>
        private void SetDummySerial(ref List<Actuator> sameTotal)
        {
            // Every axis in the list gets the same value, DummySerialPrefix followed by the
            // counter; the third call, for instance, writes the prefix followed by 3.
            staticNum++;
            foreach(var actuator in sameTotal)
            {
                actuator.ActuatorSerial = DummySerialPrefix + staticNum;
            }
        }
        /// <summary>
        /// 特殊軸ペア設定
        /// </summary>
        /// <param name="axis">軸</param>
        /// <param name="kind">アクチュエータ種別</param>
        /// <param name="combination">組み合わせ情報</param>
        /// <param name="pairChangeable">組み合わせ変更可能判定</param>
        private void SetSpecialAxisPair(ref Actuator axis, ActuatorKind kind, int combination, bool pairChangeable = false)
        {
            // Sets the kind and stores combination in the pair field of that kind only; other
            // kinds store no pair number. IsPairChangeable is overwritten on every call, so a
            // later call without the flag clears an earlier true.
            if(axis != null)
            {
                axis.ActuatorKindType = kind;
                if(kind == ActuatorKind.WristUnit)
                {
                    axis.UnitPairNo = combination;
                }
                else if(kind == ActuatorKind.Synchro)
                {
                    axis.SynchroPairNo = combination;
                }
                else if(kind == ActuatorKind.MultiSlider)
                {
                    axis.MultiSliderPairNo = combination;
                }
                axis.IsPairChangeable = pairChangeable;
            }
        }

        /// <summary>
        /// アクチュエータの追加パラメータ情報を取得する
        /// </summary>
        /// <param name="actuator">追加パラメータを取得するアクチュエータ</param>
        /// <param name="errorData">エラーデータ</param>
        /// <returns>成功時 True, 失敗時 False を返します。</returns>
        private bool GetSpecialParameterData(ref Actuator actuator, out ErrorData errorData)
        {
            // Makes three reads for the actuator's group and group axis and stops at the first
            // failure, returning that call's errorData. The four values are stored only after all
            // reads succeed, in the *Param fields that are kept apart from the pair numbers
            // derived from serials.
            errorData = null;

            // 同期番号(グループ・グループ軸単位に設定されているもの)
            int synchroNo;
            if (!command.GetSynchroNoParameter(actuator.GroupNo, actuator.GroupAxisNo, out synchroNo, out errorData))
            {
                _log.Error(string.Format("GetSynchroNoParameter error: groupNo={0} axisNo={1}", actuator.GroupNo, actuator.GroupAxisNo));
              
                return false;
            }

            // ユニット化組合わせ番号(グループ・グループ軸単位に設定されているもの)
            int unitCombinationNo;
            if (!command.GetUnitCombinationNoParameter(actuator.GroupNo, actuator.GroupAxisNo, out unitCombinationNo, out errorData))
            {
                _log.Error(string.Format("GetUnitCombinationNoParameter error: groupNo={0} axisNo={1}", actuator.GroupNo, actuator.GroupAxisNo));
              
                return false;
            }

            // マルチスライダー軸オーバーアプローチ設定取得(グループ・グループ軸単位に設定されているもの)
            int overApproachPlus;
            int overApproachMinus;
            if (!command.GetMSOverApproachParameter(actuator.GroupNo, actuator.GroupAxisNo, out overApproachPlus, out overApproachMinus, out errorData))
            {
                _log.Error(string.Format("GetMSOverApproachParameter error: groupNo={0} axisNo={1}", actuator.GroupNo, actuator.GroupAxisNo));

                return false;
            }

            // 保存しているパラメータが複数あって紛らわしいので判別できるように命名する
            actuator.SynchroPairNoParam = synchroNo;
            actuator.UnitPairNoParam = unitCombinationNo;
            actuator.MSOverApproachLogicalPlusParam = overApproachPlus;
            actuator.MSOverApproachLogicalMinusParam = overApproachMinus;
            return true;
        }

        /// <summary>
        /// アクチュエータの論理軸確定を行う
        /// </summary>
        private void CheckLogicalActuator(ref List<Actuator> actuatorList, ref List<Group> groupList)
        {
            //ロボット
            CheckLogicalRobot(ref actuatorList, ref groupList);

            //ウリストユニット
            CheckLogicalWristUnit(ref actuatorList, ref groupList);

            //同期
            CheckLogicalSynchro(ref actuatorList, ref groupList);

            //マルチスライダー
            CheckLogicalMultislider(ref actuatorList, ref groupList);
        }

        /// <summary>
        /// ロボットの論理軸確定を行う
        /// </summary>
        private void CheckLogicalRobot(ref List<Actuator> actuatorList, ref List<Group> groupList)
        {
            // Takes the robot members placed in a group, ordered by group axis. Any member in
            // group 2 releases all of them. Otherwise consecutive members must have RobotAxisNo
            // rising by exactly one: robot axes 1..6 at group axes 1..6 stay, while swapping two
            // of them releases the whole robot.
            var logicalRobotActuators = actuatorList.Where(actuator => actuator.ActuatorKindType == ActuatorKind.Robot && actuator.GroupNo != 0).OrderBy(actuator => actuator.GroupAxisNo).ToList();
            if(logicalRobotActuators.Count == 0)
            {
                return;
            }

            if(logicalRobotActuators.Where(actuator => actuator.GroupNo == 2).ToArray().Length != 0)
            {
                //ロボットは1グループのみ
                ReleaseLogicalAxis(ref logicalRobotActuators, ref groupList);
            }
            else
            {
                for (var i = 0; i < logicalRobotActuators.Count - 1; i++)
                {
                    if (logicalRobotActuators[i].RobotAxisNo > logicalRobotActuators[i + 1].RobotAxisNo ||
                        logicalRobotActuators[i].RobotAxisNo + 1 != logicalRobotActuators[i + 1].RobotAxisNo)
                    {
                        ReleaseLogicalAxis(ref logicalRobotActuators, ref groupList);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// ウリストユニットの論理軸確定を行う
        /// </summary>
        private void CheckLogicalWristUnit(ref List<Actuator> actuatorList, ref List<Group> groupList)
        {
            // Checks only wrist-unit members placed in a group with a nonzero stored unit number,
            // and only through B axes (UnitAxisNo 1). For each B, the members sharing its stored
            // number must be exactly two, in one group, with the same derived pair number and B
            // before T in group-axis order. Otherwise all of them are released.
            var logicalWristUnitActuators = actuatorList.Where(actuator => actuator.ActuatorKindType == ActuatorKind.WristUnit 
                            && actuator.GroupNo != 0
                            && actuator.UnitPairNoParam != 0).ToList();
            if(logicalWristUnitActuators.Count == 0)
            {
                return;
            }
            else
            {
                var releaseList = new List<Actuator>();
                var bAxes = logicalWristUnitActuators.Where(actuator => actuator.UnitAxisNo == 1).ToArray();
                for(var i = 0; i < bAxes.Length; i++)
                {
                    var bAxis = bAxes[i];
                    //ここで組み合わせチェックを行う
                    //数が2の同じ組み合わせはOK、
                    //BとTを持っている、fromFlexシリアルペアが正しい
                    var combiPartners = logicalWristUnitActuators.Where(actuator => actuator.UnitPairNoParam == bAxis.UnitPairNoParam).OrderBy(actuator => actuator.GroupAxisNo).ToArray();
                    if (combiPartners.Length != 2 
                        || combiPartners[0].GroupNo != combiPartners[1].GroupNo 
                        || combiPartners[0].UnitPairNo != combiPartners[1].UnitPairNo 
                        || combiPartners[0].UnitAxisNo > combiPartners[1].UnitAxisNo)
                    {
                        foreach(var combiPartner in combiPartners)
                        {
                            if (!releaseList.Contains(combiPartner))
                            {
                                releaseList.Add(combiPartner);
                            }
                        }
                    }
                    else 
                    {
                        // A valid pair whose derived number is 0, the changeable case, takes the
                        // stored number, and SendSettingData later writes that value back.
                        if (combiPartners[0].UnitPairNo == 0)
                        {
                            combiPartners[0].UnitPairNo = combiPartners[0].UnitPairNoParam;
                            combiPartners[1].UnitPairNo = combiPartners[1].UnitPairNoParam;
                        }
                    }
                }
                ReleaseLogicalAxis(ref releaseList, ref groupList);
            }
        }

        /// <summary>
        /// 同期の論理軸確定を行う
        /// </summary>
        private void CheckLogicalSynchro(ref List<Actuator> actuatorList, ref List<Group> groupList)
        {
            // Checks synchro members in a group with a nonzero stored synchro number; with no
            // master among them, all are released. For each master, the members sharing its stored
            // number must be exactly two and in one group, and the first by group axis must not
            // have a higher synchro type. A valid pair takes the stored number as SynchroPairNo;
            // otherwise both are released.
            var logicalSynchroActuators = actuatorList.Where(actuator => actuator.ActuatorKindType == ActuatorKind.Synchro
                            && actuator.GroupNo != 0
                            && actuator.SynchroPairNoParam != 0).ToList();
            if(logicalSynchroActuators.Count == 0)
            {
                return;
            }
            else
            {
                var releaseList = new List<Actuator>();
                var masters = logicalSynchroActuators.Where(actuator => actuator.SynchroAxisType == SynchroAxisType.Master).ToArray();
                if(masters.Length == 0)
                {
                    ReleaseLogicalAxis(ref logicalSynchroActuators, ref groupList);
                    return;
                }

                for(var masterIndex = 0; masterIndex < masters.Length; masterIndex++)
                {
                    var master = masters[masterIndex];
                    //ここで組み合わせチェックを行う
                    //数が2の同じ組み合わせはOK
                    //MASTERとSALVEを持っている、fromFlexシリアルペアが正しい
                    var combiPartners = logicalSynchroActuators.Where(actuator => actuator.SynchroPairNoParam == master.SynchroPairNoParam).OrderBy(actuator => actuator.GroupAxisNo).ToArray();
                    if (combiPartners.Length != 2
                        || combiPartners[0].GroupNo != combiPartners[1].GroupNo
                        || combiPartners[0].SynchroAxisType > combiPartners[1].SynchroAxisType)
                    {
                        foreach (var combiPartner in combiPartners)
                        {
                            if (!releaseList.Contains(combiPartner))
                            {
                                releaseList.Add(combiPartner);
                            }
                        }
                    }
                    else
                    {
                        combiPartners[0].SynchroPairNo = combiPartners[0].SynchroPairNoParam;
                        combiPartners[1].SynchroPairNo = combiPartners[1].SynchroPairNoParam;
                    }
                }
                ReleaseLogicalAxis(ref releaseList, ref groupList);
            }
        }

        /// <summary>
        /// マルチスライダーの論理軸確定を行う
        /// </summary>
        private void CheckLogicalMultislider(ref List<Actuator> actuatorList, ref List<Group> groupList)
        {
            // Checks each grouped multi-slider's stored neighbour references. A nonzero plus or
            // minus value names a group axis in the same group, and the actuator there must exist
            // and carry the slider number this actuator reports as its physical neighbour. A
            // failure on either side releases this actuator. Example: plus stored as 4, the axis
            // at group axis 4 has slider number 2 and the physical plus is 3, so it is released.
            var logicalMultisliderActuators = actuatorList.Where(actuator => actuator.ActuatorKindType == ActuatorKind.MultiSlider && actuator.GroupNo != 0).ToList();
            if(logicalMultisliderActuators.Count == 0)
            {
                return;
            }
            var releaseList = new List<Actuator>();

            for(var targetIndex = 0; targetIndex < logicalMultisliderActuators.Count; targetIndex++)
            {
                var target = logicalMultisliderActuators[targetIndex];
                if(target.MSOverApproachLogicalPlusParam != 0)
                {
                    var otherActuator = logicalMultisliderActuators.Where(actuator =>
                                                                            actuator.GroupNo == target.GroupNo
                                                                            && actuator.GroupAxisNo == target.MSOverApproachLogicalPlusParam).FirstOrDefault();
                    if(otherActuator == null)
                    {
                        //設定対象が非接続状態
                        //ドライバからガイダンスツール側に情報をあげてもらう前提なので軸Noでの比較としている。
                        releaseList.Add(target);
                        continue;
                    }
                    else
                    {
                        if(otherActuator.MultiSliderNo != target.MSOverApproachPhysicalPlus)
                        {
                            releaseList.Add(target);
                            continue;
                        }
                    }
                }

                if(target.MSOverApproachLogicalMinusParam != 0)
                {
                    var otherActuator = logicalMultisliderActuators.Where(actuator =>
                                                                            actuator.GroupNo == target.GroupNo
                                                                            && actuator.GroupAxisNo == target.MSOverApproachLogicalMinusParam).FirstOrDefault();
                    if (otherActuator == null)
                    {
                        //設定対象が非接続状態
                        releaseList.Add(target);
                        continue;
                    }
                    else
                    {
                        if (otherActuator.MultiSliderNo != target.MSOverApproachPhysicalMinus)
                        {
                            releaseList.Add(target);
                            continue;
                        }
                    }
                }
            }
            if (releaseList.Count > 0)
            {
                ReleaseLogicalAxis(ref releaseList, ref groupList);
            }
        }


        /// <summary>
        /// 論理設定を解除する
        /// </summary>
        /// <param name="releaseList">解除リスト</param>
        /// <param name="groupList">グループ一覧</param>
        private void ReleaseLogicalAxis(ref List<Actuator> releaseList, ref List<Group>groupList)
        {
            // GroupNo and GroupAxisNo are used as one-based indexes into groupList and
            // LogicalActuators. Each entry must therefore still be in a group, and groupList must
            // be in group-number order.
            foreach(var release in releaseList)
            {
                groupList[release.GroupNo - 1].LogicalActuators[release.GroupAxisNo - 1] = null;
                release.GroupNo = 0;
                release.GroupAxisNo = 0;
            }
        }

        /// <summary>
        /// [通信] 設定データを書き込みます。
        /// </summary>
        /// <param name="groupList">グループリスト</param>
        /// <param name="errorData">エラーデータ</param>
        /// <returns>成功時 True, 失敗時 False を返します。</returns>
        public bool SendSettingData(List<Group> groupList, out ErrorData errorData)
        {
            // With no list or fewer than two groups, nothing is written and true is returned with
            // no error data.
            errorData = null;

            if (groupList == null)
            {
                return true;
            }
            else if (groupList.Count < 2)
            {
                return true;
            }

            // Logical over-approach values must be derived here, before the slot loop reads
            // MSOverApproachLogicalPlus and Minus.
            SetMSOverApproachLogical(ref groupList);
            // グループパラメータ書き込み(両グループ）
            for (var groupNo = 1; groupNo <= StaticConstants.ActuatorGroupNum; groupNo++)
            {
                var group = groupList[groupNo - 1];

                // Every slot of every group is written. An empty slot, or one whose actuator has
                // GroupNo 0, sends zeros for all values.
                for (var groupAxisNo = 1; groupAxisNo <= StaticConstants.ActuatorNum; groupAxisNo++)
                {
                    _log.Info(String.Format("### groupNo={0} axisNo ={1} ###", groupNo, groupAxisNo));
                    // 指定ユニット・ユニット軸番号に一致するアクチュエータ情報を返す
                    var actuator = group.LogicalActuators[groupAxisNo - 1];
                    uint axisAvailable = 0;
                    uint driverUnitNo = 0;
                    uint driverUnitAxisNo = 0;
                    int synchroNo = 0;
                    int unitCombiNo = 0;
                    int overApproachPlus = 0;
                    int overApproachMinus = 0;
                    if (actuator != null
                        && actuator.GroupNo != 0)
                    {
                        axisAvailable = 1;
                        // Driver unit numbers go back to the controller one-based, the reverse of
                        // the conversion in GetDisplayData; the axis number is sent unchanged.
                        driverUnitNo = (uint)(actuator.DriverUnitNo + 1);
                        driverUnitAxisNo = (uint)(actuator.DriverUnitAxisNo);
                        synchroNo = actuator.SynchroPairNo;
                        unitCombiNo = actuator.UnitPairNo;
                        overApproachPlus = actuator.MSOverApproachLogicalPlus;
                        overApproachMinus = actuator.MSOverApproachLogicalMinus;
                    }

                    // Like every write in this method, a false result stops the sequence only when
                    // errorData is set.
                    _log.Info(string.Format("SetAxisGroupParameter: groupNo={0} axisNo={1} axisAvailable={2} driverUnitNo={3} driverUnitAxisNo={4}", groupNo, groupAxisNo, axisAvailable, driverUnitNo, driverUnitAxisNo));
                    // グループパラメータ書き込み
                    if (!command.SetAxisGroupParameter(groupNo, groupAxisNo, axisAvailable, driverUnitNo, driverUnitAxisNo, out errorData)
                        && errorData != null)
                    {
                        _log.Error(String.Format("SetAxisGroupParameter fail. groupNo={0} axisNo={1} axisAvailable={2} driverUnitNo={3} driverUnitAxisNo={4} {5}", groupNo, groupAxisNo, axisAvailable, driverUnitNo, driverUnitAxisNo, errorData.errorName));
                        return false;
                    }

                    _log.Info(string.Format("SetSynchroNoParameter: groupNo={0} axisNo={1} synchroNo={2}", groupNo, groupAxisNo, synchroNo));
                    // 同期番号書き込み
                    if (!command.SetSynchroNoParameter(groupNo, groupAxisNo, synchroNo, out errorData)
                        && errorData != null)
                    {
                        _log.Error(String.Format("synchro combination number fail. groupNo={0} axisNo={1} synchroNo={2} {3}", groupNo, groupAxisNo, synchroNo, errorData.errorName));
                        return false;
                    }

                    _log.Info(string.Format("SetUnitCombinationNoParameter: groupNo={0} axisNo={1} unitCombiNo={2}", groupNo, groupAxisNo, unitCombiNo));
                    // ユニット化組合わせ番号書き込み
                    if (!command.SetUnitCombinationNoParameter(groupNo, groupAxisNo, unitCombiNo, out errorData)
                        && errorData != null)
                    {
                        _log.Error(String.Format("unit combination number fail. groupNo={0} axisNo={1} unitCombiNo={2} {3}", groupNo, groupAxisNo, unitCombiNo, errorData.errorName));
                        return false;
                    }

                    _log.Info(string.Format("SetMSOverApproachParameter: groupNo={0} axisNo={1} overAppPlus={2} overAppMinus={3}", groupNo, groupAxisNo, overApproachPlus, overApproachMinus));
                    // マルチスライダー軸オーバーアプローチ設定
                    if (!command.SetMSOverApproachParameter(groupNo, groupAxisNo, overApproachPlus, overApproachMinus, out errorData)
                        && errorData != null)
                    {
                        _log.Error(String.Format("multislider over approach setting fail. groupNo={0} axisNo={1} overAppPlus={2} overAppMinus={3} {4}", groupNo, groupAxisNo, overApproachPlus, overApproachMinus, errorData.errorName));
                        return false;
                    }
                }

                // グループ最大値書き込み
                var groupMax = 8;
                // The value sent is 8 when the group holds at least one placed actuator and 0 when
                // it holds none; the number of axes in use does not change it.
                var matchActuator = group.LogicalActuators.Where(actuator => actuator != null && actuator.GroupNo != 0).FirstOrDefault();
                if (matchActuator == null)
                {
                    groupMax = 0;
                }
                _log.Info(String.Format("SetGroupMaxParameter: groupNo={0} groupMax={1}", groupNo, groupMax));
                if (!command.SetGroupMaxParameter(groupNo, groupMax, out errorData)
                    && errorData != null)
                {
                    _log.Error(String.Format("group max marameter setting fail. groupNo={0} groupMax={1} {2}", groupNo, groupMax, errorData.errorName));
                    return false;

                }
            }
            var robotType = 0;

            // The robot type comes only from group 1, axis 1. An empty slot sends 0; otherwise
            // that actuator's RobotType is sent, whatever its kind.
            if (groupList[0].LogicalActuators[0] != null)
            {
                robotType = (int)groupList[0].LogicalActuators[0].RobotType;
            }
            _log.Info(String.Format("SetRobotTypeParameter: groupNo=1 axisNo=1 robotType={0}", robotType));
            if (!command.SetRobotTypeParameter(1, 1, robotType, out errorData)
                && errorData != null)
            {
                _log.Error(String.Format("SetRobotTypeParameter fail. groupNo=1 axisNo=1 robotType={0} {1}", robotType, errorData.errorName));
                return false;

            }

            // ユニット情報のみ変更された場合、パルスカウンタクリアを行わないと位置情報が不正となるため、軸情報に変更がない場合はスキップする
            if (!groupList[0].NoMemClrRequired)
            {
                // グループ情報クリア
                int groupNo = 0;
                // どちらのユニット情報が変更されているか
                if (groupList[0].IsChanged != groupList[1].IsChanged)
                {
                    // When exactly one group changed, its number is chosen. It falls back to 0
                    // unless both group 2 and group 1 hold at least one actuator, and the two
                    // checks are the same whichever group changed. When both or neither group
                    // changed, 0 is sent.
                    groupNo = 1;
                    if(groupList[1].IsChanged)
                    {
                        groupNo = 2;
                    }
                    // 変更したグループに軸情報が一つもない場合、グループ情報のみクリア
                    if (!(groupList[1].LogicalActuators.Any(actuator => actuator != null && actuator.DriverUnitAxisNo >= 0)))
                    {
                        groupNo = 0;
                    }
                    // もう一つのグループに軸情報が一つもない場合、グループ情報のみクリア
                    else if (!(groupList[0].LogicalActuators.Any(actuator => actuator != null && actuator.DriverUnitAxisNo >= 0)))
                    {
                        groupNo = 0;
                    }
                }

                _log.Info(String.Format("MemoryClearAxisGroupPosition: groupNo={0}", groupNo));
                // 位置情報クリア
                if (!command.MemoryClearAxisGroupPosition(groupNo, out errorData) 
                    && errorData != null)
                {
                    _log.Error(String.Format("position clear fail. groupNo={0} {1}", groupNo, errorData.errorName));
                    return false;
                }
                    
            }
            
            // The last three steps run in a fixed order: save the slave unit configuration, write
            // to flash ROM, then reset the controller software. A failure in one skips the rest.
            _log.Info("SlaveUnitParameterSave");
            // スレーブコントローラ軸構成情報書き込み
            if (!command.SlaveUnitParameterSave(out errorData) 
                && errorData != null)
            {
                _log.Error(String.Format("Slave unit parameter save fail. {0}", errorData.errorName));
                return false;

            }

            _log.Info("FlushRomWrite");
            //リアルタイム情報をフラッシュROMに書き込み
            if(!command.FlushRomWrite(false, false, true, true, out errorData) 
                && errorData != null)
            {
                _log.Error(String.Format("Flush rom write fail. {0}", errorData.errorName));
                return false;

            }

            _log.Info("ControllerSoftwareReset");
            //ソフトウェアリセットを行う
            if (!command.ControllerSoftwareReset(out errorData) 
                && errorData != null)
            {
                _log.Error(String.Format("Controller software reset fail. {0}", errorData.errorName));
                return false;

            }
            return true;
        }

        /// <summary>
        /// Converts each multi-slider's physical neighbour, given as a slider number, into the
        /// group axis of that neighbour within the same pair. Example: pair 1 has slider 1 at group
        /// axis 3 and slider 2 at group axis 5, so slider 1's physical plus 2 becomes logical plus
        /// 5. Pairs are visited from 1 up to the number of multi-slider axes, so pair 0 is never
        /// converted. A missing neighbour skips the rest of that pair, which keeps its earlier
        /// logical values.
        /// </summary>
        private void SetMSOverApproachLogical(ref List<Group> groupList)
        {
            var msActuatorList = groupList.SelectMany(group => group.LogicalActuators).Where(actuator => actuator != null && actuator.ActuatorKindType == ActuatorKind.MultiSlider).ToArray();
            var combination = 1;
            while (combination <= msActuatorList.Length)
            {
                var msTargets = msActuatorList.Where(actuator => actuator.MultiSliderPairNo == combination).ToArray();
                if(msTargets == null)
                {
                    break;
                }
                foreach(var msActuator in msTargets)
                {
                    if (msActuator.MSOverApproachPhysicalPlus == 0)
                    {
                        msActuator.MSOverApproachLogicalPlus = 0;
                    }
                    else
                    {
                        var plusPartner = msTargets.Where(actuator => actuator.MultiSliderNo == msActuator.MSOverApproachPhysicalPlus).FirstOrDefault();
                        if(plusPartner == null)
                        {
                            _log.Info(string.Format("Multislider partner not found. Group={0} GroupAxisNo={1} MSOverApproachPhysicalPlus={2}", msActuator.GroupNo, msActuator.GroupAxisNo, msActuator.MSOverApproachPhysicalPlus));
                            break;
                        }
                        msActuator.MSOverApproachLogicalPlus = plusPartner.GroupAxisNo;
                    }

                    if (msActuator.MSOverApproachPhysicalMinus == 0)
                    {
                        msActuator.MSOverApproachLogicalMinus = 0;
                    }
                    else
                    {
                        var minusPartner = msTargets.Where(actuator => actuator.MultiSliderNo == msActuator.MSOverApproachPhysicalMinus).FirstOrDefault();
                        if(minusPartner == null)
                        {
                            _log.Info(string.Format("Multislider partner not found. Group={0} GroupAxisNo={1} MSOverApproachPhysicalMinus={2}", msActuator.GroupNo, msActuator.GroupAxisNo, msActuator.MSOverApproachPhysicalMinus));
                            break;
                        }
                        msActuator.MSOverApproachLogicalMinus = minusPartner.GroupAxisNo;
                    }
                }
                combination++;
            }
        }

        /// <summary>
        /// Result of FinalizeMultisliderCombination: Success gives the serial group a fixed pair
        /// number, PairChangeable marks it changeable with pair 0, and AllSingle leaves it Single.
        /// </summary>
        private enum FinalizeStatus
        {
            Success,
            PairChangeable,
            AllSingle,
        }
    }
}
