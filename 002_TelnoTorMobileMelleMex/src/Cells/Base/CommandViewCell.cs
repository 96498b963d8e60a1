/*
 * View cell that only exposes a bindable command property, which it never executes itself, so any
 * invoking must happen elsewhere.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Cells.Base
{
	public class CommandViewCell : ViewCell
	{
		public static readonly BindableProperty CommandProperty =
			BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CommandViewCell));

		public ICommand Command
		{
			get => (ICommand)GetValue(CommandProperty);
			set
			{
				if (Equals(Command, value)) return;
				SetValue(CommandProperty, value);
				OnPropertyChanged(nameof(Command));
			}
		}
	}
}
