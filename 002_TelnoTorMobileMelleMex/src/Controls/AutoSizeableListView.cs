namespace TelnoTor.Mobile.MelleMex.Controls
{
    using global::Xamarin.Forms;

    /// <summary>
    /// List view with settings that control a double reload of its content.
    /// </summary>
    public class AutoSizeableListView : ListView, IAutoSizeableListView
    {
        /// <summary>
        /// Is double reload required
        /// </summary>
        private bool _isDoubleReloadRequired = true;

        /// <summary>
        /// Double reload delay
        /// </summary>
        private int _doubleReloadDelay = 100;

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoSizeableListView" /> class.
        /// </summary>
        public AutoSizeableListView()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoSizeableListView" /> class.
        /// </summary>
        /// <param name="cachingStrategy">The cachingStrategy</param>
        public AutoSizeableListView(ListViewCachingStrategy cachingStrategy)
            : base(cachingStrategy)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether the is double reload required.
        /// </summary>
        public bool IsDoubleReloadRequired
        {
            get => _isDoubleReloadRequired;
            set
            {
                // Assigning the current value returns early, so PropertyChanged is raised only on
                // a real change.
                if (_isDoubleReloadRequired == value) return;
                _isDoubleReloadRequired = value;
                // OnPropertyChanged takes the caller's member name, so listeners see
                // IsDoubleReloadRequired.
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Get or sets the double reload delay
        /// </summary>
        public int DoubleReloadDelay
        {
            get => _doubleReloadDelay;
            set
            {
                // No range check: zero or negative values are stored as given. The default of 100
                // applies until this is set.
                if (_doubleReloadDelay == value) return;
                _doubleReloadDelay = value;
                OnPropertyChanged();
            }
        }
    }
}
