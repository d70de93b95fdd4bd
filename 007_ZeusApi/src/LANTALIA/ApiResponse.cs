using System.Runtime.Serialization;

namespace ZeusApi.LANTALIA
{
    /// <summary>
    /// A reply that carries only the status fields: logoff, putresourceacl and the error body of a
    /// streamed GET.
    /// </summary>
    [DataContract]
    internal class ApiResponse : IApiResponse
    {
        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string ErrorId { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
