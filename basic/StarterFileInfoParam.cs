namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>Where <see cref="StarterFileInfo.FromDirectoryPath"/> looks and how it fails.</summary>
    public class StarterFileInfoParam
    {
        /// <summary>Folder expected to hold one starter file.</summary>
        public string DirectoryPath { get; set; }

        /// <summary>
        /// True: no or several starter files throw <see cref="AmbiguousStarterFileException"/>.
        /// False: they give null.
        /// </summary>
        public bool ThrowException { get; set; }
    }
}
