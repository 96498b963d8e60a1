using TelnoTor.Mobile.MelleMex.Models;

namespace TelnoTor.Mobile.MelleMex.Extensions
{
    public static class LocallyStoredEntityExtensions
    {
        /// <summary>
        /// The record as its own kind, read from its JsonString when it was loaded as a plain row.
        /// </summary>
        public static T GetEntity<T>(this T entity) where T : LocallyStoredEntity
            => entity.GetEntity<T>();
    }
}
