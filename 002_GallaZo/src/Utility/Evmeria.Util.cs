/*
 * Returns the Base64 text of MD5Core.GetHash over a stream, or null if hashing throws.
 */
using Tormero.Core;
using SurveyFileDll;
using System;
using System.IO;

namespace GallaZo.Utility
{
    public class FileUtils
    {
        public static string CalculateMd5Hash(Stream inputStream)
        {
            try
            {
                return Convert.ToBase64String(MD5Core.GetHash(inputStream));
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
