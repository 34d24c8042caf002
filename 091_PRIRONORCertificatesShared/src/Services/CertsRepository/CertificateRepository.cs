/*
 * Immutable records for certificate file paths, customers and devices, plus the query record that
 * the service documents reader turns into a repository request. Several of the query's flags have
 * defaults that shape the request it produces.
 */
using System;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.Shared.Services.CertsRepository {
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

	public record CertificateRepositoryQuery {
		public global::System.Collections.Generic.ICollection<string> CertificateCodes { get; }
				= new global::System.Collections.Generic.List<string>();
		public int? DeviceId { get; set; } = default;
		/// <summary>
		/// By default suspended and finished documents are selected and cancelled ones are not.
		/// DeviceId, Generated and Modified start null and are passed on as null.
		/// </summary>
		public bool Suspended { get; set; } = true;
		public bool Cancelled { get; set; } = false;
		public bool Finished { get; set; } = true;
		public bool? Generated { get; set; } = default;
		public DateRange? Modified { get; set; } = default;
	}
}
