/*
 * A Title subclass that adds nothing; its constructor only calls the base.
 */
namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class FixedTitleGroupHeader: Title
    {
        public FixedTitleGroupHeader() : base()
        {
        }
    }
}
