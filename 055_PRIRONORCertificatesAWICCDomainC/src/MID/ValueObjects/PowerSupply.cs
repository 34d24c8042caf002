using System.Collections.Generic;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MID.ValueObjects
{
    /// <summary>
    /// The power supply written on the type plate, as the technician enters it (no list of values is given for it).
    /// </summary>
    public sealed class PowerSupply : ValueObject
    {
        public string Name { get; private set; }

        private PowerSupply() { }

        public static PowerSupply Create(string value) => new PowerSupply { Name = value };

        // no list of values is in the tree, so none is offered
        public static IEnumerable<PowerSupply> PowerSupplies => new PowerSupply[0];

        public override string ToString() => Name;

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Name;
        }
    }
}
