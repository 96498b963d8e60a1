/*
 * A WebView subclass that adds one bindable string property, Uri, stored alongside the inherited
 * Source.
 */
using System;

using Xamarin.Forms;

using TelnoTor.Mobile.MelleMex.Styles;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class PdfView : WebView
    {
        #region *** Properties ***
        #region Uri
        public string Uri
        {
            get
            {
                return (string)GetValue(UriProperty);
            }
            // The ordinal comparison treats a change in letter case as a new value. A null
            // assigned over a null is skipped. This class never copies the value into Source.
            set
            {
                if (!string.Equals(Uri, value, System.StringComparison.Ordinal))
                {
                    SetValue(UriProperty, value);
                    OnPropertyChanged("Uri");
                }
            }
        }

        public static readonly BindableProperty UriProperty = BindableProperty.Create(
            propertyName: nameof(Uri),
            returnType: typeof(string),
            declaringType: typeof(PdfView),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);
        #endregion Uri
        #endregion

        #region *** Constructors ***
        public PdfView() : base()
        {
        }
        #endregion
    }
}
