/*
 * Applies the shared minimum-length input validation to ExtendedSearchBar controls unchanged.
 */
using TelnoTor.Mobile.MelleMex.Controls;

namespace TelnoTor.Mobile.MelleMex.Behaviors
{
    internal class MinLengthExtendedSearchBarValidator : MinLengthInputValidatorBase<ExtendedSearchBar>
    {
    }
}
