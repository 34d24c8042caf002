/*
 * Reads the weight sets in a service document's XML, maps them to weight set entities, and also
 * returns the document's use-CMV flag. Each public entry point leads into ImportWeightSets, which
 * deserializes the document, chooses a mapper, maps each DTO and drops later entries whose weight
 * set number repeats. The mapper depends on the document: from model version 3.27.0 on, and only
 * when FromCompleted is set, a named aligned-UoM mapper is used, and otherwise the default one;
 * the normalized entry point picks a normalized aligned variant instead. Failures are raised as
 * WeightSetImportException.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.TypeMapping;

// ReSharper disable InvalidValue

namespace PRIRONOR.Certificates.EP.Services.AccImport.Weightsets.Imp
{
    internal class ServiceDocumentWeightSetReadService : IServiceDocumentWeightSetReadService
    {
        private readonly ITypeMapperFactory _typeMapperFactory;

        public ServiceDocumentWeightSetReadService([NotNull] ITypeMapperFactory typeMapperFactory)
        {
            _typeMapperFactory = typeMapperFactory ?? throw new ArgumentNullException(nameof(typeMapperFactory));
        }

        /// <summary>
        /// The caller keeps ownership of the stream, which this method does not dispose.
        /// </summary>
        public (IEnumerable<WeightSetEntity> weightSets, bool useCmv) ImportWeightsetsFromDocument(Stream serviceDocumentDataStream)
        {
            return ImportWeightSets(serviceDocumentDataStream);
        }

        private (IEnumerable<WeightSetEntity> weightSets, bool useCmv) ImportWeightSets(Stream serviceDocumentDataStream, Func<WeightSetDtoCollection,ITypeMapper<WeightSetDto, WeightSetEntity>> importWsMapperProvider = null)
        {
            if (serviceDocumentDataStream == null)
            {
                throw new ArgumentNullException(nameof(serviceDocumentDataStream));
            }

            try
            {
                // Xml data file is of a known format and has a schema - code relies on format structure and element and attribute naming.
                var weightSetDtoCollection = WeightSetDeserializer.DeserializeWeightsets(serviceDocumentDataStream);

                ITypeMapper<WeightSetDto, WeightSetEntity> ImportModelBasedMapper()
                {
                    return !UsesAlignedUoms(weightSetDtoCollection) ? _typeMapperFactory.CreateMapper<WeightSetDto, WeightSetEntity>() :
                        _typeMapperFactory.CreateMapper<WeightSetDto, WeightSetEntity>("AlignedUomWeightSetMapper");
                }

                // The provider is null on the plain stream and file paths, so wsMapper stays null
                // there and falls back to the mapper chosen from the model version.
                var wsMapper = importWsMapperProvider?.Invoke(weightSetDtoCollection)!;

                wsMapper ??= ImportModelBasedMapper();

                // Select and Distinct are deferred, so mapping runs when the caller enumerates,
                // after this try has been left; an exception from the mapper then comes out
                // unwrapped. Distinct keeps the first entity for each weight set number.
                return (weightSetDtoCollection.WeightSetDto.Select(wsMapper.Map).Distinct(WeightSetNumberEqualityComparer.Instance), weightSetDtoCollection.UseCmv);
            }
            catch (WeightSetImportException)
            {
                // Rethrowing as is keeps an import exception from being wrapped inside a second
                // one.
                throw;
            }
            catch (Exception ex)
            {
                throw new WeightSetImportException("Error extracting weight sets from service document", ex);
            }
        }

        public (IEnumerable<WeightSetEntity> weightSets, bool useCmv) ImportWeightsetsFromDocument(string serviceDocumentDataFilePath)
        {
            // The stream is disposed on return; that is enough because deserialization finishes
            // inside the call, and later enumeration only touches the DTOs already read.
            using var xmlStream = new FileStream(serviceDocumentDataFilePath, FileMode.Open, FileAccess.Read);
            return ImportWeightsetsFromDocument(xmlStream);
        }

        public (IEnumerable<WeightSetEntity> weightSets, bool useCmv) ImportWeightsetsNormalizedFromDocument(string serviceDocumentDataFilePath)
        {
            using var xmlStream = new FileStream(serviceDocumentDataFilePath, FileMode.Open, FileAccess.Read);
            // Same rule as the default path, but an aligned document gets the normalized mapper.
            return ImportWeightSets(xmlStream, dtos =>
            {
                return !UsesAlignedUoms(dtos) ? _typeMapperFactory.CreateMapper<WeightSetDto, WeightSetEntity>() :
                    _typeMapperFactory.CreateMapper<WeightSetDto, WeightSetEntity>("AlignedUomNormalizedWeightSetMapper");
            });
        }

        private static bool UsesAlignedUoms(WeightSetDtoCollection dtos)
        {
            // Version comparison decides: ModelVersion "3.27.0" or "4.0" with FromCompleted true
            // gives aligned; "3.26.9" does not. A null or unparsable version gives false. "3.27"
            // parses with an undefined build that compares below 0, so it also counts as before
            // 3.27.0.
            return Version.TryParse(dtos?.ModelVersion, out var preAligmentVersionCheck) && preAligmentVersionCheck >= Version.Parse("3.27.0") && dtos.FromCompleted;
        }
    }
}
