using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using NorreRo.CommonUi.Services;

namespace NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel
{
	/// <summary>
	/// A selectable weight set. MessageSeverity is nullable, so a set can carry no severity at all.
	/// </summary>
	public interface IWeightSetModel
	{
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="IWeightSetModel" /> is enabled.
		/// </summary>
		Boolean IsEnabled { get; set; }

		/// <summary>
		/// Gets the dto.
		/// </summary>
		WeightSetDto Dto { get; }

		/// <summary>
		/// Gets the status.
		/// </summary>
		OpinionSeverity? MessageSeverity { get; }

		/// <summary>
		/// Gets the opinions.
		/// </summary>
		IEnumerable<OpinionMessage> Opinions { get; }
	}
}
