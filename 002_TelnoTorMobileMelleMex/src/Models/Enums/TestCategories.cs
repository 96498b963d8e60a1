/*
 * Internal test categories numbered 0 to 3, each pairing a Display ShortName code with a
 * ResourceText key.
 */
using System.ComponentModel.DataAnnotations;
using TelnoTor.Mobile.MelleMex.Attributes;

namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    internal enum TestCategories
    {
        /// <summary>
        /// ShortName codes don't follow the enum values: customertest is 2 but its code is 5, and
        /// twowaytest's code is 2W.
        /// </summary>
        [Display(ShortName = "1"), ResourceText("TestCategoryService")]
        service = 0,
        [Display(ShortName = "2"), ResourceText("TestCategoryInstallation")]
        installation = 1,
        [Display(ShortName = "5"), ResourceText("TestCategoryCustomerTest")]
        customertest = 2,
        [Display(ShortName = "2W"), ResourceText("TestCategoryTwoWayTest")]
        twowaytest = 3
    }
}
