namespace TelnoTor.Mobile.BusinessObjects.Enums
{
    /// <summary>
    /// Explicit values 0 to 9 are stored codes; add new codes at the end and do not reuse a number.
    /// </summary>
    public enum TechDocCode
    {
        Others = 0,
        InstallationDocs = 1,
        Picture = 2,
        COC = 3,
        ContractorInformation = 4,
        FireInspection = 5,
        JhaForm = 6,
        LiftInspection = 7,
        PackingSlipsForMaterials = 8,
        Firewatch = 9,
        FljCertificate = 10,
        LiftLog = 11,
        FormSC = 12,
        SummaryOfWorkPerformed = 13,
        Unknown = 14,

        // Other names the app reads for the codes above.
        Image = Picture,
        PackingSlip = PackingSlipsForMaterials,
    }

    /// <summary>
    /// The values are explicit, starting at 0.
    /// </summary>
    public enum ServiceReceiptTemplate
    {
        /// <summary>
        /// Standard template without additions
        /// </summary>
        Basic = 0,

        /// <summary>
        /// Standard template with additional comments
        /// </summary>
        BasicWithAdditionalComments = 1,

        /// <summary>
        /// Standard template with additional price data
        /// </summary>
        BasicWithPrice = 2,

        /// <summary>
        /// Latest state of PTR for Police, as it is currently in the app
        /// </summary>
        Detailed = 3,

        /// <summary>
        /// Same template as BasicWithAdditionalComments
        /// </summary>
        BasicWithComments = BasicWithAdditionalComments,

        CheckSystemFunctionality = 4,

        MaintainSystem = 5,

        TelnoTorsystem = 6,

        ServiceRectificationsYesCheck = 7,

        Client = 8,
    }


    /// <summary>
    /// Defines the report area in SSRS web service
    /// </summary>
    public enum SsrsReportType
    {
        /// <summary>
        /// SP1 Service Work Order report
        /// </summary>
        ServiceWorkOrder,

        /// <summary>
        /// CCI Service Work Order report
        /// </summary>
        CciServiceWorkOrder,

        BillableReport,

        CCIReport,

        ServiceInvoice_Pdf
    }
}
