/*
 * A templated legend that lists one LegendItem per visible series of the timeline. The template
 * supplies the panel named LegendItemsArea, and ArrangeElements rebuilds all of its items from
 * Timeline.Series. The rebuild runs when the template is applied and when LegendItemStyle changes.
 * A series' own fill, stroke and style take precedence over the legend's settings.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Represents a legend which displays information about the contents of a <see cref="TimelineAxis"/>.
	/// </summary>
	[StyleTypedProperty(Property = "TitleStyle", StyleTargetType = typeof(Title))]
	[StyleTypedProperty(Property = "LegendItemStyle", StyleTargetType = typeof(LegendItem))]
	[TemplatePart(Name = LegendItemsAreaName, Type = typeof(Panel))]
	[System.ComponentModel.DesignTimeVisible(false)]
	public class TimelineLegend : Control
	{
		private const string LegendItemsAreaName = "LegendItemsArea";
		/// <summary>
		/// This is null until OnApplyTemplate runs, and stays null if the template has no matching
		/// Panel; ArrangeElements does nothing while it is null.
		/// </summary>
		private Panel _legendItemsArea;
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(object), typeof(TimelineLegend), new PropertyMetadata(null, new PropertyChangedCallback(OnTitlePropertyChanged)));
		public static readonly DependencyProperty TitleStyleProperty = DependencyProperty.Register("TitleStyle", typeof(Style), typeof(TimelineLegend), null);
		public static readonly DependencyProperty LegendItemStyleProperty = DependencyProperty.Register("LegendItemStyle", typeof(Style), typeof(TimelineLegend), new PropertyMetadata(new PropertyChangedCallback(OnLegendItemStylePropertyChanged)));
		private XamTimeline _timeline;

		/// <summary>
		/// Initializes a new instance of the <see cref="TimelineLegend"/> class.
		/// </summary>
		public TimelineLegend()
		{
			this.DefaultStyleKey = typeof(TimelineLegend);
		}

		public object Title
		{
			get
			{
				return this.GetValue(TitleProperty);
			}

			set
			{
				this.SetValue(TitleProperty, value);
			}
		}

		private static void OnTitlePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		public Style TitleStyle
		{
			get
			{
				return this.GetValue(TitleStyleProperty) as Style;
			}

			set
			{
				this.SetValue(TitleStyleProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the label style used to style each item within
		/// the XamTimeline's Legend control.
		/// </summary>
		public Style LegendItemStyle
		{
			get
			{
				return this.GetValue(LegendItemStyleProperty) as Style;
			}
			set
			{
				this.SetValue(LegendItemStyleProperty, value);
			}
		}

		private static void OnLegendItemStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as TimelineLegend).OnLegendItemStylePropertyChanged(e);
		}

		private void OnLegendItemStylePropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			this.ArrangeElements();
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			this.LegendItemsArea = GetTemplateChild(LegendItemsAreaName) as Panel;
			this.ArrangeElements();
		}

		private Panel LegendItemsArea
		{
			get { return _legendItemsArea; }
			set { _legendItemsArea = value; }
		}

		internal XamTimeline Timeline
		{
			get { return _timeline; }
			set { _timeline = value; }
		}

		internal void ArrangeElements()
		{
			// A legend that is not Visible is not rebuilt, so its items stay as they were until
			// this method is called again while it is visible.
			if (Visibility != System.Windows.Visibility.Visible) { return; }

			if (Timeline == null || LegendItemsArea == null) { return; }

			// The items are cleared before Series is checked, so a null Series leaves the legend
			// empty.
			LegendItemsArea.Children.Clear();

			if (Timeline.Series == null) { return; }

			// The fallback label uses i, the position in Series, and hidden series still count.
			// Example: if the second series is hidden, the third is labelled with index 2.
			for (int i = 0; i < Timeline.Series.Count; i++)
			{
				TimelineSeries series = Timeline.Series[i];

				if (series.Visibility != Visibility.Visible) { continue; }

				LegendItem item = new LegendItem();

				// Fill and Stroke are copied only when set, so otherwise the LegendItem keeps the
				// values its style gives.
				if (series.Fill != null)
				{
					item.Fill = series.Fill;
				}

				if (series.Stroke != null)
				{
					item.Stroke = series.Stroke;
				}

				// The series' style overrides the legend-wide LegendItemStyle; with neither set,
				// the item keeps its default style.
				if (series.LegendItemStyle != null)
				{
					item.Style = series.LegendItemStyle;
				}
				else if (this.LegendItemStyle != null)
				{
					item.Style = this.LegendItemStyle;
				}

				object title = series.Title;
				// A null or empty-string title becomes the "Series" resource text followed by the
				// zero-based index. A non-string title is used as the content as is.
				if (title == null) { title = global::SR.GetString("Series") + i; }
				else if (string.IsNullOrEmpty(title as string)) { title = global::SR.GetString("Series") + i; }

				item.Content = title;

				LegendItemsArea.Children.Add(item);
			}
		}
	}
}
