/*
 * Lays out event titles in horizontal rows inside a window, stacking rows so their total height
 * stays within the window, and hides titles that do not fit. Titles are sorted by time. Titles
 * that would overrun the right edge are placed first, pulled left so their right edge sits at the
 * window edge. The rest are then placed at their time position. Each title goes into the first row
 * whose free interval holds it, or else into a new row. Row tops are then computed from the panel
 * position, and the titles are arranged on their canvas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Timelines
{
	internal class RowBasedLayoutAlgorithm
	{
		#region Private Members

		#region Layout algorithm

		/// <summary>
		/// The titles sorted by time; index i here matches elementRow and elementRect.
		/// </summary>
		List<EventTitle> elements;

		List<double> rowHeights;
		/// <summary>
		/// Per row, the free horizontal interval that is still open is [rowLefts, rowRights].
		/// </summary>
		List<double> rowLefts;
		List<double> rowRights;
		double totalRowHeight;

		Rect[] elementRect;
		/// <summary>
		/// The row index of each title, or -1 when the title is hidden.
		/// </summary>
		int[] elementRow;

		#endregion Layout algorithm

		#endregion Private Members

		#region Constructor

		public RowBasedLayoutAlgorithm(EventTitlesPanel titlesPanel)
		{
			this.TitlesPanel = titlesPanel;
		}

		#endregion Constructor

		#region Properties

		private EventTitlesPanel TitlesPanel { get; set; }
 

		#endregion Properties

		#region Methods

		#region Layout

		public void Layout(Rect window, IEnumerable<EventTitle> titles)
		{
			var orderedList = titles.OrderBy<EventTitle, double>(title => title.EventEntry.TimeValue);
			elements = new List<EventTitle>(orderedList);

			XamTimeline timeline = TitlesPanel.Timeline;
			TimelineAxis axis = timeline.Axis;

			int count = elements.Count;

			rowHeights = new List<double>();
			rowLefts = new List<double>();
			rowRights = new List<double>();
			totalRowHeight = 0;

			elementRow = new int[count];
			elementRect = new Rect[count];

			double horizontalOffset = timeline.EventTitleLayoutSettings.HorizontalOffset;
			double verticalOffset = timeline.EventTitleLayoutSettings.VerticalOffset;

			
			// Rect is a value type, so this widens only the local copy: a title's padded width may
			// extend past the visible edge by the offset and still count as fitting.
			window.Width += horizontalOffset;
			

			for (int i = 0; i < elements.Count; i++)
			{
				EventTitle title = elements[i];

				double titleLeft = axis.GetWindowBasedPosition(title.EventEntry.TimeValue);
				double titlePositionLeft = window.Left + titleLeft;

				double titleDesiredWidth = title.DesiredSize.Width + horizontalOffset;
				double titleDesiredHeight = title.DesiredSize.Height + verticalOffset;

				// Example: the window right edge is 510, a title starts at 480 and its padded
				// width is 60; 540 > 510, so its left edge becomes 510 - 60 = 450.
				if (titlePositionLeft + titleDesiredWidth > window.Right)
				{
					double difference = window.Right - (titlePositionLeft + titleDesiredWidth);
					AssignRowRight(i, titlePositionLeft + difference, titleDesiredWidth, titleDesiredHeight, window);
				}
			}

			for (int i = 0; i < elements.Count; i++)
			{
				EventTitle title = elements[i];

				double titleLeft = axis.GetWindowBasedPosition(title.EventEntry.TimeValue);
				double titlePositionLeft = window.Left + titleLeft;

				double titleDesiredWidth = title.DesiredSize.Width + horizontalOffset;
				double titleDesiredHeight = title.DesiredSize.Height + verticalOffset;

				if (titlePositionLeft + titleDesiredWidth <= window.Right)
				{
					AssignRowLeft(i, titlePositionLeft, titleDesiredWidth, titleDesiredHeight, window);
				}
			}

			// set the row positions

			SetRowPositions(window);

			// place the elements
			PlaceElements();
		}
		#endregion Layout

		#region Helper Methods

		/// <summary>
		/// First fit: the title takes the first row whose free interval contains it and whose
		/// height, grown if needed, keeps the total within window.Height. The free interval then
		/// shrinks from the right to end at xi. A new row is opened only if the whole height still
		/// fits; otherwise -1 marks the title hidden.
		/// </summary>
		private void AssignRowRight(int i, double xi, double width, double height, Rect window)
		{
			int rowIndex = -1;
			for (rowIndex = 0; rowIndex < rowHeights.Count; rowIndex++)
			{
				if (xi >= this.rowLefts[rowIndex] &&
					xi + width <= this.rowRights[rowIndex])
				{
					// layout the item here
					double rowHeight = Math.Max(rowHeights[rowIndex], height);

					if (totalRowHeight - rowHeights[rowIndex] + rowHeight <= window.Height)
					{
						totalRowHeight = totalRowHeight - rowHeights[rowIndex] + rowHeight;
						rowHeights[rowIndex] = rowHeight;
						rowRights[rowIndex] = xi;
						break;
					}
				}
			}
			// Reached when no row fit, either because no interval held the title or because
			// growing a row would exceed the height limit.
			if (rowIndex == rowHeights.Count)
			{
				if (totalRowHeight + height <= window.Height)
				{
					totalRowHeight += height;
					rowHeights.Add(height);
					rowLefts.Add(window.Left);
					rowRights.Add(xi);
				}
				else
				{
					rowIndex = -1;
				}
			}

			elementRow[i] = rowIndex;
			// Only X and width are known here; Y is filled in by SetRowPositions, and the height
			// is unused.
			elementRect[i] = new Rect(xi, 0, width, 0);
		}

		/// <summary>
		/// Mirror of AssignRowRight for titles at their own position: the row's free interval now
		/// starts after this title, and a new row leaves [xi+width, window.Right] open.
		/// </summary>
		private void AssignRowLeft(int i, double xi, double width, double height, Rect window)
		{
			int rowIndex = -1;
			for (rowIndex = 0; rowIndex < rowHeights.Count; rowIndex++)
			{
				if (xi >= this.rowLefts[rowIndex] &&
					xi + width <= this.rowRights[rowIndex])
				{
					// layout the item here
					double rowHeight = Math.Max(rowHeights[rowIndex], height);

					if (totalRowHeight - rowHeights[rowIndex] + rowHeight <= window.Height)
					{
						totalRowHeight = totalRowHeight - rowHeights[rowIndex] + rowHeight;
						rowHeights[rowIndex] = rowHeight;
						rowLefts[rowIndex] = xi + width;
						break;
					}
				}
			}
			if (rowIndex == rowHeights.Count)
			{
				if (totalRowHeight + height <= window.Height)
				{
					totalRowHeight += height;
					rowHeights.Add(height);
					rowLefts.Add(xi + width);
					rowRights.Add(window.Right);
				}
				else
				{
					rowIndex = -1;
				}
			}

			elementRow[i] = rowIndex;
			elementRect[i] = new Rect(xi, 0, width, 0);
		}


		/// <summary>
		/// For TopOrLeft, rows stack downward from 0 in creation order. Otherwise row 0 sits at the
		/// bottom, and each later row is placed above the previous one, starting from window.Bottom
		/// plus the vertical offset.
		/// </summary>
		private void SetRowPositions(Rect window)
		{
			double[] rowTops = new double[rowHeights.Count];

			// set the row top's
			if (TitlesPanel.Position == Position.TopOrLeft)
			{
				double top = 0;
				for (int i = 0; i < rowHeights.Count; i++)
				{
					rowTops[i] = top;
					top += rowHeights[i];
				}
			}
			else
			{
				XamTimeline timeline = TitlesPanel.Timeline;
				double bottom = window.Bottom + timeline.EventTitleLayoutSettings.VerticalOffset;
				for (int i = 0; i < rowHeights.Count; i++)
				{
					rowTops[i] = bottom - rowHeights[i];
					bottom = rowTops[i];
				}
			}

			// set the rect of each element
			for (int i = 0; i < elements.Count; i++)
			{
				if (elementRow[i] != -1)
				{
					// This writes into the array element itself, which works because arrays give
					// direct access to struct elements.
					elementRect[i].Y = rowTops[elementRow[i]];
				}
			}
		}

		private void PlaceElements()
		{
			for (int i = 0; i < elementRect.Length; i++)
			{
				EventTitle title = elements[i];
				if (elementRow[i] != -1)
				{
					var positionRect = elementRect[i];

					Canvas.SetLeft(title, positionRect.Left);
					Canvas.SetTop(title, positionRect.Top);

					title.LayoutVisible = true;
					// The arranged size is the title's own desired size, without the offsets
					// reserved for spacing.
					var titleRect = new Rect(positionRect.Left, positionRect.Top, title.DesiredSize.Width, title.DesiredSize.Height);

					title.Arrange(titleRect);

					if (title.EventEntry.Control != null)
					{
						IActualFill actualFillProvider = title.EventEntry.Control as IActualFill;
						if (null != actualFillProvider)
							title.EventEntry.Control.Fill = actualFillProvider.ActualFill;
					}
				}
				else
				{
					// Hidden titles are arranged to an empty rect off the origin and flagged as
					// not layout-visible.
					Rect rect = new Rect(-1, -1, 0, 0);

					title.Arrange(rect);
					title.LayoutVisible = false;
				}
			}
		}

		#endregion Helper Methods

		#endregion Methods
	}
}
