/*
 * Internal contract for models that carry a settable integer language id.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Base
{
    internal interface ITranslated 
    {
        int LangId { get; set; }
    }
}
