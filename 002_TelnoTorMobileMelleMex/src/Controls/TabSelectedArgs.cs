/*
 * Event data carrying the index of the selected tab, also settable after construction.
 */
using System;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    internal class TabSelectedArgs : EventArgs
    {
        public int SelectedTab { get; set; }

        public TabSelectedArgs(int selectedTab)
        {
            SelectedTab = selectedTab;
        }
    }
}
