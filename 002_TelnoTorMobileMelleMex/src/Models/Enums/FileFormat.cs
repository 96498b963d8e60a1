/*
 * File type names, with OTHER listed first so that it is the default value 0.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    public enum FileFormat
    {
        OTHER,
        PDF,
        MP4,
        AVI,
        PNG,
        JPG,
        BMP,
        DOC,
        DOCX,
        JPEG
    }
}
