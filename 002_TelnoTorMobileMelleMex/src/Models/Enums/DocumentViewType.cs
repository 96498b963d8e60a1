/*
 * How a document is shown: as a PDF, an image, or a label.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    public enum DocumentViewType
    {
        Pdf,
        Image,
        Label
    }
}
