using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.Shared.Services.CertificateImport
{
    /// <summary>
    /// The family a certificate type belongs to.
    /// </summary>
    public enum CertificateFamily
    {
        Scala,
        ACC
    }

    /// <summary>
    /// A certificate type: the code that ends a certificate id, its family, and whether it is a sample or a
    /// worksheet.
    /// </summary>
    public class CertificateType
    {
        public CertificateType(string code, CertificateFamily family, bool isSample = false, bool isWorksheet = false)
        {
            Code = code ?? throw new ArgumentNullException(nameof(code));
            Family = family;
            IsSample = isSample;
            IsWorksheet = isWorksheet;
        }

        public string Code { get; }

        public CertificateFamily Family { get; }

        public bool IsSample { get; }

        public bool IsWorksheet { get; }
    }

    /// <summary>
    /// The certificate types the program knows. The default holds the ACC certificate's document types (the ACC
    /// and CTR codes, each with its sample "-S" and worksheet "W" form); no scale certificate type is known here.
    /// </summary>
    public class CertificateTypeProvider
    {
        private readonly IReadOnlyCollection<CertificateType> _types;

        public CertificateTypeProvider(IEnumerable<CertificateType> types)
        {
            _types = (types ?? throw new ArgumentNullException(nameof(types))).ToList().AsReadOnly();
        }

        public static CertificateTypeProvider Default { get; } = new CertificateTypeProvider(
            new[] { "ACC", "CTR" }.SelectMany(code => new[]
            {
                new CertificateType(code, CertificateFamily.ACC),
                new CertificateType(code + "-S", CertificateFamily.ACC, isSample: true),
                new CertificateType(code + "W", CertificateFamily.ACC, isWorksheet: true)
            }));

        public IReadOnlyCollection<CertificateType> GetAllCertificateTypes() => _types;

        /// <summary>
        /// The type whose code is <paramref name="typeCode"/> (case ignored), or null.
        /// </summary>
        public CertificateType TryGetByType(string typeCode) =>
            _types.FirstOrDefault(x => string.Equals(x.Code, typeCode, StringComparison.OrdinalIgnoreCase));
    }
}
