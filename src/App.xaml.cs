/*
 * Collects the message of an unhandled UI-thread exception and of each inner exception, one per
 * line, into a message box, then marks it handled so the application keeps running.
 */
using System;
using System.Windows;

namespace SPICE3LogPlayer
{
    public partial class App : System.Windows.Application
    {
        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            string errorMessage = "The following error has occurred:\n";
            for (Exception ex = e.Exception;
                ex != null;
                ex = ex.InnerException)
                errorMessage += "\n" + ex.Message;

            MessageBox.Show(errorMessage, "ERROR");

            e.Handled = true;
        }
    }
}
