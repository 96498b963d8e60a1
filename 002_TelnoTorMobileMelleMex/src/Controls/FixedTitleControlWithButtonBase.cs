/*
 * Builds the button-and-counter part of a fixed-title control that shows a content view of type
 * TView. Bindable properties hold the button's image, text, command, visibility and enabled state,
 * plus the counter's text and visibility. The button and counter are created with this control as
 * their BindingContext, so they follow those properties through bindings. AddColumns appends two
 * auto-width columns. FinishColumnLayout then puts the counter in the second-to-last column and
 * the button in the last, both in row 1. The counter is created lazily, either in CreateControl or
 * the first time IsCounterVisible turns true.
 */
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Styles;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
	public abstract class FixedTitleControlWithButtonBase<TView> : FixedTitleControlBase<TView>
		where TView : View
	{
		public static readonly BindableProperty ImageProperty =
			BindableProperty.Create( nameof( Image ),
									 typeof( FileImageSource ),
									 typeof( FixedTitleControlWithButtonBase<> ) );

		public static readonly BindableProperty CommandProperty =
			BindableProperty.Create( nameof( Command ),
									 typeof( ICommand ),
									 typeof( FixedTitleControlWithButtonBase<> ) );

		public static readonly BindableProperty CommandParameterProperty =
			BindableProperty.Create( nameof( CommandParameter ),
									 typeof( object ),
									 typeof( FixedTitleControlWithButtonBase<> ) );

		/// <summary>
		/// The button is visible by default, so setting only ButtonText or Image is enough to show
		/// it.
		/// </summary>
		public static readonly BindableProperty IsButtonVisibleProperty =
			BindableProperty.Create( nameof( IsButtonVisible ),
									 typeof( bool ),
									 typeof( FixedTitleControlWithButtonBase<> ), true );

		public static readonly BindableProperty ButtonTextProperty =
			BindableProperty.Create( nameof( ButtonText ),
									 typeof( string ),
									 typeof( FixedTitleControlWithButtonBase<> ) );

		public static readonly BindableProperty CounterTextProperty =
			BindableProperty.Create( nameof( CounterText ),
									 typeof( string ),
									 typeof( FixedTitleControlWithButtonBase<> ) );
		/// <summary>
		/// The counter is hidden by default, and changes to this value go through
		/// OnIsCounterVisiblePropertyChanged, which may create the counter.
		/// </summary>
		public static readonly BindableProperty IsCounterVisibleProperty =
			BindableProperty.Create( nameof( IsCounterVisible ),
									 typeof( bool ),
									 typeof( FixedTitleControlWithButtonBase<> ),
									 false, BindingMode.OneWay,
									 propertyChanged: OnIsCounterVisiblePropertyChanged );

		/// <summary>
		/// Defaults to true; GetButton turns this value into the button's InputTransparent and
		/// Opacity through converters.
		/// </summary>
		public static readonly BindableProperty IsButtonEnabledProperty =
			BindableProperty.Create( nameof( IsButtonEnabled ), typeof( bool ), typeof( FixedTitleControlWithButtonBase<> ), true );

		/// <summary>
		/// Both stay null until CreateButtonControl or CreateCounterControl runs, so every member
		/// that reads them checks for null first, except Clicked.
		/// </summary>
		private ExtendedButton _buttonControl;
		private Label _counterControl;

		protected ExtendedButton ButtonControl
		{
			get => _buttonControl;
			set
			{
				if ( Equals( _buttonControl, value ) ) return;
				_buttonControl = value;
				OnPropertyChanged( nameof( ButtonControl ) );
			}
		}

		/// <summary>
		/// The counter is built on the first change to visible, and only toggled on later changes.
		/// So a counter that is never shown costs no Label.
		/// </summary>
		private static void OnIsCounterVisiblePropertyChanged( BindableObject bindable, object oldValue, object newValue )
		{
			var oldBool = (bool)oldValue;
			var newBool = (bool)newValue;
			if ( oldBool == newBool ) return;
			var control = (FixedTitleControlWithButtonBase<TView>)bindable;
			// After this call the Label has been added to Children and placed in its column, so it
			// is ready to be shown.
			if ( control.CounterControl == null ) control.CreateCounterControl();
			control.CounterControl.IsVisible = newBool;
		}
		public FileImageSource Image
		{
			get => (FileImageSource)GetValue( ImageProperty );
			set
			{
				if ( Equals( Image, value ) ) return;
				SetValue( ImageProperty, value );
				OnPropertyChanged( nameof( Image ) );
			}
		}

		public ICommand Command
		{
			get => (ICommand)GetValue( CommandProperty );
			set
			{
				if ( Equals( Command, value ) ) return;
				SetValue( CommandProperty, value );
				OnPropertyChanged( nameof( Command ) );
			}
		}

		public object CommandParameter
		{
			get => GetValue( CommandParameterProperty );
			set
			{
				if ( Equals( CommandParameter, value ) ) return;
				SetValue( CommandParameterProperty, value );
				OnPropertyChanged( nameof( CommandParameter ) );
			}
		}

		public bool IsButtonVisible
		{
			get => (bool)GetValue( IsButtonVisibleProperty );
			set
			{
				if ( IsButtonVisible == value ) return;
				SetValue( IsButtonVisibleProperty, value );
				OnPropertyChanged( nameof( IsButtonVisible ) );
			}
		}

		public string ButtonText
		{
			get => (string)GetValue( ButtonTextProperty );
			set
			{
				if ( string.Equals( ButtonText, value, StringComparison.Ordinal ) ) return;
				SetValue( ButtonTextProperty, value );
				OnPropertyChanged( nameof( ButtonText ) );
			}
		}

		public string CounterText
		{
			get => (string)GetValue( CounterTextProperty );
			set
			{
				if ( string.Equals( CounterText, value, StringComparison.Ordinal ) ) return;
				SetValue( CounterTextProperty, value );
				OnPropertyChanged( nameof( CounterText ) );
			}
		}

		public bool IsCounterVisible
		{
			get => (bool)GetValue( IsCounterVisibleProperty );
			set
			{
				if ( IsCounterVisible == value ) return;
				SetValue( IsCounterVisibleProperty, value );
				OnPropertyChanged( nameof( IsCounterVisible ) );
			}
		}

		public bool IsButtonEnabled
		{
			get => (bool)GetValue( IsButtonEnabledProperty );
			set
			{
				if ( IsButtonEnabled == value ) return;
				SetValue( IsButtonEnabledProperty, value );
				OnPropertyChanged( nameof( IsButtonEnabled ) );
			}
		}

		/// <summary>
		/// The base columns come first, so the last two indices are always these two Auto columns,
		/// which the Set...Column methods count back from.
		/// </summary>
		protected override void AddColumns()
		{
			base.AddColumns();
			ColumnDefinitions.Add( new ColumnDefinition { Width = GridLength.Auto } );
			ColumnDefinitions.Add( new ColumnDefinition { Width = GridLength.Auto } );
		}

		/// <summary>
		/// Forwards the subscription to the button. Subscribing before CreateControl has built
		/// ButtonControl dereferences null, so handlers must be attached after creation.
		/// </summary>
		public virtual event EventHandler Clicked
		{
			add => ButtonControl.Clicked += value;
			remove => ButtonControl.Clicked -= value;
		}

		protected Label CounterControl
		{
			get => _counterControl;
			set
			{
				if ( Equals( _counterControl, value ) ) return;
				_counterControl = value;
				OnPropertyChanged( nameof( CounterControl ) );
			}
		}

		/// <summary>
		/// The column indices come from ColumnDefinitions.Count, so this must run after AddColumns.
		/// It can run again and will move the existing controls to the same columns.
		/// </summary>
		protected override void FinishColumnLayout()
		{
			SetButtonControlColumn();
			SetCounterControlColumn();
			SetUnderlineColumnSpan();
		}

		/// <summary>
		/// Each binding uses a property name of this control as its path, and BindingContext is
		/// this control. Setting, for example, ButtonText therefore updates Button.Text directly.
		/// </summary>
		protected virtual ExtendedButton GetButton()
		{
			var button = new ExtendedButton
			{
				BindingContext = this,
				Style = AppStyles.GetStyle( "FixedButtonStyle" ),
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			button.SetBinding( Button.ImageSourceProperty, nameof( Image ) );
			button.SetBinding( Button.CommandProperty, nameof( Command ) );
			button.SetBinding( Button.CommandParameterProperty, nameof( CommandParameter ) );
			button.SetBinding( VisualElement.IsVisibleProperty, nameof( IsButtonVisible ) );
			button.SetBinding( Button.TextProperty, nameof( ButtonText ) );
			// Both bindings read IsButtonEnabled, so a disabled button ignores touches and changes
			// its opacity through converters looked up from AppStyles by key.
			button.SetBinding( VisualElement.InputTransparentProperty, nameof( IsButtonEnabled ), converter: AppStyles.GetConverter( "cnvInvBool" ) );
			button.SetBinding( VisualElement.OpacityProperty, nameof( IsButtonEnabled ), converter: AppStyles.GetConverter( "cnvDisabledControl" ) );
			return button;
		}

		protected virtual void CreateButtonControl()
		{
			ButtonControl = GetButton();
			// Row 1 places the button beside the content. The column is assigned later, in
			// SetButtonControlColumn.
			Grid.SetRow( ButtonControl, 1 );
			Children.Add( ButtonControl );
		}

		protected virtual void SetButtonControlColumn()
		{
			if ( ButtonControl != null )
			{
				// If AddColumns left 3 columns, the button goes in column 2, the last Auto column.
				Grid.SetColumn( ButtonControl, ColumnDefinitions.Count - 1 );
			}
		}

		protected virtual void CreateCounterControl()
		{
			var counterControl = new Label()
			{
				BindingContext = this,
                HorizontalOptions = LayoutOptions.End,
            };
			CounterControl = counterControl;
			CounterControl.SetBinding( Label.TextProperty, nameof( CounterText ) );
			CounterControl.SetStyleWithClass( StyleKeys.FixedTitleWithLabelAndButtonControlStyle );
			Grid.SetRow( CounterControl, 1 );
			// When the counter is created late through OnIsCounterVisiblePropertyChanged, the
			// earlier layout pass did not see it, so the column layout is run again to place it.
			FinishColumnLayout();
			Children.Add( CounterControl );
		}

		protected virtual void SetCounterControlColumn()
		{
			if (CounterControl != null)
			{
				// If AddColumns left 3 columns, the counter goes in column 1, just left of the
				// button.
				Grid.SetColumn(CounterControl, ColumnDefinitions.Count - 2);
			}
		}

		/// <summary>
		/// The button always exists after this call. The counter is built here only if it was
		/// already marked visible; otherwise it waits for the property callback.
		/// </summary>
		protected override void CreateControl()
		{
			CreateButtonControl();
			if ( IsCounterVisible ) CreateCounterControl();
		}
	}
}
