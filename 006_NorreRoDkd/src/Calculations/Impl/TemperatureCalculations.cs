/*
 * Fits a quadratic through three nominal/conventional value pairs and evaluates it at the test
 * point.
 */
using NorreRo.Dkd.Models;
using System;
using System.Collections.Generic;

namespace NorreRo.Dkd.Calculations.Impl
{
    internal class TemperatureCalculations : ITemperatureCalculations
    {
        public double GetCtv(List<double> nominals, List<double?> conventionals, double testPoint)
        {
            if(nominals.Count != 3 || conventionals.Count != 3)
            {
                throw new ArgumentException("This calculations requires 3 nominal and conventional values");
            }

            var T1 = nominals[0];
            var T2 = nominals[1];
            var T3 = nominals[2];
            // A missing conventional value falls back to its nominal, so with all three missing, a
            // is 0, b is 1 and the result equals testPoint.
            var T1c = conventionals[0] ?? nominals[0];
            var T2c = conventionals[1] ?? nominals[1];
            var T3c = conventionals[2] ?? nominals[2];
            var T = testPoint;
            // Equal nominals make a denominator zero, which yields infinity or NaN rather than an
            // exception.
            var a = ((T2c - T1c) * (T1 - T3) + (T3c - T1c) * (T2 - T1)) / ((T1 - T3) * (Math.Pow(T2, 2) - Math.Pow(T1, 2)) + (T2 - T1) * (Math.Pow(T3, 2) - Math.Pow(T1, 2)));
            var b = (T2c - T1c - a * (Math.Pow(T2, 2) - Math.Pow(T1, 2))) / (T2 - T1);
            var ctv = T1c - a * Math.Pow(T1, 2) - b * T1 + b * T + a * Math.Pow(T, 2);
            return ctv;
        }
    }
}
