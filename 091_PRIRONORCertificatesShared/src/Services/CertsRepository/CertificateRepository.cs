using System;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.Shared.Services.CertsRepository {
	public record CertificateRepoInfo {
		public string CertificateId { get; init; }
		public CertificateFilePaths FilePaths { get; init; }
		public CertificateDevice Device { get; init; }
		public CertificateCustomer Customer { get; init; }
		public global::System.Collections.Generic.IReadOnlyCollection<CertificateDevice> SecondaryDevices { get; init; }
		/// <summary>
		/// The reader sets this when the report file path is non-empty, not from the repository's
		/// print state.
		/// </summary>
		public bool Generated { get; init; }
		public bool Finished { get; init; }
		public global::System.DateTime TimestampUtc { get; init; }
	}

	public record CertificateFilePaths {
		public string DataFilePath { get; init; }
		public string TransformedDataFilePath { get; init; }
		public string ReportFilePath { get; init; }
	}

	public record CertificateCustomer {
		public string LocationNumber { get; init; }
		public string Name { get; init; }
	}

	public record CertificateDevice {
		public int Id { get; init; }
		public string SerialNumber { get; init; }
		public string ModelName { get; init; }
		public string ModelType { get; init; }
	}

	public interface IServiceDocumentsReader {
		Task<Result<global::System.Collections.Generic.ICollection<CertificateRepoInfo>, IValidationState>> QueryCertificateRepository (
			CertificateRepositoryQuery query,
			global::System.Threading.CancellationToken cancellationToken
		);
	}

	/// <summary>
	/// Defaults match finished and suspended documents, leave out cancelled ones, and apply no
	/// print or period filter.
	/// </summary>
	public record CertificateRepositoryQuery {
		/// <summary>
		/// Get-only, so callers add codes to this list. An empty list is sent as an empty array.
		/// </summary>
		public global::System.Collections.Generic.ICollection<string> CertificateCodes { get; }
				= new global::System.Collections.Generic.List<string>();
		public int? DeviceId { get; set; } = default;
		public bool Suspended { get; set; } = true;
		public bool Cancelled { get; set; } = false;
		public bool Finished { get; set; } = true;
		public bool? Generated { get; set; } = default;
		public DateRange? Modified { get; set; } = default;
	}
}
