// Stand-in for the card reader: no reader library comes with the app and no reader is attached, so the
// reader stays disconnected and no card is ever read.
using System;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;

[assembly: Xamarin.Forms.Dependency(typeof(TechPortal.Droid.Services.CardReaderService))]
namespace TechPortal.Droid.Services
{
    class CardReaderService : ICardReaderServcie
    {
        public CardReaderConnections ConnectionType { get; set; }

        public bool IsConnected => false;

        public event Action<string> ConnectionStatusChanged;

        public event Action<CCInfo> SendCardData { add { } remove { } }

        public bool OpenDevice()
        {
            ConnectionStatusChanged?.Invoke("Disconnected");
            return false;
        }

        public void CloseDevice()
        {
        }
    }
}
