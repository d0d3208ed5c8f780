/*
 * Exception whose message is the localized canceled-by-user resource text.
 */
using System;
using MotProtect.Properties;

namespace MotProtect.Exceptions
{
    public class CanceledByUserException : ApplicationException
    {
        public CanceledByUserException() : base(Resources.CanceledByUser) { }
    }
}
