namespace PRIRONOR.Certificates.FLV.Models
{
  
    public enum PeripheralType
    {
        /// <summary>
        /// Computer is zero and is the default for a non-nullable field.
        /// </summary>
        Computer = 0,
        Printer,
        Software,
        PointOfSaleDevice,
        Repeater,
        AlibiMemory,
        // Kinds the peripherals screen of another version names, added at the end.
        DAC,
        OIML,
        PD,
        PM,
        Other
    }   
}
