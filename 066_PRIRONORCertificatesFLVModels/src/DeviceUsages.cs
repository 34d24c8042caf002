using System;

namespace PRIRONOR.Certificates.FLV.Models
{
    /// <summary>
    /// Flag values are combined bitwise; 0x1 is unused, so None is zero and CommercialTransactions
    /// starts at 0x2, e.g. 0x2 | 0x8 = 0xA.
    /// </summary>
    [Flags]
    [Serializable]
    public enum DeviceUsages
    {
        None = 0x0,
        CommercialTransactions = 0x2,
        InternetPhoneTransaction = 0x4,
        DirectSalesToPublic = 0x8,
        MakingUpPrepackagesWeightVariable = 0x10,
        MakingUpPrepackagesWeightNotVariable = 0x20,
        CalculationOfToll = 0x40,
        ApplicationOfLawsOrRegulations = 0x80,
        PracticeOfMedicine = 0x100,
        MakingUpMedicinesInPharmacy = 0x200,
        // The device-use answers the other-tests screen asks about (a printer, price computing), added at the end.
        Printer = 0x400,
        PriceComputing = 0x800,
        // The usage the error-of-indication 1 kg point rule reads (an instrument in its initial use;
        // the unused first bit; the device-use screen does not set it).
        Initial = 0x1

    }
}
