/*
 * Defines the two stage transition directions as an int value object, Forward with id 1 and Back
 * with id -1; the private constructor lets only this class create instances.
 */
using CSharpFunctionalExtensions;

namespace NorreRo.Common.Domain.Common.ValueObjects
{
    public sealed class CertificateStageTransition : EnumValueObject<CertificateStageTransition, int>
    {
        private CertificateStageTransition(int id, string name) : base(id, name) { }

        public static readonly CertificateStageTransition Forward = new CertificateStageTransition(1, "Forward");

        public static readonly CertificateStageTransition Back = new CertificateStageTransition(-1, "Back");
    }
}
