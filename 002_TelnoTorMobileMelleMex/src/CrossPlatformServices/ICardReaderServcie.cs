using System;
using TelnoTor.Mobile.MelleMex.Models.Enums;

namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    /// <summary>
    /// A card reader attached to the device. ConnectionStatusChanged gives the reader's status
    /// text, "Disconnected" when it is closed.
    /// </summary>
    public interface ICardReaderServcie
    {
        CardReaderConnections ConnectionType { get; set; }

        bool IsConnected { get; }

        event Action<string> ConnectionStatusChanged;

        bool OpenDevice();

        void CloseDevice();
    }
}
