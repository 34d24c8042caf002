/*
 * Serves model diagram lookups by passing each call unchanged to the static
 * LookupFiles.ModelDiagrams source, so this class adds no caching, filtering or checks of its own.
 */
using System;
using System.Collections.Generic;

namespace NorreRo.XrSc.Processes.Implementations
{
	internal class ModelDiagramsProcess : IModelDiagramsProcess
	{
        public string GetDiagram (string modelName)
        {
			return LookupFiles.ModelDiagrams.GetDiagram(modelName);
        }

        public Tuple<IEnumerable<string>, int> GetDiagramDetails(string modelName)
        {
            return LookupFiles.ModelDiagrams.GetDiagramDetails(modelName);
        }

        public IEnumerable<string> GetDiagrams()
        {
            return LookupFiles.ModelDiagrams.GetDiagrams();
        }
	}
}
