/*
 * These tests check that each command family turns a filled property set into its SEL lines, read
 * through Pd.Sel after the title comment. Most cases use controller 19; the move cases also
 * compare controllers 17 and 18, and AGRP runs on controller 22. Lines are written as
 * "[N][condition] command operand1 operand2" and joined by " | ". For IFXX and SLCT the tests
 * index the item's step data directly, so the branch lines can be checked one by one.
 */
using System.Linq;
using Fenrorex.Sel.Property;
using Xunit;
using static AssistSELProgram.Tests.PropertyDialog.Pd;

namespace AssistSELProgram.Tests.PropertyDialog
{
    // Each command family turns a filled property set into its SEL lines (PropertyToProgram / StepDataList).
    public class SelLinesTests
    {
        /// <summary>
        /// This appends TypeSettingVel=2 and TypeSettingAccDcl=1, the defaults a new MOVP shows.
        /// With them no velocity or acceleration lines come out, so MOVL with NoPosition=7 gives
        /// just "MOVL 7".
        /// </summary>
        const string NoAvd = " TypeSettingVel=2 TypeSettingAccDcl=1";

        [Theory]   // controller 17: ratio pages (VCCS/ACCS/DCLS); 18: the OVRD branch; the others per move type
        [InlineData("MOVP", 17, "NoPosition=5 TypeSettingVel=0 ProportionVels=50 VelocityData=100 TypeSettingAccDcl=0 ProportionAccs=40 ProportionDcls=30 AccelerationData=0.3 DecelerationData=0.2",
            "VCCS 50 | VEL 100 | ACCS 40 | DCLS 30 | ACC 0.3 | DCL 0.2 | MOVP 5")]
        [InlineData("MOVP", 18, "NoPosition=5 TypeSettingVel=1 ProportionVlmx=60 TypeSettingAccDcl=1", "VLMX | OVRD 60 | MOVP 5")]
        [InlineData("MOVL", 19, "NoPosition=7" + NoAvd, "MOVL 7")]
        [InlineData("MVPS", 19, "CountMove=1 TypeMove1=0 NoPosition1=3 TypeMove2=1 NoPosition2=4" + NoAvd, "MOVP 3 | MOVL 4")]
        [InlineData("PATH", 19, "NoStartPosition=1 NoEndPosition=9 TypePath=1" + NoAvd, "PSPL 1 9")]
        [InlineData("MCIR", 19, "TypeCircle=1 NoCenterPosition=3 MoveDestination=1" + NoAvd, "ARCC 3 360")]
        [InlineData("MARC", 19, "TypeArc=1 No1stPosition=1 No2ndPosition=2" + NoAvd, "ARCS 1 2")]
        [InlineData("ARCH", 19, "NoDestPosition=2 NoTopPosition=3 NoTrigger1Position=4 NoTrigger2Position=5 NoZAxis=2" + NoAvd, "ACHZ 3 | ATRG 4 5 | ARCH 2 3")]
        public void Moves(string cmd, byte controller, string values, string lines) => Assert.Equal(lines, Sel(cmd, values, controller));

        [Fact]
        public void Push() => Assert.Equal("PAPR 10.5 20 | PUSH 2", Sel("PUSH", "NoPushPosition=2 PushDistance=10.5 PushVelocity=20"));

        [Fact]
        public void AxisSelection()
        {
            // The pattern has one character per axis, with axis 1 on the right. Axis02=False and
            // Axis05=False clear the second and fifth characters from the right, which gives
            // 11101101.
            Assert.Equal("HOME 11101101", Sel("HOME", "Axis02=False Axis05=False"));
            Assert.Equal("SVOF 11111110", Sel("SVPW", "SelectServoOnOff=1 Axis01=False"));
            Assert.Equal("PBND 11111110 1.5", Sel("PBND", "Axis01=False PendBand=1.5"));
        }

        [Fact]
        public void SCurve()
        {
            // EnableRange=0 gives operand 2, and EnableRange=1 gives operand 1.
            Assert.Equal("SCRV 30 2", Sel("SCRV", "SCurveValue=30 EnableRange=0"));
            Assert.Equal("SCRV 30 1", Sel("SCRV", "SCurveValue=30 EnableRange=1"));
        }

        [Fact]
        public void Inputs()
        {
            // Eight signals from port 16 read ports 16-23 into variable 99. DecimalInPort=1 copies
            // the value to 199 and divides it by 10, and the result is stored as position 3 with
            // InNoAxis=1 written as operand 2.
            Assert.Equal("IN 16 23 | LET 199 *99 | DIV 199 10 | PPUT 2 3", Sel("INPS", "TypeInData=0 StartInPort=16 UseSignal=8 DecimalInPort=1 NoPosition=3 InNoAxis=1"));
            Assert.Equal("IN 16 23 | PVEL *99 3", Sel("INVL", "TypeInData=0 StartInPort=16 UseSignal=8 TypeDestInData=0 NoPosition=3"));
            // DigitInPort=2 comes out as INB with operand 3. The result is scaled through 199 the
            // same way and set as the deceleration of position 3.
            Assert.Equal("INB 16 3 | LET 199 *99 | DIV 199 10 | PDCL *199 3", Sel("INAD", "SelectInputAccDcl=2 TypeInData=1 DigitInPort=2 StartInPort=16 DecimalInPort=1 TypeDestInData=0 NoPosition=3"));
            Assert.Equal("IN 16 23 | LET 199 *99 | DIV 199 10 | LET 110 *199", Sel("INVR", "TypeInData=0 StartInPort=16 UseSignal=8 DecimalInPort=1 TypeVariable=0 NoVariable=110"));
        }

        [Fact]
        public void Outputs()
        {
            // The axis 2 position is read into 199, multiplied by 1000 and copied to 99. OUT then
            // writes eight ports, 300-307.
            Assert.Equal("PRDQ 2 199 | MULT 199 1000 | LET 99 *199 | OUT 300 307", Sel("OUTP", "NoAxis002=1 DestOutData=0 TypeOutData=0 StartNoOutPort=300 UseSignal=8"));
            Assert.Equal("PRDQ 2 199 | PPUT 3 4", Sel("OUTP", "NoAxis002=1 DestOutData=1 NoPosition=4 NoAxis003=2"));
            Assert.Equal("ECMD 9 2 | OUTB 300 2", Sel("OUTD", "NoAxis002=1 TypeOutData=1 DigitOutPort=1 StartNoOutPort=300"));
            Assert.Equal("ECMD 1 2 | OUT 300 303", Sel("OUTE", "NoAxis002=1 TypeOutData=0 StartNoOutPort=300 UseSignal=4"));
        }

        [Fact]
        public void PortAndFlagChange()
        {
            // Four signals from 300 cover ports 300-303. TypeChange=2 selects BTNT and
            // TypeChange=1 selects BTOF.
            Assert.Equal("BTNT 300 303", Sel("COUT", "StartNoOutPort=300 UseSignal=4 TypeChange=2"));
            Assert.Equal("BTOF 900 903", Sel("CFLG", "TypeFlag=0 NoStartFlag=900 UseSignal=4 TypeChange=1"));
        }

        [Fact]
        public void Waits()
        {
            Assert.Equal("TIMW 1.5", Sel("TIMW", "TypeInputData=0 DirectValue=1.5"));
            // TypeInputData=1 switches from a literal to the content of variable 20.
            Assert.Equal("TIMW *20", Sel("TIMW", "TypeInputData=1 NoVariable=20"));
            // SelectCndOnOff=1 waits for off (WTOF), and the timeout 2 becomes the second operand.
            Assert.Equal("WTOF 16 2", Sel("WTIN", "TypeInOutFlag=0 NoInOutFlag=16 SelectCndOnOff=1 SelectUseTimeOut=1 WaitTime=2"));
        }

        [Fact]
        public void ConditionsAndLoops()
        {
            var ifxx = (IFXXItem)Item("IFXX", "TypeData=0 NoVariable=1 SelectTypeOperand=2 TypeRightValue=1 DirectData=5");
            Assert.True(ifxx.PropertyToProgram());
            // SelectTypeOperand=2 yields IFLE, which compares variable 1 with the literal 5.
            Assert.Equal("IFLE 1 5", $"{ifxx[0].Command} {ifxx[0].Operand1} {ifxx[0].Operand2}");
            // The flag condition is evaluated into work variable 1091: it is set to 0 and then set
            // to 1 under flag 600. SelectCndOnOff=1 adds the N prefix, which tests for the flag
            // being off.
            Assert.Equal("LET 1091 0 | N600 LET 1091 1", Sel("IFXX", "TypeData=1 NoInOutFlag=600 SelectCndOnOff=1"));

            var slct = (SLCTItem)Item("SLCT", "TypeData=0 QuantityBranchesVariable=0 NoVariable=1 SelectTypeOperand1=0 TypeRightValue1=1 DirectData1=5 SelectTypeOperand2=5 TypeRightValue2=0 NoRightVariable2=3");
            Assert.True(slct.PropertyToProgram());
            // Two condition branches are counted. The OTHE line is a third step, and
            // QuantityBranches does not include it.
            Assert.Equal(2, slct.QuantityBranches);
            Assert.Equal("WHEQ 1 5 / WHGT 1 *3 / OTHE", string.Join(" / ", new[] { slct[0], slct[1], slct[2] }.Select(s => $"{s.Command} {s.Operand1} {s.Operand2}".Trim())));

            Assert.Equal("DWLT 1 *2", Sel("DWXX", "TypeLoop=1 TypeData=0 NoVariable=1 SelectTypeOperand=4 TypeRightValue=0 NoRightVariable=2"));
            // A counted loop compares its count variable 1075 with CountLoop 10, so only that line
            // is checked.
            Assert.Contains("CPGE 1075 10", Sel("DWXX", "TypeLoop=0 CountLoop=10 NoCountVariable=1075"));
            Assert.Equal("LEAV", Sel("LEAV", "SelectUseLoopCondition=1"));
            // The condition result goes to flag 600 through CPEQ, and LEAV runs under that flag.
            // Without the N prefix, it runs when the flag is on.
            Assert.Equal("CPEQ 1 3 | 600 LEAV", Sel("LEAV", "SelectUseLoopCondition=0 TypeData=0 NoVariable=1 SelectTypeOperand=0 TypeRightValue=1 DirectData=3 NoFlag=600"));
            Assert.Equal("16 ITER", Sel("ITER", "SelectUseLoopCondition=0 TypeData=1 NoInOutFlag=16 SelectCndOnOff=0"));
        }

        [Fact]
        public void SubroutineAndAxisGroup()
        {
            Assert.Equal("EXSR 3", Sel("EXSR", "NoSubRoutine=3"));
            // Groups 2 and 3 set bits 1 and 2, so 2 + 4 = 6 is written in hex as &H6.
            Assert.Equal("AGRN &H6 0", Sel("AGRP", "NoAxisGroup_AGRP1=2 NoAxisGroup_AGRP2=3 SelectPositionMinNoAxisGroup=1", 22));
        }
    }
}
