using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates
{
    /// <summary>
    /// A package of the device's test load inventory as it is offered for import, in the inventory's units.
    /// </summary>
    public class ArticleImportCandidate
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public decimal? Length { get; set; }
        public decimal? Width { get; set; }
        public decimal? Height { get; set; }
        public string DimensionsUnitOfMeasure { get; set; }
        public decimal? NominalNetWeight { get; set; }
        public decimal? NominalTareWeight { get; set; }
        public decimal? NominalGrossWeight { get; set; }
        public string MassUnitOfMeasure { get; set; }
        public IEnumerable<int> TargetConveyors { get; set; }
    }
}
