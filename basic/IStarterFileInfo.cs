namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>The starter file of a project or library and the folder holding it.</summary>
    public interface IStarterFileInfo
    {
        /// <summary>Full path of the starter file.</summary>
        string StarterFilePath { get; }

        /// <summary>Full path of the folder holding the starter file.</summary>
        string ProjectPath { get; }
    }
}
