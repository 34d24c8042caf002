/*
 * Identifies a tested article by id, lane number and conveyor number, and two instances are equal
 * only when all three match. UncertaintyArticleComparer relies on this equality to pair
 * uncertainty entries that belong to the same article.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Common
{
    public sealed class TestedArticle : ValueObject
    {
        public string Id { get; }
        public int LaneNumber { get; }
        public int ConveyorNumber { get; }

        private TestedArticle(string id, int laneNumber, int conveyorNumber)
        {
            Id = id;
            LaneNumber = laneNumber;
            ConveyorNumber = conveyorNumber;
        }

        /// <summary>
        /// Nothing is validated here, so a null or empty id and any lane or conveyor number are
        /// accepted.
        /// </summary>
        public static TestedArticle Create(string id, int laneNumber, int conveyorNumber) =>
            new TestedArticle(id, laneNumber, conveyorNumber);

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Id;
            yield return LaneNumber;
            yield return ConveyorNumber;
        }
    }
}
