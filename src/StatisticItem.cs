using System;
using RAYLASE.SPICE3.Utils;

namespace SPICE3LogPlayer
{
    /// <summary>
    /// Collects and analysis values that are related:
    /// - Total time
    /// - Number of pieces
    /// - Parameter statistics (min, max, avg, dev, variance)
    /// - Histogram
    /// </summary>
    public class StatisticItem
    {
        public double Total { get; set; } = 0;
        /// <summary>
        /// Setting the bin count replaces the histogram with a new zeroed array, so it must be set
        /// before Clear or any counting.
        /// </summary>
        public int NumberOfBins { get => Histogram.Length; set => Histogram = new int[value]; }
        public int[] Histogram { get; private set; }
        public Statistics Statistics { get; private set; } = new Statistics();
        public double BinSize { get; set; } = 10;

        public void Clear()
        {
            Total = 0;
            Statistics.Clear();
            Array.Clear(Histogram, 0, Histogram.Length);
        }
    }
}
