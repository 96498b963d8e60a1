/*
 * Adds a selection flag to the resolution model so a list can bind to it, raising PropertyChanged
 * only when Selected actually changes value.
 */
namespace TelnoTor.Mobile.MelleMex.Models.UI
{
	using System.ComponentModel;
	using SQL;
	using Base;

	public class ResolutionUiModel : ResolutionModel, ISelectableUiModel, INotifyPropertyChanged
	{
		public bool Selected
		{
			get => _selected;
			set
			{
				if (_selected != value)
				{
					_selected = value;
					OnPropertyChanged( nameof( Selected ) );
				}
			}
		}

		private bool _selected;

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged( string propertyName )
		{
			PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( propertyName ) );
		}
	}
}
