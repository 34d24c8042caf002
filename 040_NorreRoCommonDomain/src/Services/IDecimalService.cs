/*
 * Names the decimal rounding service so it can be resolved by its own interface.
 */
namespace NorreRo.Common.Domain.Services
{
    public interface IDecimalService : IRoundMathService<decimal>
    {
    }
}
