/*
 * Exception that wraps an ErrorCommand. Its Message comes from the command's GetErrorMessage each
 * time it is read, not from the base message.
 */
using System;
using Protocol.Commands;

namespace MotProtect.Exceptions
{
    public class ErrorException : ApplicationException
    {
        public ErrorCommand Error { get; private set; }

        public ErrorException(ErrorCommand error)
        {
            Error = error;
        }

        public override string Message
        {
            get
            {
                return Error.GetErrorMessage();
            }
        }
    }
}
