namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued change of the equipment location of a zone.
    /// </summary>
    public class ZoneTemplateItemLocal : LocallyStoredEntity
    {
        public int SystemNo { get; set; }

        public string ZoneId { get; set; }

        public string ZoneEquipmentLocationId { get; set; }
    }
}
