using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Timelines
{
    #region Internal Types
    /// <summary>
    /// Defines a range of minimum and maximum values
    /// </summary>
    public struct DataRange
    {
		/// <summary>
		/// default(DataRange) has HasData false with both bounds at 0. Only the two-argument
		/// constructor sets HasData.
		/// </summary>
		private bool _hasData;
        private double _maximum;
        private double _minimum;

		/// <summary>
		/// Gets whether the range has any data or not. Minimum and Maximum will be set only if this returns true.
		/// </summary>
		public bool HasData
		{
			get
			{
				return _hasData;
			}
		}

        /// <summary>
        /// Gets the maximum value of the range
        /// </summary>
        public double Maximum
        {
            get
            {
                return _maximum;
            }
        }

        /// <summary>
        /// Gets the minimum value of the range
        /// </summary>
        public double Minimum
        {
            get
            {
                return _minimum;
            }
        }

        public DataRange(double minimum, double maximum)
        {
            _minimum = minimum;
            _maximum = maximum;

			_hasData = true;
        }

        /// <summary>
        /// This test is independent of HasData, so a default range with bounds 0 and 0 is not empty
        /// by it. It is true whenever either bound sits at Double.MaxValue or Double.MinValue, so
        /// (Double.MinValue, 5) also counts as empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (Minimum == Double.MaxValue || Maximum == Double.MinValue || Minimum == Double.MinValue || Maximum == Double.MaxValue)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Overloads the == operator on the DataRange type.
        /// </summary>
        public static bool operator ==(DataRange leftRange, DataRange rightRange)
        {
			// Two ranges without data are equal whatever bounds they hold. Bounds are compared
			// with Equals, so NaN matches NaN here.
			if ( ! leftRange.HasData )
				return ! rightRange.HasData;

			// This is reached only when the left range has data, so it returns false.
			if ( ! rightRange.HasData )
				return ! leftRange.HasData;

			if ( leftRange.Minimum.Equals( rightRange.Minimum ) )
				return leftRange.Maximum.Equals( rightRange.Maximum );

			return false;
        }

        /// <summary>
        /// Overloads the != operator on the DataRange type.
        /// </summary>
        public static bool operator !=(DataRange leftRange, DataRange rightRange)
        {
			return !( leftRange == rightRange );
        }

        /// <summary>
        /// Adds a DataRange to the existing range
        /// </summary>
        public DataRange Add(DataRange range)
        {
			// A range without data acts as the identity. For example, (2, 5).Add((4, 9)) gives (2,
			// 9).
			if ( ! this.HasData )
				return range;

			if ( ! range.HasData )
				return this;

			double min = this.Minimum < range.Minimum ? this.Minimum : range.Minimum;
			double max = this.Maximum > range.Maximum ? this.Maximum : range.Maximum;

			return new DataRange( min, max );
        }

        /// <summary>
        /// Returns whether a DataRange is equal to this instance
        /// </summary>
        public bool Equals(DataRange range)
        {
            return ( this == range );
        }

        /// <summary>
        /// Returns whether the object is equal to this instance
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is DataRange))
                return false;

            DataRange range = (DataRange)obj;
			return ( this == range );
        }

        /// <summary>
        /// Returns the hashcode
        /// </summary>
        public override int GetHashCode()
        {
			// Returns 0 for every range without data, matching the equality that ignores their
			// bounds.
			if ( ! this.HasData )
				return 0;

			var hashCode = 1400170593;
			hashCode = hashCode * -1521134295 + EqualityComparer<double>.Default.GetHashCode( this.Minimum );
			return hashCode * -1521134295 + EqualityComparer<double>.Default.GetHashCode( this.Maximum );
        }

        #region Area
		/// <summary>
		/// Returns true or false on whether the value is within the range
		/// </summary>
        public bool Contains( double value )
        {
			// Both ends are inclusive.
			return this.HasData && this.Minimum <= value && value <= this.Maximum;
        }

		/// <summary>
		/// Returns true or false on whether the range contains another range
		/// </summary>
        public bool Contains( DataRange range )
        {
			return this.HasData && range.HasData && this.Minimum <= range.Minimum && range.Maximum <= this.Maximum;
        }

		/// <summary>
		/// Returns true or false on whether this range intersects another. Either one of the contains the other
		/// or only one of the endpoints of one range is contained within another.
		/// </summary>
        public bool IntersectsWith( DataRange range )
        {
			if ( ! this.HasData || ! range.HasData )
				return false;

			// Checks whether the minimum of one range lies inside the other. Running it both ways
			// covers containment in either direction. Touching endpoints count, so (0, 5)
			// intersects (5, 8).
			Func<DataRange, DataRange, bool> intersects = ( leftRange, rightRange ) =>
				rightRange.Minimum <= leftRange.Maximum && rightRange.Minimum >= leftRange.Minimum
				|| leftRange.Minimum <= rightRange.Maximum && leftRange.Minimum >= rightRange.Minimum;

			return intersects( this, range ) || intersects( range, this );
        }
        #endregion //Area
        #endregion //Internal Types
    }
}
