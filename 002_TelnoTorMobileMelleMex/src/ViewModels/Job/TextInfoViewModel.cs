/*
 * Holds a job, a page title and a text for a read-only info page. The title and text are set once
 * in the constructor through private setters that notify only when the value changes.
 */
namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    using System;
    using MelleMex.Models;
    using MelleMex.ViewModels.Base;

    #region

    #endregion

    public class TextInfoViewModel: BaseViewModel
    {
        private TechJobModel _job;
        private string _pageTitle;
        private string _text;

        /// <summary>
        /// Read from the job on each access, so it needs a non-null job.
        /// </summary>
        public int JobNo => _job.JobNo;
        public string PageTitle
        {
            get => _pageTitle;
            private set
            {
                // Ordinal comparison, so a change that differs only in case still notifies.
                if (string.Equals(_pageTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                _pageTitle = value;
                NotifyPropertyChanged(nameof(PageTitle));
            }
        }
        public string Text
        {
            get => _text;
            private set
            {
                if (string.Equals(_text, value, StringComparison.Ordinal))
                {
                    return;
                }

                _text = value;
                NotifyPropertyChanged(nameof(Text));
            }
        }
        
        public TextInfoViewModel(TechJobModel job, string pageTitle, string text)
        {
            _job = job;
            // Set through the properties so the view gets change notifications.
            PageTitle = pageTitle;
            Text = text;
        }
    }
}
