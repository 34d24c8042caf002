/*
 * Data carrier for one dynamic-test article: its identity, nominal mass, tare, dimensions and
 * calibrated flag, plus nested belt-characteristics and calibration data.
 */
using System;

namespace PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic
{
    public class ArticleDto
    {
        /// <summary>
        /// Guid key, kept apart from the string ArticleId below.
        /// </summary>
        public Guid Id { get; set; }
        public string ArticleId { get; set; }
        public string ArticleName { get; set; }
        public decimal NominalMass { get; set; }
        public decimal Tare { get; set; }
        public decimal Length { get; set; }
        public decimal Width { get; set; }
        public decimal Height { get; set; }
        public bool Calibrated { get; set; }
        public BeltCharacteristicsDto BeltCharacteristics { get; set; }
        public ArticleCalibrationDto Calibration { get; set; }
    }
}
