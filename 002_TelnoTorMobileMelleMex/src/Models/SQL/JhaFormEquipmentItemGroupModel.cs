namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A group of protective equipment items of the JHA form.
    /// </summary>
    public class JhaFormEquipmentItemGroupModel : JhaFormEquipmentItemGroupDto
    {
    }
}
