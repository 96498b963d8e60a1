namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	using Controls;

	/// <summary>
	/// Class FixedTitleEntryCommandBehavior.
	/// Implements the <see cref="GenericInputCommandBehavior{MelleMex.Controls.FixedTitleEntry}" />
	/// </summary>
	/// <seealso cref="GenericInputCommandBehavior{MelleMex.Controls.FixedTitleEntry}" />
	internal class FixedTitleEntryCommandBehavior : GenericInputCommandBehavior<FixedTitleEntry>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FixedTitleEntryCommandBehavior"/> class.
		/// </summary>
		public FixedTitleEntryCommandBehavior() : base()
		{
		}
	}
}
