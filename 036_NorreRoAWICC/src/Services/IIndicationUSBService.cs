/*
 * Returns a sequence of decimal indication values; the interface fixes no count.
 */
using System.Collections.Generic;

namespace NorreRo.AWICC.Services
{
    public interface IIndicationUSBService
    {
        IEnumerable<decimal> GetIndicationValues();
    }
}
