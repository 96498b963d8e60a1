/*
 * Base for preview links that accept a key found in their fixed extension set, and then supply
 * their DocumentViewType.
 */
using System.Collections.Generic;
using TelnoTor.Mobile.MelleMex.ChainOfResponsibility;
using TelnoTor.Mobile.MelleMex.Models.Enums;

namespace TelnoTor.Mobile.MelleMex.Infrastructure.DocPreviewChain.PreviewChainItem
{
    /// <summary>
    /// A preview link that handles a fixed set of upper-case extensions.
    /// </summary>
    public abstract class ExtensionPreviewChainItem : IChainItem<string, DocumentViewType>
    {
        private readonly HashSet<string> _extensions;

        protected ExtensionPreviewChainItem(DocumentViewType value, params string[] extensions)
        {
            Value = value;
            // The set uses the default case-sensitive comparison, so keys must match exactly:
            // "PDF" matches, but "pdf" and ".PDF" do not.
            _extensions = new HashSet<string>(extensions);
        }

        public DocumentViewType Value { get; }

        /// <summary>
        /// A null key is never handled.
        /// </summary>
        public bool CanHandle(string key) => key != null && _extensions.Contains(key);
    }
}
