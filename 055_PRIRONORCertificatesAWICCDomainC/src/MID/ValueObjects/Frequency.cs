using System.Collections.Generic;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MID.ValueObjects
{
    /// <summary>
    /// The supply frequency written on the type plate, as the technician enters it (no list of values is given for it).
    /// </summary>
    public sealed class Frequency : ValueObject
    {
        public string Name { get; private set; }

        private Frequency() { }

        public static Frequency Create(string value) => new Frequency { Name = value };

        // no list of values is in the tree, so none is offered
        public static IEnumerable<Frequency> Frequencies => new Frequency[0];

        public override string ToString() => Name;

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Name;
        }
    }
}
