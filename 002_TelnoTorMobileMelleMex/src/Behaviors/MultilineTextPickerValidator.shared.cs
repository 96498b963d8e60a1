namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	using Controls;

	/// <summary>
	/// Class MultilineTextPickerValidator.
	/// Implements the <see cref="ExtendedPickerValidator" />
	/// </summary>
	/// <seealso cref="ExtendedPickerValidator" />
	internal class MultilineTextPickerValidator : ExtendedPickerValidator
	{
		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="MultilineTextPickerValidator" /> class.
		/// </summary>
		public MultilineTextPickerValidator() : base()
		{
		}

		#endregion Construction
	}
}
