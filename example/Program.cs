using System;
using System.Collections.ObjectModel;
using System.Windows;
using Infragistics.Controls.Timelines;

namespace TimelineExample
{
	/// <summary>
	/// A window with a timeline of two date-time series: one of entries, one bound to a collection of phases.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			DateTime start = new DateTime(2026, 1, 1);

			DateTimeSeries milestones = new DateTimeSeries { Title = "Milestones" };
			milestones.Entries.Add(new DateTimeEntry { Time = start.AddDays(3), Title = "Kick-off", Details = "The project starts." });
			milestones.Entries.Add(new DateTimeEntry { Time = start.AddDays(10), Duration = TimeSpan.FromDays(14), Title = "Build", Details = "Two weeks of work." });

			ObservableCollection<Phase> phases = new ObservableCollection<Phase>
			{
				new Phase { Start = start.AddDays(5), Length = TimeSpan.FromDays(4), Name = "Design" },
				new Phase { Start = start.AddDays(28), Length = TimeSpan.Zero, Name = "Release" }
			};
			DateTimeSeries plan = new DateTimeSeries { Title = "Plan", DataMapping = "Time=Start;Duration=Length;Title=Name", DataSource = phases };

			XamTimeline timeline = new XamTimeline { Axis = new DateTimeAxis() };
			timeline.Series.Add(milestones);
			timeline.Series.Add(plan);

			new Application().Run(new Window { Title = "XamTimeline", Width = 800, Height = 450, Content = timeline });
		}
	}

	/// <summary>
	/// A phase of the plan: when it starts, how long it lasts, and its name.
	/// </summary>
	public class Phase
	{
		public DateTime Start { get; set; }

		public TimeSpan Length { get; set; }

		public string Name { get; set; }
	}
}
