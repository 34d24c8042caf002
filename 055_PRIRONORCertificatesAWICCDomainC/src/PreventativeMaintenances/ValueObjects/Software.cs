using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects
{
    /// <summary>
    /// The preventative maintenance answers on the software (its version as entered); an answer not given stays empty.
    /// </summary>
    public sealed class Software : ValueObject
    {
        private Software()
        {
        }

        public string SoftwareVersion { get; private set; }
        public PreventativeMaintenanceAnswer Backup { get; private set; }
        public PreventativeMaintenanceAnswer XRBackup { get; private set; }
        public PreventativeMaintenanceAnswer BackupAdditionalFlashcard { get; private set; }
        public PreventativeMaintenanceAnswer BackupMTDatabase { get; private set; }
        public string Comments { get; private set; }

        public static Result<Software, IValidationState> Create(SoftwareCandidate candidate)
        {
            candidate ??= new SoftwareCandidate();
            return Validate(candidate).Map(_ => new Software
            {
                SoftwareVersion = candidate.SoftwareVersion,
                Backup = PMAnswer.From(candidate.Backup, PreventativeMaintenanceAnswer.Create),
                XRBackup = PMAnswer.From(candidate.XRBackup, PreventativeMaintenanceAnswer.Create),
                BackupAdditionalFlashcard = PMAnswer.From(candidate.BackupAdditionalFlashcard, PreventativeMaintenanceAnswer.Create),
                BackupMTDatabase = PMAnswer.From(candidate.BackupMTDatabase, PreventativeMaintenanceAnswer.Create),
                Comments = candidate.Comments
            });
        }

        public static Result<Unit, IValidationState> Validate(SoftwareCandidate candidate) =>
            ValidationStateBuilder.Pure()
                .AppendErrors(PMAnswer.Errors(candidate?.Backup, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.XRBackup, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.BackupAdditionalFlashcard, PreventativeMaintenanceAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.BackupMTDatabase, PreventativeMaintenanceAnswer.Create));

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
