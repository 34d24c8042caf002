/*
 * Declares synchronous providers of a default preventative maintenance DTO and of read-only lists
 * of answer options for its questions.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos;

namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Services;

public interface IPreventativeMaintenanceDefaultsService
{
    PreventativeMaintenanceDto GetDefault();

    /// <summary>
    /// Unlike the six lists below, this answer list is not tied to a named question category.
    /// </summary>
    IReadOnlyCollection<string> GetAnswers();
    IReadOnlyCollection<string> GetYesNoAnswers();
    IReadOnlyCollection<string> GetFrequencyAnswers();
    IReadOnlyCollection<string> GetCareContractAnswers();
    IReadOnlyCollection<string> GetSparePartAnswers();
    IReadOnlyCollection<string> GetUserTrainingAnswers();
    IReadOnlyCollection<string> GetRecommendationFrequencyAnswers();
}
