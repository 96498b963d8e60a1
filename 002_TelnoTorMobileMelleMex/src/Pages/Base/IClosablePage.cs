/*
 * Pages expose a settable OnClose callback that receives an object array.
 */
using System;

namespace TelnoTor.Mobile.MelleMex.Pages.Base
{
    public interface IClosablePage
    {
        Action<object[]> OnClose { get; set; }
    }
}
