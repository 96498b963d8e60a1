/*
 * Declares three Xamarin.Forms routing effects. Each passes a "TechPortal."-prefixed name, which
 * resolves to the platform effect exported under that group and name.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Effects
{
    public class NoShiftEffect : RoutingEffect 
    {
        public NoShiftEffect() : base("TechPortal.NoShiftEffect")
        {
            
        }
    }

    public class ClearEntryEffect : RoutingEffect
    {
        public ClearEntryEffect() : base("TechPortal.ClearEntryEffect")
        {

        }
    }

    public class SelectAllOnFocusEffect : RoutingEffect
    {
        public SelectAllOnFocusEffect() : base("TechPortal.SelectAllOnFocusEffect")
        {

        }
    }
}
