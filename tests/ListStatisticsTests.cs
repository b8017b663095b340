/*
 * Tests for ListStatistics. They build command lists, run Analyze over them and check the results.
 * The checks cover object counts per shape, length and speed totals, execution time, sample counts
 * and histogram bins. The Analyze helper starts both speeds at 1, so in those tests every
 * execution time equals the distance moved.
 */
using System.Linq;
using RAYLASE.SPICE3.ClientLib;
using SPICE3LogPlayer;
using Xunit;

namespace LogPlayer.Tests
{
    public class ListStatisticsTests
    {
        /// <summary>
        /// Values are passed in the order the command reads them: x, y, then z for 3D codes, with
        /// one pair per point for JumpNShoot.
        /// </summary>
        private static Command Cmd(CommandCode code, params double[] values)
        {
            return new Command { CmdCode = code, Values = values };
        }

        private static ListStatistics Analyze(params Command[] commands)
        {
            ListStatistics statistics = new ListStatistics();
            CommandList list = new CommandList();
            list.AddRange(commands);
            // Both speeds are 1 and no command changes them, so a move of length 5 takes time 5.
            statistics.Analyze(new[] { list }, new ProcessVariables { JumpSpeed = 1, MarkSpeed = 1 });
            return statistics;
        }

        [Fact]
        public void Analyze_CountsShapesTotalsAndBinsOverLists()
        {
            CommandList first = new CommandList
            {
                Cmd(CommandCode.SetJumpSpeed, 10),
                Cmd(CommandCode.SetMarkSpeed, 5),
                Cmd(CommandCode.JumpAbs, 30, 40),
                Cmd(CommandCode.MarkAbs, 30, 140)
            };
            // The second list starts where the first ended.
            CommandList second = new CommandList { Cmd(CommandCode.JumpAbs, 630, 140) };
            ListStatistics statistics = new ListStatistics();

            // Default process variables are passed here because the list's own SetJumpSpeed and
            // SetMarkSpeed commands supply both speeds.
            statistics.Analyze(new[] { first, second }, new ProcessVariables());

            Assert.Equal(2, statistics.NumberOfObjects[Shape.Jump]);
            Assert.Equal(1, statistics.NumberOfObjects[Shape.Mark]);
            // The first jump goes from the origin to (30,40), length 50. The second list's jump
            // goes from (30,140) to (630,140), length 600, which shows the position carries over
            // between lists.
            Assert.Equal(650, statistics.JumpLengths.Total, 9);
            Assert.Equal(100, statistics.MarkLengths.Total, 9);
            // Time is 50/10 + 100/5 + 600/10 = 5 + 20 + 60 = 85. That gives three samples.
            Assert.Equal(85, statistics.ExecutionTime.Total, 9);
            Assert.Equal(3, statistics.ExecutionTime.Statistics.Count);
            // The jump lengths 50 and 600 fall into bins 0 and 1.
            Assert.Equal(new[] { 1, 1 }, statistics.JumpLengths.Histogram.Take(2));
            // The times 5, 20 and 60 fall into bins 0, 2 and 6.
            Assert.Equal(1, statistics.ExecutionTime.Histogram[0]);
            Assert.Equal(1, statistics.ExecutionTime.Histogram[2]);
            Assert.Equal(1, statistics.ExecutionTime.Histogram[6]);
            // A speed of 10 lands in bin 10 and a speed of 5 in bin 5.
            Assert.Equal(1, statistics.JumpSpeeds.Histogram[10]);
            Assert.Equal(1, statistics.MarkSpeeds.Histogram[5]);
        }

        [Fact]
        public void Analyze_ValuePastLastBinCountsInLastBin()
        {
            ListStatistics statistics = Analyze(Cmd(CommandCode.MarkAbs, 30000, 0));

            // A length of 30000 is beyond the range, yet it is still counted, in bin 49.
            Assert.Equal(1, statistics.MarkLengths.Histogram[49]);
        }

        [Fact]
        public void Analyze_2DAbsoluteMoveKeepsZAnd2DRelativeMoveAddsNone()
        {
            ListStatistics statistics = Analyze(
                Cmd(CommandCode.JumpAbs3D, 0, 0, 10),
                Cmd(CommandCode.MarkAbs, 3, 4),
                Cmd(CommandCode.MarkRel, 3, 4),
                Cmd(CommandCode.JumpAbs3D, 6, 8, 10));

            // Each mark adds 5. The first runs from (0,0,10) to (3,4,10), keeping z. The second
            // goes from (3,4,10) by (3,4,0) to (6,8,10).
            Assert.Equal(10, statistics.MarkLengths.Total, 9);
            // Only the first jump, from the origin up to z 10, adds length. The final jump already
            // starts at (6,8,10).
            Assert.Equal(10, statistics.JumpLengths.Total, 9);
        }

        [Fact]
        public void Analyze_SpeedScaleChangesOnlyLaterMovesAndSamples()
        {
            ListStatistics statistics = Analyze(
                Cmd(CommandCode.SetJumpSpeed, 10),
                Cmd(CommandCode.SetSpeedScale, 0.5),
                Cmd(CommandCode.SetMarkSpeed, 10),
                Cmd(CommandCode.SetMagnificationSpeed, 4),
                Cmd(CommandCode.JumpRel, 100, 0));

            // The jump speed 10 was recorded before the scale was set, so it stays 10. The later
            // samples are halved: mark 10 to 5 and magnification 4 to 2.
            Assert.Equal(10, statistics.JumpSpeeds.Total, 9);
            Assert.Equal(5, statistics.MarkSpeeds.Total, 9);
            Assert.Equal(2, statistics.MagSpeeds.Total, 9);
            // The jump itself runs at the scaled speed 10 × 0.5 = 5, so 100/5 = 20.
            Assert.Equal(20, statistics.ExecutionTime.Total, 9);
        }

        [Fact]
        public void Analyze_JumpNShootCountsOneObjectButASamplePerPoint()
        {
            ListStatistics statistics = Analyze(
                Cmd(CommandCode.JumpNShootAbs, 3, 4, 6, 8),
                Cmd(CommandCode.JumpNShootAbs3D, 6, 8, 10));

            Assert.Equal(2, statistics.NumberOfObjects[Shape.JumpNShoot]);
            Assert.Equal(0, statistics.NumberOfObjects[Shape.Jump]);
            Assert.Equal(3, statistics.JumpLengths.Statistics.Count);
            // The 2D command adds two legs of 5 each. The 3D point (6,8,10) then adds 10 from
            // (6,8,0), giving three samples and a total of 20.
            Assert.Equal(20, statistics.JumpLengths.Total, 9);
            Assert.Equal(20, statistics.ExecutionTime.Total, 9);
        }

        [Fact]
        public void Analyze_CountsRelativeArcsAndQuadraticBeziers()
        {
            ListStatistics statistics = Analyze(
                Cmd(CommandCode.JumpAbs, 0, 0),
                Cmd(CommandCode.ArcRel, 3, 4),
                Cmd(CommandCode.QuadraticBezierRel3D, 0, 0, 5));

            Assert.Equal(1, statistics.NumberOfObjects[Shape.Arc]);
            Assert.Equal(1, statistics.NumberOfObjects[Shape.Bezier]);
            // The arc to relative (3,4) and the Bezier to relative (0,0,5) each add 5. The opening
            // jump to the origin adds nothing.
            Assert.Equal(10, statistics.MarkLengths.Total, 9);
            Assert.Equal(10, statistics.ExecutionTime.Total, 9);
        }

        [Fact]
        public void Clear_ZeroesCountsStatisticsAndHistograms()
        {
            ListStatistics statistics = Analyze(Cmd(CommandCode.MarkAbs, 3, 4), Cmd(CommandCode.JumpAbs, 0, 0));

            statistics.Clear();

            Assert.All(statistics.NumberOfObjects.Values, count => Assert.Equal(0, count));
            foreach (StatisticItem item in new[] { statistics.ExecutionTime, statistics.JumpLengths, statistics.MarkLengths, statistics.JumpSpeeds, statistics.MarkSpeeds, statistics.MagSpeeds })
            {
                Assert.Equal(0, item.Total);
                Assert.Equal(0, item.Statistics.Count);
                Assert.All(item.Histogram, bin => Assert.Equal(0, bin));
            }
        }
    }
}
