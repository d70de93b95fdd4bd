using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZeusApi.LANTALIA;

namespace ZeusApi
{
    /// <summary>
    /// Extension methods that list, describe and fetch the files of the client's current file
    /// space, set at login or by SetAuthentication.
    /// </summary>
    public static class FileExtensions
    {
        /// <summary>
        /// Every file call names the current file space and a cloud path such as "/docs/a.txt".
        /// </summary>
        private static Dictionary<string, string> FileParameters(ZeusClient client, string cloudPath)
        {
            if (string.IsNullOrWhiteSpace(client.FilespaceId))
            {
                throw new ZeusApiUnauthorizedException();
            }

            return new Dictionary<string, string>()
            {
                { "filespaceid", client.FilespaceId },
                { "path", cloudPath }
            };
        }

        public static async Task<CloudFolder> GetFileListAsync(this ZeusClient client, string folderPath)
        {
            DirListResponse response = await client.LantaliaPostAsync<DirListResponse>("getfolderlist", FileParameters(client, folderPath));
            return new CloudFolder()
            {
                Path = folderPath,
                Files = response.Entries?.Select(e => new CloudFile(client, e)).ToList()
            };
        }

        /// <summary>
        /// A missing file or folder throws ZeusApiNotFoundException.
        /// </summary>
        public static async Task<CloudFile> GetFileInfoAsync(this ZeusClient client, string cloudPath)
        {
            DirEntryResponse response = await client.LantaliaPostAsync<DirEntryResponse>("getfileinfo", FileParameters(client, cloudPath));
            return new CloudFile(client, response);
        }

        public static async Task DownloadFileAsync(this ZeusClient client, string cloudPath, Stream target)
        {
            await client.LantaliaGetStreamAsync("getfile", FileParameters(client, cloudPath), CancellationToken.None, target);
        }

        public static async Task GetThumbnailAsync(this ZeusClient client, string cloudPath, ThumbnailSize size, Stream target)
        {
            var parameters = FileParameters(client, cloudPath);
            parameters.Add("size", size.ToString());

            await client.LantaliaGetStreamAsync("getthumbnail", parameters, CancellationToken.None, target);
        }

        /// <summary>
        /// The folder's modify time is the last change anywhere below it, in UTC; a folder with no
        /// time gives DateTime.MinValue.
        /// </summary>
        public static async Task<DateTime> GetFolderChangeTime(this ZeusClient client, string folderPath)
        {
            CloudFile folder = await GetFileInfoAsync(client, folderPath);
            return folder.Modified == null ? DateTime.MinValue : client.ConvertFromLantaliaTime(folder.Modified.Value);
        }
    }
}
