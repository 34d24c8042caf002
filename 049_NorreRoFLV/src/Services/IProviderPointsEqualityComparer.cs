/*
 * Contract that tests whether a value equals the implementer's points.
 */
namespace NorreRo.FLV.Services
{
    internal interface IProviderPointsEqualityComparer<T>
    {
        bool IsEqualToPoints(T value);
    }
}
