/*
 * Carries only the response code, which ProcessNotification returns.
 */
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.TalvoNo.Notification
{
	public class NotificationResponse
	{
		[DataMember]
		public NotificationResponseCodeEnum ResponseCode { get; set; }
	}
}
