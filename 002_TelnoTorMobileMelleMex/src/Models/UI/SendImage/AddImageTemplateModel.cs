/*
 * Holds the text and image of an add-image template.
 */
namespace TelnoTor.Mobile.MelleMex.Models.UI.SendImage
{
    internal class AddImageTemplateModel
    {
        public string TemplateText { get; set; }

        public string TemplateImage { get; set; }
    }
}
