namespace TechPortal.Common.Enums
{
    /// <summary>
    /// Document category codes; the numbers are fixed and must not be reordered.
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

        // 10 to 14 are the codes added to the business objects' TechDocCode.
        SmartPhoneOneTime = 15
    }
}
