namespace TelnoTor.Mobile.MelleMex.Models
{
    using TechPortal.Common.Models;

    /// <summary>
    /// A job request offered when a job is created; the picker shows its Description.
    /// </summary>
    public class JobRequestUiModel : JobRequest
    {
    }
}
