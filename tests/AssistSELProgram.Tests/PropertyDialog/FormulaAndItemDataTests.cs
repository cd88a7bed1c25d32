/*
 * These tests check that CALC formulas become SEL arithmetic lines through Pd.Sel. Intermediate
 * results go into work variables starting at 1100. They also check the balance check on brackets,
 * and that result-variable comments are tracked when two formulas share one variable. The
 * GenerateItemData tests check the toolbox lists for each controller family and that a property
 * item can be built for every listed command. Unknown controllers and commands without property
 * data raise ArgumentOutOfRangeException.
 */
using System;
using System.Linq;
using Fenrorex.Common.SelFunctionBlock;
using Fenrorex.Sel.Property;
using Xunit;
using static AssistSELProgram.Tests.PropertyDialog.Pd;

namespace AssistSELProgram.Tests.PropertyDialog
{
    public class FormulaAndItemDataTests
    {
        [Fact]   // brackets first, then * / %, then + -; square roots into the work variables 1100-1199
        public void FormulaWithBracketsBecomesSelLines()
        {
            // Trace: the square root of V4 goes into 1100, and the bracket 2+V3 is built in 1101.
            // Then 1101 is multiplied by *1100, and 1100 is reused for 10 minus 1101, whose result
            // is stored into 20. A "*" operand refers to a variable's content rather than a
            // literal.
            Assert.Equal("SQR 1100 *4 | LET 1101 2 | ADD 1101 *3 | MULT 1101 *1100 | LET 1100 10 | SUB 1100 *1101 | LET 20 *1100",
                Sel("CALC", "Formula1=10-(2+V3)*sqr(V4) NoVariable1=20"));
        }

        [Fact]   // a leading minus counts from 0; two formulas may store into the same variable
        public void LeadingMinusAndSharedResultVariable()
        {
            // -5 becomes 0 minus 5, worked in 1100 and then stored into 20.
            Assert.Equal("LET 1100 0 | SUB 1100 5 | LET 20 *1100", Sel("CALC", "Formula1=-5 NoVariable1=20"));
            var calc = Item("CALC", "Formula1=1 NoVariable1=20 NameVariable1=first Formula2=2 NoVariable2=20 NameVariable2=second");
            Assert.True(calc.GenerateStateUseOutPortVariable());
            // Both formulas write variable 20, and the later formula's name is the comment that
            // remains.
            Assert.Equal("second", calc.NoUseVariableComment[20]);
        }

        [Fact]
        public void UnbalancedFormulaIsRejected()
        {
            var calc = Item("CALC", "Formula1=(1+2*3 NoVariable1=10");
            // The key 0 marks the first formula's box.
            Assert.Equal("0:The brackets are not balanced.", Errors(calc, calc.GetPropertyData()));
        }

        [Fact]   // the toolbox list of the controller family, from the shipped data
        public void ItemContentsPerController()
        {
            // Category 0 of controller 17 is "Move". That family has no AGRP, controller 23 has
            // it, and controller 1 is refused.
            var xsel = GenerateItemData.GetItemContentsData(17);
            Assert.Equal("Move", xsel[0].CategoryName);
            Assert.Contains("MOVP", xsel[0].ItemNameList);
            Assert.DoesNotContain(xsel, c => c.ItemNameList.Contains("AGRP"));
            Assert.Contains(GenerateItemData.GetItemContentsData(23), c => c.ItemNameList.Contains("AGRP"));
            Assert.Throws<ArgumentOutOfRangeException>(() => GenerateItemData.GetItemContentsData(1));
        }

        [Fact]   // every listed command gets its property item; commands without property data and unknown controllers are refused
        public void PropertyItemForEachListedCommand()
        {
            // Every command in controller 22's toolbox list must yield a property item.
            foreach (var name in GenerateItemData.GetItemContentsData(22).SelectMany(c => c.ItemNameList))
                Assert.NotNull(GenerateItemData.GeneratePropertyItemData(name, 22, new DataManagement()));
            Assert.IsType<DWXXItem>(GenerateItemData.GeneratePropertyItemData("DWXX", 22, new DataManagement()));
            // PTCH has no property data, so no property item can be built for it.
            Assert.Throws<ArgumentOutOfRangeException>(() => GenerateItemData.GeneratePropertyItemData("PTCH", 22, new DataManagement()));
            // The same command is refused for controller 16.
            Assert.Throws<ArgumentOutOfRangeException>(() => GenerateItemData.GeneratePropertyItemData("MOVP", 16, new DataManagement()));
        }
    }
}
