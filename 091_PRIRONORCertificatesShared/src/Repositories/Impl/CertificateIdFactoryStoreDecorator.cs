/*
 * Wraps another certificate-id factory so that each id it produces successfully is also written to
 * an id storage. Both overloads delegate to the inner factory and chain Check, which runs the
 * storing lambda only on success, so a failed creation passes through and nothing is stored.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Repositories.Impl
{
    public class CertificateIdFactoryStoreDecorator : ICertificateIdFactory
    {
        private readonly ICertificateIdFactory _certificateIdFactory;
        private readonly ICertificateIdStorage _idStorage;

        public CertificateIdFactoryStoreDecorator(ICertificateIdFactory certificateIdFactory, ICertificateIdStorage idStorage)
        {
            _certificateIdFactory = certificateIdFactory;
            _idStorage = idStorage;
        }

        public Result<CertificateId, IValidationState> CreateCertificateId(bool sample,  string certCode) =>
            _certificateIdFactory
                .CreateCertificateId(sample, certCode)
                .Check(certId =>
                {
                    // Storing happens before the result reaches the caller, and an exception
                    // thrown by Store propagates out of CreateCertificateId.
                    _idStorage.Store(certId.Value);

                    return ValidationStateBuilder.Pure(certId);
                });

        /// <summary>
        /// Same storing step as the other overload, applied to ids built from one string.
        /// </summary>
        public Result<CertificateId, IValidationState> CreateCertificateId(string certificateId) => _certificateIdFactory
                .CreateCertificateId(certificateId)
                .Check(certId =>
                {
                    _idStorage.Store(certId.Value);

                    return ValidationStateBuilder.Pure(certId);
                });
    }
}
