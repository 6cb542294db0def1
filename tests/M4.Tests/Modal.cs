using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace M4.Tests
{
    // Drives a modal screen from UI timers: closes the message boxes it meets (keeping their texts) and posts one step
    // at a time to the screen; a failed step is thrown from a timer, out of the modal loop (Mono then stops that timer,
    // so a fresh one carries on).
    internal static class Modal
    {
        /// <summary>
        /// Returns the texts of the boxes it closed, in order. Each step waits until the one before
        /// has returned, and steps stop being posted once show returns.
        /// </summary>
        public static List<string> Run(Control target, Action show, params Action[] steps)
        {
            List<string> messages = new List<string>();
            List<Timer> timers = new List<Timer>();
            Exception error = null;
            int next = 0, idle = 0;
            bool busy = false;
            EventHandler tick = null;
            Action start = () => { Timer t = new Timer { Interval = 100 }; t.Tick += tick; timers.Add(t); t.Start(); };
            tick = delegate
            {
                // Only a box with a handle, on this thread, is closed, so its text field is set
                // and Close runs on the thread that owns it.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.IsHandleCreated && !f.InvokeRequired);
                if (box != null)
                {
                    messages.Add(Field<string>(box, "msgbox_text"));
                    box.Close();
                }
                else if (error != null)
                {
                    Exception e = error;
                    error = null;
                    // The fresh timer has to be started before the throw, because nothing after
                    // the throw runs.
                    start();
                    throw e;
                }
                else if (!busy && next < steps.Length)
                {
                    // next moves on before the post, so a later tick cannot post the same step
                    // again.
                    Action step = steps[next++];
                    busy = true;
                    target.BeginInvoke((Action)delegate
                    {
                        try { step(); } catch (Exception e) { error = e; } finally { busy = false; }
                    });
                }
                else if (!busy && ++idle > 50)
                    error = new TimeoutException("the screen stayed open");
            };
            start();
            try
            {
                show();
            }
            finally
            {
                // This disposes every timer, including those started after a throw, so none keeps
                // ticking into the next test.
                timers.ForEach(t => t.Dispose());
            }
            return messages;
        }

        // A click as the button raises it (PerformClick skips a dialog Mono has not yet enabled again after a message box).
        public static void Click(Control button)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// The field is looked up on the runtime type only, so a private field declared on a base
        /// class is not found and the cast call throws.
        /// </summary>
        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }
    }
}
