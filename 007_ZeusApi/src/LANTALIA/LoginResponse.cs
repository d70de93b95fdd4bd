/*
 * Data contract for a login reply, holding account and session details, a ticket string, and the
 * Success, ErrorId and Message status fields from IApiResponse.
 */
using System;
using System.Runtime.Serialization;

namespace ZeusApi.LANTALIA
{
	[DataContract]
	class LoginResponse : IApiResponse
    {
		[DataMember]
		public string AccountId { get; set; }

		[DataMember]
		public bool ChangePasswordOnNextLogin { get; set; }

		[DataMember]
		public string CreatorIpAddress { get; set; }

		[DataMember]
		public DateTime CurrentTime { get; set; }

		[DataMember]
		public string HomeSite { get; set; }

		[DataMember]
		public string LastLoginMethod { get; set; }

		/// <summary>
		/// LastLoginTime is nullable and reads null when absent, whereas CurrentTime is a plain
		/// DateTime.
		/// </summary>
		[DataMember]
		public DateTime? LastLoginTime { get; set; }

		[DataMember]
		public string Protocol { get; set; }

		[DataMember]
		public string Ticket { get; set; }

		[DataMember]
		public bool Success { get; set; }

		[DataMember]
		public string ErrorId { get; set; }

		[DataMember]
		public string Message { get; set; }
	}
}
