/*
 * Data contracts for file spaces. Filespace describes one space, and GetFilespacesResponse returns
 * a sequence of them. FilespaceResponse extends Filespace itself, so the fields of a single space
 * and the status fields share one object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZeusApi.LANTALIA
{
	[DataContract]
	class Filespace
	{
		[DataMember]
		public string FilespaceId { get; set; }
		[DataMember]
		public string FilespaceType { get; set; }
		[DataMember]
		public string FtpPath { get; set; }
		[DataMember]
		public string ShortName { get; set; }
		[DataMember]
		public string Title { get; set; }
		[DataMember]
		public string Description { get; set; }
		[DataMember]
		public string OrgId { get; set; }
		[DataMember]
		public string OrgTitle { get; set; }
		[DataMember]
		public string OrgShortName { get; set; }
		/// <summary>
		/// The nullable ints and the nullable bool here read null when the reply omits them, which
		/// keeps a value that was not sent apart from 0 or false; TripsCount is a plain int and
		/// reads 0 instead.
		/// </summary>
		[DataMember]
		public int? DeletedFilesMaximumAge { get; set; }
		[DataMember]
		public bool? MailInEnabled { get; set; }
		/// <summary>
		/// AcceptableSenders is an array and stays null if absent.
		/// </summary>
		[DataMember]
		public string[] AcceptableSenders { get; set; }
		[DataMember]
		public string Access { get; set; }
		[DataMember]
		public DateTime? CreateTime { get; set; }
		[DataMember]
		public string CreateMember { get; set; }
		[DataMember]
		public DateTime? ModifyTime { get; set; }
		[DataMember]
		public string ModifyMember { get; set; }
		[DataMember]
		public int TripsCount { get; set; }
		[DataMember]
		public int? MaxVersionAge { get; set; }
		[DataMember]
		public int? MaxVersionCount { get; set; }
	}

	[DataContract]
	class GetFilespacesResponse : IApiResponse
	{
		[DataMember]
		public IEnumerable<Filespace> Filespaces { get; set; }

		[DataMember]
		public bool Success { get; set; }

		[DataMember]
		public string ErrorId { get; set; }

		[DataMember]
		public string Message { get; set; }
	}

	/// <summary>
	/// getfilespace / setfilespace / deletefilespace: the file space fields at the top level,
	/// together with the status fields.
	/// </summary>
	[DataContract]
	class FilespaceResponse : Filespace, IApiResponse
	{
		/// <summary>
		/// Because it inherits Filespace, a FilespaceResponse can be passed anywhere a Filespace is
		/// expected, and its status fields are then ignored.
		/// </summary>
		[DataMember]
		public bool Success { get; set; }

		[DataMember]
		public string ErrorId { get; set; }

		[DataMember]
		public string Message { get; set; }
	}
}
