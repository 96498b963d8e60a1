namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	using System;
	using System.Threading.Tasks;
	using CrossPlatformServices;
	using Xamarin.Forms;

	/// <summary>
	/// Class GenericInputBehaviorBase.
	/// Implementa los <see cref="Xamarin.Forms.Behavior{TInput}" />
	/// </summary>
	/// <typeparam name="TInput">The type of the t input.</typeparam>
	/// <seealso cref="Xamarin.Forms.Behavior{TInput}" />
	internal abstract class GenericInputBehaviorBase<TInput> : Behavior<TInput> where TInput : BindableObject, Controls.ITextInput
	{
		#region Local Attributes

		/// <summary>
		/// True while an action is waiting. Text changes that arrive in that window are dropped, so
		/// at most one InputAction runs per wait.
		/// </summary>
		private bool isWaitingForChange;

		#endregion Local Attributes

		#region Methods

		/// <summary>
		/// Inputs the action.
		/// </summary>
		/// <param name="input">The input.</param>
		/// <param name="newTextValue">The new text value.</param>
		/// <param name="safeValue">The safe value.</param>
		protected abstract void InputAction(Controls.ITextInput input, string newTextValue, string safeValue);

		/// <summary>
		/// Executed when the <see cref="T:Xamarin.Forms.Behavior" /> has been attached to a <see cref="Xamarin.Forms.VisualElement" />. This method can be used to add additional setup code.
		/// </summary>
		/// <param name="bindable">The object to which the <see cref="T:Xamarin.Forms.Behavior" /> was attached.</param>
		protected override void OnAttachedTo(TInput bindable)
		{
			bindable.TextChanged += Bindable_TextChanged;
			bindable.BindingContextChanged += Bindable_BindingContextChanged;
			// The context is copied here and again whenever the control's binding context changes.
			BindingContext = bindable.BindingContext;
		}

		/// <summary>
		/// Keeps the behavior's binding context in step with the control's.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
		private void Bindable_BindingContextChanged(object sender, EventArgs e)
		{
			BindingContext = ((BindableObject)sender).BindingContext;
		}

		/// <summary>
		/// Handles the TextChanged event of the Bindable control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="TextChangedEventArgs" /> instance containing the event data.</param>
		private async void Bindable_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (isWaitingForChange)
			{
				return;
			}

			try
			{
				if (!(sender is Controls.ITextInput input))
				{
					return;
				}

				isWaitingForChange = true;
				// Text is read after the wait, so the action sees the latest text. Typing 'a',
				// 'b', 'c' within 900 ms gives one action with 'abc', and safeValue holds the text
				// before 'a'.
				await Task.Delay(900);

				// A TextChanged raised synchronously from inside InputAction finds the flag still
				// set and is ignored.
				InputAction(input, input.Text, e.OldTextValue);
			}
			catch (Exception exception)
			{
				ReportService.Report(exception);
			}
			finally
			{
				// Cleared even when the action throws, so later changes are not ignored for good.
				isWaitingForChange = false;
			}
		}

		/// <summary>
		/// Executed when the <see cref="T:Xamarin.Forms.Behavior" /> has been detached from a <see cref="Xamarin.Forms.VisualElement" />. This method can be used to add additional tear-down code.
		/// </summary>
		/// <param name="bindable">The object from which the <see cref="T:Xamarin.Forms.Behavior" /> was removed.</param>
		protected override void OnDetachingFrom(TInput bindable)
		{
			bindable.TextChanged -= Bindable_TextChanged;
			bindable.BindingContextChanged -= Bindable_BindingContextChanged;
		}

		#endregion Methods
	}
}
