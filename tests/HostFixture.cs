using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.FrameApplication;

namespace TcGateway.Tests
{
    /// <summary>Creates the host stand-in with the registrations, as the start program does, on a fresh data folder.</summary>
    public class HostFixture : IDisposable
    {
        public HostFixture()
        {
            DataFolder = Path.Combine(Path.GetTempPath(), "tcgateway-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable(HostApplication.DataFolderVariable, DataFolder);
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            Host = new HostApplication(Path.Combine(folder, "TcGatewayClient.uigf"), Path.Combine(folder, "TcGatewayBusinessLogic.uigf"));
            Host.Feedback.MessageBoxPresenter = entry => Answers.Count > 0 ? Answers.Dequeue() : ConfirmationResult.Ok;
        }

        public string DataFolder { get; private set; }

        public HostApplication Host { get; private set; }

        /// <summary>Answers given to the next message boxes, in order; Ok when none is left.</summary>
        public Queue<ConfirmationResult> Answers { get; } = new Queue<ConfirmationResult>();

        public IEnumerable<string> MessageIds { get { return Host.Feedback.Entries.Select(e => e.Message.MessageId); } }

        public void Dispose()
        {
            Host.Execute("Application.Exit");
            HostDialogs.Hook = null;
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
