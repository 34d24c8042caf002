/*
 * Declares weight lookups that all take a class name and a weight system, mostly with a nominal,
 * and return values in grams.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Common.Processes
{
    public interface IWeightDetailsProcess
    {
        bool IsWeightAvailable(string className, double nominal, string weightSystem);
        Tuple<double, double, string> GetToleranceAndUncertaintyInGrams(
            string className, double nominal, string weightSystem);

        double GetClassAndWeightMpeInGrams(string className, double nominal, string weightSystem);

        /// <summary>
        /// Each element is an unnamed four-item tuple, so callers read its parts as Item1 to Item4.
        /// </summary>
        IList<Tuple<double, string, double, string>> GetNominalsInGrams(string className, string weightSystem);

        string GetOneUnitOfMeasureFiner(string unitOfMeasure, bool changeImpertialToMetric, double nominalInGrams);
    }
}
