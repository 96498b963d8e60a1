namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// A field that draws its own underline; containers that draw lines themselves turn it off.
    /// </summary>
    public interface IUnderlined
    {
        bool IsUnderlined { get; set; }
    }
}
