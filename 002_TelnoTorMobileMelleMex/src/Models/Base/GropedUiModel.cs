/*
 * Carries a flag that marks an item as a header, plus that header's text.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Base
{
    internal class GropedUiModel
    {
        public bool IsHeader { get; set; }
        public string HeaderText { get; set; }
    }
}
