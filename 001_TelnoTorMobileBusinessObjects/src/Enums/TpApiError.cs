namespace TelnoTor.Mobile.BusinessObjects.Enums
{
    /// <summary>
    /// Codes should be sent from server side to provide info about API errors with user-friendly messages
    /// </summary>
    public enum TpApiError
    {
        /// <summary>
        /// Default unknown error 
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// TimeOff appointment is out of sync with server database
        /// </summary>
        IncorrectSequenceNo = 101,

        /// <summary>
        /// TimeOff appointment was not found on a server that means it has been deleted or was unable to sync
        /// </summary>
        TimeOffNotFound = 102,

        /// <summary>
        /// Driving to site (on-call)  has been performed earlier
        /// </summary>
        OnCallDriveTimeDuplicate = 103,

        /// <summary>
        /// TimeOff appointment submitted while tech was in offline mode
        /// </summary>
        TimeOffSubmittedInOfflineMode = 104,

        /// <summary>
        /// Technician does not contain a valid Kronos/AS400 EmpId 
        /// </summary>
        TimeOffTechHasNoEmpId = 105,

        /// <summary>
        /// Other names the app reads for the codes above
        /// </summary>
        TimeOffDoesNotExist = TimeOffNotFound,
        OfflineMode = TimeOffSubmittedInOfflineMode,

        AppointmentRemovedOrDoesNotExist = 106,

        AppointmentDriveTimeCodeConflows = 107,

        NonProductiveActivityCannotBeChanged = 108,

        /// <summary>
        /// Set by the app itself: the call needs the server and the device is offline
        /// </summary>
        OperationImpossibleFromLocalDb = 109
    }
}
