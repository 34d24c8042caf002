/*
 * Defines the string map for TestResult, exposed through a shared static instance, so each mapped
 * value corresponds to a string of the same name.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;

namespace NorreRo.Common.Application.EnumConverters;

public class TestResultEnumConverter : MapBasedEnumConverter<TestResult>
{
    /// <summary>
    /// An instance of <see cref="TestResultEnumConverter"/>
    /// to share across all classes.
    /// </summary>
    public static readonly TestResultEnumConverter Instance = new ();

    public TestResultEnumConverter()
    {
        // Just Failed, Passed and Warning are entered, using StringCase.Default.
        SetMap(
            StringCase.Default,
            new Dictionary<TestResult, string>
            {
                [TestResult.Failed] = "Failed",
                [TestResult.Passed] = "Passed",
                [TestResult.Warning] = "Warning"
            });
    }
}
