// Stand-in for ZXing.Net.Mobile.Forms (package ZXing.Net.Mobile.Forms): the page that shows the camera and
// reports the barcodes it reads. The camera is a device this machine lacks, so nothing is read here.
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerPage : ContentPage
    {
        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        public bool IsScanning { get; set; }
    }
}
