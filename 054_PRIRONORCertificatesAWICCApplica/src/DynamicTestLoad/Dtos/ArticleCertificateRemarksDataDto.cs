using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;

/// <summary>Данные по справочнику выбранных замечаний к свидетельству в момент работы страницы "Динамическое тестирование"</summary>
public record ArticleCertificateRemarksDataDto(IReadOnlyCollection<Lockable<string>> Reasons, bool OpenRemarksDisabled);
