/*
 * Wraps System.Windows.Forms.MessageBox so that every box in this namespace opens on the active
 * desktop with the first button as default. The OK-only overloads use the information icon, and
 * the button overloads use a warning icon.
 */
using System.Windows.Forms;

namespace Tiger.MiddleWare.UI
{
    public static class MessageBox
    {
        public static DialogResult Show(string text, string title, MessageBoxButtons buttons)
        {
            DialogResult dialogResult;

            // DefaultDesktopOnly shows the box on the active desktop without an owner form.
            dialogResult = System.Windows.Forms.MessageBox.Show(text, title, buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            return dialogResult;
        }

        public static DialogResult Show(string text, string title, MessageBoxButtons buttons, MessageBoxIcon ico, MessageBoxDefaultButton defaultButton)
        {

            DialogResult dialogResult = System.Windows.Forms.MessageBox.Show(text, title, buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            return dialogResult;
        }


        public static void Show(string text, string title)
        {
            System.Windows.Forms.MessageBox.Show(text, title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
        }
        public static void Show(string text)
        {
            // With no title supplied, this overload uses a fixed title.
            System.Windows.Forms.MessageBox.Show(text, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
        }


    }
}
