using System;
using System.IO;
using System.Linq;
using Siemens.Automation.ProjectManager;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>The starter file of a project or library and the folder holding it.</summary>
    public class StarterFileInfo : IStarterFileInfo
    {
        /// <summary>Extensions of the host's starter files: projects and global libraries.</summary>
        private static readonly string[] s_StarterFileExtensions = { HostProject.ProjectExtension, HostProject.LibraryExtension };

        /// <summary>Describes the given starter file.</summary>
        public StarterFileInfo(string starterFilePath)
        {
            if (string.IsNullOrEmpty(starterFilePath))
            {
                throw new ArgumentNullException("starterFilePath");
            }
            StarterFilePath = Path.GetFullPath(starterFilePath);
            ProjectPath = Path.GetDirectoryName(StarterFilePath);
        }

        public string StarterFilePath { get; private set; }

        public string ProjectPath { get; private set; }

        /// <summary>True if the file has the extension of a project or library starter file.</summary>
        private static bool IsStarterFile(string filePath)
        {
            string extension = Path.GetExtension(filePath);
            return s_StarterFileExtensions.Any(e => string.Equals(e, extension, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Finds the one starter file in the folder. A missing folder, no starter file or several
        /// give null, or throw <see cref="AmbiguousStarterFileException"/> when the parameter asks
        /// for it.
        /// </summary>
        public static IStarterFileInfo FromDirectoryPath(StarterFileInfoParam starterFileInfoParam)
        {
            if (starterFileInfoParam == null)
            {
                throw new ArgumentNullException("starterFileInfoParam");
            }
            string directoryPath = starterFileInfoParam.DirectoryPath;
            string[] starterFiles = string.IsNullOrEmpty(directoryPath) || !Directory.Exists(directoryPath)
                ? new string[0]
                : Directory.GetFiles(directoryPath).Where(IsStarterFile).ToArray();
            if (starterFiles.Length == 1)
            {
                return new StarterFileInfo(starterFiles[0]);
            }
            if (!starterFileInfoParam.ThrowException)
            {
                return null;
            }
            string reason = starterFiles.Length == 0
                ? "No starter file was found in the folder \"" + directoryPath + "\"."
                : "The folder \"" + directoryPath + "\" holds " + starterFiles.Length + " starter files: " + string.Join(", ", starterFiles.Select(Path.GetFileName)) + ".";
            throw new AmbiguousStarterFileException(reason);
        }
    }
}
