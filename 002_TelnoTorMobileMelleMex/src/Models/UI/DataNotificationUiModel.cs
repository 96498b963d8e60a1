namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    using Enums;
    using PropertyChanged;

    /// <summary>
    /// A locally stored record waiting to be sent (or sent), as the data notifications tab lists
    /// it; IsNewNotification marks one the technician has not seen yet.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class DataNotificationUiModel
    {
        public int LocalEntityId { get; set; }

        public EntityStatus EntityStatus { get; set; }

        public bool IsNewNotification { get; set; }
    }
}
