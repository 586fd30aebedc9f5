using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ActiveReports_Common
{
    /// <summary>
    /// How grave a captured exception is: an Error makes the main window close once it is shown.
    /// </summary>
    public enum Severity
    {
        Warning,
        Error
    }

    /// <summary>
    /// Keeps the exceptions met while reports load and shows them together later.
    /// </summary>
    public interface IExceptionDispatchService
    {
        void Capture(Exception exception, Severity severity);

        bool Show(string header, string caption);
    }

    public class ExceptionDispatchService : IExceptionDispatchService
    {
        private readonly MessageBoxService messageBoxService;

        private readonly List<(Exception Exception, Severity Severity)> captured = new List<(Exception, Severity)>();

        public ExceptionDispatchService(MessageBoxService messageBoxService)
        {
            this.messageBoxService = messageBoxService;
        }

        public void Capture(Exception exception, Severity severity)
        {
            captured.Add((exception, severity));
        }

        /// <summary>
        /// Shows the kept messages under the header in one message box and forgets them. Returns
        /// true when one of them was an Error; false, showing nothing, when none is kept.
        /// </summary>
        public bool Show(string header, string caption)
        {
            if (captured.Count == 0)
                return false;

            var isError = captured.Any(c => c.Severity == Severity.Error);
            var text = header + string.Join("\n", captured.Select(c => c.Exception.Message));
            captured.Clear();
            messageBoxService.Show(text, caption, MessageBoxButtons.OK, isError ? MessageBoxIcon.Error : MessageBoxIcon.Warning);
            return isError;
        }
    }
}
