/*
 * Phone info with a list-position flag; the PropertyChanged attribute adds change notification to
 * its properties.
 */
using TelnoTor.Mobile.MelleMex.Models.SQL;
using PropertyChanged;

namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    [AddINotifyPropertyChangedInterface]
    public class PhoneInfoMobileModel : PhoneInfoModel
    {
        public bool IsNotLast { get; set; }
    }
}
