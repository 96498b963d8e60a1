/*
 * Picks user-facing popup texts for an entity's save result. Each getter builds a lookup key from
 * the entity's runtime type, searches the matching success, retry-later or failure table in
 * NotificationMessagesConst, and falls back to a generic localized text. The default popup title,
 * error title and error message come from the same resource texts.
 */
using System.Linq;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.Helper
{
    public class NotificationMessages
    {
        public static string DefaultPopupTitle => Texts.TechPortal;

        public static string DefaultPopupErrorTitle => Texts.NotificationMessageTechPortalError;

        public static string DefaultPopupErrorMessage => Texts.NotificationMessageErrorWhileProcessingRequest;

        public static string GetSuccessNotification(object entity)
        {
            var key = GetNotificationKey(entity);
            // A null or empty message means there is no entity-specific text, so the generic
            // success string is used; the pending and error getters below work the same way.
            var msg = NotificationMessagesConst.SuccessMessages.FirstOrDefault(x => x.Key.Equals(key)).Value;
            return string.IsNullOrEmpty(msg) ? Texts.NotificationMessageChangesSentSuccessfully : msg;
        }

        public static string GetPendingNotification(object entity)
        {
            var key = GetNotificationKey(entity);
            var msg = NotificationMessagesConst.WillRetryLaterMessages.FirstOrDefault(x => x.Key.Equals(key)).Value;
            return string.IsNullOrEmpty(msg) ? Texts.NotificationWillretryLate : msg;
        }

        public static string GetErrorNotification(object entity)
        {
            var key = GetNotificationKey(entity);
            var msg = NotificationMessagesConst.FailedMessages.FirstOrDefault(x => x.Key.Equals(key)).Value;
            return string.IsNullOrEmpty(msg) ? Texts.NotificationMessageErrorWhileProcessingRequest : msg;
        }

        /// <summary>
        /// Uses the runtime type's simple name, so only exact JobPartLocal and ContactLocal
        /// instances get an update or new suffix, decided by the wrapped entity. For example, a
        /// ContactLocal whose entity has ContactNo 0 yields "ContactLocal" plus AdditionalKeyNew.
        /// Other types use the bare type name.
        /// </summary>
        private static string GetNotificationKey(object entity)
        {
            var entityName = entity.GetType().Name;
            return entityName switch
            {
                nameof(JobPartLocal) when (entity as JobPartLocal).GetEntity().syscfg_seqno != null => entityName + NotificationMessagesConst.AdditionalKeyUpdate,
                nameof(JobPartLocal) => entityName + NotificationMessagesConst.AdditionalKeyNew,
                nameof(ContactLocal) when (entity as ContactLocal).GetEntity().ContactNo > 0 => entityName + NotificationMessagesConst.AdditionalKeyUpdate,
                nameof(ContactLocal) => entityName + NotificationMessagesConst.AdditionalKeyNew,
                _ => entityName,
            };
        }
    }
}
