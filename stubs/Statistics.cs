// A stand-in for the controller's client library (its utilities): only the members that the
// program calls.
using MathNet.Numerics.Statistics;

namespace RAYLASE.SPICE3.Utils
{
    /// <summary>
    /// Running statistics of the values added since the last Clear.
    /// </summary>
    public class Statistics
    {
        private RunningStatistics running = new RunningStatistics();

        public long Count => running.Count;
        public double Minimum => running.Minimum;
        public double Maximum => running.Maximum;
        public double Mean => running.Mean;
        public double StandardDeviation => running.StandardDeviation;
        public double Variance => running.Variance;

        public void Add(double value)
        {
            running.Push(value);
        }

        public void Clear()
        {
            running = new RunningStatistics();
        }
    }
}
