/*
 * Groups a read-only set of articles with one device-settings object. Each ArticleDto also has its
 * own DeviceSettings, and nothing here keeps the two in step.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos
{
    public class DynamicTestLoadDto
    {
        public IReadOnlyCollection<ArticleDto> Articles { get; set; }
        public DeviceSettingsDto DeviceSettings { get; set; }
    }
}
