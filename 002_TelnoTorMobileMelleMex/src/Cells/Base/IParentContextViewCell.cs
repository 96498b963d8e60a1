namespace TelnoTor.Mobile.MelleMex.Cells.Base
{
    /// <summary>
    /// A cell or cell view that also holds the binding context of the page or list it sits in.
    /// </summary>
    public interface IParentContextViewCell
    {
        object ParentBindingContext { get; set; }
    }
}
