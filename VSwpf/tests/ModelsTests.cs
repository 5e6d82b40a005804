/*
 * xUnit tests checking that an input line's Data keeps numbers from -999 to 999 and stores "0"
 * otherwise, and that a program has 100 lines with two-digit locations.
 */
using Xunit;

namespace VSwpf.Tests
{
    public class ModelsTests
    {
        [Fact]
        public void InputLineDataKeepsValuesBelowThousandAndZeroesLargerOrUnparsableOnes()
        {
            var line = new InputLine();
            line.Data = "-999";
            Assert.Equal("-999", line.Data);
            line.Data = "1000";
            // 1000 is one past the largest kept magnitude, so it reads back as "0".
            Assert.Equal("0", line.Data);
            line.Data = "-1000";
            Assert.Equal("0", line.Data);
            line.Data = "abc";
            Assert.Equal("0", line.Data);
        }

        [Fact]
        public void ProgramHoldsOneLinePerCellAndClearEmptiesALine()
        {
            var program = new Program();
            Assert.Equal(100, program.Count);
            for (var i = 0; i < program.Count; i++)
            {
                // Locations are zero-padded, so index 7 reads "07".
                Assert.Equal(i.ToString("D2"), program[i].Loc);
            }
            var line = program[7];
            line.Label = "loop";
            line.OpCode = "a";
            line.Reference = "12";
            line.Comment = "add";
            line.clear();
            // Joining all four fields checks that every one is empty at once.
            Assert.Equal("", line.Label + line.OpCode + line.Reference + line.Comment);
        }
    }
}
