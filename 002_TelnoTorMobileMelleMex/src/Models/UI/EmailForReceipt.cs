/*
 * Holds one receipt email address together with a checked flag and a locally-added flag. Each
 * setter stores the value and raises PropertyChanged only when it differs from the stored one, so
 * bound views refresh without redundant notifications.
 */
namespace TelnoTor.Mobile.MelleMex.Models.UI
{
	using System.ComponentModel;

	public class EmailForReceipt : INotifyPropertyChanged
	{
		public string Email
		{
			get => _email;
			set
			{
				// Static string.Equals compares ordinally and case-sensitively, so changing only
				// letter case still notifies; two nulls count as equal.
				if (!string.Equals( _email, value ))
				{
					_email = value;
					OnPropertyChanged( nameof( Email ) );
				}
			}
		}
		public bool IsChecked
		{
			get => _isChecked;
			set
			{
				if (_isChecked != value)
				{
					_isChecked = value;
					OnPropertyChanged( nameof( IsChecked ) );
				}
			}
		}
		public bool IsLocallyAdded
		{
			get => _isLocallyAdded;
			set
			{
				if (_isLocallyAdded != value)
				{
					_isLocallyAdded = value;
					OnPropertyChanged( nameof( IsLocallyAdded ) );
				}
			}
		}

		private string _email;
		private bool _isChecked;
		private bool _isLocallyAdded;

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged( string propertyName )
		{
			PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( propertyName ) );
		}
	}
}
