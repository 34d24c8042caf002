/*
 * Builds weight-set models from DTOs by mapping each DTO's opinions into display messages through
 * the injected mapper. The messages and the DTO are then passed to the model constructor.
 */
using System;
using System.Linq;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using NorreRo.CommonUi.Services;

namespace NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.WeightSet
{
	public class WeightSetModelFactory : IWeightSetModelFactory
	{
		private readonly IOpinionMapper _weightSetOpinionMapper;

		public WeightSetModelFactory(IOpinionMapper weightSetOpinionMapper)
		{
			_weightSetOpinionMapper = weightSetOpinionMapper;
		}

		public WeightSetModel CreateModel(WeightSetDto weightSet)
		{
			if (weightSet is null)
			{
				throw new ArgumentNullException(nameof(weightSet));
			}

			// When the DTO has no opinion list, an empty array is passed, so the model always gets
			// a non-null message array.
			return new WeightSetModel(weightSet, weightSet.Opinions?
				.Select(x => _weightSetOpinionMapper.MapOpinion(x)).ToArray() ?? Array.Empty<OpinionMessage>()
			);
		}
	}
}
