namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    using System;

    /// <summary>
    /// A message received for a job status, as the notification lists show it; the first message
    /// of each day in a job's group carries the header.
    /// </summary>
    public class JobMessageUiModel
    {
        public int JobNo { get; set; }

        public int SeqNo { get; set; }

        public string Status { get; set; }

        public DateTime DateReceived { get; set; }

        public string Text { get; set; }

        public bool IsHeader { get; set; }
    }
}
