using System.Windows;
using System.ComponentModel;


using System.Windows.Media.Animation;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Settings that control the layout of the event titles.
	/// </summary>

	[DesignTimeVisible(false)]
	public class EventTitleLayoutSettings : FrameworkElement
	{
		#region Members

		private XamTimeline _timeline;

		#endregion Members

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the EventTitleLayoutSettings
		/// </summary>
		public EventTitleLayoutSettings()
		{

		}

		#endregion Constructors

		#region Dependency Properties

		#region HorizontalOffsetProperty

		/// <summary>
		/// Identifies the <see cref="HorizontalOffset"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.Register("HorizontalOffset", typeof(double), typeof(EventTitleLayoutSettings),
			new PropertyMetadata(10d, OnHorizontalOffsetChanged));

		/// <summary>
		/// Gets or sets the horizontal space added to each event title.
		/// </summary>
		public double HorizontalOffset
		{
			get
			{
				return (double)this.GetValue(EventTitleLayoutSettings.HorizontalOffsetProperty);
			}
			set
			{
				this.SetValue(EventTitleLayoutSettings.HorizontalOffsetProperty, value);
			}
		}
		private static void OnHorizontalOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as EventTitleLayoutSettings).OnHorizontalOffsetChanged((double)e.OldValue, (double)e.NewValue);
		}

		private void OnHorizontalOffsetChanged(double oldValue, double newValue)
		{
			if (Timeline != null && Timeline.Initialized)
			{
				Timeline.Scene.ArrangeElements();
			}
		}
		#endregion

		#region VerticalOffsetProperty

		/// <summary>
		/// Identifies the <see cref="VerticalOffset"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty VerticalOffsetProperty = DependencyProperty.Register("VerticalOffset", typeof(double), typeof(EventTitleLayoutSettings),
			new PropertyMetadata(6d, OnVerticalOffsetChanged));

		/// <summary>
		/// Gets or sets the vertical space added to each event title.
		/// </summary>
		public double VerticalOffset
		{
			get
			{
				return (double)this.GetValue(EventTitleLayoutSettings.VerticalOffsetProperty);
			}
			set
			{
				this.SetValue(EventTitleLayoutSettings.VerticalOffsetProperty, value);
			}
		}
		private static void OnVerticalOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as EventTitleLayoutSettings).OnVerticalOffsetChanged((double)e.OldValue, (double)e.NewValue);
		}

		private void OnVerticalOffsetChanged(double oldValue, double newValue)
		{
			if (Timeline != null && Timeline.Initialized)
			{
				Timeline.Scene.ArrangeElements();
			}
		}
		#endregion

		#region EnabledProperty

		/// <summary>
		/// Identifies the <see cref="Enabled"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty EnabledProperty = DependencyProperty.Register("Enabled", typeof(bool), typeof(EventTitleLayoutSettings),
			new PropertyMetadata(true, OnEnabledChanged));

		/// <summary>
		/// Gets or sets a value that determines whether the event title layout is enabled.
		/// </summary>
		/// <value>Default value is 'true'.</value>
		public bool Enabled
		{
			get
			{
				return (bool)this.GetValue(EventTitleLayoutSettings.EnabledProperty);
			}
			set
			{
				this.SetValue(EventTitleLayoutSettings.EnabledProperty, value);
			}
		}
		private static void OnEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as EventTitleLayoutSettings).OnEnabledChanged((bool)e.OldValue, (bool)e.NewValue);
		}

		private void OnEnabledChanged(bool oldValue, bool newValue)
		{
			if (Timeline != null && Timeline.Initialized)
			{
				Timeline.Scene.ArrangeElements();
			}
		}
		#endregion

		#endregion Dependency Properties

		#region Properties

		#region Internal

		internal XamTimeline Timeline 
		{ 
			get 
			{ 
				return _timeline; 
			}
			set 
			{
				_timeline = value;
			}
		}

		#endregion Internal

		#endregion Properties
	}
}
