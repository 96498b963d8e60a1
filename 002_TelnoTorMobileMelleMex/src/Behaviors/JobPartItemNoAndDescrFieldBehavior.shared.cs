/*
 * Switches a FixedTitleWithButton between a placeholder style and its default style based on its
 * title. While the control's title is empty or equals this behavior's Title, the placeholder style
 * applies; the first other title sets the default style and stops the watching.
 */
using System;
using System.ComponentModel;
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	internal class JobPartItemNoAndDescrFieldBehavior : Behavior<FixedTitleWithButton>
	{
		private string title;

		public string Title
		{
			get => title;
			set
			{
				if (string.Equals(title, value, StringComparison.Ordinal))
				{
					return;
				}

				title = value;
				OnPropertyChanged();
			}
		}

		public JobPartItemNoAndDescrFieldBehavior(string title)
		{
			Title = title;
		}

		protected override void OnAttachedTo(FixedTitleWithButton bindable)
		{
			base.OnAttachedTo(bindable);

			bindable.PropertyChanged += OnControlPropertyChanged;
		}

		protected override void OnDetachingFrom(FixedTitleWithButton bindable)
		{
			base.OnDetachingFrom(bindable);

			bindable.PropertyChanged -= OnControlPropertyChanged;
		}

		private void OnControlPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName != FixedTitle.TitleProperty.PropertyName)
			{
				return;
			}

			if (!(sender is FixedTitleWithButton control))
			{
				return;
			}

			// For example, with Title "Item", a control title of "" or "Item" keeps the
			// placeholder style.
			if (string.IsNullOrEmpty(control.Title) || string.Equals(control.Title, Title))
			{
				control.Style = AppStyles.GetStyle(nameof(StyleKeys.JobPartItemNoAndDescrPlaceholderStyle));

				return;
			}

			control.Style = AppStyles.GetStyle<FixedTitleWithButton>();
			// After this unsubscribe, later title changes, even back to empty, no longer bring
			// back the placeholder style.
			control.PropertyChanged -= OnControlPropertyChanged;
		}
	}
}
