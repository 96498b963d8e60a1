/*
 * System field names whose Display descriptions hold snake_case field keys for panel location,
 * service comment and telco lease line.
 */
using System.ComponentModel.DataAnnotations;

namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    public enum MasDbSystemFields
    {
        [Display(Description = "panel_location")]
        PanelLocation,
        [Display(Description = "service_comment")]
        ServiceComment,
        [Display(Description = "telco_lease_line")]
        TelcoLeaseLine
    }
}
