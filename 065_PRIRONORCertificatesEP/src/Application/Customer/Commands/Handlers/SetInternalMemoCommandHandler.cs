/*
 * Handles the set-internal-memo command by loading the certificate model and passing the memo text
 * to the model's SetMemo. The result is always the pure validation state, so a caller sees success
 * whenever no exception is thrown.
 */
using AutoMapper;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Customer.Commands;
using PRIRONOR.Certificates.Shared.Application.Customer.Events;
using System;
using System.Threading;
using System.Threading.Tasks;
using FluentValidation;

namespace PRIRONOR.Certificates.EP.Application.Customer.Commands.Handlers {
    public class SetInternalMemoCommandHandler : IRequestHandler<SetInternalMemoCommand, Result<Unit, IValidationState>> {
        private readonly ICertificateRepository _certificateRepository;
        
        #region Constructor
        public SetInternalMemoCommandHandler(ICertificateRepository certificateRepository) {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }
        #endregion
        
        #region Public methods
        public async Task<Result<Unit, IValidationState>> Handle(SetInternalMemoCommand request,
            CancellationToken cancellationToken) {
            // Both a null request and a null memo payload throw, and both report the parameter
            // name request.
            if(request == null || request.Memo == null) {
                throw new ArgumentNullException(nameof(request));
            }

            var model = await _certificateRepository.GetCertificateModel(cancellationToken).ConfigureAwait(false);
            
            // Only InternalMemo is passed on, and it is not checked here. A null or empty text
            // reaches SetMemo unchanged, and the model decides how to treat it.
            model.SetMemo(request.Memo.InternalMemo);

            return ValidationStateBuilder.Pure();
        }
        #endregion
        
    }
}
