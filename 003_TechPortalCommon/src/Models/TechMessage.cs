/*
 * Message for technicians with title, body, ticker text, target platform and a popup height given
 * as a percent.
 */
using TechPortal.Common.Enums;

namespace TechPortal.Common.Models
{
    public class TechMessage
    {
        public int MessageId { get; set; }

        public string ContentTitle { get; set; }

        public string ContentText { get; set; }

        public string TickerText { get; set; }

        public MachineOs TargetMachineOS { get; set; }

        public int PopupHeightPercent { get; set; }
    }
}
