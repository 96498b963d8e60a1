/*
 * One zone row of a system template: zone id, state, event id, comment and equipment location id,
 * all strings.
 */
namespace TechPortal.Common.Models
{
    public class ZoneTemplateItem
    {
        public int SystemNo { get; set; }
        public string ZoneId { get; set; }
        public string State { get; set; }
        public string EventId { get; set; }
        public string ZoneComment { get; set; }
        public string ZoneEquipmentLocationId { get; set; }
    }
}
