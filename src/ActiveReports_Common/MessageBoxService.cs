using System.Windows.Forms;

namespace ActiveReports_Common
{
    /// <summary>
    /// Shows message boxes for the services that report to the user.
    /// </summary>
    public class MessageBoxService
    {
        public DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}
