/*
 * An enumeration-style value object with eight fixed statements; its constructors are private, so
 * code outside the class gets instances only from the static fields or from Create. Create checks
 * the text with the base class's ValidateName and, when that succeeds, maps it to a matching
 * instance with GetValueFromNameOrDisplayName; when the check fails it returns the validation
 * state instead. The two grouping properties split six of the statements into an as-found set and
 * an as-left set.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.ValueObjects
{
    public class CertificateStatement : EnumTypeValueObject<CertificateStatement>
    {
        public static readonly CertificateStatement None = new CertificateStatement("None");
        public static readonly CertificateStatement Both = new CertificateStatement("Both");
        public static readonly CertificateStatement AsFoundNoAdjustment = new CertificateStatement("AsFoundNoAdjustment");
        public static readonly CertificateStatement AsFoundMaintenance = new CertificateStatement("AsFoundMaintenance");
        public static readonly CertificateStatement AsFoundThirdParty = new CertificateStatement("AsFoundThirdParty");
        public static readonly CertificateStatement AsLeftMaintenance = new CertificateStatement("AsLeftMaintenance");
        public static readonly CertificateStatement AsLeftRepair = new CertificateStatement("AsLeftRepair");
        public static readonly CertificateStatement AsLeftInstallation = new CertificateStatement("AsLeftInstallation");

        private CertificateStatement() { }
        private CertificateStatement(string name) : base(name, null) { }

        public static Result<CertificateStatement, IValidationState> Create(string value) =>
             ValidateName(value)
                .Map(GetValueFromNameOrDisplayName);

        /// <summary>
        /// None and Both belong to neither set; each enumeration yields the same static instances
        /// afresh, in the order written.
        /// </summary>
        public static IEnumerable<CertificateStatement> AsFoundStatements
        {
            get
            {
                yield return AsFoundNoAdjustment;
                yield return AsFoundMaintenance;
                yield return AsFoundThirdParty;
            }
        }

        public static IEnumerable<CertificateStatement> AsLeftStatements
        {
            get
            {
                yield return AsLeftMaintenance;
                yield return AsLeftRepair;
                yield return AsLeftInstallation;
            }
        }
    }
}
