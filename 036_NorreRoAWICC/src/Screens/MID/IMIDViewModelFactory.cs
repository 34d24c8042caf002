/*
 * Creates one MID test item view model from each DTO and releases it again.
 */
using NorreRo.AWICC.Screens.MID.ViewModel;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto;

namespace NorreRo.AWICC.Screens.MID
{
    public interface IMIDViewModelFactory
    {
        MIDTestItemViewModel CreateMIDTestItem(MIDTestItemDto dto);
        void Release(MIDTestItemViewModel item);
    }
}
