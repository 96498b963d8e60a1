namespace TelnoTor.Mobile.MelleMex.Helper
{
    /// <summary>
    /// Kind of a job signature; the name itself (JOB, ARV, PMT) is what is stored and sent as the
    /// signature type.
    /// </summary>
    public enum JobSignatureTypeEnum
    {
        JOB,
        ARV,
        PMT
    }
}
