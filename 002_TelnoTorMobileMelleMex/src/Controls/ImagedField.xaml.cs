/*
 * Builds a tappable row from a XAML-defined image and label and exposes an image source, text,
 * command and command parameter as bindable properties. The constructor loads the XAML and then
 * attaches a tap recognizer. That recognizer is bound to this control's own Command and
 * CommandParameter, so a tap anywhere on the layout invokes whatever command is currently set.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace TelnoTor.Mobile.MelleMex.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ImagedField : StackLayout
	{
		/// <summary>
		/// Each property defaults to null and uses two-way binding unless a binding says otherwise,
		/// so a source can receive values written here.
		/// </summary>
		public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(FileImageSource), typeof(ImagedField), null, BindingMode.TwoWay);
		public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ImagedField), null, BindingMode.TwoWay);
		public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ImagedField), null, BindingMode.TwoWay);
		public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(ImagedField), null, BindingMode.TwoWay);

		public FileImageSource Image
		{
			get => (FileImageSource)GetValue(ImageProperty);
			set
			{
				// An equal value returns early, so no change notification is raised for it.
				if (Equals(this.Image, value))
				{
					return;
				}

				SetValue(ImageProperty, value);
				OnPropertyChanged(nameof(this.Image));
			}
		}

		public string Text
		{
			get => (string)GetValue(TextProperty);
			set
			{
				// Comparison is by content, so identical text in a new string, or null replacing
				// null, counts as unchanged.
				if (string.Equals(this.Text, value))
				{
					return;
				}

				SetValue(TextProperty, value);

				OnPropertyChanged(nameof(this.Text));
			}
		}

		public ICommand Command
		{
			get => (ICommand)GetValue(CommandProperty);
			set
			{
				if (Equals(this.Command, value))
				{
					return;
				}

				SetValue(CommandProperty, value);
				OnPropertyChanged(nameof(this.Command));
			}
		}

		public object CommandParameter
		{
			get => GetValue(CommandParameterProperty);
			set
			{
				if (Equals(this.CommandParameter, value))
				{
					return;
				}

				SetValue(CommandParameterProperty, value);
				OnPropertyChanged(nameof(this.CommandParameter));
			}
		}

		/// <summary>
		/// These expose the named elements that InitializeComponent creates from the XAML.
		/// </summary>
		public Image ImageView => this.image;
		public Label LabelView => this.label;

		public ImagedField()
		{
			this.InitializeComponent();
			this.BindToCommandProperty();
		}

		protected virtual void BindToCommandProperty()
		{
			// The binding context is set to this control rather than inherited. Its bindings
			// therefore read this control's Command and CommandParameter, and later changes to
			// them still apply.
			var command = new TapGestureRecognizer()
			{
				BindingContext = this
			};

			command.SetBinding(TapGestureRecognizer.CommandProperty, nameof(this.Command));
			command.SetBinding(TapGestureRecognizer.CommandParameterProperty, nameof(this.CommandParameter));

			this.GestureRecognizers.Add(command);
		}
	}
}
