/*
 * Contract for a certificate screen: its certificate, footer, screen kind, skip and decision
 * flags, and save-to-decision.
 */
using NorreRo.Core.ViewModels;

using PRIRONOR.Certificates.FLV.Models;



namespace NorreRo.FLV.ViewModels
{


public interface IFLVViewModel
{
IFLVCertificate CurrentCertificate { get; }

void SaveAndGoToDecision();

bool CanDecide { get; }

BaseFooterViewModel Footer { get; }

FLVScreen ScreenType { get; }

bool IsSkippable { get; }
}
}
