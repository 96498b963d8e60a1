using System.Text.RegularExpressions;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
	/// <summary>
	/// Holds a shared compiled-once pattern for checking e-mail addresses.
	/// </summary>
	public class EmailValidationHelper
	{
		/// <summary>
		/// Specialized regular expression for validating email addresses (that with maximum compatibility with the RFC 2822 standard)
		/// </summary>
		/// <remarks>
		/// One caveat is that the standard requires a domain to have "at least one dot" in it. 
		/// You can see this in the regular expression:
		/// (\.[a-z][a-z0-9]+)+
		/// 
		/// In short it means that trusting backends/APIs/etc. forv receiving email like "john.doe@mydomain"
		/// This is not only true for email addresses but for domains as well (sometimes internet providers have only servers available with IP addresses...). 
		/// However, this might be utterly unexpected from the users perspective, chances are high that they find the formerly expected i-am-a-user@mylaptop
		/// creating an invalid address.
		/// 
		/// http://www.techmaish.com/validate-email-address-using-regular-expression-with-c-example/
		/// </remarks>
		public readonly static Regex EmailAddress = new Regex(@"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
													@"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$", RegexOptions.IgnoreCase);
	}
}
