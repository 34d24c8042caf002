/*
 * A date window with value equality over Begin and End; From and To build one-sided ranges by
 * giving null for the other bound.
 */
using PRIRONOR.Certificates.DDD.Core;

namespace PRIRONOR.Certificates.Shared.Services.CertsRepository {
	public partial struct DateRange : System.IEquatable<DateRange> {

		public System.DateTime Begin { get; }

		public System.DateTime End { get; }

		/// <summary>
		/// Hashes the same two fields that Equals compares, so ranges that are equal under == also
		/// hash the same.
		/// </summary>
		public override int GetHashCode () {
			return HashCodeHelper.GetHashCode(Begin, End);
		}

		public override bool Equals (object obj) {
			return obj is DateRange dateRange && Equals (dateRange);
		}

		public bool Equals (DateRange other) {
			return Begin == other.Begin && End == other.End;
		}

		public static bool operator == (DateRange left, DateRange right) => left.Equals (right);

		public static bool operator != (DateRange left, DateRange right) => !( left == right );

		public static DateRange From (System.DateTime from) => new DateRange (from, null);

		public static DateRange To (System.DateTime to) => new DateRange (null, to);
	}
}
