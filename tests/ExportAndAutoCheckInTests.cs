using System.IO;
using System.Linq;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.ProjectManager;
using Xunit;

namespace TcGateway.Tests
{
    public class ExportAndAutoCheckInTests
    {
        /// <summary>
        /// Runs once per kind. The kind prefixes the expected success message id, and the extension
        /// names the exported file.
        /// </summary>
        [Theory]
        [InlineData(false, "Project", ".hprj")]
        [InlineData(true, "Library", ".hlib")]
        public void ExportSavesAnUnlinkedCopyAndReopensTheOriginal(bool isLibrary, string kind, string extension)
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                CoreObject copy = fixture.NewItem("Plant", isLibrary);
                string original = copy.Persistence.ProjectPath;
                string target = Path.Combine(fixture.DataFolder, "Export", "PlantCopy");

                fixture.Run("Versioning.ContextMenu.Export", copy, dialog =>
                {
                    dialog.Controls.Find("Path", true)[0].Text = target;
                    dialog.Press("OK");
                });

                Assert.Contains(kind + "ExportSuccess", fixture.MessageIds);
                string exported = Path.Combine(target, "PlantCopy" + extension);
                Assert.True(File.Exists(exported));
                // The export must not carry the ItemId, so the saved copy is not linked to the
                // item.
                Assert.DoesNotContain("ItemId", File.ReadAllText(exported));
                // After the export, the original path is open again and still carries its ItemId.
                Assert.Equal(original, fixture.Open(isLibrary).Persistence.ProjectPath);
                Assert.NotNull(fixture.Open(isLibrary).GetExpandoAttribute("ItemId"));
            }
        }

        [Fact]
        public void SavingACheckedOutCopyMarksItModifiedAndClosingChecksItIn()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                CoreObject copy = fixture.NewItem("Plant");
                copy.Text = "second";

                fixture.Host.Execute("Application.SaveProject", copy);
                // Saving a checked-out copy sets IsModified in its VersionInfo.xml. The flag is
                // text, so case is ignored.
                Assert.Equal("true", new Siemens.Automation.TcGateway.Basic.VersionInfoManager().ReadFromElement(HostFixture.VersionInfo(copy), "IsModified"), ignoreCase: true);

                fixture.Host.Execute("Application.CloseProject", copy);

                Assert.Contains("ProjectCheckInSuccess", fixture.MessageIds);
                var reopened = (HostProject)fixture.Host.Projects.Open(copy.Persistence.ProjectPath, false, true, false).ReturnValue;
                // After the automatic check-in on close, the reopened copy can no longer be saved
                // through versioning but can be checked out again.
                Assert.True(fixture.Host.IsEnabled("Versioning.ContextMenu.Save", reopened.Root) == false);
                Assert.True(fixture.Host.IsEnabled("Versioning.ContextMenu.CheckOut", reopened.Root));
            }
        }
    }
}
