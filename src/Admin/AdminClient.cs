/*
 * Wraps the admin web service in typed async calls: each method builds a request path from its
 * arguments, sends it through one shared HttpClient that carries a fixed auth header, and turns
 * the JSON reply into Customer, User, Account, AuthResult or bool values with Newtonsoft.Json.
 * Reads use GetStringAsync, which throws HttpRequestException on any non-success status, so a
 * missing record surfaces as an exception. Writes check IsSuccessStatusCode and report a rejected
 * request as null or false. The client is built once with a base address, reused for every call,
 * and released by Dispose, after which no method may be called.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace SmartcardInterfaceTool.Admin
{
    public class AdminClient : IAdministration, IDisposable
    {
        /// <summary>
        /// Header name and value are added to DefaultRequestHeaders in the constructor, so they go
        /// out with every request without each method having to set them.
        /// </summary>
        private const string s_auth_header_key = "X-GI-AUTH";
        private const string _auth_header_val = "<auth-header-value>";

        /// <summary>
        /// Shared by every call for the object's lifetime; Dispose releases it and sets it to null.
        /// </summary>
        private HttpClient _client;

        public AdminClient(string baseAddress)
        {
            _client = new HttpClient();
            _client.BaseAddress = new Uri(baseAddress);
            _client.DefaultRequestHeaders.Add(s_auth_header_key, _auth_header_val);
        }

        /// <summary>
        /// Returns AuthResult.NotAuthorized for a rejected login.
        /// </summary>
        public async Task<AuthResult> AuthenticateUserAsync(string userName, string password)
        {
            // On success the reply body is parsed as a whole AuthResult, so Authorized and the
            // user details come from the server; any non-success status falls through to
            // NotAuthorized.
            var credentials = new Credentials()
            {
                UserName = userName,
                Password = password
            };
            string json = JsonConvert.SerializeObject(credentials);
            var http_content = new StringContent(json, Encoding.UTF8, "application/json");
            // Transport failures such as no connection or a timeout are not caught here and
            // propagate to the caller as exceptions, unlike a rejected status.
            var response = await _client.PostAsync("/api/auth", http_content);
            if (response.IsSuccessStatusCode)
            {
                string responseBody = await response.Content.ReadAsStringAsync();
                if (responseBody != null)
                    return JsonConvert.DeserializeObject<AuthResult>(responseBody);
            }
            return AuthResult.NotAuthorized;
        }

        /// <summary>
        /// Disposes the HttpClient and clears the field, so any later call fails with
        /// NullReferenceException instead of reaching the server.
        /// </summary>
        public void Dispose()
        {
            _client.Dispose();
            _client = null;
        }

        public async Task<User> GetUserAsync(string userName)
        {
            // userName goes into the path as given; GetStringAsync throws on 404 or any other
            // failure status, so a missing user surfaces as an exception rather than as null.
            string responseBody = await _client.GetStringAsync($"/api/users/{userName}");
            if (responseBody != null)
                return JsonConvert.DeserializeObject<User>(responseBody);
            else
                return null;
        }

        public async Task<IEnumerable<Customer>> GetCustomersAsync()
        {
            // The body is parsed as a JSON array: an empty array gives an empty sequence, and a
            // body of JSON null gives null.
            string responseBody = await _client.GetStringAsync("/api/customers");
            if (responseBody != null)
                return JsonConvert.DeserializeObject<IEnumerable<Customer>>(responseBody);
            else
                return null;
        }

        public async Task<Customer> GetCustomerAsync(string customerID)
        {
            string responseBody = await _client.GetStringAsync($"/api/customers/{customerID}");
            if (responseBody != null)
                return JsonConvert.DeserializeObject<Customer>(responseBody);
            else
                return null;
        }

        public async Task<Customer> AddCustomerAsync(string name)
        {
            // CustomerID is set to null, so the JSON sent carries "CustomerID":null; the Customer
            // returned is parsed from the server's reply, not the object built here.
            var customer = new Customer()
            {
                Name = name,
                CustomerID = null
            };

            string json = JsonConvert.SerializeObject(customer);
            var http_content = new StringContent(json, Encoding.UTF8, "application/json");
            // A non-success status is reported as null rather than as an exception.
            var response = await _client.PostAsync("/api/customers", http_content);
            if (response.IsSuccessStatusCode)
            {
                string responseBody = await response.Content.ReadAsStringAsync();
                if (responseBody != null)
                    return JsonConvert.DeserializeObject<Customer>(responseBody);
            }

            return null;
        }

        public async Task<Customer> UpdateCustomerAsync(Customer customer)
        {
            string json = JsonConvert.SerializeObject(customer);
            var http_content = new StringContent(json, Encoding.UTF8, "application/json");
            // The target is chosen by customer.CustomerID and the whole object is sent as the
            // body; a null customer throws NullReferenceException at this line, before any request
            // is made.
            var response = await _client.PutAsync("/api/customers/" + customer.CustomerID, http_content);
            if (response.IsSuccessStatusCode)
            {
                string responseBody = await response.Content.ReadAsStringAsync();
                if (responseBody != null)
                {
                    return JsonConvert.DeserializeObject<Customer>(responseBody);
                }
            }

            return null;
        }

        public async Task<bool> DeleteCustomerAsync(string customerID)
        {
            // Only the status decides the result: any 2xx code gives true and every other code
            // false; the reply body is not read.
            var response = await _client.DeleteAsync("/api/customers/" + customerID);
            if (response.IsSuccessStatusCode)
            {
                return true;
            }

            return false;
        }

        public async Task<IEnumerable<User>> GetSystemUsersAsync()
        {
            string responseBody = await _client.GetStringAsync("/api/users");
            if (responseBody != null)
                return JsonConvert.DeserializeObject<IEnumerable<User>>(responseBody);
            else
                return null;
        }

        public async Task<IEnumerable<User>> GetCustomerUsersAsync(string customerID)
        {
            // For customer C1 this reads /api/customers/C1/users.
            string responseBody = await _client.GetStringAsync($"/api/customers/{customerID}/users");
            if (responseBody != null)
                return JsonConvert.DeserializeObject<IEnumerable<User>>(responseBody);
            else
                return null;
        }

        public async Task<bool> IsUserNameTakenAsync(string userName)
        {
            // The reply is read as a bare JSON boolean such as true or false; a body that cannot
            // be read as a boolean throws a JsonException.
            string responseBody = await _client.GetStringAsync($"/api/users/{userName}/taken");
            if (responseBody != null)
                return JsonConvert.DeserializeObject<bool>(responseBody);
            else
                return false;
        }

        public async Task<User> AddUserAsync(User user)
        {
            // The whole User is serialized, so NewPassword and every other property go to the
            // server as currently set, with null properties sent as JSON null.
            string json = JsonConvert.SerializeObject(user);
            var http_content = new StringContent(json, Encoding.UTF8, "application/json");
            var response = await _client.PostAsync("/api/users", http_content);
            if (response.IsSuccessStatusCode)
            {
                string responseBody = await response.Content.ReadAsStringAsync();
                if (responseBody != null)
                    return JsonConvert.DeserializeObject<User>(responseBody);
            }
            return null;
        }

        public async Task<User> UpdateUserAsync(User user)
        {
            string json = JsonConvert.SerializeObject(user);
            var http_content = new StringContent(json, Encoding.UTF8, "application/json");
            // The path is taken from user.UserName, and the body carries the whole object.
            var response = await _client.PutAsync("/api/users/" + user.UserName, http_content);
            if (response.IsSuccessStatusCode)
            {
                string responseBody = await response.Content.ReadAsStringAsync();
                if (responseBody != null)
                    return JsonConvert.DeserializeObject<User>(responseBody);
            }

            return null;
        }

        public async Task<bool> ChangeCurrentUserPasswordAsync(string userName, string newPassword)
        {
            // Only the password string is serialized, so the body is a JSON string literal rather
            // than an object: abc is sent as "abc" with its quotes.
            string json = JsonConvert.SerializeObject(newPassword);
            var http_content = new StringContent(json, Encoding.UTF8, "application/json");
            var response = await _client.PostAsync("/api/users/" + userName + "/password", http_content);
            if (response.IsSuccessStatusCode)
            {
                return true;
            }

            return false;
        }

        public async Task<bool> ChangeOtherUserPasswordAsync(string userName, string newPassword)
        {
            // Same body shape as ChangeCurrentUserPasswordAsync; only the path suffix differs,
            // /resetPassword instead of /password.
            string json = JsonConvert.SerializeObject(newPassword);
            var http_content = new StringContent(json, Encoding.UTF8, "application/json");
            var response = await _client.PostAsync("/api/users/" + userName + "/resetPassword", http_content);
            if (response.IsSuccessStatusCode)
            {
                return true;
            }

            return false;
        }

        public async Task<bool> DeleteUserAsync(string userName)
        {
            var response = await _client.DeleteAsync("/api/users/" + userName);
            if (response.IsSuccessStatusCode)
            {
                return true;
            }

            return false;
        }

        public async Task<Account> GetAccountAsync(string accountID)
        {
            string responseBody = await _client.GetStringAsync($"/api/accounts/{accountID}");
            if (responseBody != null)
                return JsonConvert.DeserializeObject<Account>(responseBody);
            else
                return null;
        }

        public async Task<IEnumerable<Account>> GetCustomerAccountsAsync(string customerID)
        {
            string responseBody = await _client.GetStringAsync($"/api/customers/{customerID}/accounts");
            if (responseBody != null)
                return JsonConvert.DeserializeObject<IEnumerable<Account>>(responseBody);
            else
                return null;
        }

        public async Task<IEnumerable<Account>> GetCustomerAccountsAccessibleByUserAsync(string customerID, string userName)
        {
            // The path is built by concatenation; for customer C1 and user u1 it is
            // /api/customers/C1/users/u1/accounts.
            string responseBody = await _client.GetStringAsync("/api/customers/" + customerID + "/users/" + userName + "/accounts");
            if (responseBody != null)
                return JsonConvert.DeserializeObject<IEnumerable<Account>>(responseBody);
            else
                return null;
        }

        public async Task<Account> AddAccountAsync(Account account)
        {
            string json = JsonConvert.SerializeObject(account);
            var http_content = new StringContent(json, Encoding.UTF8, "application/json");
            var response = await _client.PostAsync("/api/accounts", http_content);
            if (response.IsSuccessStatusCode)
            {
                string responseBody = await response.Content.ReadAsStringAsync();
                if (responseBody != null)
                    return JsonConvert.DeserializeObject<Account>(responseBody);
            }
            return null;
        }

        public async Task<Account> UpdateAccountAsync(Account account)
        {
            string json = JsonConvert.SerializeObject(account);
            var http_content = new StringContent(json, Encoding.UTF8, "application/json");
            // The account is addressed by account.AccountID; a null account throws
            // NullReferenceException here before the request.
            var response = await _client.PutAsync("/api/accounts/" + account.AccountID, http_content);
            if (response.IsSuccessStatusCode)
            {
                string responseBody = await response.Content.ReadAsStringAsync();
                if (responseBody != null)
                    return JsonConvert.DeserializeObject<Account>(responseBody);
            }

            return null;
        }

        public async Task<bool> DeleteAccountAsync(string accountID)
        {
            var response = await _client.DeleteAsync("/api/accounts/" + accountID);
            if (response.IsSuccessStatusCode)
            {
                return true;
            }

            return false;
        }

        public async Task<IEnumerable<User>> GetUsersForAccountAsync(string accountID)
        {
            string responseBody = await _client.GetStringAsync($"/api/accounts/{accountID}/users");
            if (responseBody != null)
                return JsonConvert.DeserializeObject<IEnumerable<User>>(responseBody);
            else
                return null;
        }

        public async Task<bool> AddUserToAccountAsync(string userName, string accountID)
        {
            // The body is the user name as a JSON string, and the account is chosen by the path.
            string json = JsonConvert.SerializeObject(userName);
            var http_content = new StringContent(json, Encoding.UTF8, "application/json");
            var response = await _client.PostAsync("/api/accounts/" + accountID + "/users", http_content);
            if (response.IsSuccessStatusCode)
                return true;

            return false;
        }

        public async Task<bool> RemoveUserFromAccount(string userName, string accountID)
        {
            // Both identifiers go into the path; for account A7 and user u1 the DELETE goes to
            // /api/accounts/A7/users/u1.
            var response = await _client.DeleteAsync("/api/accounts/" + accountID + "/users/" + userName);
            if (response.IsSuccessStatusCode)
                return true;

            return false;
        }

        public async Task<bool> AddUserToRoleAsync(string userName, string role)
        {
            string json = JsonConvert.SerializeObject(userName);
            var http_content = new StringContent(json, Encoding.UTF8, "application/json");
            // Mirrors AddUserToAccountAsync: the role name is part of the path and the user name
            // is the JSON string body.
            var response = await _client.PostAsync("/api/roles/" + role + "/users", http_content);
            if (response.IsSuccessStatusCode)
                return true;

            return false;
        }

        public async Task<bool> RemoveUserFromRole(string userName, string role)
        {
            var response = await _client.DeleteAsync("/api/roles/" + role + "/users/" + userName);
            if (response.IsSuccessStatusCode)
                return true;

            return false;
        }

        public async Task<bool> UserCanAccessAccount(string userName, string accountID)
        {
            // Reads a JSON boolean from the access path; a failing request throws from
            // GetStringAsync, so a false result comes from the server's answer, not from a failed
            // call.
            string responseBody = await _client.GetStringAsync("/api/accounts/" + accountID + "/users/" + userName + "/access");
            if (responseBody != null)
                return JsonConvert.DeserializeObject<bool>(responseBody);
            else
                return false;
        }

    }
}
