/*
 * Tells whether a technician has at least one client option, treating a null technician or option
 * list as none.
 */
using TelnoTor.Mobile.MelleMex.Models.SQL;
using System.Linq;

namespace TelnoTor.Mobile.MelleMex.Extensions
{
    public static class TechnicianExtensions
    {
        public static bool IsAnyClientOptions(this TechnicianModel tech)
        {
            return tech?.ClientOptions?.Any() == true;
        }
    }
}
