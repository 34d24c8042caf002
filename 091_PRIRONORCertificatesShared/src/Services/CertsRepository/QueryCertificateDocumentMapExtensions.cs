/*
 * Extension methods that copy document contract info into the certificate records. Each Map
 * accepts a null receiver and returns an empty record or an empty collection instead of null. This
 * is why the reader can chain Map on document properties that may be missing.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.TD.Contracts.Documents;
using System.Collections.ObjectModel;
using System.Linq;

namespace PRIRONOR.Certificates.Shared.Services.CertsRepository {
	public static class QueryCertificateDocumentMapExtensions {

		#region certificate file paths mapping

		public static CertificateFilePaths Map (this CertificateDocumentFilesInfo param) {
			if (param is null) {
				return new CertificateFilePaths ();
			}
			// TransformedDataFilePath is not set here, so it stays null.
			return new CertificateFilePaths {
				DataFilePath = param.MainDataFilePath,
				ReportFilePath = param.ReportFilePath
			};
		}

		#endregion

		#region device mapping

		public static CertificateDevice Map (this ServiceDocumentDeviceInfo param) {
			if (param is null) {
				return new CertificateDevice ();
			}
			return new CertificateDevice {
				Id = (int)param.Id,
				ModelName = param.ModelName,
				ModelType = param.ModelType,
				SerialNumber = param.SerialNumber
			};
		}

		/// <summary>
		/// A null sequence gives an empty array. Each element goes through the single-device Map,
		/// so a null element becomes an empty device. ToArray copies the items before they are
		/// wrapped, so the result does not re-enumerate the source.
		/// </summary>
		public static IReadOnlyCollection<CertificateDevice> Map (this IEnumerable<ServiceDocumentDeviceInfo> param) {
			if (param is null) {
				return Array.Empty<CertificateDevice> ();
			}
			return new ReadOnlyCollection<CertificateDevice> (
				param
					.Select (p => p.Map ())
					.ToArray ()
			);
		}

		#endregion

		#region customer mapping

		public static CertificateCustomer Map (this ServiceDocumentCustomerInfo param) {
			if (param is null) {
				return new CertificateCustomer ();
			}
			return new CertificateCustomer {
				LocationNumber = param.LocationNumber,
				Name = param.Name
			};
		}

		#endregion

	}
}
