/*
 * Holds one read-only text message, set once in the constructor and exposed through Message.
 */
using System;

namespace DevLib
{
    /// <summary>
    /// Arguments of Register.ValueChanged.
    /// </summary>
    public class RegisterArgs : EventArgs
    {
        readonly string message;

        public RegisterArgs(string message)
        {
            this.message = message;
        }

        public string Message
        {
            get { return message; }
        }
    }
}
