/*
 * Exception whose message is the localized reconnect resource text.
 */
using System;
using MotProtect.Properties;

namespace MotProtect.Exceptions
{
    public class ReConnectException : ApplicationException
    {
        public ReConnectException() : base(Resources.Reconnect) { }
    }
}
