namespace PRIRONOR.Certificates.Shared.Services.CertsRepository {
	public partial struct DateRange {
		/// <summary>
		/// A missing bound leaves that side open: no begin is the earliest date, no end the latest.
		/// </summary>
		public DateRange (System.DateTime? begin, System.DateTime? end) {
			Begin = begin ?? System.DateTime.MinValue;
			End = end ?? System.DateTime.MaxValue;
		}
	}
}
