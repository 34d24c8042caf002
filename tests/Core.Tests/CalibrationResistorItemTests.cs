using System.Collections.Generic;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using Xunit;

namespace Core.Tests
{
    public class CalibrationResistorItemTests
    {
        private sealed class Resistor : BaseEquipmentViewModel
        {
            public override List<BaseValidatingViewModel> Children => new List<BaseValidatingViewModel>();
            protected override void ResetDetails() { }
            public override Equipment GetSaveableEntity() => null;
        }

        [Fact]
        public void An_optional_row_whose_nominal_value_was_cleared_is_saved_with_a_nominal_of_zero()
        {
            var row = new CalibrationResistorItemViewModel(new Resistor(), 2, 1, ElectricResistanceUnit.KiloOhm, ElectricResistanceUnit.Ohm, true);
            row.NominalValue = null;

            var saved = row.GetSaveableEntity();

            Assert.Equal(0, saved.NominalValue);
            Assert.True(saved.IsOptional);
        }
    }
}
