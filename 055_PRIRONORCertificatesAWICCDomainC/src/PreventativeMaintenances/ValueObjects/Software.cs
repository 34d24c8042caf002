using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects
{
    /// <summary>
    /// The preventative maintenance answers on the software (its version as entered, the backups yes or no as the screen offers them); an answer not given stays empty.
    /// </summary>
    public sealed class Software : ValueObject
    {
        private Software()
        {
        }

        public string SoftwareVersion { get; private set; }
        public ServiceRecommendationAnswer Backup { get; private set; }
        public ServiceRecommendationAnswer XRBackup { get; private set; }
        public ServiceRecommendationAnswer BackupAdditionalFlashcard { get; private set; }
        public ServiceRecommendationAnswer BackupMTDatabase { get; private set; }
        public string Comments { get; private set; }

        public static Result<Software, IValidationState> Create(SoftwareCandidate candidate)
        {
            candidate ??= new SoftwareCandidate();
            return Validate(candidate).Map(_ => new Software
            {
                SoftwareVersion = candidate.SoftwareVersion,
                Backup = PMAnswer.From(candidate.Backup, ServiceRecommendationAnswer.Create),
                XRBackup = PMAnswer.From(candidate.XRBackup, ServiceRecommendationAnswer.Create),
                BackupAdditionalFlashcard = PMAnswer.From(candidate.BackupAdditionalFlashcard, ServiceRecommendationAnswer.Create),
                BackupMTDatabase = PMAnswer.From(candidate.BackupMTDatabase, ServiceRecommendationAnswer.Create),
                Comments = candidate.Comments
            });
        }

        public static Result<Unit, IValidationState> Validate(SoftwareCandidate candidate) =>
            ValidationStateBuilder.Pure()
                .AppendErrors(PMAnswer.Errors(candidate?.Backup, ServiceRecommendationAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.XRBackup, ServiceRecommendationAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.BackupAdditionalFlashcard, ServiceRecommendationAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.BackupMTDatabase, ServiceRecommendationAnswer.Create));

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return SoftwareVersion;
            yield return Backup;
            yield return XRBackup;
            yield return BackupAdditionalFlashcard;
            yield return BackupMTDatabase;
            yield return Comments;
        }
    }
}
