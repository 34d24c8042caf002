/*
 * Supplies format strings for date-time, date only and time only.
 */
namespace NorreRo.Core.Processes
{
    public interface IDateTimeFormatProvider
    {
        string DateTimeFormat { get; }
        string DateFormat { get; }
        string TimeFormat { get; }
    }
}
