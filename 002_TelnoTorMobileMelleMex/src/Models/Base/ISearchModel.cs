/*
 * Exposes two read-only strings; SearchFilterCondition has a member named after each of them.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Base
{
    public interface ISearchModel
    {
        string SearchItem1 { get; }

        string SearchItem2 { get; }
    }
}
