/*
 * Zone template item with extra display text for the UI.
 */
using TelnoTor.Mobile.MelleMex.Helper;
using TechPortal.Common.Models;

namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    public class ZoneTemplateUiModel : ZoneTemplateItem
    {
        /// <summary>
        /// Recomputed on every read from ZoneId and ZoneComment, joined with a single space.
        /// </summary>
        public string ZoneIdAndComment => this.ZoneId.AggregateStrings(ZoneComment, " ");
        public string ZoneEquipmentLocationDescription { get; set; }
    }
}
