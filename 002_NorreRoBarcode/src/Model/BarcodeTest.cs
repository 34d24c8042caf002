/*
 * Names the three test kinds, with no StringValue text attached.
 */
namespace NorreRo.Barcode.Model
{
    public enum BarcodeTest
    {
        SystemCondition,
        ServiceRecommendations,
        ReadingMerging
    }
}
