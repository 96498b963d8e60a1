/*
 * Returns true only when a CocForm has its document-upload flag set and a document change date; a
 * null form gives false.
 */
using TechPortal.Common.Models;

namespace TelnoTor.Mobile.MelleMex.Extensions
{
    public static class CocFormExtensions
    {
        public static bool IsUploadedViaDocument(this CocForm cocForm)
            => cocForm?.IsUploadedAsDocument == true && cocForm.DocumentChangeDate != null;
    }
}
