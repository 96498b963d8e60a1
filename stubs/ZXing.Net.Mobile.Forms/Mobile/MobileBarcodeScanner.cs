// Stand-in for the scanner of ZXing.Net.Mobile (namespace ZXing.Mobile, the package that ZXing.Net.Mobile.Forms
// builds on): it scans with the camera, which this machine lacks, so a scan ends with no result, as when the
// user cancels it.
using System.Threading.Tasks;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        public void AutoFocus() { }

        public Task<Result> Scan()
        {
            return Task.FromResult<Result>(null);
        }
    }
}
