/*
 * Describes the article and test load used to set up an instrument pre-test.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos
{
    public class NAWIControlInstrumentPreTestSetupDto 
    {
        public string ArticleId { get; set; }
        public string ArticleName { get; set; }
        public TestLoadDto TestLoad { get; set; }
        /// <summary>
        /// The weight carries no unit of its own; read it together with MassUnitOfMeasure.
        /// </summary>
        public decimal NominalGrossWeight { get; set; }
        public string MassUnitOfMeasure {get;set;}
    }
}
