using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace MilaTix.Tests.Support
{
    /// <summary>
    /// Keeps the texts of the message boxes that a DialogCloser closes (a message box draws its text, so it is not
    /// among the form's control texts): use <see cref="Handler"/> as the DialogCloser's handler.
    /// </summary>
    public sealed class MessageBoxTexts
    {
        public List<string> Texts { get; } = new List<string>();

        public Func<Form, bool> Handler => f =>
        {
            var textField = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (textField != null)
                lock (Texts) Texts.Add((string)textField.GetValue(f));
            return false;
        };
    }
}
