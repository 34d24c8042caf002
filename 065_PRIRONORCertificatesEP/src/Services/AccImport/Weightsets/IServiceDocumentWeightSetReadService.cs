using System.Collections.Generic;
using System.IO;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Weightsets
{
    public interface IServiceDocumentWeightSetReadService
    {
        (IEnumerable<WeightSetEntity> weightsets, bool isempty) ImportWeightsetsFromDocument(Stream serviceDocumentDataStream);

        (IEnumerable<WeightSetEntity> weightsets, bool isempty) ImportWeightsetsFromDocument(string serviceDocumentDataFilePath);

        (IEnumerable<WeightSetEntity> weightsets, bool isempty) ImportWeightsetsNormalizedFromDocument(string serviceDocumentDataFilePath);
    }
}
