using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests.ConsoleTiles
{
    /// <summary>
    /// Answers the modal dialogs (message boxes, chooser forms) that the screens open, and records
    /// their type and text, so the UI code runs unattended under Xvfb.
    /// </summary>
    sealed class Dialogs : IDisposable
    {
        readonly Timer timer = new Timer { Interval = 50 };

        public readonly List<string> Seen = new List<string>();

        public Func<Form, DialogResult> Answer = f => DialogResult.OK;

        public Dialogs()
        {
            timer.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible);
                if (f != null)
                {
                    Seen.Add(f.GetType().Name + ":" + Text(f));
                    DialogResult answer = DialogResult.Cancel;
                    try
                    {
                        answer = Answer(f);
                    }
                    catch (Exception ex)
                    {
                        Seen.Add("answer failed: " + ex.Message);
                    }
                    f.DialogResult = answer;
                }
            };
            timer.Start();
        }

        static string Text(Form f)
        {
            FieldInfo field = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return field != null ? (string)field.GetValue(f) : f.Text;
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
