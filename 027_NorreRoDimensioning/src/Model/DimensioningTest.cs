namespace NorreRo.Dimensioning.Model
{
   /// <summary>
   /// Enumerates the different types of dimensioning performance tests.
   /// </summary>
   public enum DimensioningTest
   {
      /// <summary>
      /// Member order gives each section its numeric value, so insert new sections only at the end.
      /// </summary>
      SystemCondition,
      DimensionalAccuracy,
      DimensionalPerformance,
      ClippingZone,
      AdditionalProcedures,
      ServiceRecommendations
   }
}
