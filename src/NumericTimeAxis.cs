/*
 * Implements a timeline axis whose values are plain numbers. It exposes Minimum, Maximum and
 * SelectedTime as dependency properties and copies Minimum and Maximum into the internal range in
 * SetMinMax. It picks an automatic interval in a 1-2-5 series scaled to the control's width and
 * generates interval sequences with a size cap. It also builds stripe bands on the scene. A change
 * to SelectedTime rearranges the thumb and details once the timeline is initialized and raises
 * SelectedTimeChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace Infragistics.Controls.Timelines
{
    /// <summary>
    /// Denotes the time with a numeric value.
    /// </summary>
    public class NumericTimeAxis : TimelineAxis
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NumericTimeAxis"/> class.
        /// </summary>
        public NumericTimeAxis()
        {

        }

        /// <summary>
        /// Occurs when the selected time changes.
        /// </summary>
        public event EventHandler<NumericTimeChangedEventArgs> SelectedTimeChanged;

        /// <summary>
        /// Gets or sets the selected time.
        /// </summary>
        /// <value>The selected time.</value>
        public double SelectedTime
        {
            // The registered default is double.MinValue, which stands for no selected time.
            get { return (double)this.GetValue(SelectedTimeProperty); }
            set { this.SetValue(SelectedTimeProperty, value); }
        }
        private static void OnSelectedTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as NumericTimeAxis).OnSelectedTimeChanged((double)e.NewValue);
        }

        /// <summary>
        /// With no Timeline, or while SuspendPropertyUpdates is set, the change neither redraws nor
        /// raises SelectedTimeChanged, and this code does not raise it later either.
        /// </summary>
        private void OnSelectedTimeChanged(double newTime)
        {
            if (this.Timeline == null || this.SuspendPropertyUpdates)
            {
                return;
            }
            // Before the timeline is initialized nothing is rearranged, but the event is still
            // raised.
            if (this.Timeline.Initialized)
            {
                this.ArrangeThumb();
                this.Timeline.ArrangeDetails();
            }
            NumericTimeChangedEventArgs eventArgs = new NumericTimeChangedEventArgs(newTime);
            this.OnSelectedTimeChanged(eventArgs);
        }

        /// <summary>
        /// Called when [selected time changed].
        /// </summary>
        /// <param name="e">The <see cref="Infragistics.Controls.Timelines.NumericTimeChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnSelectedTimeChanged(NumericTimeChangedEventArgs e)
        {
            if (this.SelectedTimeChanged != null)
                this.SelectedTimeChanged(this, e);
        }

        /// <summary>
        /// Gets or sets the maximum.
        /// </summary>
        public double Maximum
        {
            get { return (double)this.GetValue(MaximumProperty); }
            set { this.SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum.
        /// </summary>
        public double Minimum
        {
            get { return (double)this.GetValue(MinimumProperty); }
            set { this.SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// Gets the actual minimum.
        /// </summary>
        public double ActualMinimum
        {
            // Reports the internal range that SetMinMax fills, not the Minimum property directly.
            get { return this.InternalMinimum; }
        }

        /// <summary>
        /// Gets the actual maximum.
        /// </summary>
        public double ActualMaximum
        {
            get { return this.InternalMaximum; }
        }

        /// <summary>
        /// Gets the visible minimum.
        /// </summary>
        public double VisibleMinimum
        {
            // Window bounds, so these follow the visible part of the axis, not the full range.
            get { return this.WindowMinimum; }
        }

        /// <summary>
        /// Gets the visible maximum.
        /// </summary>
        public double VisibleMaximum
        {
            get { return this.WindowMaximum; }
        }

        internal protected override void SetMinMax()
        {
            // Minimum and Maximum are copied as they are; nothing here widens or validates them.
            this.InternalMinimum = this.Minimum;
            this.InternalMaximum = this.Maximum;
        }

        /// <summary>
        /// Returns the minimum gap( in the current units of the axis( between two intervals ) 
        /// </summary>
        /// <returns></returns>
        protected override double DetermineAutoInterval(double minimum, double maximum)
        {
            // exponent gives the power of ten at or above x, and firstDigitOf scales x so its
            // leading digit lands in 1–10, where a value that is an exact power of ten gives 10.
            Func<double, double> exponent = x => (Math.Ceiling(Math.Log(x, 10.0)));
            Func<double, double> firstDigitOf = x => (x / Math.Pow(10.0, exponent(x) - 1.0));
            double minimumGap = 6.4;
            // Number of intervals allowed across the width; an ActualWidth of 1000 gives 1000 /
            // 200 × 6.4 = 32.
            double minInterval = Math.Max(1, this.ActualWidth) / 200 * minimumGap;
            double range = Math.Abs(minimum - maximum);
            double unit = Math.Pow(10.0, exponent(range));
            double oldUnit = unit;
            // Steps the unit down through the series 10, 5, 2, 1 and returns the last unit that
            // still keeps range / unit within minInterval. For a range of 80 and a limit of 32,
            // the units tried are 100, 50, 20, 10, 5 and 2, and 80 / 2 = 40 exceeds 32, so 5 is
            // returned. Any other leading digit ends the search.
            while (true)
            {
                int firstDigit = (int)firstDigitOf(unit);
                if (firstDigit == 5)
                {
                    unit = RemoveNoiseFromDoubleMath(unit / 2.5);
                }
                else if (firstDigit == 2 || firstDigit == 1 || firstDigit == 10)
                {
                    unit = RemoveNoiseFromDoubleMath(unit / 2.0);
                }
                else
                {
                    break;
                }
                if (range / unit > minInterval)
                {
                    break;
                }
                else
                {
                    oldUnit = unit;
                }
            }
            return oldUnit;
        }

        /// <summary>
        /// Calculates the actual unit.
        /// </summary>
        /// <param name="min">The min.</param>
        /// <param name="max">The max.</param>
        protected internal override void CalculateActualUnit(double min, double max)
        {
            // With an explicit non-zero Unit and AutoRange off, ActualUnit is not changed here.
            if (this.AutoRange || this.Unit == 0.0)
            {
                this.ActualUnit = this.DetermineAutoInterval(min, max);
            }
        }

        internal override DataRange GetEmptyAxisRange()
        {
            // A fixed range of 0 to 100.
            return new DataRange(0, 100);
        }

        internal override IEnumerable<double> GetIntervals(double interval)
        {
            // Produces values from InternalMinimum up to InternalMaximum inclusive, stepping by
            // interval. Noise is removed after each addition so rounding errors do not build up.
            List<double> intervals = new List<double>();
            if (this.SizeInPixels == 0.0)
            {
                return intervals;
            }
            // Size cap on the sequence: 2000 pixels allows 400, and any size up to 500 pixels
            // allows 100. A zero or negative interval never reaches the maximum, so it also ends
            // at this cap.
            double maxIntervals = Math.Max(100.0, this.SizeInPixels / 5);
            int totalIntervals = 0;
            for (double d = this.InternalMinimum; d <= this.InternalMaximum; d = RemoveNoiseFromDoubleMath(d + interval))
            {
                // The check runs before adding, so up to maxIntervals + 1 values are returned. The
                // error is reported only when a Timeline exists, and the shortened list is
                // returned either way.
                if (totalIntervals++ > maxIntervals)
                {
                    ArgumentException error = new ArgumentException(SR.GetString("Error_NumericTimeAxis_Intervals"));
                    if (this.Timeline == null)
                    {
                        break;
                    }
                    this.Timeline.ErrorMessage(error);
                    break;
                }
                intervals.Add(d);
            }
            return intervals;
        }

        /// <summary>
        /// Without alignment, forward subtracts one interval and backward adds one. With alignment,
        /// forward rounds up and backward rounds down to a multiple of interval. With current 23
        /// and interval 10, the results are 13, 33, 30 and 20, and a value already on a multiple
        /// stays put when aligned.
        /// </summary>
        private static double GetNextPosition(double current, bool forward, bool alignToInterval, double interval)
        {
            double result = current;
            if (!alignToInterval)
            {
                double dir = (forward ? -1.0 : 1.0);
                result = RemoveNoiseFromDoubleMath(current + RemoveNoiseFromDoubleMath(dir * interval));
            }
            else if (forward)
            {
                result = RemoveNoiseFromDoubleMath(RemoveNoiseFromDoubleMath(Math.Ceiling(current / interval)) * interval);
            }
            else
            {
                result = RemoveNoiseFromDoubleMath(RemoveNoiseFromDoubleMath(Math.Floor(current / interval)) * interval);
            }

            return result;
        }

        internal override DataType DataType
        {
            get { return DataType.Numeric; }
        }

        internal override double SelectedTimeValue
        {
            get
            {
                if (this.SelectedTime == double.MinValue)
                {
                    return double.MinValue;
                }
                return this.SelectedTime;
            }
            set
            {
                this.SelectedTime = value;
            }
        }

        internal override bool ValidateRange()
        {
            // An axis with no parent is not checked.
            if (this.Parent == null)
            {
                return true;
            }
            else if (!this.AutoRange && this.Minimum >= this.Maximum)
            {
                // With manual range, Minimum must be strictly below Maximum; equal values are
                // rejected too.
                ArgumentException ex = new ArgumentException(SR.GetString("Error_If_AutoRange_False"));
                this.Timeline.ErrorMessage(ex);
                return false;
            }
            return true;
        }

        internal override void DrawStripes()
        {
            // Stripes are rebuilt from scratch on every draw; unlike tick marks, they are not
            // cached.
            this.Timeline.Scene.StripesPanel.Children.Clear();
            double zeroPosition = this.GetWindowBasedPosition(0);
            foreach (StripeGroup stripeGroup in this.Stripes)
            {
                double stripeWidth;
                if (double.IsNaN(stripeGroup.Width) || stripeGroup.Width == 0)
                {
                    // A stripe group without its own width spans one ActualUnit.
                    stripeWidth = this.ActualUnit;
                }
                else
                {
                    stripeWidth = stripeGroup.Width;
                }
                // Pixel width of one stripe, measured as the distance between value 0 and the
                // stripe width, so it does not depend on where the window starts.
                double xOffset = Math.Abs(this.GetWindowBasedPosition(stripeWidth) - zeroPosition);
                foreach (double stripeStart in this.GetStripeIntervals(stripeGroup))
                {
                    double interval = stripeStart + stripeGroup.UnitOffset;
                    // A stripe is skipped when its right edge is left of the window or its start
                    // is past WindowMaximum.
                    if (this.GetWindowBasedPosition(interval) + xOffset < 0)
                    {
                        continue;
                    }
                    if (interval > this.WindowMaximum)
                    {
                        continue;
                    }
                    Stripe stripe = new Stripe();
                    stripe.StripeValue = interval;
                    stripe.ActualUnit = stripeWidth;
                    // These are set as local values, so setters for the same properties in
                    // stripeGroup.Style do not override them.
                    stripe.Fill = stripeGroup.Fill;
                    stripe.Stroke = stripeGroup.Stroke;
                    stripe.StrokeThickness = stripeGroup.StrokeThickness;
                    if (stripeGroup.Style != null)
                    {
                        stripe.Style = stripeGroup.Style;
                    }
                    this.Timeline.Scene.StripesPanel.Children.Add(stripe);
                }
            }
        }

        /// <summary>
        /// Identifies the SelectedTime dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedTimeProperty = DependencyProperty.Register("SelectedTime", typeof(double), typeof(NumericTimeAxis), new PropertyMetadata(Double.MinValue, OnSelectedTimeChanged));

        IEnumerable<double> GetStripeIntervals(StripeGroup stripeGroup)
        {
            // By default stripes repeat every two ActualUnits while each is one unit wide, giving
            // alternating bands. For example, an ActualUnit of 5 gives stripes 5 wide starting
            // every 10.
            double unit = stripeGroup.Unit != 0.0 ? stripeGroup.Unit : 2 * this.ActualUnit;
            return this.GetIntervals(unit);
        }

        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            // Exposes this axis to UI automation through its own peer type.
            return new AutomationPeers.NumericTimeAxisAutomationPeer(this);
        }

        /// <summary>
        /// Identifies the Maximum dependency property.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double), typeof(NumericTimeAxis), new PropertyMetadata(0.0, RangeAxis.OnPropertyChanged));

        /// <summary>
        /// Identifies the Minimum dependency property.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double), typeof(NumericTimeAxis), new PropertyMetadata(0.0, RangeAxis.OnPropertyChanged));

    }

    /// <summary>
    /// Provides data for the <see cref="NumericTimeAxis.SelectedTimeChanged"/> event.
    /// </summary>
    public class NumericTimeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the SelectedTime value that was passed when the event was raised.
        /// </summary>
        private double _newTime;

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericTimeChangedEventArgs"/> class.
        /// </summary>
        /// <param name="newTime">The new time.</param>
        public NumericTimeChangedEventArgs(double newTime)
        {
            this.NewTime = newTime;
        }

        /// <summary>
        /// Gets or sets the new selected time.
        /// </summary>
        /// <value>The new time.</value>
        public double NewTime
        {
            get { return this._newTime; }
            set { this._newTime = value; }
        }
    }

}
