/*
 * Internal test durations in hours, where each value matches its Display description string. There
 * are no members for 5 or 7, so some hour counts from 1 to 8 have no matching member.
 */
using System.ComponentModel.DataAnnotations;

namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    internal enum TestHours
    {
        [Display(Description = "1")]
        One = 1,

        [Display(Description = "2")]
        Two = 2,

        [Display(Description = "3")]
        Three = 3,

        [Display(Description = "4")]
        Four = 4,

        [Display(Description = "6")]
        Six = 6,

        [Display(Description = "8")]
        Eight = 8
    }
}
