namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	using Controls;

	/// <summary>
	/// Class LengthEntryValidator.
	/// Implements the <see cref="Xamarin.Forms.Behavior{MelleMex.Controls.ExtendedEntry}" />
	/// </summary>
	/// <seealso cref="Xamarin.Forms.Behavior{MelleMex.Controls.ExtendedEntry}" />
	internal class LengthEntryValidator : LengthEntryValidatorBase<ExtendedEntry>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LengthEntryValidator"/> class.
		/// </summary>
		public LengthEntryValidator() : base()
		{
		}
	}
}
