/*
 * Returns the default nominal values for a given class name.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core.Processes
{
    public interface IWeightSetDefaultsProcess
    {
      IList<double> GetDefaultNominals(string className);
    }
}
