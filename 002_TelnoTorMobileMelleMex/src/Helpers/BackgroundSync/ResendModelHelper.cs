/*
 * Drives the retry state of models that are resent to the server. SetResendStatuses moves a New or
 * Synchronized model to Pending. Later calls step it through PendingRemains2Attempts and
 * PendingRemains1Attempt to SynchronizedWithError. Each step happens only once the time since
 * FirstSendTime passes that stage's threshold for the model's type. CanResend allows sending for
 * New models and for statuses in the pending group.
 */
using System;
using System.Linq;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Base;
using TelnoTor.Mobile.MelleMex.Models.Enums;

namespace TelnoTor.Mobile.MelleMex.Helpers.BackgroundSync
{
    public static class ResendModelHelper
    {
        public static void SetResendStatuses(IResendModel model)
        {
            // Statuses with no case here, such as SynchronizedWithError, are left unchanged.
            switch (model.EntityStatus)
            {
                case EntityStatus.Synchronized:
                    model.EntityStatus = EntityStatus.Pending;
                    break;
                case EntityStatus.New:
                    model.EntityStatus = EntityStatus.Pending;
                    break;
                case EntityStatus.Pending:
                    // Example: with First = 5 and FirstSendTime 10:00, calls up to 10:05 keep
                    // Pending, and a call at 10:05:01 moves the model on.
                    if (CheckTimeRetry(model))
                        model.EntityStatus = EntityStatus.PendingRemains2Attempts;
                    return;
                
                case EntityStatus.PendingRemains2Attempts:
                    if (CheckTimeRetry(model))
                        model.EntityStatus = EntityStatus.PendingRemains1Attempt;
                    return;
                case EntityStatus.PendingRemains1Attempt:
                    if (CheckTimeRetry(model))
                        model.EntityStatus = EntityStatus.SynchronizedWithError;
                    return;
            }
        }

        public static bool CanResend(IResendModel model)
        {
            return model.EntityStatus.IsInPendingGroup()||
                model.EntityStatus == EntityStatus.New;
        }

        /// <summary>
        /// All thresholds count from FirstSendTime rather than from the last step, so First, Second
        /// and Third are cumulative minutes.
        /// </summary>
        private static bool CheckTimeRetry(IResendModel model)
        {
            // Looked up by the model's runtime type name, so each model type can have its own
            // retry minutes.
            var localEntityTime = Configuration.GetLocalEntityTime(model.GetType().ToString());
            bool result;
            switch (model.EntityStatus)
            {
                case EntityStatus.Pending:
                    result= DateTime.Now > model.FirstSendTime.AddMinutes(localEntityTime.First);
                    break;
                case EntityStatus.PendingRemains2Attempts:
                    result= DateTime.Now > model.FirstSendTime.AddMinutes(localEntityTime.Second);
                    break;
                case EntityStatus.PendingRemains1Attempt:
                    result= DateTime.Now > model.FirstSendTime.AddMinutes(localEntityTime.Third);
                    break;
                // Any other status is compared against the Third threshold.
                default:
                    result= DateTime.Now > model.FirstSendTime.AddMinutes(localEntityTime.Third);
                    break;
            }
            return result;
        }
    }
}
