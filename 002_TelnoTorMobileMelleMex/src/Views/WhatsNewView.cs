/*
 * Shows app version information in a single label that the view creates in its constructor and
 * adds as a child. Setting Info triggers InfoPropertyChanged, which picks one of three displays: a
 * centered no-data message when Info is null, a centered not-versioned message, or a formatted
 * version and description text that fills the width. IsNoData acts on the same label on its own,
 * switching it to the no-data message or clearing its text. Both properties work through the
 * shared LabelControl.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Styles;

namespace TelnoTor.Mobile.MelleMex.Views
{
    internal class WhatsNewView : StackLayout
	{
		public static readonly BindableProperty InfoProperty = BindableProperty.Create(
			"Info", typeof(AppVersionInfoUiModel), typeof(WhatsNewView), null, BindingMode.OneWay,
			null, InfoPropertyChanged);

		private static void InfoPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var oldValueT = (AppVersionInfoUiModel)oldValue;
			var newValueT = (AppVersionInfoUiModel)newValue;
			// Setting the same model instance again does not restyle the label.
			if (ReferenceEquals(oldValueT, newValueT))
				return;

			var obj = (WhatsNewView)bindable;
			if (obj == null)
				return;

			if (newValueT == null)
			{
				obj.SetLabelNoDataStyle(Texts.AboutPageNoData);
				return;
			}

			// Null is checked first because IsNotVersioned is read from newValueT.
			if (newValueT.IsNotVersioned)
			{
				obj.SetLabelNoDataStyle(Texts.CurrentVersionThisBuildIsNotVersioned);
				return;
			}

			// SetLabelStyle reads Info, which already holds the new value because the bindable
			// property stores the value before it calls the change handler.
			obj.SetLabelStyle();
		}

		public AppVersionInfoUiModel Info
		{
			get => (AppVersionInfoUiModel)GetValue(InfoProperty);
			set
			{
				if (Equals(Info, value))
					return;

				SetValue(InfoProperty, value);
				OnPropertyChanged();
			}
		}

		public static readonly BindableProperty IsNoDataProperty = BindableProperty.Create(
			"IsNoData", typeof(bool), typeof(WhatsNewView), false, BindingMode.OneWay,
			null, IsNoDataPropertyChanged);

		private static void IsNoDataPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var oldValueT = (bool)oldValue;
			var newValueT = (bool)newValue;
			if (oldValueT == newValueT)
				return;

			(bindable as WhatsNewView)?.SetLabelNoDataStyle(newValueT ? Texts.AboutPageNoData : null);
		}

		public bool IsNoData
		{
			get => (bool)GetValue(IsNoDataProperty);
			set
			{
				if (IsNoData == value)
					return;

				SetValue(IsNoDataProperty, value);
				OnPropertyChanged();
			}
		}

		private Label _labelControl;

		public Label LabelControl
		{
			get => _labelControl;
			set
			{
				if (Equals(_labelControl, value))
					return;

				_labelControl = value;
				OnPropertyChanged();
			}
		}

        public WhatsNewView()
		{
			LabelControl = new Label
			{
				HorizontalTextAlignment = TextAlignment.Start,
				Margin = Dimensions.DefaultControlLeftPadding
			};
			Children.Add(LabelControl);
        }

		/// <summary>
		/// FormattedText is cleared so Text is what shows. The label's own HorizontalOptions and
		/// BackgroundColor, set by SetLabelStyle, are left as they were.
		/// </summary>
		private void SetLabelNoDataStyle(string text)
		{
			if (LabelControl == null)
				return;

			LabelControl.Text = text;
			LabelControl.FormattedText = null;
			LabelControl.VerticalOptions = LayoutOptions.Center;
			HorizontalOptions = LayoutOptions.Center;
			VerticalOptions = LayoutOptions.Center;
			BackgroundColor = Color.Transparent;
		}

		private void SetLabelStyle()
		{
			if (LabelControl == null)
				return;

			LabelControl.Text = null;
			// Builds a bold version line, then a newline at half the font size for a smaller gap,
			// then the heading and the description, each on its own line, all at the label's font
			// size.
			LabelControl.FormattedText = new FormattedString
			{
				Spans =
				{
					new Span
					{
						// Info is non-null here, because the change handler returns before this
						// point on null.
						Text = string.Format(Texts.VersionNo, Info.Version),
						FontAttributes = FontAttributes.Bold,
						FontSize = LabelControl.FontSize
					},
					new Span
					{
						Text = Environment.NewLine
					},
					new Span
					{
						Text = Environment.NewLine,
						FontSize = LabelControl.FontSize / 2
					},
					new Span
					{
						Text = Texts.UpdateAvailableWhatsNew,
						FontSize = LabelControl.FontSize
					},
					new Span
					{
						Text = Environment.NewLine
					},
					new Span
					{
						Text = Info.Description,
						FontSize = LabelControl.FontSize
					},
				}
			};
			// Unlike the no-data style, the label and the view both fill the width, align to the
			// top and use the page background color.
			LabelControl.HorizontalOptions = LayoutOptions.FillAndExpand;
			LabelControl.VerticalOptions = LayoutOptions.Start;
			LabelControl.BackgroundColor = AppStyles.ColorSet.MainPageBackgroundColor;

			HorizontalOptions = LayoutOptions.FillAndExpand;
			VerticalOptions = LayoutOptions.Start;
			BackgroundColor = AppStyles.ColorSet.MainPageBackgroundColor;
		}
	}
}
