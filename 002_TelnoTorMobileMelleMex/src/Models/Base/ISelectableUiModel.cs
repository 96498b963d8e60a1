/*
 * Internal contract for UI models that carry a read-write Selected flag.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Base
{
    internal interface ISelectableUiModel
    {
        bool Selected { get; set; }
    }
}
