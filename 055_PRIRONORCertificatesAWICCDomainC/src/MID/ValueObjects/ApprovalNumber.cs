using System.Collections.Generic;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MID.ValueObjects
{
    /// <summary>
    /// The instrument's approval (type examination) number, as the technician enters it (no list of values is given for it).
    /// </summary>
    public sealed class ApprovalNumber : ValueObject
    {
        public string Name { get; private set; }

        private ApprovalNumber() { }

        public static ApprovalNumber Create(string value) => new ApprovalNumber { Name = value };

        // no list of values is in the tree, so none is offered
        public static IEnumerable<ApprovalNumber> ApprovalNumbers => new ApprovalNumber[0];

        public override string ToString() => Name;

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Name;
        }
    }
}
