/*
 * Event data that carries pasted text and a StopPaste flag a handler can set.
 */
using System;

namespace MotProtect.Ui
{
    public class PasteEventArgs : EventArgs
    {
        public string PastedText;

        public bool StopPaste;

        public PasteEventArgs(string pastedText)
        {
            PastedText = pastedText;
        }

    }
}
