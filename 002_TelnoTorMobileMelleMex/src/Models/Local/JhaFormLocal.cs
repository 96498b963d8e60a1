using TelnoTor.Mobile.BusinessObjects;

namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued job hazard analysis form.
    /// </summary>
    public class JhaFormLocal : LocallyStoredEntity
    {
        public JhaFormDto Model { get; set; }

        /// <summary>
        /// A form with nothing in it is not sent.
        /// </summary>
        public bool IsEmpty => Model == null;
    }
}
