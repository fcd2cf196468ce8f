/*
 * Declares the admin operations that AdminClient implements, grouped into users, customers,
 * accounts and roles, so callers such as TestAdminMethods can work against the interface and take
 * any implementation.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SmartcardInterfaceTool.Admin
{
    /// <summary>
    /// Admin calls to the web service. Writes report failure as null or false, not as exceptions.
    /// Backend operations for customers, accounts, users and roles; every call is asynchronous and
    /// returns the backend's result.
    /// </summary>
    public interface IAdministration
    {
        /// <summary>
        /// A rejected login comes back as an AuthResult with Authorized false rather than as null.
        /// </summary>
        Task<AuthResult> AuthenticateUserAsync(string userName, string password);

        /***** Users *****/
        Task<User> GetUserAsync(string userName);
        Task<IEnumerable<User>> GetSystemUsersAsync();
        Task<IEnumerable<User>> GetCustomerUsersAsync(string customerID);
        Task<bool> IsUserNameTakenAsync(string userName);
        Task<User> AddUserAsync(User user);
        Task<User> UpdateUserAsync(User user);
        /// <summary>
        /// AdminClient sends both password calls with the same body, a bare JSON string, to
        /// different endpoints: /password for this one and /resetPassword for the next.
        /// </summary>
        Task<bool> ChangeCurrentUserPasswordAsync(string userName, string newPassword);
        Task<bool> ChangeOtherUserPasswordAsync(string userName, string newPassword);
        Task<bool> DeleteUserAsync(string userName);

        /***** Customers *****/
        Task<IEnumerable<Customer>> GetCustomersAsync();
        Task<Customer> GetCustomerAsync(string customerID);
        Task<Customer> AddCustomerAsync(string name);
        Task<Customer> UpdateCustomerAsync(Customer customer);
        Task<bool> DeleteCustomerAsync(string customerID);

        Task<IEnumerable<Account>> GetCustomerAccountsAsync(string customerID);
        Task<IEnumerable<Account>> GetCustomerAccountsAccessibleByUserAsync(string customerID, string userName);
        Task<Account> GetAccountAsync(string accountID);
        Task<Account> AddAccountAsync(Account account);
        Task<Account> UpdateAccountAsync(Account account);
        Task<bool> DeleteAccountAsync(string accountID);
        Task<IEnumerable<User>> GetUsersForAccountAsync(string accountID);
        /// <summary>
        /// In AdminClient a failed request throws here instead of returning false, so false means
        /// the backend answered no.
        /// </summary>
        Task<bool> UserCanAccessAccount(string userName, string accountID);

        /// <summary>
        /// Membership and role changes return true only on a success status.
        /// </summary>
        Task<bool> AddUserToAccountAsync(string userName, string accountID);
        Task<bool> RemoveUserFromAccount(string userName, string accountID);

        Task<bool> AddUserToRoleAsync(string userName, string role);
        Task<bool> RemoveUserFromRole(string userName, string role);
    }
}
