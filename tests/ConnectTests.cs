using System.Linq;
using Siemens.Automation.CommonServices;
using Xunit;

namespace TcGateway.Tests
{
    public class ConnectTests
    {
        [Fact]
        public void ConnectFromTheMenuEndsAtTheLicenceRefusal()
        {
            using (var fixture = new HostFixture())
            {
                var host = fixture.Host;
                Assert.True(host.IsEnabled("TcGateway.Menu.Connect"));
                Assert.False(host.IsEnabled("TcGateway.Menu.Disconnect"));
                Assert.False(host.IsEnabled("TcGateway.Menu.SearchAndOpenProject"));
                Assert.False(host.IsEnabled("TcGateway.Menu.SearchAndOpenLibrary"));

                Assert.Equal(CommandReturnCodes.Success, host.Execute("TcGateway.Menu.Connect").ReturnCode);

                Assert.Equal("LicenseMissing", fixture.MessageIds.First());
                Assert.Contains("TcGatewayToolBarConnectionIconDisconnectedTooltipInfo", fixture.MessageIds);
                Assert.Equal(new[] { "Siemens.Automation.TcGateway.StatusServerDisconnected" }, host.StatusBar.ShownIcons.ToArray());
                Assert.True(host.IsEnabled("TcGateway.Menu.Connect"));
            }
        }

        [Fact]
        public void ConnectBehindTheLicenceShowsTheServerAndTheConnectedIcon()
        {
            using (var fixture = new HostFixture())
            {
                var host = fixture.Host;
                Behind.Connect(fixture, "anna");

                Assert.Contains("RepositoryConnectionSuccess", fixture.MessageIds);
                Assert.Contains("local [anna] - eng / designer", host.Feedback.Entries.Last(e => e.Message.MessageId == "ServerInfo").Text);
                Assert.Equal(new[] { "Siemens.Automation.TcGateway.StatusServerConnected" }, host.StatusBar.ShownIcons.ToArray());
                Assert.False(host.IsEnabled("TcGateway.Menu.Connect"));
                Assert.True(host.IsEnabled("TcGateway.Menu.Disconnect"));
                Assert.True(host.IsEnabled("TcGateway.Menu.SearchAndOpenProject"));
                Assert.True(host.IsEnabled("TcGateway.Menu.SearchAndOpenLibrary"));
                Assert.Equal("anna", host.Settings.GetValue<string>("TcGatewayLogin/UserName"));

                host.Execute("TcGateway.Menu.Disconnect");

                Assert.Equal(new[] { "Siemens.Automation.TcGateway.StatusServerDisconnected" }, host.StatusBar.ShownIcons.ToArray());
                Assert.True(host.IsEnabled("TcGateway.Menu.Connect"));
                Assert.False(host.IsEnabled("TcGateway.Menu.Disconnect"));
                Assert.False(host.IsEnabled("TcGateway.Menu.SearchAndOpenProject"));
            }
        }

        [Fact]
        public void AnEmptyUserIsRefusedAndStaysDisconnected()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "  ");

                Assert.Contains("AdapterError", fixture.MessageIds);
                Assert.DoesNotContain("RepositoryConnectionSuccess", fixture.MessageIds);
                Assert.Equal(new[] { "Siemens.Automation.TcGateway.StatusServerDisconnected" }, fixture.Host.StatusBar.ShownIcons.ToArray());
                Assert.True(fixture.Host.IsEnabled("TcGateway.Menu.Connect"));
                Assert.Null(fixture.Host.Settings.GetValue<string>("TcGatewayLogin/UserName"));
            }
        }

        [Fact]
        public void ClosingAProjectRefreshesTheIcon()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                var project = fixture.New("Plant");
                fixture.Host.Execute("TcGateway.BL.Disconnect");
                Assert.Equal(new[] { "Siemens.Automation.TcGateway.StatusServerConnected" }, fixture.Host.StatusBar.ShownIcons.ToArray());

                fixture.Host.Execute("Application.CloseProject", project);

                Assert.Equal(new[] { "Siemens.Automation.TcGateway.StatusServerDisconnected" }, fixture.Host.StatusBar.ShownIcons.ToArray());
            }
        }

        [Fact]
        public void AServerWithoutUtf8ShowsTheWarningIcon()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna", "legacy");

                Assert.Equal(new[] { "Siemens.Automation.TcGateway.StatusServerWarning" }, fixture.Host.StatusBar.ShownIcons.ToArray());
            }
        }
    }
}
