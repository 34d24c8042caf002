using System.Collections.Generic;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects
{
    /// <summary>
    /// The work instruction and form the certificate is made under (and the MID work instruction
    /// for a MID certificate).
    /// </summary>
    public sealed class FormNumbers : ValueObject
    {
        private FormNumbers() { }

        public FormNumbers(string workInstructionNumber, string formNumber, string midWorkInstructionNumber)
        {
            WorkInstructionNumber = workInstructionNumber;
            FormNumber = formNumber;
            MIDWorkInstructionNumber = midWorkInstructionNumber;
        }

        public string WorkInstructionNumber { get; private set; }
        public string FormNumber { get; private set; }
        public string MIDWorkInstructionNumber { get; private set; }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return WorkInstructionNumber;
            yield return FormNumber;
            yield return MIDWorkInstructionNumber;
        }
    }

    /// <summary>
    /// The technician's internal note on the certificate.
    /// </summary>
    public sealed class InternalMemo : ValueObject
    {
        private InternalMemo() { }

        public InternalMemo(string text) => Text = text;

        public string Text { get; private set; }

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Text;
        }
    }
}
