using System;
using NorreRo.FLV.ViewModels;
using PRIRONOR.Certificates.FLV.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// The results screen's sticker serial number rules (its validator checks the number the
    /// technician enters against them): the year digit and the size digit a periodic sticker carries.
    /// </summary>
    [Collection("FLV")]
    public class FlvStickerSerialNumberTests
    {
        [Fact]
        public void A_conform_periodic_sticker_of_the_normal_size_carries_the_year_digit_and_a_2_except_in_a_year_ending_in_0()
        {
            var in2031 = new DateTime(2031, 5, 1);

            Assert.Equal(new[] { 7 }, StickerSerialNumberValidationUtils.CalculateAllowedLengths(TypeOfInspection.PeriodicInspection, true, in2031));
            Assert.Equal('1', StickerSerialNumberValidationUtils.CalculateExpectedA(TypeOfInspection.PeriodicInspection, in2031));
            Assert.Equal('2', StickerSerialNumberValidationUtils.CalculateExpectedB(TypeOfInspection.PeriodicInspection, true, StickerSize.Normal));
            Assert.Equal('2', StickerSerialNumberValidationUtils.CalculateB("1234567", TypeOfInspection.PeriodicInspection, true));

            Assert.Equal(new[] { 6 }, StickerSerialNumberValidationUtils.CalculateAllowedLengths(TypeOfInspection.PeriodicInspection, true, new DateTime(2030, 5, 1)));
            Assert.Null(StickerSerialNumberValidationUtils.CalculateExpectedA(TypeOfInspection.PeriodicInspection, new DateTime(2030, 5, 1)));
        }

        [Fact]
        public void A_non_conform_periodic_sticker_takes_a_3_whatever_its_size_and_a_failed_initial_inspection_gets_no_number()
        {
            Assert.Equal('3', StickerSerialNumberValidationUtils.CalculateExpectedB(TypeOfInspection.PeriodicInspection, false, StickerSize.Special));
            Assert.Equal('3', StickerSerialNumberValidationUtils.CalculateExpectedB(TypeOfInspection.PeriodicInspection, false, null));
            Assert.Null(StickerSerialNumberValidationUtils.CalculateAllowedLengths(TypeOfInspection.InitialInspection, false, null));
        }
    }
}
