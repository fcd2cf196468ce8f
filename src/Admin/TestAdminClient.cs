using System;

namespace SmartcardInterfaceTool.Admin
{
    /// <summary>
    /// Lists every customer on the console, blocking on the result.
    /// </summary>
    public class TestAdminClient
    {
        public static void Run()
        {
            AdminClient admin = new AdminClient(Program.ServiceAddress);

            // Result blocks until done and wraps any failure in AggregateException.
            foreach (Customer c in admin.GetCustomersAsync().Result)
            {
                Console.WriteLine(c);
                Console.WriteLine();
            }

        }
    }
}
