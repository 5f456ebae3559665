using System.IO;
using System.Linq;
using System.Reflection;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ProjectManager;
using Siemens.Automation.ProjectManager.CommandAPI;
using Siemens.Automation.TcGateway.Basic;
using Xunit;

namespace TcGateway.Tests
{
    public class ProjectTests
    {
        [Fact]
        public void AProjectIsEditedSavedClosedAndReopenedReadOnly()
        {
            using (var fixture = new HostFixture())
            {
                var host = fixture.Host;
                CoreObject project = fixture.New("Plant");
                project.Text = "conveyor";
                // Changing Text marks the project modified, and a successful save clears it.
                Assert.True(project.Persistence.IsModified);

                Assert.Equal(CommandReturnCodes.Success, host.Execute("Application.SaveProject", project).ReturnCode);
                Assert.False(project.Persistence.IsModified);
                string starterFile = project.Persistence.ProjectPath;
                host.Execute("Application.CloseProject", project);
                Assert.Empty(host.Projects.OpenObjects);

                // Opened by its directory with Auto flags. The reopened project is asserted
                // read-only.
                CommandResult result = new OpenProjectCommandData(Path.GetDirectoryName(starterFile)) { Flags = OpenFlags.Auto }.Execute(host.CommandProcessor);
                var reopened = (HostProject)result.ReturnValue;
                Assert.True(reopened.IsReadOnly);
                Assert.Equal("conveyor", reopened.Root.Text);

                CoreObject library = fixture.New("Parts", true);
                // The project and the library count as two open objects.
                Assert.Equal(2, host.Projects.OpenObjects.Count);
                host.Execute("Library.CloseGlobalLibrary", library);
                Assert.DoesNotContain(library.Project, host.Projects.OpenObjects);
            }
        }

        [Fact]
        public void AnOlderFormatIsUpgradedWhenThePluginOpensIt()
        {
            using (var fixture = new HostFixture())
            {
                // The same upgrade steps run for a project and then for a library.
                foreach (bool isLibrary in new[] { false, true })
                {
                    string name = isLibrary ? "OldLib" : "OldPlant";
                    string revisionFolder = Path.Combine(fixture.DataFolder, "Cache", "TC", name, "A");
                    // Format version 1 creates an older format for the plugin to upgrade.
                    string starterFile = HostProject.Create(revisionFolder, name, isLibrary, 1);
                    new VersionInfoManager().Create(revisionFolder, "1", "False");

                    object manager = OpenCloseManager(fixture);
                    // The member is reached by its interface-qualified name.
                    var opened = Behind.Invoke(manager, "Siemens.Automation.TcGateway.Ui.IOpenCloseManager.Open", starterFile, false, isLibrary ? VersionedObjectType.GlobalLibrary : VersionedObjectType.Project, false);

                    // On failure, the feedback texts are listed to show why the open returned
                    // null.
                    Assert.True(opened != null, string.Join(";", fixture.Host.Feedback.Entries.Select(e => e.Text)));
                    HostProject project = fixture.Host.Projects.OpenObjects.Single(p => p.IsLibrary == isLibrary);
                    Assert.Equal(HostProject.CurrentFormatVersion, project.FormatVersion);
                    Assert.Equal(starterFile, project.StarterFilePath);
                    // After the upgrade, the revision folder holds exactly one subfolder, named
                    // after the object.
                    Assert.Equal(new[] { Path.Combine(revisionFolder, name) }, Directory.GetDirectories(revisionFolder));
                    // The upgrade marks the copy modified in its VersionInfo.xml.
                    Assert.Equal("True", new VersionInfoManager().ReadFromElement(Path.Combine(revisionFolder, "VersionInfo.xml"), "IsModified"));
                }
            }
        }

        internal static object OpenCloseManager(HostFixture fixture)
        {
            Assembly ui = Behind.UiDlc(fixture).GetType().Assembly;
            // The manager has a non-public constructor that takes the host context.
            return System.Activator.CreateInstance(ui.GetType("Siemens.Automation.TcGateway.Ui.OpenCloseManager"), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { fixture.Host.Context }, null);
        }
    }
}
