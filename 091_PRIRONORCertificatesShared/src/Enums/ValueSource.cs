namespace PRIRONOR.Certificates.Shared.Enums
{
    /// <summary>
    /// How a value was entered; manual input is the default.
    /// </summary>
    public enum ValueSource{
        ManualInput = 0,
        DirectConn = 1,
        Import = 2,
        /// <summary>
        /// Set by the program itself (values it copies, recalculates or clears), not entered.
        /// </summary>
        System = 3
    }
}
