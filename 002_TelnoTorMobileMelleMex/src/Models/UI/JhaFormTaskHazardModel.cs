/*
 * Wraps the task hazard business object so its three text fields notify bindings when they change,
 * and so two instances compare by content rather than by reference. The new properties hide the
 * base ones, so code holding the object typed as JhaFormTaskHazard sets the base properties
 * directly and raises no PropertyChanged.
 */
namespace TelnoTor.Mobile.MelleMex.Models.UI
{
	using TelnoTor.Mobile.BusinessObjects;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;

	public class JhaFormTaskHazardModel : JhaFormTaskHazard, IEquatable<JhaFormTaskHazardModel>, INotifyPropertyChanged
	{
		public new string Task
		{
			get
			{
				return base.Task;
			}
			set
			{
				if (!string.Equals(Task, value))
				{
					base.Task = value;
					OnPropertyChanged( nameof( Task ) );
				}
			}
		}
		public new string PotentialHazards
		{
			get
			{
				return base.PotentialHazards;
			}
			set
			{
				if (!string.Equals(PotentialHazards, value))
				{
					base.PotentialHazards = value;
					OnPropertyChanged( nameof( PotentialHazards ) );
				}
			}
		}
		public new string Solutions
		{
			get
			{
				return base.Solutions;
			}
			set
			{
				if (!string.Equals(Solutions, value))
				{
					base.Solutions = value;
					OnPropertyChanged( nameof( Solutions ) );
				}
			}
		}

		public override bool Equals(object obj)
		{
			return (obj is JhaFormTaskHazardModel) ? Equals(obj as JhaFormTaskHazardModel) : base.Equals(obj);
		}

		public static bool operator ==(JhaFormTaskHazardModel first, JhaFormTaskHazardModel second)
		{
			// A null left side equals only a null right side; otherwise the instance Equals
			// returns false for a null right side.
			return object.ReferenceEquals( first, null ) ? object.ReferenceEquals( second, null ) : first.Equals( second );
		}

		public static bool operator !=(JhaFormTaskHazardModel first, JhaFormTaskHazardModel second)
		{
			return !(first == second);
		}

		public bool Equals(JhaFormTaskHazardModel other)
		{
			if (object.ReferenceEquals( other, null ))
			{
				return false;
			}

			if (object.ReferenceEquals( this, other ))
			{
				return true;
			}

			// object.Equals treats two nulls as equal, which matches GetHashCode skipping null
			// fields.
			return object.Equals( Task, other.Task ) &&
				   object.Equals( PotentialHazards, other.PotentialHazards ) &&
				   object.Equals( Solutions, other.Solutions );
		}

		public override int GetHashCode()
		{
			// Fields are folded in order as hash*53 ^ fieldHash; with only Task set to a string
			// hashing to 1, the result is 47*53 ^ 1 = 2491 ^ 1 = 2490.
			var hashCode = 47;

			if (Task != null)
			{
				hashCode = hashCode * 53 ^ EqualityComparer<string>.Default.GetHashCode( Task );
			}

			if (PotentialHazards != null)
			{
				hashCode = hashCode * 53 ^ EqualityComparer<string>.Default.GetHashCode( PotentialHazards );
			}

			if (Solutions != null)
			{
				hashCode = hashCode * 53 ^ EqualityComparer<string>.Default.GetHashCode( Solutions );
			}

			return hashCode;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged( string propertyName )
		{
			PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( propertyName ) );
		}
	}
}
