using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Calculations.Impl
{
  [Serializable]
  public class GeneralCalculations : IGeneralCalculations
  {
    /// <summary>
    ///   Calculates sample standard deviation for provided set of data
    /// </summary>
    /// <param name="values">Values to be used in the calulation</param>
    /// <returns>Standard Deviation</returns>
    /// <remarks>
    ///   Compare to what Excel functions STDEV, STDEV.S, and STDEVA does
    /// </remarks>
    public double GetStandardDeviation(IList<double> values)
    {
      // Sample deviation divides by n - 1, so fewer than two values give 0 instead of dividing by
      // zero.
      if (values.Count < 2)
      {
        return 0;
      }

      var mean = values.Average();
      var sqError = values.Sum(x => Math.Pow(x - mean, 2));

      return Math.Sqrt(sqError / (values.Count - 1));
    }

    /// <summary>
    ///   Helps to find the largest possible load of the calibrated range or smallest possible load of hte calibrated
    ///   range.
    ///   <para />
    ///   Before working on this method we used following data and formula:
    ///   <para />
    ///   [6226, 12226]: largest point -  10000
    ///   <para />
    ///   [-12226, -6226] - smallest point - 10000
    ///   <para />
    ///   formula : Math.Pow(10, Math.Floor(Math.Log10(max - min))); generate 10000 for both scenario.
    /// </summary>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    public double GetBestPossibleLoad(double min, double max)
    {
      if (min.AlmostEqual(max))
      {
        return min;
      }

      var digits = new[] { 5, 2, 1 };
      var diff = max - min;
      var res = Math.Log10(diff);
      var nn = Math.Pow(10, Math.Floor(res));
      // Ends once a step fits: each pass divides nn by 10 until 1 * nn <= diff.
      do
      {
        foreach (var digit in digits)
        {
          var val = digit * nn;
          if (val.LessThanOrAlmostEqual(diff))
          {
            return min.CeilingToNearest(val);
          }
        }

        nn *= 0.1;
      } while (true);
    }

    public double GetBestPossibleLoadBrute(double min, double max, bool largest)
    {
      // Keeps min from exceeding max.
      min = Math.Min(min, max);
      if (!largest)
      {
        return GetBestPossibleMinLoadBrute(min, max);
      }

      return GetBestPossibleMaxLoadBrute(min, max);
    }

    /// <summary>
    /// Finds smallest value with respect to the sequence of fives (5).
    /// </summary>
    /// <param name="min">Minimum limit</param>
    /// <param name="max">Maximum allowed value</param>
    /// <returns>
    /// Returns best min load point. Applies only if the load is greater than zero.
    ///   <para />
    /// Following examples can be applied while exploring this method.
    ///   <para />
    /// 
    /// ## *Example 1 for *5, 6, 7, 8, 9/4? (for 3-4, 24-26 check)*
    ///   <para />
    /// its Minimum load is : 5
    ///   <para />
    /// its Maximum load is : 9
    ///   <para />
    /// useCmv: False
    ///   <para />
    /// last maximum load : 3
    ///   <para />
    /// the returned value :5
    ///   <para />
    /// 
    /// ***Description:*** Only 5 will fit between 3-9 
    ///   <para />
    /// 
    /// ## *Example 2 for 1567.9, 1568, 1568.1/4?*
    ///   <para />
    /// 
    /// its Minimum load is: 1567.9
    ///   <para />
    /// 
    /// its Maximum load is : 1568.1
    ///   <para />
    /// 
    /// useCmv: False
    ///   <para />
    /// 
    /// last maximum load: 1564
    ///   <para />
    /// 
    /// the returned value : 1567.9
    ///   <para />
    /// 
    /// ## *Example 3 for 3.5, 4, 4.5, 5.5, 6, 6.5/4?*
    ///   <para />
    /// its Minimum load is : 3.5 
    ///   <para />
    /// its Maximum load is : 6.5
    ///   <para />
    /// useCmv: False
    ///   <para />
    /// last maximum load : 3
    ///   <para />
    /// the returned value : 3.5
    ///   <para />
    /// 
    /// ***Description:*** There are 2 sets of value between 3 and 6.5 in which we had 3.5 and 5.5
    ///   <para />
    /// 
    /// ## *Example 4 for 6333.5, 6335 / 4?*
    ///   <para />
    /// its Minimum load is : 6333.5
    ///   <para />
    /// its Maximum load is : 6335
    ///   <para />
    /// useCmv: False
    ///   <para />
    /// last maximum load : 5670
    ///   <para />
    /// the returned value: 6333.5
    ///   <para />
    /// 
    /// ***Description:*** Only 100 can be used here between 5670 to 6335 which will make total around 6370 and its out of range. So, only one 500 can be used which will make it 6170. Moreover, rest of the value was volume 63 make the result : 1670 + 4500 + 163 = 6333.
    ///   <para />
    /// 
    /// So, minimum value: 6333.5
    ///   <para />
    /// 
    /// ## *Example 5 for 5850, 6000, 6350 / 4?*
    ///   <para />
    /// 
    /// its Minimum load is : 5850
    ///   <para />
    /// its Maximum load is : 6350
    ///   <para />
    /// useCmv: False
    ///   <para />
    /// last maximum load : 5330
    ///   <para />
    /// the returned value: 5850
    ///   <para />
    /// 
    /// ***Answer: *** 5850
    ///   <para />
    /// 
    /// ***Description:*** Algorithm should use [ 350, 1000, 1000, 3500 ]
    ///   <para />
    /// 
    /// ## *Example 6 for 10, 20, 30 / 30?*
    ///   <para />
    /// 
    /// its Minimum load is : 10
    ///   <para />
    /// its Maximum load is : 30
    ///   <para />
    /// useCmv: False
    ///   <para />
    /// last maximum load : 0
    ///   <para />
    /// the returned value: 10
    ///   <para />
    /// 
    /// ***Description:*** Algorithm should use [ 10]
    ///   <para />
    /// 
    /// ## *Example 7 for 4.93333, 4.96668333 / 0 ?*
    ///   <para />
    /// 
    /// its Minimum load is : 4.93333
    ///   <para />
    /// its Maximum load is : 4.96668333
    ///   <para />
    /// useCmv: False
    ///   <para />
    /// last maximum load : -0.0333
    ///   <para />
    /// the returned value: 4.93333
    ///   <para />
    /// 
    /// ***Description:*** Algorithm should use [ 5.0, -0.0333 ] i.e. [5.0, 0.9667.. ]
    ///   <para />
    /// 
    /// ## *Example 8 for 0.7, 9.64331, 9.79331 / 0 ?*
    ///   <para />
    /// 
    /// its Minimum load is : 0.7
    ///   <para />
    /// its Maximum load is : 9.79331
    ///   <para />
    /// useCmv: False
    ///   <para />
    /// last maximum load : 0.28668
    ///   <para />
    /// the returned value: 0.7
    ///   <para />
    /// 
    /// ***Description:*** Algorithm should use [ 9.93331, -0.1333 ] i.e. [5.0, 0.9667.. ]
    ///   <para />
    ///
    /// ## *Example 9 for 5 / 0 ?*
    ///   <para />
    /// 
    /// its Minimum load is : 5
    ///   <para />
    /// its Maximum load is : 5
    ///   <para />
    /// useCmv: False
    ///   <para />
    /// last maximum load : 5
    ///   <para />
    /// the returned value: 5
    ///   <para />
    ///
    /// ***Description:*** Algorithm should use [ ] i.e. [ 5 ]
    ///
    /// </returns>
    private double GetBestPossibleMinLoadBrute(double min, double max)
    {
      // Builds the load greedily from parts of 1, 2, 2, 5 times powers of ten until it reaches
      // min, never going past max.
      if (min.AlmostEqual(max))
      {
        return min;
      }

      var digits = new[] { 1, 2, 2, 5 };
      double totalFilled = 0;

      while (!totalFilled.GreaterThanOrAlmostEqual(min))
      {
        totalFilled += GetMinPart(min, max, totalFilled, digits);
      }

      return totalFilled;
    }

    /// <summary>
    /// Scans the digits times each power of ten, from the decade of the gap to min up to the decade
    /// of the gap to max. It returns the first part that lands within [min, max]. Otherwise it
    /// returns the largest part that stays within max. Example: min 5, max 9, total 0 tries 1 and
    /// 2, then returns 5.
    /// </summary>
    private double GetMinPart(double min, double max, double total, int[] digitsToCheck)
    {
      var last = 0d;
      var s = Math.Pow(10, Math.Floor(Math.Log10(min - total)));
      var e = Math.Pow(10, Math.Floor(Math.Log10(max - total)));
      for (var ch = s; ch <= e; ch *= 10)
      {
        foreach (var digit in digitsToCheck)
        {
          var val = digit * ch;
          var testApprox = val + total;
          if (!testApprox.LessThanOrAlmostEqual(max))
          {
            return last;
          }

          if (testApprox.GreaterThanOrAlmostEqual(min))
          {
            return val;
          }

          last = val;
        }
      }

      return last;
    }

    /// <summary>
    /// Based on declared logic smallest load in includes sequence of the following digits (5, 2, 2, 1)
    /// If a values suits all conditions we can complete a total search
    /// otherwise when the max value cannot be reached without exeeding set limits
    /// we assume that we are in the closed range and can return earlier.
    /// </summary>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    private double GetBestPossibleMaxLoadBrute(double min, double max)
    {
      // Greedy fill from the top: adds 5, 2, 2, 1 times the decade of the remaining gap while
      // staying within max. It returns as soon as min is reached.
      if (min.AlmostEqual(max))
      {
        return min;
      }

      var digits = new[] { 5, 2, 2, 1 };
      double total = 0;

      var rangesChecked = 0;
      double checkpoint = 0;
      while (rangesChecked <= 5)
      {
        var log = Math.Log10(max - total);
        var s = Math.Pow(10, Math.Floor(log));

        foreach (var digit in digits)
        {
          var val = digit * s + total;
          if (val.LessThanOrAlmostEqual(max))
          {
            total = val;
          }

          if (total.GreaterThanOrAlmostEqual(min))
          {
            return total;
          }
        }

        // Counts passes that add nothing. After six such passes it gives up and returns the total
        // reached so far.
        if (checkpoint.AlmostEqual(total))
        {
          rangesChecked++;
        }

        checkpoint = total;
      }

      return total;
    }
  }
}
