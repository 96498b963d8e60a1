namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	using Controls;

	/// <summary>
	/// Class LengthFixedTitleEntryValidator.
	/// Implements the <see cref="Xamarin.Forms.Behavior{MelleMex.Controls.FixedTitleEntry}" />
	/// </summary>
	/// <seealso cref="Xamarin.Forms.Behavior{MelleMex.Controls.FixedTitleEntry}" />
	internal class LengthFixedTitleEntryValidator : LengthEntryValidatorBase<FixedTitleEntry>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LengthFixedTitleEntryValidator"/> class.
		/// </summary>
		public LengthFixedTitleEntryValidator() : base()
		{
		}
	}
}
