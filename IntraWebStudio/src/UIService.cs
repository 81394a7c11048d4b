/*
 * Gives the designer a small IUIService that works with a TextBox and an owner window. ShowMessage
 * with only a message, and ShowError with only a string, append text to the TextBox. ShowDialog
 * shows forms as modal dialogs owned by the stored window. The other members do nothing, or return
 * None, false or null.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace IntraWebStudio
{
    public class UIService : IUIService
    {
        private TextBox messageBox;
        private IWin32Window window;

        public UIService(TextBox messageBox, IWin32Window window)
        {
            this.messageBox = messageBox;
            this.window = window;
        }

        public DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons)
        {
            // No message box is shown, and callers always get DialogResult.None back.
            return DialogResult.None;
        }

        public void ShowMessage(string message, string caption)
        {
        }

        public void ShowMessage(string message)
        {
            // Messages are added without a separator or line break, so two calls run their text
            // together.
            messageBox.Text += message;
        }

        public bool ShowComponentEditor(object component, IWin32Window parent)
        {
            return false;
        }

        public System.Collections.IDictionary Styles
        {
            get { return null; }
        }

        public DialogResult ShowDialog(Form form)
        {
            // The stored window is used as the owner, so the dialog is modal to it.
            return form.ShowDialog(window);
        }

        public bool ShowToolWindow(Guid toolWindow)
        {
            return false;
        }

        public IWin32Window GetDialogOwnerWindow()
        {
            // Returns null even though an owner window was passed to the constructor.
            return null;
        }

        public bool CanShowComponentEditor(object component)
        {
            return false;
        }

        public void ShowError(Exception ex, string message)
        {
        }

        public void ShowError(Exception ex)
        {
        }

        public void ShowError(string message)
        {
            // String errors use the same TextBox path as ShowMessage, while the Exception
            // overloads show nothing.
            ShowMessage(message);
        }

        public void SetUIDirty()
        {
        }



    }
}
