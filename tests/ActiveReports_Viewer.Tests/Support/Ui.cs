using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using ActiveReports_Common;
using ActiveReports_Viewer.Classes;
using ActiveReports_Viewer.Views;

namespace ActiveReports_Viewer.Tests.Support
{
    /// <summary>
    /// Runs window tests on a thread of their own and finds their controls.
    /// </summary>
    public static class Ui
    {
        public static void Run(Action action)
        {
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    failure = e;
                }
                finally
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                        form.Dispose();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!thread.Join(TimeSpan.FromMinutes(2)))
                throw new TimeoutException("The window test did not end.");
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }

        /// <summary>
        /// The main window as MainForm.Main makes it for a run with no arguments, shown.
        /// </summary>
        public static MainForm StartMainForm()
        {
            return ShowMainForm(NewMainForm());
        }

        /// <summary>
        /// The main window as MainForm.Main makes it, before the command line is read.
        /// </summary>
        public static MainForm NewMainForm()
        {
            var registryUtilities = new RegistryUtilities();
            var registryContainer = new RegistryContainer(registryUtilities, new RegistryData());
            return new MainForm(new ExceptionDispatchService(new MessageBoxService()), registryContainer, registryUtilities);
        }

        /// <summary>
        /// Shows the main window as MainForm.Main does once the command line has been processed.
        /// </summary>
        public static MainForm ShowMainForm(MainForm mainForm)
        {
            Stand.Call(mainForm, "LoadMenus");
            mainForm.Show();
            Pump();
            return mainForm;
        }

        public static void Pump()
        {
            for (var i = 0; i < 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return root.Controls.Find(name, true).OfType<T>().Single();
        }

        public static ToolStripMenuItem Item(ToolStripMenuItem menu, string text)
        {
            return menu.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
        }
    }

    /// <summary>
    /// Answers the modal windows that open while it lives, in turn; one with no answer left is
    /// closed. Said keeps each window's message (a message box's text, else its title).
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        public static readonly Action<Form> Close = form => form.Close();

        public readonly List<string> Said = new List<string>();

        private readonly Queue<Action<Form>> answers;
        private readonly HashSet<Form> seen = new HashSet<Form>();
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };

        public Dialogs(params Action<Form>[] answers)
        {
            this.answers = new Queue<Action<Form>>(answers);
            timer.Tick += (sender, e) => Answer();
            timer.Start();
        }

        /// <summary>
        /// A file dialog's answer: types the path as the file name and presses Open or Save.
        /// </summary>
        public static Action<Form> Choose(string path)
        {
            return form =>
            {
                FileName(form).Text = path;
                form.Controls.OfType<Button>().Single(b => b.Text == "Open" || b.Text == "Save").PerformClick();
            };
        }

        /// <summary>
        /// A file dialog's file name box.
        /// </summary>
        public static ComboBox FileName(Form dialog)
        {
            return dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList);
        }

        public void Dispose()
        {
            timer.Dispose();
        }

        private void Answer()
        {
            // A dialog object shown again brings back its window.
            seen.RemoveWhere(f => !f.Visible);
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && seen.Add(f)).ToList())
            {
                var text = form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                Said.Add(text != null ? (string)text.GetValue(form) : form.Text);
                var answer = answers.Count > 0 ? answers.Dequeue() : Close;
                form.BeginInvoke(answer, form);
            }
        }
    }
}
