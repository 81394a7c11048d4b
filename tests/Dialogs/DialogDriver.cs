// Drives modal dialogs in tests: a timer in the dialog's own message loop finds the dialog when it opens and
// runs the test's steps on it (typing into its controls and clicking its buttons, as a user would).
using System;
using System.Reflection;
using System.Windows.Forms;

namespace IWS.Tests.Dialogs
{
    internal static class DialogDriver
    {
        private static Exception failure;

        // When a visible form that matches opens, AAct runs on it once.
        public static void When(Func<Form, bool> AMatch, Action<Form> AAct)
        {
            Timer timer = new Timer();
            Form matched = null;
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (!form.Visible || !AMatch(form))
                        continue;
                    timer.Stop();
                    timer.Dispose();
                    matched = form;
                    try { AAct(form); }
                    catch (Exception e) { failure = failure ?? e; form.Close(); }
                    return;
                }
            };
            timer.Start();
            Timer watchdog = new Timer();
            watchdog.Interval = 20000;
            watchdog.Tick += delegate
            {
                watchdog.Stop();
                watchdog.Dispose();
                if (timer.Enabled)
                    failure = failure ?? new TimeoutException("the dialog did not open");
                // Only the dialog this call drove: a later test's dialog is not this watchdog's business.
                foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
                    if (form == matched && form.Modal)
                    {
                        failure = failure ?? new TimeoutException(form.GetType().Name + " stayed open");
                        form.Close();
                    }
            };
            watchdog.Start();
        }

        public static void When<T>(Action<T> AAct) where T : Form
        {
            When(f => f is T, f => AAct((T)f));
        }

        // Answers the next message box with the button of that text.
        public static void AnswerMessageBox(string AButton)
        {
            When(f => f.GetType().Name.Contains("MessageBox"), f => Click(f, AButton));
        }

        // Rethrows what went wrong inside a dialog.
        public static void Check()
        {
            Exception e = failure;
            failure = null;
            if (e != null)
                throw new Exception("Inside the dialog: " + e.Message, e);
        }

        public static T Field<T>(object AObject, string AName)
        {
            for (Type t = AObject.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(AName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return (T)f.GetValue(AObject);
            }
            throw new MissingFieldException(AObject.GetType().Name, AName);
        }

        public static void Click(object AForm, string AButtonField)
        {
            Button b = AForm is Control c ? FindButton(c, AButtonField) : null;
            (b ?? Field<Button>(AForm, AButtonField)).PerformClick();
        }

        private static Button FindButton(Control AParent, string AText)
        {
            foreach (Control c in AParent.Controls)
            {
                if (c is Button b && b.Text.Replace("&", "") == AText)
                    return b;
                Button inner = FindButton(c, AText);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        public static object Call(object AObject, string AMethod, params object[] AArgs)
        {
            return AObject.GetType().GetMethod(AMethod, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(AObject, AArgs);
        }
    }
}
