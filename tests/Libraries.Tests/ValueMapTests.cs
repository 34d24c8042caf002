using System;
using PRIRONOR.UnitsOfMeasure;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;
using Xunit;

namespace Libraries.Tests
{
    public class ValueMapTests
    {
        [Fact]
        public void Enum_text_matches_case_only_when_the_string_case_asks_for_it()
        {
            var exact = CachedEnumConverter.Create<DayOfWeek>(StringCase.None);
            var anyCase = CachedEnumConverter.Create<DayOfWeek>(StringCase.Upper);

            Assert.False(exact.TryConvertToEnum("monday", out _));
            Assert.Equal(DayOfWeek.Monday, exact.ConvertToEnum("Monday"));
            Assert.Equal(DayOfWeek.Monday, anyCase.ConvertToEnum("MONDAY"));
            Assert.Equal("Monday", anyCase.ConvertToString(DayOfWeek.Monday));
        }
    }

    public class MassUnitTests
    {
        [Fact]
        public void Mass_converts_from_another_measurement_system()
        {
            Assert.Equal(2.2046226218M, Math.Round(MassUnits.Find("lb").ConvertFrom(1M, "kg"), 10));
            Assert.Equal(0.45359237M, MassUnits.Find("kg").ConvertFrom(1M, "lb"));
            Assert.Equal(0.5M, MassUnits.Find("kg").ConvertFrom(500M, "g"));
        }

        [Fact]
        public void Unknown_unit_symbol_throws_unless_the_amount_is_zero()
        {
            var kilogram = MassUnits.Find("kg");

            Assert.Throws<ArgumentException>(() => kilogram.ConvertFrom(1M, "stone"));
            Assert.Equal(0M, kilogram.ConvertFrom(0M, "stone"));
        }
    }
}
