using System;

namespace Ixsalix
{
    /// <summary>
    /// Carries a status message from the graphical panel to the main form's status bar.
    /// </summary>
    public class MessageEvent : EventArgs
    {
        private string message;

        public MessageEvent(string message)
        {
            this.message = message;
        }

        public string Message
        {
            get { return message; }
        }
    }
}
