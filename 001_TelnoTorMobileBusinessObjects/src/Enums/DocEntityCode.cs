namespace TelnoTor.Mobile.BusinessObjects.Enums
{
    /// <summary>
    /// Equals to track which fields can be used as links to open page.
    /// </summary>
    public enum DocEntityCode
    {
        /// <summary>
        /// Values are explicit and nonconsecutive, so they must match the stored codes; do not
        /// renumber them.
        /// </summary>
        Site = 2,

        Job = 6
    }

    /// <summary>
    /// The values are explicit and out of order: 0 to 7, 10, 100. TimeOffAppointment.TimeOffState
    /// holds them as a byte.
    /// </summary>
    public enum ETimeOffAppointmentState
    {
        ReadOnly = 100,
        Skipped = 10,
        Scheduled = 0,
        Started = 1, // tech arrived, but did not complete
        Finished = 2, // tech arrived and completed

        // Other names the app reads for the states above.
        Todo = Scheduled,
        Standby = Scheduled,
        StartAppointment = Started,
        InProgress = Started,
        EndAppointment = Finished,
        Completed = Finished,
        SkippedAppointment = Skipped,
        System = ReadOnly,
        RecordedPreviously = ReadOnly, // a record the list shows as already kept, no longer to start or stop

        EmpActive = 3,
        ForServer = 4,
        LocationDowntime = 5,
        ForScheduling = 6,
        EmpActiveMobile = 7
    }
}
