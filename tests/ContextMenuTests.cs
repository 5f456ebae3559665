using System.Linq;
using Siemens.Automation.ProjectManager;
using Xunit;

namespace TcGateway.Tests
{
    public class ContextMenuTests
    {
        /// <summary>The enabled commands of the context menu, in its order, as opening it shows them.</summary>
        private static string[] Enabled(HostFixture fixture, params object[] objects)
        {
            return fixture.Host.ContextMenu.Items.Select(i => i.CommandId).Where(c => fixture.Host.IsEnabled(c, objects)).Select(c => c.Substring(c.LastIndexOf('.') + 1)).ToArray();
        }

        [Fact]
        public void TheCommandsFollowTheObjectsState()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                CoreObject plain = fixture.New("Plain");
                Assert.Equal(new[] { "CreateItem" }, Enabled(fixture, plain));

                CoreObject versioned = fixture.NewVersioned("Plant", "IT1", "A");
                Assert.Equal(new[] { "CreateItem", "CheckIn", "CancelCheckOut", "Revise", "Export" }, Enabled(fixture, versioned));

                versioned.Text = "changed";
                Assert.Equal(new[] { "Save", "CreateItem", "CheckIn", "CancelCheckOut", "Revise" }, Enabled(fixture, versioned));

                versioned.Project.Save();
                new Siemens.Automation.TcGateway.Basic.VersionInfoManager().WriteToElement(new Siemens.Automation.TcGateway.Basic.CoreObjectUtil().GetVersionInfoXmlPath(versioned), "IsModified", "True");
                Assert.Equal(new[] { "Save", "CreateItem", "CheckIn", "CancelCheckOut", "Revise" }, Enabled(fixture, versioned));

                CoreObject library = fixture.NewVersioned("Parts", "LIB1", "A", true);
                Assert.Empty(Enabled(fixture, versioned, library));
            }
        }

        [Fact]
        public void AReadOnlyCopyOffersCheckOut()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                CoreObject versioned = fixture.NewVersioned("Plant", "IT1", "A");
                string folder = versioned.Project.DirectoryPath;
                fixture.Host.Execute("Application.CloseProject", versioned);
                var reopened = (HostProject)fixture.Host.Projects.Open(folder, false, true, false).ReturnValue;

                Assert.Equal(new[] { "CreateItem", "CheckOut", "Revise", "Export" }, Enabled(fixture, reopened.Root));
            }
        }

        [Fact]
        public void OnlyExportIsOfferedDisconnectedAndNothingOnAWriteProtectedLibrary()
        {
            using (var fixture = new HostFixture())
            {
                CoreObject versioned = fixture.NewVersioned("Plant", "IT1", "A");
                Assert.Equal(new[] { "Export" }, Enabled(fixture, versioned));

                Behind.Connect(fixture, "anna");
                string starter = HostProject.Create(System.IO.Path.Combine(fixture.DataFolder, "Work"), "Locked", true);
                System.IO.File.WriteAllText(starter, System.IO.File.ReadAllText(starter).Replace("FormatVersion=", "WriteProtected=\"true\" FormatVersion="));
                var library = (HostProject)fixture.Host.Projects.Open(starter, true, false, false).ReturnValue;
                Assert.Empty(Enabled(fixture, library.Root));
            }
        }
    }
}
