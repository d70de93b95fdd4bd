/*
 * Status fields implemented by response classes such as GetOrganizationsResponse and
 * UndeleteResponse.
 */
namespace ZeusApi.LANTALIA
{
    internal interface IApiResponse
    {
        bool Success { get; set; }

        string ErrorId { get; set; }

        string Message { get; set; }
    }
}
