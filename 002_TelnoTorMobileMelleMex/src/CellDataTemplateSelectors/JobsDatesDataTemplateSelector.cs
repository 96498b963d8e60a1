/*
 * Picks Template1 for JobDateModel items and Template2 for all others.
 */
using TelnoTor.Mobile.MelleMex.Models;

namespace TelnoTor.Mobile.MelleMex.CellDataTemplateSelectors
{
    internal class JobsDatesDataTemplateSelector : GenericDataTemplateSelector<JobDateModel>
    {
    }
}
