using System.Collections.Generic;
using System.Linq;
using TelnoTor.Mobile.MelleMex.Models.UI;

namespace TelnoTor.Mobile.MelleMex.Extensions
{
    public static class ActionItemExtensions
    {
        /// <summary>
        /// The texts of the items, in order, as an action sheet takes its buttons.
        /// </summary>
        public static string[] GetStringArray(this IEnumerable<ActionItem> actions)
            => actions?.Select(a => a.Text).ToArray();

        public static List<ActionItem> ToActions(this IEnumerable<string> titles)
            => titles?.Select(t => new ActionItem { Text = t, Icon = string.Empty }).ToList();
    }
}
