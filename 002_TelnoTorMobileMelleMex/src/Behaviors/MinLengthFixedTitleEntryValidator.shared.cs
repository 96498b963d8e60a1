namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	using Controls;

	/// <summary>
	/// Class MinLengthFixedTitleEntryValidator.
	/// Implements the <see cref="Xamarin.Forms.Behavior{MelleMex.Controls.FixedTitleEntry}" />
	/// </summary>
	/// <seealso cref="Xamarin.Forms.Behavior{MelleMex.Controls.FixedTitleEntry}" />
	internal class MinLengthFixedTitleEntryValidator : MinLengthInputValidatorBase<FixedTitleEntry>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MinLengthFixedTitleEntryValidator"/> class.
		/// </summary>
		public MinLengthFixedTitleEntryValidator() : base()
		{
		}
	}
}
