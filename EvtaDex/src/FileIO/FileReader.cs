/*
 * Lists data files by extension in the application's device and company folders.
 * GetDeviceFileNames gives the files in the device folder whose extension equals
 * PathInformation.DeviceDataFileExtension, and CompanySpecificFileNames gives the .dll files in
 * the company folder. Both return null when their folder does not exist, and only the top level of
 * each folder is searched.
 */
using System.Collections.Generic;
using System.IO;

using EvtaDex.Utilities;

namespace EvtaDex.FileIO
{
    public class FileReader
    {
        /// <summary>
        /// Null means the folder is missing; an existing but empty folder gives an empty array.
        /// </summary>
        public string[] GetDeviceFileNames()
        {
            if ( !detectSupportedDevices() )
                return null;
            else
                return deviceFileNames.ToArray();
        }

        /// <summary>
        /// Filled again on each call of GetDeviceFileNames.
        /// </summary>
        private readonly List<string> deviceFileNames = new List<string>();

        private bool detectSupportedDevices()
        {
            string dirPath = PathInformation.DeviceDataFilePath;

            if ( !Directory.Exists(dirPath) )
                return false;

            deviceFileNames.Clear();
            foreach ( string filePath in Directory.GetFiles(dirPath) )
            {
                FileInfo fi = new FileInfo(filePath);

                // FileInfo.Extension includes the leading dot and the comparison is
                // case-sensitive, so a file with an upper-case variant of the extension is not
                // listed.
                if ( fi.Extension == PathInformation.DeviceDataFileExtension )
                {
                    deviceFileNames.Add(filePath);
                }
            }

            return true;
        }

        /// <summary>
        /// Adds to the caller's collection without clearing it; CompanySpecificFileNames passes in
        /// a new list on each get.
        /// </summary>
        private static bool detectSupportedDevices(
            ICollection<string> spFileNames,
            string path, string ext)
        {
            if ( !Directory.Exists(path) )
                return false;

            foreach ( string filePath in Directory.GetFiles(path) )
            {
                FileInfo fi = new FileInfo(filePath);

                if ( fi.Extension == ext )
                {
                    spFileNames.Add(filePath);
                }
            }

            return true;
        }

        public string[] CompanySpecificFileNames
        {
            get
            {
                List<string> fileNames = new List<string>();

                if ( !detectSupportedDevices(
                    fileNames,
                    PathInformation.CompanyDataFilePath,
                    ".dll"))
                    return null;
                else
                    return fileNames.ToArray();
            }
        }
    }
}
