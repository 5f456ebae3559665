using Siemens.Automation.Basics;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>A folder holds no starter file or several, so none can be chosen.</summary>
    public class AmbiguousStarterFileException : RecoverableException
    {
        public AmbiguousStarterFileException(string message)
            : base(message)
        {
        }
    }
}
