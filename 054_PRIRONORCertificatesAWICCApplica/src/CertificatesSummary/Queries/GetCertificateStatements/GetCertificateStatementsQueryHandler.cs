/*
 * Builds the certificate statements a user may choose from, plus the one currently selected, based
 * on whether as-found and as-left tests exist. Handle loads the summary and combines its stored
 * statement with the options from GetStatements.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;


namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Queries.GetCertificateStatements
{
    public class GetCertificateStatementsQueryHandler :
        IRequestHandler<GetCertificateStatementsQuery, Result<CertificateStatementDto, IValidationState>>
    {
        private readonly ICertificateSummaryRepository _repository;


        public GetCertificateStatementsQueryHandler(ICertificateSummaryRepository repository)
        {
            _repository = repository ?? throw new System.ArgumentNullException(nameof(repository));
        }

        public Task<Result<CertificateStatementDto, IValidationState>> Handle(GetCertificateStatementsQuery request, 
            CancellationToken cancellationToken)
        {
            // Map runs only on a successful load, so a repository failure is returned unchanged.
            // When both tests exist, the selection is forced to Both. Otherwise the stored
            // statement's name is used, or null if the summary or its statement is null. The
            // options are copied into a read-only list.
            return _repository.GetAsync(cancellationToken)
                .Map(x => new CertificateStatementDto
                {
                    SelectedStatement = (request.asFoundExists && request.asLeftExists)
                        ? CertificateStatement.Both.Name
                        : x?.CertificateStatement?.Name,
                    AvailableStatements = GetStatements(request.asFoundExists, request.asLeftExists)
                        .ToList().AsReadOnly()
                });
        }

        private static IEnumerable<Lockable<string>> GetStatements(bool asFoundExists, bool asLeftExists)
        {
            // With both tests, the only option is Both, marked locked; the other branches build
            // their options without passing the locked argument.
            if (asFoundExists && asLeftExists)
                return new[] { CertificateStatement.Both }
                    .Select(x => new Lockable<string>(x.Name, locked: true));

            if (asFoundExists && !asLeftExists)
                return CertificateStatement.AsFoundStatements.Select(x => new Lockable<string>(x.Name));

            if (!asFoundExists && asLeftExists)
                return CertificateStatement.AsLeftStatements.Select(x => new Lockable<string>(x.Name));

            // With neither test there are no options, though Handle still returns the stored
            // statement name.
            return Enumerable.Empty<Lockable<string>>();
        }
    }
}
