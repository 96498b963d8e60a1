/*
 * Models expose a settable EntityStatus and the DateTime of their first send.
 */
using System;
using TelnoTor.Mobile.MelleMex.Models.Enums;

namespace TelnoTor.Mobile.MelleMex.Models.Base
{
    public interface IResendModel
    {
        EntityStatus EntityStatus { get; set; }
        DateTime FirstSendTime { get; set; }
    }
}
