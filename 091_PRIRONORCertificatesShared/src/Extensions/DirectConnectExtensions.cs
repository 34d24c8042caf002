/*
 * Turns a test order reply into the result DTO used by the application layer.
 */
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect;

namespace PRIRONOR.Certificates.Shared.Extensions
{
    internal static class DirectConnectExtensions
    {
        /// <summary>
        /// Copies the device hash code, status code and time stamp from reply.ReplyObject. A null
        /// reply or ReplyObject throws NullReferenceException.
        /// </summary>
        public static TestSentResultDto ToDto(this TestOrderMessageReply reply)
        {
            return new TestSentResultDto
            {
                DeviceHashcode = reply.ReplyObject.DeviceHashcode,
                StatusCode = reply.ReplyObject.StatusCode,
                TimeStamp = reply.ReplyObject.TimeStamp,
            };
        }
    }
}
