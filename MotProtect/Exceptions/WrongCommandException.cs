using System;
using MotProtect.Properties;

namespace MotProtect.Exceptions
{
    public class WrongCommandException : ApplicationException
    {
        /// <summary>
        /// Message text comes from the localized WrongCommandReceived resource.
        /// </summary>
        public WrongCommandException() : base(Resources.WrongCommandReceived) { }
    }
}
