/*
 * Exception type with no message or data of its own.
 */
using System;

namespace MotProtect.Exceptions
{
    public class DataLostException:ApplicationException
    {
        public DataLostException()
        {
        }
    }
}
