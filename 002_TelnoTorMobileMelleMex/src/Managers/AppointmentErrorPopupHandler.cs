/*
 * Maps the same three appointment API error codes as the status-marking handler to alerts for the
 * user. Each entry in the inherited Nodes dictionary formats a localized text and passes it to
 * ShowAlert, which hands it to the platform popup service.
 */
using System;
using System.Collections.Generic;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers.Base;
using TelnoTor.Mobile.MelleMex.Managers.Interfaces;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.BusinessObjects.Enums;
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Managers
{
    public class AppointmentErrorPopupHandler : ErrorHandler<TimeOffAppointmentModel, TpApiResponse<TimeOffAppointment>>, IAppointmentErrorPopupHandler
    {
        public AppointmentErrorPopupHandler() 
        {
            Nodes = new Dictionary<TpApiError, Action<TimeOffAppointmentModel, TpApiResponse<TimeOffAppointment>>>
            {
                { 
                    TpApiError.AppointmentRemovedOrDoesNotExist, 
                    (appointment, response) => ShowAlert(Texts.TimeOffWasRemovedPopupMessage)
                },
                { 
                    TpApiError.AppointmentDriveTimeCodeConflows, 
                    (appointment, response) => ShowAlert(string.Format(Texts.NotificationsJobAlreadyHasAnOnCallDriveTimeAssigned, appointment?.AssociatedJobNumber ?? default(int)))
                },
                {
                    TpApiError.NonProductiveActivityCannotBeChanged,
                    (appointment, response) => ShowAlert(Texts.TimeOffPunchOutCannotSubmitNonProdActivity)
                }
            };
        }

        /// <summary>
        /// Resolves the popup service from the Xamarin.Forms DependencyService on every call; the
        /// service is never cached.
        /// </summary>
        private void ShowAlert(string message)
        {
            DependencyService.Get<ABackgroundPopupService>().ShowAlert(message);
        }
    }
}
