namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    using SQL;

    /// <summary>
    /// A site system row of the systems list.
    /// </summary>
    public class SystemInfoUiModel : SystemInfoModel
    {
        public string NewSysTypeRequested => NewSysTypeRequestedDesc;
    }
}
