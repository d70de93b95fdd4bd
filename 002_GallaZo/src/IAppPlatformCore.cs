using System.Threading.Tasks;
using System.IO;
using System.Collections.Generic;

namespace GallaZo
{
    public interface IAppPlatformCore
    {
        void InitializeDocumentManager();
        List<FileDetails> GetLocalFiles(string path);
        /// <summary>
        /// Reports the outcome as an OpenFileResult rather than throwing.
        /// </summary>
        Task<OpenFileResult> DownloadFileToLocalDiskAsync(FileDetails file);
        Task SaveThumbnailForImageFileAsync(FileDetails file, Stream image);
        Stream OpenFileStreamForFile(FileDetails file);
        /// <summary>
        /// The bool reports whether the local file was removed.
        /// </summary>
        bool DeleteFileFromLocalDisk(FileDetails file);

        /// <summary>
        /// Secure settings are read and written through the platform, not stored by core code.
        /// </summary>
        SecureSettings GetSecureSettings();
        void SaveSecureSettings(SecureSettings secureSettings);

        SurveyMapOptions GetSettingsMapOptions();
        void SaveSettings(SurveyMapOptions options);
    }
}
