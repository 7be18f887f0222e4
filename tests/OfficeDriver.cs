extern alias office;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using office::ZenriLor;

namespace VelsaVia.Tests
{
    // Runs an office job in this process from the main form's lists, answering the windows it opens as a user would: an
    // answer waits for a window with its title, fills it and presses its button. The texts of the message boxes met are
    // kept, in order. Each test thread has a main form of its own, the one the program's code reaches.
    public class OfficeDriver
    {
        [ThreadStatic]
        private static ZenriLorForm form;
        private readonly List<Tuple<string, bool, Action<Form>>> answers = new List<Tuple<string, bool, Action<Form>>>();
        public readonly List<string> Messages = new List<string>();

        // The main form, made and shown as Main starts it.
        internal static ZenriLorForm Form
        {
            get
            {
                if (form == null)
                {
                    form = new ZenriLorForm();
                    form.Initialize();
                    form.Show();
                }
                ZenriLorForm.Self = form;
                return form;
            }
        }

        public OfficeDriver Answer(string title, Action<Form> answer)
        {
            answers.Add(Tuple.Create(title, false, answer));
            return this;
        }

        // A message box: its text is kept and the button pressed.
        public OfficeDriver Message(string title, DialogResult button = DialogResult.OK)
        {
            answers.Add(Tuple.Create(title, true, (Action<Form>)(box => box.DialogResult = button)));
            return this;
        }

        // Double-clicks the item of the list and answers what opens until the job and the background tasks it started
        // are done.
        public OfficeDriver DoubleClick(string listName, int index)
        {
            ListBox list = Field<ListBox>(Form, listName);
            var location = list.GetItemRectangle(index).Location;
            var click = new MouseEventArgs(MouseButtons.Left, 2, location.X + 5, location.Y + 5, 0);
            MethodInfo handler = typeof(ZenriLorForm).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance)
                .First(method => method.Name.StartsWith(listName + "_MouseDoubleClick_", StringComparison.OrdinalIgnoreCase));
            return Run(() => handler.Invoke(Form, new object[] { list, click }));
        }

        public OfficeDriver Run(Action job)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            string unexpected = null;
            DateTime waitingSince = DateTime.Now;
            timer.Tick += (sender, e) =>
            {
                // The window on top, the last one opened, is the one a user answers.
                Form open = Application.OpenForms.Cast<Form>().LastOrDefault(window => window != Form && window.Visible);
                if (open == null) { waitingSince = DateTime.Now; return; }
                FieldInfo text = open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                var answer = answers.FirstOrDefault(pending => pending.Item1 == open.Text && pending.Item2 == (text != null));
                if (answer == null)
                {
                    // A window no answer expects is closed after a while, and the job fails.
                    if (DateTime.Now - waitingSince > TimeSpan.FromSeconds(5))
                    {
                        unexpected = unexpected ?? "Unexpected window \"" + open.Text + "\" " + (text == null ? "" : (string)text.GetValue(open));
                        open.DialogResult = DialogResult.Cancel;
                        open.Close();
                    }
                    return;
                }
                waitingSince = DateTime.Now;
                answers.Remove(answer);
                if (text != null) Messages.Add((string)text.GetValue(open));
                // Answered after the tick, since an answer may open a window of its own.
                open.BeginInvoke(answer.Item3, open);
            };
            timer.Start();
            job();
            var server = Field<object>(Form, "backgroundTaskServer");
            DateTime end = DateTime.Now.AddSeconds(60);
            DateTime idleSince = DateTime.Now;
            while (DateTime.Now < end && DateTime.Now - idleSince < TimeSpan.FromMilliseconds(700))
            {
                if (answers.Count > 0 || (bool)server.GetType().GetProperty("IsBusy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server))
                    idleSince = DateTime.Now;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            timer.Stop();
            if (unexpected != null) throw new InvalidOperationException(unexpected);
            return this;
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(owner);
        }

        // Sets a control of the window, found by its name, and presses a button of it.
        public static void Set(Form window, string controlName, string text)
        {
            Control control = window.Controls.Find(controlName, true)[0];
            if (control is ComboBox && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDownList)
                ((ComboBox)control).SelectedItem = text;
            else
                control.Text = text;
        }

        public static void Press(Form window, string buttonName)
        {
            ((Button)window.Controls.Find(buttonName, true)[0]).PerformClick();
        }
    }
}
