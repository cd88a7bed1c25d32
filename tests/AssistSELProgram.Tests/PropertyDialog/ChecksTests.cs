/*
 * The range checks of each property dialog family are exercised through Pd.Check, which sets one
 * property of a fresh item and collects CheckError's results as "index:message" text. Each theory
 * row gives a command, a property, a value the check must refuse with an exact message, and a
 * value it must accept, all on controller 22. A separate case checks a rule that spans properties:
 * an input with decimals stored to an integer variable.
 */
using Xunit;
using static AssistSELProgram.Tests.PropertyDialog.Pd;

namespace AssistSELProgram.Tests.PropertyDialog
{
    // Each family's checks reject an out-of-range value with the error the dialog shows and accept a valid one.
    // (An empty value passes the checks: the pages keep "Next" disabled while a box is empty.)
    public class ChecksTests
    {
        /// <summary>
        /// Where the allowed values form two ranges, the refused value lies in the gap and the
        /// accepted one sits at an edge. For INPS, 300 falls between 0-299 and 1000-3999, while
        /// 1000 starts the second range.
        /// </summary>
        [Theory]
        [InlineData("MOVP", "NoPosition", "18001", "0:Enter a value in the range: 1-18000", "18000")]
        [InlineData("MARC", "MoveAngle", "360", "4:Enter a value in the range: -359.999-359.999", "-359.999")]
        [InlineData("PUSH", "PushDistance", "1000", "1:Enter a value in the range: 0.001-999.999", "0.001")]
        [InlineData("PBND", "PendBand", "10000", "8:Enter a value in the range: 0.001-9999.999", "9999.999")]
        [InlineData("SCRV", "SCurveValue", "51", "0:Enter a value in the range: 0-50", "50")]
        [InlineData("INPS", "StartInPort", "300", "2:Enter a value in the range: 0-299 1000-3999", "1000")]
        [InlineData("OUTD", "StartNoOutPort", "600", "3:Enter a value in the range: 300-599 4000-6999", "4000")]
        [InlineData("CFLG", "NoStartFlag", "899", "1:Enter a value in the range: 900-949", "949")]
        [InlineData("TIMW", "DirectValue", "0", "1:Enter a value in the range: 0.01-99", "99")]
        [InlineData("WTIN", "NoInOutFlag", "300", "1:Enter a value in the range: 0-299 1000-3999", "299")]
        [InlineData("DWXX", "CountLoop", "0", "1:Enter a value in the range: 1-99999", "99999")]
        [InlineData("LEAV", "NoFlag", "950", "7:Enter a value in the range: 600-949", "600")]
        [InlineData("EXSR", "NoSubRoutine", "17", "0:Enter a value in the range: 1-16", "16")]
        [InlineData("AGRP", "NoAxisGroup_AGRP1", "33", "0:Enter a value in the range: 1-32", "1")]
        [InlineData("AGRP", "NoAxisGroup_AGRP2", "33", "1:Enter a value in the range: 1-32", "2")]
        public void RejectOutOfRangeAcceptValid(string cmd, string id, string bad, string error, string good)
        {
            // The number before the colon is the CheckError key the dialog uses to mark the
            // offending box. A message with line breaks is flattened to spaces by Pd.Errors.
            Assert.Equal(error, Check(cmd, id, bad, 22));
            // An empty string means CheckError returned no entries, because joining an empty
            // sequence gives "".
            Assert.Equal("", Check(cmd, id, good, 22));
        }

        [Fact]   // a real variable is needed when the input has decimals
        public void InputToVariableWithDecimalsNeedsRealVariable()
        {
            var item = Item("INVR", "TypeInData=0 StartInPort=16 UseSignal=8 DecimalInPort=1 TypeVariable=0 NoVariable=10");
            // DecimalInPort=1 makes the input a decimal value, so NoVariable=10 is refused under
            // key 6 and only real variables 100-199 are offered.
            Assert.Equal("6:Enter a value in the range: 100-199", Errors(item, item.GetPropertyData()));
        }
    }
}
