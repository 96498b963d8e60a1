using System.Collections.Generic;
using System.ComponentModel;
using TelnoTor.Mobile.MelleMex.Models.UI;

namespace TelnoTor.Mobile.MelleMex.Extensions
{
    public static class InspectionRowExtensions
    {
        /// <summary>
        /// Adds one row per question, in order, each wired to propChanged.
        /// </summary>
        public static void FromQuestionsList(this List<InspectionRow> rows, IEnumerable<LiftInspectionQuestion> questions, PropertyChangedEventHandler propChanged = null)
        {
            foreach (var question in questions)
                rows.Add(new InspectionRow(question, propChanged));
        }
    }
}
