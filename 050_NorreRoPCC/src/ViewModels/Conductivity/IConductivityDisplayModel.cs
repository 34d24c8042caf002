/*
 * Contract for the conductivity screen model: it initializes, resumes from stored
 * ConductivityData, reports validity and messages, and converts back through ToModel.
 */
using System.Collections.ObjectModel;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.PCC.Models;

namespace NorreRo.PCC.ViewModels.Conductivity
{
    public interface IConductivityDisplayModel
    {
        bool IsValid { get; }

        ObservableCollection<NorreRo.Core.Models.Message> Messages { get; }

        void Resume(ConductivityData data);

        void InitializeViewModel();

        ConductivityData ToModel();
    }
}
