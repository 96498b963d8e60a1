/*
 * Declares LinkLabel, an ExtendedLabel subtype that adds no members.
 */
namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class LinkLabel : ExtendedLabel
    {
    }
}
