/*
 * Content view that runs a bindable command when tapped and passes its binding context as the
 * parameter.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Cells.Base
{
	public class CommandView : CustomContentView
	{
		public static readonly BindableProperty CommandProperty =
			BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CommandView));

		public ICommand Command
		{
			get { return (ICommand)GetValue(CommandProperty); }
			set
			{
				if (Equals(Command, value)) return;
				SetValue(CommandProperty, value);
				OnPropertyChanged(nameof(Command));
			}
		}

		protected override void OnTapped()
		{
			base.OnTapped();
			// With no command bound, the tap does nothing, and CanExecute is never checked.
			Command?.Execute(BindingContext);
		}
	}
}
