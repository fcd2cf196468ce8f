using System;
using System.IO;
using System.Threading;
using SmartcardInterfaceTool.Admin;
using Xunit;

namespace SmartcardInterfaceTool.Tests
{
    public class RunnerTests : IClassFixture<CardPortalFixture>
    {
        private CardPortalFixture _portal;

        public RunnerTests(CardPortalFixture portal)
        {
            _portal = portal;
        }

        /// <summary>
        /// finally puts the old writer back even when the action throws. In that case the exception
        /// propagates and no text is returned.
        /// </summary>
        private static string CaptureOutput(Action action)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void MainRunsTheNamedMethodOrListsCustomersAgainstTheConfiguredService()
        {
            // ServiceAddress reads this variable on each access, so Main uses the fixture's port
            // from here on.
            Environment.SetEnvironmentVariable("CARDPORTAL_URL", _portal.Address);

            // Account 10 is seeded with a link to alice only.
            string users = CaptureOutput(() => Assert.Equal(0, Program.Main(new[] { "GetUsersForAccountAsync", "10" })));
            string customers = CaptureOutput(() => Assert.Equal(0, Program.Main(new string[0])));

            Assert.Contains("UserName: alice", users);
            Assert.Contains("FullName: Alice Moreau", users);
            Assert.Contains("Harbor Wash", customers);
        }

        [Fact]
        public void MainRejectsAnUnknownMethodName()
        {
            // The name is not an AdminMethods value, so Main prints the usage line and returns 1
            // without creating a client.
            Assert.NotEqual(0, Program.Main(new[] { "NoSuchMethod" }));
        }

        [Fact]
        public void TestMethodPrintsARejectedLogin()
        {
            string output = CaptureOutput(() => TestAdminMethods.TestMethod(new AdminClient(_portal.Address),
                TestAdminMethods.AdminMethods.AuthenticateUserAsync, "bob", "wrong", CancellationToken.None).GetAwaiter().GetResult());

            Assert.Contains("Authorized: False", output);
        }
    }
}
