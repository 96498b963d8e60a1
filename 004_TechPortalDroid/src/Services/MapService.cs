/*
 * Opens an address through a geo: URI. When no app handles it, the user is offered the same query
 * in a web browser, with an alert if that also fails.
 */
using Android.Content;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TechPortal.Droid.Helpers;
using Android.Net;

[assembly: Xamarin.Forms.Dependency(typeof(TechPortal.Droid.Services.MapService))]
namespace TechPortal.Droid.Services
{
    class MapService : IMapService
    {
        public void OpenMap(string address)
        {
            // The address is URI-encoded so spaces and symbols stay inside the q parameter.
            var hasMapApp = UriHelper.OpenUri("geo:0,0?q=" + Uri.Encode(address));

            if (hasMapApp == true)
                return;

            AlertHelper.ShowDialog("You don't have a program associated with geolocation for performing this action. Would you like to open map in the web browser?", () =>
            {
                if (UriHelper.OpenUri("http://maps.google.com?q=" + Uri.Encode(address)) == false)
                    AlertHelper.ShowAlert("Can't open map");
            });
        }
    }
}
