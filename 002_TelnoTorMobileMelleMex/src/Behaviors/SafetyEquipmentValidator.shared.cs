namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	using Controls;
	using ViewModels.Job;

	/// <summary>
	/// Class SafetyEquipmentValidator.
	/// Implements the <see cref="Behaviors.FixedSwitchValidator" />
	/// </summary>
	/// <seealso cref="Behaviors.FixedSwitchValidator" />
	internal class SafetyEquipmentValidator : FixedSwitchValidator
	{
		#region Properties

		/// <summary>
		/// Gets a value indicating whether this instance is valid.
		/// </summary>
		/// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
		public override bool IsValid => (control?.BindingContext as JhaFormViewModel)?.JhaFormHasSafetyIssues ?? false;

		#endregion Properties
	}
}
