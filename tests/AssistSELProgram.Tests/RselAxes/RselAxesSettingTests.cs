/*
 * Drives MainModel and PipeCommunication over a named pipe against a PipeServer that answers from
 * a ControllerState, which each test fills with driver units, axes and parameters first. Reads go
 * through Read, which calls Initialize and then GetDisplayData on the MainModel.Instance
 * singleton; the test then checks the unit, actuator and group lists. Writes go through
 * PipeCommunication.SendSettingData, and the test checks the parameters and commands the server
 * recorded. The constructor points the static StartupData at a fresh pipe, and Dispose ends the
 * singleton before closing the server.
 */
extern alias RselPipe;
using System;
using System.Linq;
using ControllerStandIn;
using RselAxesSetting.Communication;
using RselAxesSetting.Definition;
using RselAxesSetting.Models;
using RselAxesSetting.RselCommon.Models;
using RselPipe::NamedPipeClient;
using Xunit;

namespace AssistSELProgram.Tests.RselAxes
{
    // RselAxesSetting (parts 017/018): MainModel / PipeCommunication and 018's Command through the pipe to the controller stand-in.
    public class RselAxesSettingTests : IDisposable
    {
        /// <summary>
        /// The server holds this same object, so fields set here before a read are what the model
        /// receives, and commands it sends are recorded in Received.
        /// </summary>
        private readonly ControllerState state = new ControllerState();
        /// <summary>
        /// The process id plus eight hex digits of a new GUID give each test instance its own pipe
        /// name, so servers of separate instances or processes do not share a pipe.
        /// </summary>
        private readonly string pipe = "rsel" + Environment.ProcessId + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly PipeServer server;

        public RselAxesSettingTests()
        {
            server = new PipeServer(pipe, state);
            StartupData.PipeName = pipe;
            StartupData.IsFirstBoot = false;
        }

        public void Dispose()
        {
            MainModel.Instance.Termination();
            server.Dispose();
        }

        /// <summary>
        /// A nonzero wristAxis or robotAxis also sets the matching type flag to 1, and a nonzero
        /// msNo sets MultiSliderTotal to 2; Axis(msNo: 1, msPlus: 2) gives MultiSliderTotal 2,
        /// MultiSliderNo 1, MSOverApproachPlus 2.
        /// </summary>
        private static RselAxis Axis(int synchro = 0, int wristAxis = 0, int robotAxis = 0, int msNo = 0, int msPlus = 0, int msMinus = 0, string serial = "0000000000000000")
            => new RselAxis
            {
                SynchroType = synchro, UnitType = wristAxis > 0 ? 1 : 0, UnitAxisNo = wristAxis, RobotType = robotAxis > 0 ? 1 : 0, RobotAxisNo = robotAxis,
                MultiSliderTotal = msNo > 0 ? 2 : 0, MultiSliderNo = msNo, MSOverApproachPlus = msPlus, MSOverApproachMinus = msMinus, Serial = serial,
            };

        /// <summary>
        /// A null axis leaves that axis empty. The first test shows the default code read back as
        /// DriverUnitType.AC and 0xAE58 as PC.
        /// </summary>
        private void Unit(int slot, RselAxis axis0, RselAxis axis1, ushort code = 0xAC3C)
        {
            state.RselUnits[slot] = new RselUnit { ControllerCode = code };
            state.RselUnits[slot].Axes[0] = axis0;
            state.RselUnits[slot].Axes[1] = axis1;
        }

        // axis-group parameter: group g axis a ← slave unit (slot + 1) axis
        private void Assign(int group, int groupAxis, int slot, int axis) => state.RselParameters[(3, group, 0, groupAxis)] = 1 | (slot + 1) << 8 | axis << 16;

        /// <summary>
        /// Initialize must succeed before GetDisplayData; every call returns the same singleton, so
        /// a second Read refreshes the model that earlier assertions used.
        /// </summary>
        private static MainModel Read()
        {
            Assert.True(MainModel.Instance.Initialize());
            Assert.True(MainModel.Instance.GetDisplayData());
            return MainModel.Instance;
        }

        [Fact]
        public void ReadsDriverUnitsActuatorsAndCurrentAssignment()
        {
            // Slot 1 stays empty, and the driver unit list then holds only slots 0 and 2. Both
            // wrist axes share one serial and are read back as pair 1.
            Unit(0, Axis(synchro: 1), Axis(wristAxis: 1, serial: "WU00000000000007"));
            Unit(2, Axis(synchro: 2), Axis(wristAxis: 2, serial: "WU00000000000007"), code: 0xAE58);
            // Packs to 1 | 1 << 8 = 257, meaning group 1 axis 1 comes from slot 0 axis 0; the next
            // line gives 1 | 3 << 8 = 769.
            Assign(1, 1, 0, 0);
            Assign(1, 2, 2, 0);
            state.RselParameters[(4, 1, 0, 16)] = state.RselParameters[(4, 1, 1, 16)] = 1;   // synchro pair 1

            var m = Read();
            Assert.Equal(new[] { (0, DriverUnitType.AC), (2, DriverUnitType.PC) }, m.DrvUnitList.Select(u => (u.DriverUnitNo, u.ControllerType)));
            Assert.Equal(new[] { "UNKNOWN-M", "WU(B)", "UNKNOWN-S", "WU(T)" }, m.ActuatorList.Select(a => a.ActuatorTypeName));
            Assert.Equal(new[] { ActuatorKind.Synchro, ActuatorKind.WristUnit, ActuatorKind.Synchro, ActuatorKind.WristUnit }, m.ActuatorList.Select(a => a.ActuatorKindType));
            Assert.Equal(new[] { 1, 1 }, m.ActuatorList.Where(a => a.ActuatorKindType == ActuatorKind.WristUnit).Select(a => a.UnitPairNo));
            Assert.Equal("WU00000000000007", m.ActuatorList[1].ActuatorSerial);
            var group1 = m.GroupList[0].LogicalActuators;
            // The group entries must be the very objects in the driver units' lists, not copies.
            Assert.Same(m.DrvUnitList[0].PhysicalActuators[0], group1[0]);
            Assert.Same(m.DrvUnitList[1].PhysicalActuators[0], group1[1]);
            Assert.Equal(new[] { 1, 1 }, group1.Take(2).Select(a => a.SynchroPairNo));
            Assert.All(m.GroupList[1].LogicalActuators, Assert.Null);
        }

        [Fact]
        public void ReadReleasesAssignmentsTheRulesRefuse()
        {
            Unit(0, Axis(synchro: 1), Axis(msNo: 1, msPlus: 2, serial: "MS00000000000003"));
            Unit(1, Axis(synchro: 2), Axis(msNo: 2, msMinus: 1, serial: "MS00000000000003"));
            // Even i creates slots 3, 4 and 5 with robot axes 1 to 6, and all six are assigned to
            // group 2 axes 1 to 6.
            for (int i = 0; i < 6; i++)
            {
                if (i % 2 == 0) Unit(3 + i / 2, Axis(robotAxis: i + 1), Axis(robotAxis: i + 2));
                Assign(2, i + 1, 3 + i / 2, i % 2);                                                  // robot in group 2
            }
            Assign(1, 1, 1, 0); Assign(1, 2, 0, 0);                                                   // synchro slave before master
            state.RselParameters[(4, 1, 0, 16)] = state.RselParameters[(4, 1, 1, 16)] = 1;
            Assign(1, 3, 0, 1); Assign(1, 4, 1, 1);                                                   // multislider 1 and 2
            state.RselParameters[(4, 1, 2, 41)] = 4;                                                // slider 1: + partner on axis 4 (slider 2)
            state.RselParameters[(4, 1, 3, 41)] = 7 << 4;                                           // slider 2: − partner on axis 7 (empty)

            var m = Read();
            Assert.Equal(6, m.ActuatorList.Count(a => a.ActuatorKindType == ActuatorKind.Robot));
            // Besides both synchro axes, all six robot actuators read back with group 0 even
            // though group 2 was assigned.
            Assert.All(m.ActuatorList.Where(a => a.ActuatorKindType != ActuatorKind.MultiSlider), a => Assert.Equal(0, a.GroupNo));
            Assert.All(m.GroupList[1].LogicalActuators, Assert.Null);
            var group1 = m.GroupList[0].LogicalActuators;
            // Only slider 1 at group axis 3 stays assigned; slider 2 at axis 4 is released.
            Assert.Equal(new[] { false, false, true, false }, group1.Take(4).Select(a => a != null));
            Assert.Equal((1, 3, 1), (group1[2].GroupNo, group1[2].GroupAxisNo, group1[2].MultiSliderNo));
        }

        [Fact]
        public void WrittenSettingsAreReadBackThenSavedRomWrittenAndReset()
        {
            Unit(0, Axis(), Axis());
            // Slot 1 has a single axis; null leaves its axis 1 empty.
            Unit(1, Axis(), null, code: 0xAE59);
            var m = Read();
            Assert.All(m.ActuatorList, a => Assert.Equal(0, a.GroupNo));

            var groups = new[] { new Group(1), new Group(2) };
            // Each group starts with eight empty Actuator entries, and Put then replaces the
            // assigned places.
            foreach (var g in groups) for (int i = 0; i < 8; i++) g.LogicalActuators[i] = new Actuator();
            void Put(int group, int groupAxis, int unit, int axis) =>
                groups[group - 1].LogicalActuators[groupAxis - 1] = new Actuator(unit) { DriverUnitAxisNo = axis, GroupNo = group, GroupAxisNo = groupAxis };
            Put(1, 1, 0, 1); Put(1, 2, 1, 0); Put(2, 1, 0, 0);
            var pipeIF = new PipeCommunication(pipe, 10, 10);
            Assert.True(pipeIF.SendSettingData(groups.ToList(), out ErrorData error));
            Assert.Null(error);
            // Parameter 9 of both groups reads 8 after the write, matching the eight entries each
            // group was given.
            Assert.Equal(new[] { 8, 8 }, new[] { state.RselParameters[(3, 1, 0, 9)], state.RselParameters[(3, 2, 0, 9)] });
            // TrimEnd drops any trailing characters, and only the last four received commands are
            // compared, in this order.
            Assert.Equal(new[] { "1MEM CLR 5 0", "1PARA SSVE", "1FROM WRT C", "1CONTROLLER RSET" },
                state.Received.Skip(state.Received.Count - 4).Select(r => r.TrimEnd()));

            m = Read();
            // Read back in unit and axis order: unit 0 axis 0 is group 2 axis 1, unit 0 axis 1 is
            // group 1 axis 1, unit 1 axis 0 is group 1 axis 2, which are the three Put calls.
            Assert.Equal(new[] { (0, 0, 2, 1), (0, 1, 1, 1), (1, 0, 1, 2) },
                m.ActuatorList.Select(a => (a.DriverUnitNo, a.DriverUnitAxisNo, a.GroupNo, a.GroupAxisNo)));
        }

        [Fact]
        public void ControllerErrorStopsTheReadWithItsMessage()
        {
            Unit(0, Axis(), Axis());
            state.TextHandlers["SYSTEM IACT"] = args => "ERROR-0C1A slave not responding";
            Assert.True(MainModel.Instance.Initialize());
            Assert.False(MainModel.Instance.GetDisplayData());
            var error = MainModel.Instance.GetDisplayErrorData;
            Assert.Equal(ErrorType.ErrorResponse, error.errType);
            // The pattern allows one or more spaces between the error code and its text in the
            // formatted message.
            Assert.Matches("^Failed: ERROR-0C1A +slave not responding$", MainModel.Instance.GetErrorMessage("Failed: {0}", error));
        }

        [Fact]
        public void OfflineTestDataLoadsWithoutServer()
        {
            // With this pipe name and TestFlag 0 the model loads built-in data. The server stays
            // idle: no command is received, even after SendSettingData.
            StartupData.PipeName = "pipetest";
            StartupData.TestFlag = 0;
            var m = Read();
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, m.DrvUnitList.Select(u => u.DriverUnitNo));
            Assert.Equal(Enumerable.Range(1, 8), m.ActuatorList.Select(a => a.GroupAxisNo));
            Assert.All(m.ActuatorList, a => Assert.Equal(1, a.GroupNo));
            Assert.True(m.SendSettingData(null, MainViewKind.OtherView, out _));
            Assert.Empty(state.Received);
        }
    }
}
