using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using Microsoft.Win32;
using Newtonsoft.Json;
using RAYLASE.SPICE3.ClientLib;

namespace SPICE3LogPlayer
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly ListStatistics statistics = new ListStatistics();
        /// <summary>
        /// The log as a JSON array of commands; empty until a log is opened.
        /// </summary>
        private string logText = string.Empty;

        public MainWindow()
        {
            InitializeComponent();
        }

        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog() { Filter = "Log files (*.json)|*.json|All files (*.*)|*.*" };
            if (dialog.ShowDialog(this) == true)
            {
                logText = File.ReadAllText(dialog.FileName);
                ShowStatistics();
            }
        }

        private void btnCommands_Click(object sender, RoutedEventArgs e)
        {
            CommandListWindow window = new CommandListWindow(logText) { Owner = this };
            if (window.ShowDialog() == true)
            {
                // CommandText can end in a comma, which Json.NET reads.
                logText = "[" + window.CommandText + "]";
                ShowStatistics();
            }
        }

        /// <summary>
        /// Analyzes the log anew and writes a line per shape, then for each quantity its total,
        /// statistics and histogram bin counts.
        /// </summary>
        private void ShowStatistics()
        {
            statistics.Clear();
            statistics.Analyze(new[] { JsonConvert.DeserializeObject<CommandList>(logText) }, new ProcessVariables());

            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<Shape, int> entry in statistics.NumberOfObjects)
                text.AppendLine($"{entry.Key}: {entry.Value}");

            void appendItem(string name, StatisticItem item)
            {
                text.AppendLine();
                text.AppendLine($"{name}: total {item.Total}, count {item.Statistics.Count}, min {item.Statistics.Minimum}, max {item.Statistics.Maximum}, mean {item.Statistics.Mean}, std dev {item.Statistics.StandardDeviation}, variance {item.Statistics.Variance}");
                text.AppendLine("  histogram: " + string.Join(" ", item.Histogram));
            }

            appendItem("ExecutionTime", statistics.ExecutionTime);
            appendItem("JumpLengths", statistics.JumpLengths);
            appendItem("MarkLengths", statistics.MarkLengths);
            appendItem("JumpSpeeds", statistics.JumpSpeeds);
            appendItem("MarkSpeeds", statistics.MarkSpeeds);
            appendItem("MagSpeeds", statistics.MagSpeeds);
            txtStatistics.Text = text.ToString();
        }
    }
}
