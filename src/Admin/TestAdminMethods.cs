/*
 * Runs one chosen admin call against any IAdministration and prints its result to the console, so
 * the service can be exercised by name. The caller picks the call from AdminMethods and passes up
 * to two string arguments, whose meaning each case decides. Only the customer-listing case looks
 * at the cancellation token; every other case runs to completion once started.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace SmartcardInterfaceTool.Admin
{
    public class TestAdminMethods
    {
        /// <summary>
        /// Lists the calls TestMethod can run; none of the add, update, delete or change-password
        /// operations has an entry.
        /// </summary>
        public enum AdminMethods
        {
            GetCustomersAsync,
            GetCustomerAsync,
            GetCustomerAccountsAsync, // Get the customer's accounts
            GetAccountAsync,
            GetCustomerAccountsAccessibleByUserAsync,
            GetUsersForAccountAsync,
            UserCanAccessAccount,
            GetCustomerUsersAsync,
            IsUserNameTakenAsync,
            AuthenticateUserAsync,
            GetUserAsync,
            GetSystemUsersAsync
        }

        /// <summary>
        /// Returns the running call as a Task, so the caller can wait for it and see its exceptions.
        /// </summary>
        public static async Task TestMethod(IAdministration admin, AdminMethods method, string parm1, string parm2, CancellationToken token)
        {
            // parm1 is a customer, account or user identifier; parm2 is read only by
            // GetCustomerAccountsAccessibleByUserAsync (user name), UserCanAccessAccount (account
            // ID, with parm1 the user name) and AuthenticateUserAsync (password).
            switch (method)
            {
                case AdminMethods.GetCustomersAsync:
                    foreach (Customer c in await admin.GetCustomersAsync())
                    {
                        Console.WriteLine(c);
                        Console.WriteLine();
                    }
                    // Counts from 0 to 9999 with a 1 ms sleep per step, checking the token before
                    // each print; cancelling stops it at the next step, otherwise it sleeps at
                    // least 10000 ms in total. Thread.Sleep blocks the thread running this method,
                    // not just the task.
                    for (int i = 0; i < 10000; i++)
                    {
                        if (token.IsCancellationRequested)
                            break;

                        Console.WriteLine(i);
                        Thread.Sleep(1);
                    }

                    break;
                case AdminMethods.GetCustomerAsync:
                    // Console.WriteLine prints a null customer as an empty line.
                    Console.WriteLine(await admin.GetCustomerAsync(parm1));
                    Console.WriteLine();
                    break;
                case AdminMethods.GetCustomerAccountsAsync:
                    // The awaited sequence is enumerated directly, so a null reply throws
                    // NullReferenceException, which reaches the caller through the returned Task.
                    foreach (Account a in await admin.GetCustomerAccountsAsync(parm1))
                    {
                        Console.WriteLine(a);
                        Console.WriteLine();
                    }

                    break;
                case AdminMethods.GetAccountAsync:
                    Console.WriteLine(await admin.GetAccountAsync(parm1));
                    break;
                case AdminMethods.GetCustomerAccountsAccessibleByUserAsync:
                    foreach (Account a in await admin.GetCustomerAccountsAccessibleByUserAsync(parm1, parm2))
                    {
                        Console.WriteLine(a);
                        Console.WriteLine();
                    }

                    break;
                case AdminMethods.GetUsersForAccountAsync:
                    foreach (User u in await admin.GetUsersForAccountAsync(parm1))
                    {
                        Console.WriteLine(u);
                        Console.WriteLine();
                    }
                    break;
                case AdminMethods.UserCanAccessAccount:
                    Console.WriteLine(await admin.UserCanAccessAccount(parm1, parm2));
                    break;
                case AdminMethods.GetCustomerUsersAsync:
                    foreach (User u in await admin.GetCustomerUsersAsync(parm1))
                    {
                        Console.WriteLine(u);
                        Console.WriteLine();
                    }
                    break;
                case AdminMethods.IsUserNameTakenAsync:
                    Console.WriteLine(await admin.IsUserNameTakenAsync(parm1));
                    break;
                case AdminMethods.AuthenticateUserAsync:
                    // AuthResult.ToString spreads the result over one labeled line per property.
                    Console.WriteLine(await admin.AuthenticateUserAsync(parm1, parm2));
                    break;
                case AdminMethods.GetUserAsync:
                    Console.WriteLine(await admin.GetUserAsync(parm1));
                    break;
                case AdminMethods.GetSystemUsersAsync:
                    foreach (User u in await admin.GetSystemUsersAsync())
                    {
                        Console.WriteLine(u);
                        Console.WriteLine();
                    }
                    break;
            }
        }
    }
}
