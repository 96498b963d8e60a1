using System;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;

namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    /// <summary>
    /// A card reader attached to the device. ConnectionStatusChanged gives the reader's status
    /// text, "Disconnected" when it is closed; SendCardData gives the card it read.
    /// </summary>
    public interface ICardReaderServcie
    {
        CardReaderConnections ConnectionType { get; set; }

        bool IsConnected { get; }

        event Action<string> ConnectionStatusChanged;

        event Action<CCInfo> SendCardData;

        bool OpenDevice();

        void CloseDevice();
    }
}
