namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	using Controls;

	/// <summary>
	/// Class MinLengthEntryValidator.
	/// Implements the <see cref="Xamarin.Forms.Behavior{MelleMex.Controls.ExtendedEntry}" />
	/// </summary>
	/// <seealso cref="Xamarin.Forms.Behavior{MelleMex.Controls.ExtendedEntry}" />
	internal class MinLengthEntryValidator : MinLengthInputValidatorBase<ExtendedEntry>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MinLengthEntryValidator"/> class.
		/// </summary>
		public MinLengthEntryValidator() : base()
		{
		}
	}
}
