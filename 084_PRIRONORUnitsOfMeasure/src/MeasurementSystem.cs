namespace PRIRONOR.UnitsOfMeasure
{
    /// <summary>
    /// The system a mass unit belongs to: International units have their BaseUnit in kilograms,
    /// Avoirdupois units in pounds.
    /// </summary>
    public enum MeasurementSystem
    {
        International,
        Avoirdupois
    }
}
