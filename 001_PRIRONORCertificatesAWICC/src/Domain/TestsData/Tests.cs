/*
 * Groups a certificate's static and dynamic test data, and looks up one range's static tests or
 * one article's dynamic tests for a given stage. Each lookup picks the AsFound or AsLeft
 * collection, flattens it through the conveyor tests into range or article tests, and takes the
 * first match. The None stage and unknown stages throw an ArgumentOutOfRangeException. A missing
 * match throws a DomainValidationException naming the lane, the conveyor and the range or article,
 * so neither lookup returns null.
 */
using System;
using System.Linq;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;


namespace PRIRONOR.Certificates.AWICC.Domain.TestsData
{
    public class Tests
    {
        /// <summary>
        /// Both parts are required. A null for either throws, so the properties are never null
        /// after construction.
        /// </summary>
        public Tests(StaticTests staticTests, DynamicTests dynamicTests)
        {
            StaticTests = staticTests ?? throw new ArgumentNullException(nameof(staticTests));
            DynamicTests = dynamicTests ?? throw new ArgumentNullException(nameof(dynamicTests));
        }

        public StaticTests StaticTests { get; }
        public DynamicTests DynamicTests { get; }

        /// <summary>
        /// Overload that splits a static test id into its range id and stage.
        /// </summary>
        public RangeStaticTests FindStaticRangeTests(StaticTestId testId) =>
            FindStaticRangeTests(testId.RangeId, testId.Stage);

        public RangeStaticTests FindStaticRangeTests(RangeId rangeId, CertificateStage stage)
        {
            RangeStaticTests rangeTests;

            // Only the AsFound and AsLeft stages have a collection to search.
            switch (stage)
            {
                    // None throws without passing the stage value into the exception, unlike the
                    // default case.
                    case CertificateStage.None:
                        throw new ArgumentOutOfRangeException(nameof(stage));

                case CertificateStage.AsFound:
                {
                    // Flattens the conveyor tests of every AsFound entry into their range tests.
                    // If several share the range id, the first in enumeration order wins.
                    rangeTests = StaticTests.AsFound.SelectMany(x => x.ConveyorsTests)
                        .SelectMany(x => x.RangesTests)
                        .FirstOrDefault(x => x.RangeId == rangeId);

                    break;
                }

                case CertificateStage.AsLeft:
                {
                    rangeTests = StaticTests.AsLeft.SelectMany(x => x.ConveyorsTests)
                        .SelectMany(x => x.RangesTests)
                        .FirstOrDefault(x => x.RangeId == rangeId);


                    break;
                }

                default:
                    throw new ArgumentOutOfRangeException(nameof(stage), stage, null);
            }

            // A missing range becomes a domain error whose message includes the stage and the
            // lane, conveyor and range numbers.
            if (rangeTests == null)
            {
                throw new DomainValidationException($"{stage} tests for lane {rangeId.LaneNo}, conveyor {rangeId.ConveyorNo}, range {rangeId.RangeNo} not found");
            }

            return rangeTests;
        }

        /// <summary>
        /// Overload that unpacks a dynamic test id into its conveyor id, article id and stage.
        /// </summary>
        public ArticleDynamicTests FindDynamicArticleTests(DynamicTestId testId) =>
            FindDynamicArticleTests(testId.ConveyorId, testId.ArticleId, testId.Stage);

        public ArticleDynamicTests FindDynamicArticleTests(ConveyorId conveyorId, Guid articleId,
            CertificateStage stage)
        {
            ArticleDynamicTests articleDynamicTests;
            switch (stage)
            {
                case CertificateStage.None:
                    throw new ArgumentOutOfRangeException(nameof(stage));

                case CertificateStage.AsFound:
                {
                    // A match needs both the conveyor id and the article id, so the same article
                    // on another conveyor is not returned.
                    articleDynamicTests = DynamicTests.AsFound
                        .SelectMany(x => x.ConveyorsTests)
                        .SelectMany(x => x.ArticleDynamicTests)
                        .FirstOrDefault(x => x.ConveyorId == conveyorId &&
                            x.ArticleId == articleId);
                    break;
                }
                    

                case CertificateStage.AsLeft:
                {
                    articleDynamicTests = DynamicTests.AsLeft
                        .SelectMany(x => x.ConveyorsTests)
                        .SelectMany(x => x.ArticleDynamicTests)
                        .FirstOrDefault(x => x.ConveyorId == conveyorId &&
                                                                                      x.ArticleId == articleId);
                    break;
                }
                   
                default:
                    throw new ArgumentOutOfRangeException(nameof(stage), stage, null);
            }

            // When nothing is found the method throws with the article id in the message, so
            // callers get either a result or an exception.
            if (articleDynamicTests == null)
            {
                throw new DomainValidationException(
                    $"{stage} tests for lane {conveyorId.LaneNo}, conveyor {conveyorId.ConveyorNo}, article {articleId} not found");
            }

            return articleDynamicTests;
        }
    }
}
