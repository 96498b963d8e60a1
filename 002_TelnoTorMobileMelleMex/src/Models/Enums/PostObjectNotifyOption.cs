/*
 * Each option is a separate bit, so options can be combined; for example, Toast | Dialog is
 * 0b0101, which is 5.
 */
using System;

namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    [Flags]
    public enum PostObjectNotifyOption
    {
        None = 0b_0000_0000,
        Toast = 0b_0000_0001,
        Alert = 0b_0000_0010,
        Dialog = 0b_0000_0100,
        Notification = 0b_0000_1000
    }
}
