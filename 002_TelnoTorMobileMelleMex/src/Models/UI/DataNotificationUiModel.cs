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
        /// <summary>
        /// The stored record as the list shows it: its key, send state and the message its last
        /// send left.
        /// </summary>
        public DataNotificationUiModel(LocallyStoredEntity entity)
        {
            LocalEntityId = entity.Id;
            EntityStatus = entity.EntityStatus;
            Title = entity.Message;
        }

        public int LocalEntityId { get; set; }

        public EntityStatus EntityStatus { get; set; }

        public bool IsNewNotification { get; set; }

        public string Title { get; set; }
    }
}
