namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	using System;
	using Controls;

	/// <summary>
	/// Class TextPercentFormatBehaviorBase.
	/// </summary>
	/// <typeparam name="TInput">The type of the t input.</typeparam>
	/// <seealso cref="DecimalTextFormatBehaviorBase{TInput}" />
	internal class TextPercentFormatBehaviorBase<TInput> : DecimalTextFormatBehaviorBase<TInput> where TInput : Xamarin.Forms.BindableObject, ITextInput
	{
		#region Methods

		/// <summary>
		/// Format de text
		/// </summary>
		/// <param name="text">the text to format</param>
		/// <returns>the formated text</returns>
		protected override string Format(string text)
		{
			// The percent sign is stripped before the decimal formatting, so '50%' and '50' are
			// treated alike.
			string dirtyPercentage = text?.Replace("%", string.Empty);
			// Parsing uses the current culture and throws on null or non-numeric text.
			decimal percentage = decimal.Parse(base.Format(dirtyPercentage));

			// Clamped to the range -100 to 100: '150%' becomes '100.00%' and '-120' becomes
			// '-100.00%'.
			if (percentage > 100)
			{
				percentage = 100.00M;
			}
			else 
			if (percentage < -100)
			{
				percentage = -100.00M;
			}

			return $"{percentage}%";
		}

		#endregion Methods

		/// <summary>
		/// Initializes a new instance of the <see cref="TextPercentFormatBehaviorBase{TInput}" /> class.
		/// </summary>
		public TextPercentFormatBehaviorBase() : base()
		{
		}
	}
}
