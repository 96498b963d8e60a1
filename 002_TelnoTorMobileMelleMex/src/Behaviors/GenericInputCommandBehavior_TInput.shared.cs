namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	using System.Windows.Input;
	using Xamarin.Forms;

	/// <summary>
	/// Class GenericInputCommandBehavior.
	/// Implements the <see cref="GenericInputBehaviorBase{TInput}" />
	/// </summary>
	/// <typeparam name="TInput">The type of the t input.</typeparam>
	/// <seealso cref="GenericInputBehaviorBase{TInput}" />
	internal class GenericInputCommandBehavior<TInput> : GenericInputBehaviorBase<TInput> where TInput : BindableObject, Controls.ITextInput
	{
		#region Bindable Properties

		/// <summary>
		/// The command property
		/// </summary>
		public static readonly BindableProperty CommandProperty = BindableProperty.Create(
			nameof(Command),
			typeof(ICommand),
			typeof(SearchBarTextChangedBehavior),
			null,
			BindingMode.OneWay);

		#endregion Bindable Properties

		#region Properties

		/// <summary>
		/// Gets or sets the command.
		/// </summary>
		/// <value>The command.</value>
		public ICommand Command
		{
			get => (ICommand)GetValue(CommandProperty);
			set
			{
				// An equal command is skipped, so no change notification fires.
				if (Equals(Command, value))
				{
					return;
				}

				SetValue(CommandProperty, value);
				OnPropertyChanged(nameof(Command));
			}
		}

		#endregion Properties

		/// <summary>
		/// Initializes a new instance of the <see cref="GenericInputCommandBehavior{TInput}" /> class.
		/// </summary>
		public GenericInputCommandBehavior() : base()
		{
		}

		#region Methods

		/// <summary>
		/// Inputs the action.
		/// </summary>
		/// <param name="input">The input.</param>
		/// <param name="newTextValue">The new text value.</param>
		/// <param name="safeValue">The safe value.</param>
		protected override void InputAction(Controls.ITextInput input, string newTextValue, string safeValue)
		{
			// With no command bound, the text from the wait is dropped.
			if (Command == null)
			{
				return;
			}

			// The same post-wait text goes to CanExecute and Execute, so a command can reject it.
			// safeValue is not passed on.
			if (Command.CanExecute(newTextValue))
			{
				Command.Execute(newTextValue);
			}
		}

		#endregion Methods
	}
}
