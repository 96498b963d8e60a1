/*
 * Declares an exception type with the three usual constructors: no arguments, a message, or a
 * message plus the exception that caused it.
 */
using System;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public class CantSendIosMailException : Exception
    {
        public CantSendIosMailException()
        {
        }

        public CantSendIosMailException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Passing innerException to the base constructor keeps it as InnerException, so the
        /// original error stays reachable.
        /// </summary>
        public CantSendIosMailException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
