/*
 * Read-side base that loads a TDataModel from temporary storage and optionally turns it into
 * another type. TryGetDataModel wraps the stored value in a Maybe inside a result.
 * TryGetFromDataModel builds on it, sending a present data model through the type mapper and an
 * absent one to an empty Maybe. TryGetFromFile instead asks the storage for TReturn directly, with
 * no mapping. EnsureNotNull lets subclasses report a null argument as validation errors rather
 * than an exception.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.TypeMapping;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.BurCalCert.Domain.Abstractions.TemporaryStorage;
using NorreRo.Common.Domain.Titrators.Extensions;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Repositories
{
    public abstract class BurCalCertQueryRepository<TMainModel, TDataModel> where TDataModel : class
    {
        private readonly ITypeMapper _typeMapper;
        private readonly ITemporaryStorageRetrieveService<TDataModel> _temporaryStorage;

        protected BurCalCertQueryRepository(ITypeMapper typeMapper, ITemporaryStorageRetrieveService<TDataModel> temporaryStorage)
        {
            _typeMapper = typeMapper.ThrowIfNull(nameof(typeMapper));
            _temporaryStorage = temporaryStorage.ThrowIfNull(nameof(temporaryStorage));
        }

        protected async Task<Result<Maybe<TDataModel>, IValidationState>> TryGetDataModel(CancellationToken cancellationToken)
        {
            var match = await _temporaryStorage.GetFromStorage(cancellationToken).ConfigureAwait(false);
            // Absence travels as an empty Maybe inside the result, not as a failure.
            return match.AsMaybe().ToResult();
        }

        protected async Task<Result<Maybe<TReturn>, IValidationState>> TryGetFromDataModel<TReturn>(CancellationToken cancellationToken) where TReturn : class
        {
            // The first Map runs only on a successful read, and an empty Maybe yields default
            // (null). The second Map wraps the mapped value with Maybe.From, which turns null back
            // into an empty Maybe.
            return (await TryGetDataModel(cancellationToken)
                .Map(dataModel => dataModel.HasValue ? _typeMapper.Map<TDataModel, TReturn>(dataModel.Value) : default)
                .ConfigureAwait(false))
                .Map(Maybe.From);
        }
        protected async Task<Result<Maybe<TReturn>, IValidationState>> TryGetFromFile<TReturn>(CancellationToken cancellationToken) where TReturn : class
        {
            var match = await _temporaryStorage.GetFromStorage<TReturn>(cancellationToken).ConfigureAwait(false);
            // A null from storage becomes an empty Maybe inside a success result.
            return ValidationStateBuilder.Pure(match).Map(Maybe.From);
        }

        protected Result<Unit, IValidationState> EnsureNotNull<T>(T obj, [CallerArgumentExpression("obj")] string agName = null) where T : class
        {
            // Starts from a success and appends any errors from the NotNull rule. The argument
            // name defaults to the caller's expression text, e.g. EnsureNotNull(device) reports
            // "device".
            return ValidationStateBuilder.AppendErrors(ValidationStateBuilder.Pure(), obj.AutoRequireArgument(agName).NotNull().Errors);
        }
    }
}
