namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	using Controls;

	/// <summary>
	/// Cuts an entry's text to MaxLength once typing pauses.
	/// </summary>
	internal class MaxLengthEntryBehavior : MaxLengthGenericInputBehavior<ExtendedEntry>
	{
		public MaxLengthEntryBehavior() : base()
		{
		}
	}
}
