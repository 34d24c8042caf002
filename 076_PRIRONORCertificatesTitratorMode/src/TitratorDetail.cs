/*
 * Holds six descriptive fields of a titrator and its certification, with a copy constructor
 * backing Clone and value equality over all six fields, matching the hash.
 */
using System;

namespace PRIRONOR.Certificates.Titrator.Models
{
	[Serializable]
	public class TitratorDetail : IEquatable<TitratorDetail>, ICloneable
	{
		public TitratorDetail()
		{
		}

		/// <summary>
		/// Copies every property, and since strings are immutable and DateTime? is a value type,
		/// the copy shares no mutable state; other must be non-null.
		/// </summary>
		public TitratorDetail(TitratorDetail other)
		{
			TitratorType = other.TitratorType;
			FirmwareVersion = other.FirmwareVersion;
			SerialNumber = other.SerialNumber;
			BuretteDrive = other.BuretteDrive;
			LastCertification = other.LastCertification;
			CertificateNumber = other.CertificateNumber;
		}

		public string TitratorType { get; set; }
		public string FirmwareVersion { get; set; }
		public string SerialNumber { get; set; }
		public string BuretteDrive { get; set; }
		public DateTime? LastCertification { get; set; }
		public string CertificateNumber { get; set; }

		public object Clone()
		{
			return new TitratorDetail(this);
		}

		public override int GetHashCode()
		{
			// Each term parses as (prime * hash?) ?? 0, so a null property adds nothing; sums wrap
			// on overflow in the default unchecked context.
			var hash = 23;
			hash += 29 * TitratorType?.GetHashCode() ?? 0;
			hash += 31 * FirmwareVersion?.GetHashCode() ?? 0;
			hash += 37 * SerialNumber?.GetHashCode() ?? 0;
			hash += 41 * BuretteDrive?.GetHashCode() ?? 0;
			hash += 43 * LastCertification?.GetHashCode() ?? 0;
			hash += 47 * CertificateNumber?.GetHashCode() ?? 0;
			return hash;
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as TitratorDetail);
		}

		public bool Equals(TitratorDetail other)
		{
			// Identical references match at once; otherwise the field comparison decides,
			// returning false for null.
			return ReferenceEquals(this, other)
			       || BusinessEqual(other);
		}

		public bool BusinessEqual(TitratorDetail other)
		{
			if (other == null)
				return false;
			// Ordinal, case-sensitive comparisons, where two nulls count as equal.
			return string.Equals(TitratorType, other.TitratorType) 
			       && string.Equals(FirmwareVersion, other.FirmwareVersion) 
			       && string.Equals(SerialNumber, other.SerialNumber)
			       && string.Equals(BuretteDrive, other.BuretteDrive) 
			       && LastCertification == other.LastCertification 
			       && string.Equals(CertificateNumber, other.CertificateNumber);
		}
	}
}
