/*
 * Represents an article used in dynamic tests, with a validated id and name, mass figures,
 * dimensions, belt data and an optional calibration. A calibration can only be set through
 * SetCalibration, which validates it, stores it and then dispatches an ArticleCalibratedEvent
 * carrying a mapped DTO.
 */
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;
using PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Events;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article
{
	public class TestArticle
	{
		private readonly IModelValidator _modelValidator;

		private string _articleId;
		private BeltCharacteristics? _beltCharacteristics;
		private string _name;

		private readonly ITypeMapper<TestArticleCalibration, ArticleCalibrationDto> _calibrationMapper;
		private readonly IAnyEventDispatcher _domainEventDispatcher;

		public TestArticle(Guid id, IModelValidator modelValidator, IAnyEventDispatcher domainEventDispatcher, ITypeMapper<TestArticleCalibration, ArticleCalibrationDto> calibrationMapper)
		{

			_modelValidator = modelValidator ?? throw new ArgumentNullException(nameof(modelValidator));
			_domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
			_calibrationMapper = calibrationMapper ?? throw new ArgumentNullException(nameof(calibrationMapper));

			// NotEmpty rejects Guid.Empty. The three services are checked first, so a null service
			// is reported before a bad id.
			Id = id.RequireArgument(nameof(Id)).NotEmpty();
		}

		public Guid Id { get; }

		public string ArticleId
		{
			get => _articleId;
			set => _articleId = value.RequireArgument(nameof(ArticleId)).NotNullOrEmpty().NotLongerThan(25);
		}

		public string Name
		{
			get => _name;
			set => _name = value.RequireArgument(nameof(Name)).NotNullOrEmpty().NotLongerThan(25);
		}

		public decimal NominalMass { get;  set; }

		public decimal Tare { get;  set; }

		public PhysicalDimension Dimension { get; set; }
		
        /// <summary>
        /// False until a calibration has been stored; after that it mirrors that calibration's own
        /// Calibrated flag.
        /// </summary>
        public bool Calibrated => Calibration?.Calibrated ?? false;
        
        public TestArticleCalibration Calibration { get; private set; }

		public async Task SetCalibration(TestArticleCalibration calibration, CancellationToken cancellationToken)
		{
			calibration.RequireArgument(nameof(Calibration)).NotNull();

			// The calibration is stored and the event sent only after validation completes. If
			// Validate throws, the previous calibration stays in place and nothing is dispatched.
			await _modelValidator.Validate(this, calibration, cancellationToken).ConfigureAwait(true);

			Calibration = calibration;

			// domain event
			_domainEventDispatcher.Dispatch(new ArticleCalibratedEvent()
			{
				ArticleId = Id,
				AcceptedCalibration = _calibrationMapper.Map(Calibration)
			});
		}

		public BeltCharacteristics? BeltCharacteristics
		{
            get => _beltCharacteristics;
            // The type is nullable, but the setter rejects null, so the value is null only until
            // it is first assigned.
            set => _beltCharacteristics = value.RequireArgument(nameof(BeltCharacteristics)).NotNull();
		}
	}
}
