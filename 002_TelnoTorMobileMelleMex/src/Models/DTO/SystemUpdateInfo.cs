/*
 * Immutable pair of flags telling whether system types were updated and whether system images were
 * uploaded; only the constructor sets them.
 */
namespace TelnoTor.Mobile.MelleMex.Models.DTO
{
    public class SystemUpdateInfo
    {
        public bool AreSystemsTypesUpdated { get; }
        public bool AreSystemsImagesUploaded { get; }

        public SystemUpdateInfo(bool areSystemsTypesUpdated, bool areSystemsImagesUploaded)
        {
            AreSystemsTypesUpdated = areSystemsTypesUpdated;
            AreSystemsImagesUploaded = areSystemsImagesUploaded;
        }
    }
}
