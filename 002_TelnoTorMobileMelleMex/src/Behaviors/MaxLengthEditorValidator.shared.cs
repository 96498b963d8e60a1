namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	using Controls;

	/// <summary>
	/// Cuts an editor's text to MaxLength once typing pauses.
	/// </summary>
	internal class MaxLengthEditorValidator : MaxLengthGenericInputBehavior<ExtendedEditor>
	{
		public MaxLengthEditorValidator() : base()
		{
		}
	}
}
