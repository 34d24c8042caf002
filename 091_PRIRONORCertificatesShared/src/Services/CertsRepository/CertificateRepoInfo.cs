#pragma warning disable SA1402 // File may only contain a single type
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared.Services.CertsRepository
{
    /// <summary>
    /// Represents certificates information which is exposed to client code.
    /// </summary>
    public record CertificateRepoInfo
    {
        /// <summary>
        /// Gets the globally unique id of the certificate.
        /// </summary>
        /// <value>
        /// Unique ID of the certificate.
        /// </value>
        public string CertificateId { get; init; }

        /// <summary>
        /// Gets the certificate number or code.
        /// </summary>
        /// <value>
        /// Number or code of the certificate.
        /// </value>
        public string Code { get; init; }

        /// <summary>
        /// Gets a value indicating whether the certificate is finished.
        /// </summary>
        /// <value>
        /// True if the result of testing is final and not subsequent content should be appended to
        /// the test data. Otherwise, false.
        /// </value>
        public bool Finished { get; init; }

        /// <summary>
        /// Gets a value indicating whether the certificate has already been generated.
        /// </summary>
        /// <value>
        /// True if the certificate has been generated at least once. Otherwise, false.
        /// </value>
        public bool Generated { get; init; }

        /// <summary>
        /// Gets the time when the certificate has been generately in UTC.
        /// </summary>
        /// <value>
        /// Date and time of certificate creation in UTC.
        /// </value>
        public DateTime TimestampUtc { get; init; }

        /// <summary>
        /// Gets the object that contains paths to the certificate files.
        /// </summary>
        /// <value>
        /// Object that contains paths to the certificate files.
        /// </value>
        public CertificateFilePaths FilePaths { get; init; }

        /// <summary>
        /// Gets the object that describes the customer who owns the certificate.
        /// </summary>
        /// <value>
        /// Object that describes the owner of the certificate.
        /// </value>
        public CertificateCustomer Customer { get; init; }

        /// <summary>
        /// Gets the object that describes the device under test.
        /// </summary>
        /// <value>
        /// Object that describes the device under test.
        /// </value>
        public CertificateDevice Device { get; init; }

        /// <summary>
        /// Gets the enumeration of objects that describe additional devices which are tested accompanying the primary device.
        /// </summary>
        /// <value>
        /// List of objects that describe additional devices tested.
        /// </value>
        public IReadOnlyCollection<CertificateDevice> SecondaryDevices { get; init; }
    }
}
