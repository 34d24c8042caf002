using System;
using System.Collections.Generic;

namespace NorreRo.XrSc.Processes
{
    /// <summary>
    /// The model diagrams a radiation measurement is taken on: their names, the default diagram of a
    /// device model, and a diagram's images and number of readings.
    /// </summary>
    public interface IModelDiagramsProcess
    {
        string GetDiagram(string modelName);

        Tuple<IEnumerable<string>, int> GetDiagramDetails(string modelName);

        IEnumerable<string> GetDiagrams();
    }
}
