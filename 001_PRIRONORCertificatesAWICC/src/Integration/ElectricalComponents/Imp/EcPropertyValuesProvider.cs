/*
 * Reads a text resource embedded in the assembly of the runtime provider type and returns its
 * non-empty lines in file order; each derived provider passes its own fixed list name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Integration.ElectricalComponents.Imp
{
    public abstract class EcPropertyValuesProvider
    {
        protected async Task<string[]> LoadFromResource(string fileName)
        {
            // GetType() is the runtime subclass, so the name follows its namespace: "IpcModels"
            // from the Imp namespace becomes
            // PRIRONOR.Certificates.AWICC.Integration.ElectricalComponents.Imp.Resources.IpcModels.txt.
            var resourceName = GetType().Namespace + ".Resources." + fileName + ".txt";
            var result = new List<string>();
            using (var resStream = GetType().Assembly.GetManifestResourceStream(resourceName))
            {
                if (resStream == null) throw new ArgumentException("Unable to open resource stream " + resourceName);

                using (var strReader = new StreamReader(resStream))
                {
                    while (!strReader.EndOfStream)
                    {
                        var line = await strReader.ReadLineAsync().ConfigureAwait(true);
                        // Only empty lines are dropped; a line holding only spaces is kept.
                        if (!string.IsNullOrEmpty(line)) result.Add(line);
                    }
                    return result.ToArray();
                }
            }
        }
    }
}
