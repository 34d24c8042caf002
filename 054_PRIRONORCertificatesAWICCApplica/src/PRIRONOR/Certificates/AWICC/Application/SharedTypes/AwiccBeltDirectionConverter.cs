/*
 * Converts AwiccBeltDirection values to and from fixed strings through a map-based enum converter,
 * with one shared static instance for callers.
 */
using System.Collections.Generic;
using PRIRONOR.ValueMap.EnumConverting;
using PRIRONOR.ValueMap;

#pragma warning disable CS1591

namespace PRIRONOR.Certificates.AWICC.Application.SharedTypes;

public class AwiccBeltDirectionConverter : MapBasedEnumConverter<AwiccBeltDirection>
{
    /// <summary>
    /// Shared instance, so callers need not build the map again.
    /// </summary>
    public static readonly AwiccBeltDirectionConverter Instance = new AwiccBeltDirectionConverter();

    public AwiccBeltDirectionConverter()
    {
        SetMap(StringCase.None, new Dictionary<AwiccBeltDirection, string>
        {
            { AwiccBeltDirection.NoSpecified, "NoSpecified" },
            { AwiccBeltDirection.Outbound, "Outbound" },
            { AwiccBeltDirection.Inbound, "Inbound" }
        });
    }
}
