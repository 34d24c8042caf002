/*
 * Reads weight sets from a service document given either as a stream or as a file path. Every
 * method returns the weight sets paired with a useCmv flag. The third method also takes a path and
 * is named for normalized results.
 */
using System.Collections.Generic;
using System.IO;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Weightsets
{
    public interface IServiceDocumentWeightSetReadService
    {
        (IEnumerable<WeightSetEntity> weightSets, bool useCmv) ImportWeightsetsFromDocument(Stream serviceDocumentDataStream);

        (IEnumerable<WeightSetEntity> weightSets, bool useCmv) ImportWeightsetsFromDocument(string serviceDocumentDataFilePath);

        (IEnumerable<WeightSetEntity> weightSets, bool useCmv) ImportWeightsetsNormalizedFromDocument(string serviceDocumentDataFilePath);
    }
}
