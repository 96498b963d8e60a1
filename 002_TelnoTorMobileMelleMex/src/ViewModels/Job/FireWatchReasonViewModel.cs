/*
 * Provides a one-text editor for a fire watch reason and hands the entered text back to the
 * calling page instead of storing it.
 */
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers.Base;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    internal class FireWatchReasonViewModel : SingleEditorViewModel
    {
        private readonly FireWatchModel _fireWatch;

        /// <summary>
        /// Starts as the add title, and the constructor swaps it for the edit title when a
        /// non-empty comment is passed in.
        /// </summary>
        public override string PageTitle { get; } = Texts.AddReason;

        public FireWatchReasonViewModel(TechJobModel job, string comment, FireWatchModel fireWatch) : base(job, comment)
        {
            _fireWatch = fireWatch;
            if (!string.IsNullOrEmpty(comment))
            {
                PageTitle = Texts.EditReason;
            }
        }

        /// <summary>
        /// The text can be edited only when no fire watch model was supplied.
        /// </summary>
        public override bool IsEditable => _fireWatch == null;

        /// <summary>
        /// A null fire watch gives a null TimeEnd, so validity then rests on the base check alone;
        /// a fire watch that has a TimeEnd is never valid.
        /// </summary>
        public override bool IsValid => base.IsValid && _fireWatch?.TimeEnd == null;

        protected override Task SaveAsync()
        {
            // Returns Text to the previous page under this class's name as the action key, and
            // saves nothing itself.
            return BackAsync(nameof(FireWatchReasonViewModel), Text);
        }
    }
}
