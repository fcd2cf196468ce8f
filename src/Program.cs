using System;
using System.Threading;
using SmartcardInterfaceTool.Admin;

namespace SmartcardInterfaceTool
{
    /// <summary>
    /// Starts the admin console runners: with no arguments it lists every customer, otherwise the
    /// first argument names the TestAdminMethods call to run with up to two parameters.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Address of the card portal web service, from the CARDPORTAL_URL environment variable.
        /// </summary>
        public static string ServiceAddress
        {
            get { return Environment.GetEnvironmentVariable("CARDPORTAL_URL") ?? "https://admin.cardportal.example"; }
        }

        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                TestAdminClient.Run();
                return 0;
            }

            if (!Enum.IsDefined(typeof(TestAdminMethods.AdminMethods), args[0]))
            {
                Console.Error.WriteLine("Usage: SmartcardInterfaceTool [{0}] [parm1] [parm2]", String.Join("|", Enum.GetNames(typeof(TestAdminMethods.AdminMethods))));
                return 1;
            }

            var method = (TestAdminMethods.AdminMethods)Enum.Parse(typeof(TestAdminMethods.AdminMethods), args[0]);
            using (var admin = new AdminClient(ServiceAddress))
            using (var cancellation = new CancellationTokenSource())
            {
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    cancellation.Cancel();
                };
                TestAdminMethods.TestMethod(admin, method, args.Length > 1 ? args[1] : null, args.Length > 2 ? args[2] : null, cancellation.Token).GetAwaiter().GetResult();
            }

            return 0;
        }
    }
}
