/*
 * Display models for the UI. JobHistoryUiModel formats a history entry's change time, employee
 * name and status image. StringImageSource holds one picked image with its category, description
 * and comments for data binding. Each setter raises a change notification only when the value
 * really changes, and changes to category, description or comments also announce IsValidFields, so
 * a bound view can recheck whether the entry is complete. Clear releases the image data and
 * stream.
 */
namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    using Helper;
    using JetBrains.Annotations;

    public class JobHistoryUiModel : JobHistoryModel
    {
        [UsedImplicitly]
        public string StatusChangeTimeAndEmployeeName
        {
            get
            {
                // Uses the parsed ChangeDate through TimeHelper when it has a value, otherwise the
                // raw ChangeDateString. The employee name is appended in parentheses only when it
                // is not blank.
                return (this.ChangeDate.HasValue ? TimeHelper.ConvertNonTodaysDate(this.ChangeDate.Value) : this.ChangeDateString) +
                       (!string.IsNullOrWhiteSpace(this.EmployeeName) ? " (" + this.EmployeeName + ")" : string.Empty);
            }
        }

        /// <summary>
        /// Icon chosen by TechJobHelper from the entry's Status.
        /// </summary>
        [UsedImplicitly]
        public string StatusImage => TechJobHelper.GetEmpStatusImage(this.Status);
    }
}

namespace TelnoTor.Mobile.MelleMex.Models.UI.SendImage
{
    using System.IO;
    using Xamarin.Forms;

    public class StringImageSource : BindableObject
    {
        private MemoryStream memStream;
        private ImageSource source;
        private string imageAsString;
        private string fn;
        private ImageCategoryUiModel imgCategory;
        private ImageDescriptionUiModel imgDescription;
        private string imgComments;
        private bool isSelected;
        
        /// <summary>
        /// The factory reads the MemStream property each time it runs, so once Clear nulls the
        /// stream it yields null.
        /// </summary>
        public StringImageSource(MemoryStream stream, string imageAsString, string fileName)
        {
            this.MemStream = stream;
            this.Source = ImageSource.FromStream(() => this.MemStream);
            this.ImageAsString = imageAsString;
            this.FileName = fileName;
        }
        /// <summary>
        /// ImageAsString gets a fixed placeholder text, while Source, FileName and the stream stay
        /// null.
        /// </summary>
        public StringImageSource()
        {
            this.ImageAsString = "ImageAsString";
        }
        
        /// <summary>
        /// The string is converted implicitly by Xamarin.Forms to a URI or file ImageSource. No
        /// stream is kept, so Clear has nothing to dispose.
        /// </summary>
        public StringImageSource(string source, string imageAsString, string fileName)
        {
            this.Source = source;
            this.ImageAsString = imageAsString;
            this.FileName = fileName;
        }
        
        /// <summary>
        /// Private, yet it still raises a change notification through the shared setter pattern.
        /// </summary>
        private MemoryStream MemStream
        {
            get => this.memStream;
            set
            {
                if (Equals(this.memStream, value))
                {
                    return;
                }

                this.memStream = value;
                this.OnPropertyChanged();
            }
        }

        public ImageSource Source
        {
            get => this.source;
            set
            {
                if (Equals(this.source, value))
                {
                    return;
                }

                this.source = value;
                this.OnPropertyChanged();
            }
        }

        public string ImageAsString
        {
            get => this.imageAsString;
            set
            {
                if (string.Equals(this.imageAsString, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this.imageAsString = value;
                this.OnPropertyChanged();
            }
        }

        public string FileName
        {
            get => this.fn;
            set
            {
                if (string.Equals(this.fn, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this.fn = value;
                this.OnPropertyChanged();
            }
        }

        public ImageCategoryUiModel Category
        {
            get => this.imgCategory;
            set
            {
                if (Equals(this.imgCategory, value))
                {
                    return;
                }

                this.imgCategory = value;
                // IsValidFields depends on this value, so its change is announced explicitly,
                // before the property's own notification.
                this.OnPropertyChanged(nameof(this.IsValidFields));
                this.OnPropertyChanged();
            }
        }
        
        public ImageDescriptionUiModel Description
        {
            get => this.imgDescription;
            set
            {
                if (Equals(this.imgDescription, value))
                {
                    return;
                }

                this.imgDescription = value;
                this.OnPropertyChanged(nameof(this.IsValidFields));
                this.OnPropertyChanged();
            }
        }

        public string Comments
        {
            get => this.imgComments;
            set
            {
                if (string.Equals(this.imgComments, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this.imgComments = value;
                this.OnPropertyChanged(nameof(this.IsValidFields));
                this.OnPropertyChanged();
            }
        }

        public bool IsSelected
        {
            get => this.isSelected;

            set
            {
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// All three parts must be non-empty. A null Category or Description counts as missing
        /// through the null-conditional, so a set category with empty Comments still gives false.
        /// </summary>
        public bool IsValidFields
        {
            get
            {
                return !string.IsNullOrEmpty(this.Category?.Name) && !string.IsNullOrEmpty(this.Description?.Description) &&
                       !string.IsNullOrEmpty(this.Comments);
            }
        }

        /// <summary>
        /// Source is cleared before the stream is disposed, so bindings stop using it first. A full
        /// garbage collection is then forced to reclaim the image memory.
        /// </summary>
        public void Clear()
        {
            this.Source = null;
            this.ImageAsString = null;
            this.MemStream?.Dispose();
            this.MemStream = null;

            System.GC.Collect();
        }

        /// <summary>
        /// Every notification reaches the base first. For Description, Category or Comments it also
        /// sends a changing notice for IsValidFields.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            switch (propertyName)
            {
                case nameof(this.Description):
                case nameof(this.Category):
                case nameof(this.Comments):
                    this.OnPropertyChanging("IsValidFields");
                    break;
            }
        }
    }
}
