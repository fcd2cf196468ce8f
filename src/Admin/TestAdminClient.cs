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

            var task = admin.GetCustomersAsync();
            // Result blocks until done and wraps any failure in AggregateException.
            foreach (Customer c in task.Result)
            {
                Console.WriteLine(c);
                Console.WriteLine();
            }

        }
    }
}
