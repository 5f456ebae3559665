using System.IO;
using System.Linq;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.ProjectManager;
using Xunit;

namespace TcGateway.Tests
{
    public class ExportAndAutoCheckInTests
    {
        [Fact]
        public void ExportSavesAnUnlinkedCopyAndReopensTheOriginal()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                CoreObject copy = fixture.NewItem("Plant");
                string original = copy.Persistence.ProjectPath;
                string target = Path.Combine(fixture.DataFolder, "Export", "PlantCopy");

                fixture.Run("Versioning.ContextMenu.Export", copy, dialog =>
                {
                    dialog.Controls.Find("Path", true)[0].Text = target;
                    dialog.Press("OK");
                });

                Assert.Contains("ProjectExportSuccess", fixture.MessageIds);
                string exported = Path.Combine(target, "PlantCopy.hprj");
                Assert.True(File.Exists(exported));
                Assert.DoesNotContain("ItemId", File.ReadAllText(exported));
                Assert.Equal(original, fixture.Open().Persistence.ProjectPath);
                Assert.NotNull(fixture.Open().GetExpandoAttribute("ItemId"));
            }
        }

        [Fact]
        public void ClosingACheckedOutCopyChecksItIn()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                CoreObject copy = fixture.NewItem("Plant");

                fixture.Host.Execute("Application.CloseProject", copy);

                Assert.Contains("ProjectCheckInSuccess", fixture.MessageIds);
                var reopened = (HostProject)fixture.Host.Projects.Open(copy.Persistence.ProjectPath, false, true, false).ReturnValue;
                Assert.True(fixture.Host.IsEnabled("Versioning.ContextMenu.Save", reopened.Root) == false);
                Assert.True(fixture.Host.IsEnabled("Versioning.ContextMenu.CheckOut", reopened.Root));
            }
        }
    }
}
