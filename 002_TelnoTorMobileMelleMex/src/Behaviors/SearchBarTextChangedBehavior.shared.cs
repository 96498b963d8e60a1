namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	using System;
	using System.Windows.Input;
	using Xamarin.Forms;

	/// <summary>
	/// Runs Command with the new text on every change, with no delay, unlike the waiting input
	/// behaviors.
	/// </summary>
	public class SearchBarTextChangedBehavior : Behavior<SearchBar>
	{
		#region Local Attributes

		/// <summary>
		/// Backs AssociatedObject. It is null while detached.
		/// </summary>
		private SearchBar associatedObject;

		#endregion Local Attributes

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

		/// <summary>
		/// The converter property
		/// </summary>
		public static readonly BindableProperty InputConverterProperty = BindableProperty.Create(
			nameof(Converter),
			typeof(IValueConverter),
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

		/// <summary>
		/// Gets or sets the converter.
		/// </summary>
		/// <value>The converter.</value>
		public IValueConverter Converter
		{
			get => (IValueConverter)GetValue(InputConverterProperty);
			set
			{
				if (Equals(Converter, value))
				{
					return;
				}

				SetValue(InputConverterProperty, value);
				OnPropertyChanged(nameof(Converter));
			}
		}

		/// <summary>
		/// Gets the associated object.
		/// </summary>
		/// <value>The associated object.</value>
		public SearchBar AssociatedObject
		{
			get => associatedObject;
			private set
			{
				if (Equals(associatedObject, value))
				{
					return;
				}

				associatedObject = value;
				OnPropertyChanged(nameof(AssociatedObject));
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Executed when the <see cref="T:Xamarin.Forms.Behavior" /> has been attached to a <see cref="Xamarin.Forms.VisualElement" />. This method can be used to add additional setup code.
		/// </summary>
		/// <param name="bindable">The object to which the <see cref="T:Xamarin.Forms.Behavior" /> was attached.</param>
		protected override void OnAttachedTo(SearchBar bindable)
		{
			base.OnAttachedTo(bindable);

			// Kept so OnBindingContextChanged can copy the bar's context.
			AssociatedObject = bindable;
			// Behaviors do not inherit a binding context in Xamarin.Forms, so the bar's context is
			// copied to let Command bindings resolve. A context already set before attach is
			// copied only when it next changes.
			bindable.BindingContextChanged += OnBindingContextChanged;
			bindable.TextChanged += OnTextChanged;
		}

		/// <summary>
		/// Called when [text changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="TextChangedEventArgs" /> instance containing the event data.</param>
		private void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			if (Command == null)
			{
				return;
			}

			// NewTextValue goes through as is. It may be empty when the bar is cleared.
			if (Command.CanExecute(e.NewTextValue))
			{
				Command.Execute(e.NewTextValue);
			}
		}

		/// <summary>
		/// Executed when the <see cref="T:Xamarin.Forms.Behavior" /> has been detached from a <see cref="Xamarin.Forms.VisualElement" />. This method can be used to add additional tear-down code.
		/// </summary>
		/// <param name="bindable">The object from which the <see cref="T:Xamarin.Forms.Behavior" /> was removed.</param>
		protected override void OnDetachingFrom(SearchBar bindable)
		{
			base.OnDetachingFrom(bindable);

			bindable.BindingContextChanged -= OnBindingContextChanged;
			bindable.TextChanged -= OnTextChanged;

			// Cleared after unsubscribing, so no handler runs with a null AssociatedObject.
			AssociatedObject = null;
		}

		/// <summary>
		/// Called when [binding context changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
		private void OnBindingContextChanged(object sender, EventArgs e)
		{
			OnBindingContextChanged();
		}

		/// <summary>
		/// Called when [binding context changed].
		/// </summary>
		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			// AssociatedObject must be set here; a call while detached throws
			// NullReferenceException. Assigning BindingContext re-enters this override once. The
			// second assignment carries the same value and changes nothing.
			BindingContext = AssociatedObject.BindingContext;
		}

		#endregion Methods
	}
}
