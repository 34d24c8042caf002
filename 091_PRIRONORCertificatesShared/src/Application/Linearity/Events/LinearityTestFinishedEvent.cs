namespace PRIRONOR.Certificates.Shared.Application.Linearity.Events
{
    using Dto;
    using PRIRONOR.Certificates.DDD.Core.Application.Base;

    /// <summary>
    /// Испытание на линейность завершено.
    /// </summary>
    public record LinearityTestFinishedEvent : 
        IApplicationEvent
    {
        /// <summary>
        /// Данные завершённого испытания.
        /// </summary>
        public LinearityTestDto Test { get; init; }
    }
}
