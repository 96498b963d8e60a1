namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A time zone as the time card service lists it.
    /// </summary>
    public class TimeZoneModel : TimeZoneDto
    {
    }
}
