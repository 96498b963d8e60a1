/*
 * Filter choices: all, none, or one of ISearchModel's two search items.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    public enum SearchFilterCondition
    {
        All,
        None,
        SearchItem1,
        SearchItem2
    }
}
