/*
 * Exercises DataManagement's usage counters for variables, ports and flags after it is initialized
 * for a controller type. It also checks that numbers outside that type's ranges throw, reads one
 * set of defined controller data, and looks up a controller name by code. Each test builds its own
 * DataManagement, so no counts carry over between tests.
 */
using System;
using Fenrorex.Common.SelFunctionBlock;
using Fenrorex.Common.SelFunctionBlock.Data;
using Fenrorex.Common.SelFunctionBlock.Management.CommonDefine;
using FENROREX.TransferValueToName;
using Xunit;

namespace AssistSELProgram.Tests.Communication
{
    // SelFunctionBlock (part 019) on the shipped controller data, and TransferValueToName (part 020).
    public class SelFunctionBlockTests
    {
        [Fact]
        public void UsageOfVariablesPortsAndFlagsIsCountedPerProgram()
        {
            var dm = new DataManagement();
            dm.InitializeMagangementData(TypeController.Rsel);
            dm.SetStateUseVariable(3, 1005, 2);     // local integer of program 3
            dm.SetStateUseVariable(0, 2500, 1);     // extended global integer 2, enabled for RSEL
            dm.SetStateUseOutPort(3, 950, 4);       // local flag of program 3
            dm.SetStateUseOutPort(0, 4001, 1);      // extended output
            Assert.Equal(2, dm.GetStateUseVariable(3, 1005));
            // Counts are kept per program: program 3's local integer 1005 reads 2, while the same
            // number under program 4 reads 0.
            Assert.Equal(0, dm.GetStateUseVariable(4, 1005));
            Assert.Equal(1, dm.GetStateUseVariable(0, 2500));
            Assert.Equal(4, dm.GetStateUseOutPort(3, 950));
            // The count for extended output 4001 appears at index 1 of the list for program 0.
            Assert.Equal(1, dm.GetStateUseOutPortList(TypeOutPortFlag.ExtendedOutport, 0)[1]);
        }

        [Fact]
        public void NumbersOutsideTheControllerRangesAreRefused()
        {
            var dm = new DataManagement();
            dm.InitializeMagangementData(TypeController.IaMortion);
            // For IaMortion, variable 500 and out port 3999 fall outside the ranges, so they throw
            // ArgumentOutOfRangeException instead of being counted.
            Assert.Throws<ArgumentOutOfRangeException>(() => dm.SetStateUseVariable(1, 500, 1));
            Assert.Throws<ArgumentOutOfRangeException>(() => dm.SetStateUseOutPort(1, 3999, 1));
            var data = DefinedControllerData.LoadDefinedContolloerData(0x16);
            Assert.Equal((255, 16u, 10), (data.MaxNoProgram, data.MaxQuantityTask, data.BreakPointNum));
            Assert.Equal(new[] { 0, 1000 }, data.MinNoInPort);
        }

        [Fact]
        public void ControllerNameFromCode()
        {
            Assert.Equal("MCON", TransferCodeToControllerName.GetControllerName(41995));
            // An unknown code gives an empty name instead of an exception.
            Assert.Equal("", TransferCodeToControllerName.GetControllerName(1));
        }
    }
}
