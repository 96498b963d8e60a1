/*
 * Base class for document preview view models. It holds the file type, the report address and the
 * viewer kind to present, and raises a change notification only when a value really changes.
 * Changing FileType also refreshes NotSupportedFileFormatMessage, since that message is built from
 * the file type. DefineViewToShow turns a file name into its bare extension and asks the injected
 * chain which DocumentViewType fits it; the protected setter of ViewToPresent lets derived classes
 * store that result.
 */
using System;
using System.IO;
using TelnoTor.Mobile.MelleMex.Infrastructure.DocPreviewChain;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Base
{
    public class BaseDocPreviewViewModel : BaseViewModel
    {
        private readonly IDocPreviewChain _docPreviewChain;
        private string _fileType;
        private string _reportUri;
        private DocumentViewType _viewToPresent;

        protected string FileType
        {
            get => _fileType;
            set
            {
                if (String.Equals(_fileType, value, StringComparison.Ordinal))
                    return;
                _fileType = value;
                NotifyPropertyChanged(nameof(NotSupportedFileFormatMessage));
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Recomputed on each read, so it relies on the FileType setter to tell bindings when the
        /// formatted text has changed.
        /// </summary>
        public virtual string NotSupportedFileFormatMessage => string.Format(Texts.PreviewDocPageWrongFormatMessage, FileType);

        public string ReportUri
        {
            get => _reportUri;
            protected set
            {
                if (String.Equals(_reportUri, value, StringComparison.Ordinal))
                    return;

                _reportUri = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Views must bind to this property to present right view
        /// </summary>
        public DocumentViewType ViewToPresent
        {
            get => _viewToPresent;
            protected set
            {
                if (_viewToPresent == value)
                    return;
                _viewToPresent = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Any derived class that is bound to Title must override it, because reading the base
        /// version throws.
        /// </summary>
        public virtual string Title => throw new NotImplementedException("This property needs to be overrided");

        public BaseDocPreviewViewModel(IDocPreviewChain docPreviewChain) : base()
        {
            _docPreviewChain = docPreviewChain;
        }

        /// <summary>
        /// Defines what option of view to use
        /// </summary>
        /// <param name="fileName">Reports file name</param>
        /// <returns>DocumentViewType</returns>
        protected virtual DocumentViewType DefineViewToShow(string fileName)
        {
            // The extension is normalised before the chain lookup, for example "report.pdf" gives
            // ".pdf", then "pdf", then "PDF"; a null file name gives a null extension and so a
            // null key.
            var ext = Path.GetExtension(fileName)?.TrimStart('.').ToUpperInvariant();
            var type = _docPreviewChain.GetChainValue(ext);
            return type;
        }
    }
}
