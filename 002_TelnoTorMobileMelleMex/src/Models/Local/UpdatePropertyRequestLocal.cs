/*
 * Locally stored request that pairs an entity id and type string with a property name and an
 * object-typed new value.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    public class UpdatePropertyRequestLocal:LocallyStoredEntity
    {
        public int EntityId { get; set; }

        public string EntityType { get; set; }

        public string PropertyName { get; set; }

        public object PropertyValue { get; set; }

        public UpdatePropertyRequestLocal()
        {
        }
    }
}
