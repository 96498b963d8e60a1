/*
 * Internal contract for models that expose a readable and writable Name string.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Base
{
    internal interface INamedModel
    {
        string Name { get; set; }
    }
}
