namespace TelnoTor.Mobile.MelleMex.Behaviors
{
    /// <summary>
    /// A validator a page can run on demand, for example before it submits a form.
    /// </summary>
    public interface IValidate
    {
        bool IsValid { get; }

        bool Validate();
    }
}
