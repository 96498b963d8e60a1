using System;

namespace TelnoTor.Mobile.MelleMex.Services
{
    /// <summary>
    /// Marks a service client whose calls are to be timed; checkMethodTimers turns the timing on.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class AppMethodExecutionTimersAttrib : Attribute
    {
        public AppMethodExecutionTimersAttrib(bool checkMethodTimers)
        {
            CheckMethodTimers = checkMethodTimers;
        }

        public bool CheckMethodTimers { get; }
    }
}
