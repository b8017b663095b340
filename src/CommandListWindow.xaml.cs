using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;

namespace SPICE3LogPlayer
{
    /// <summary>
    /// Interaction logic for CommandListWindow.xaml
    /// </summary>
    public partial class CommandListWindow : Window
    {
        public string CommandText
        {
            // Blank lines collapse into one comma, but a trailing newline still leaves a trailing
            // comma.
            get { return Regex.Replace(txtCommands.Text, @"[\n\r]+", ","); }
        }

        public CommandListWindow(string commandText)
        {
            InitializeComponent();
            // Each capture of the balancing group Close holds the text between a matched brace
            // pair. The trailing conditional fails the match on unbalanced braces, leaving
            // the box empty.
            string pattern = @"^[^{}]*(((?'Open'{)[^{}]*)+((?'Close-Open'})[^{}]*)+)*(?(Open)(?!))$";
            Match match = Regex.Match(commandText, pattern);
            if (match.Success)
            {
                txtCommands.Text = string.Join("\n", match.Groups["Close"].Captures.Select(n => "{" + n.Value + "}"));
            }

            DataContext = this;
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
