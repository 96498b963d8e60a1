// Stand-in for SignaturePad.Forms (package Xamarin.Controls.SignaturePad.Forms): the image format of a signature.
namespace SignaturePad.Forms
{
    public enum SignatureImageFormat
    {
        Png,
    }
}
