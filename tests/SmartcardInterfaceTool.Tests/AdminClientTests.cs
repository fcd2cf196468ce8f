using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using SmartcardInterfaceTool.Admin;
using Xunit;

namespace SmartcardInterfaceTool.Tests
{
    public class AdminClientTests : IClassFixture<CardPortalFixture>
    {
        private AdminClient _admin;

        public AdminClientTests(CardPortalFixture portal)
        {
            // xUnit builds a new instance for each test, so each test gets its own client while
            // the fixture and its data stay shared.
            _admin = new AdminClient(portal.Address);
        }

        [Fact]
        public async Task LoginAcceptsOnlyTheUsersPassword()
        {
            // alice is seeded with alice-pass under customer 1, Sunrise Laundries. A wrong
            // password is expected to come back as an AuthResult with Authorized false, not as an
            // exception.
            AuthResult good = await _admin.AuthenticateUserAsync("alice", "alice-pass");
            AuthResult rejected = await _admin.AuthenticateUserAsync("alice", "wrong");

            Assert.True(good.Authorized);
            Assert.Equal("Sunrise Laundries", good.CustomerName);
            Assert.False(rejected.Authorized);
        }

        [Fact]
        public async Task CustomersAreAddedReadUpdatedListedAndDeleted()
        {
            Customer added = await _admin.AddCustomerAsync("Lakeside");
            Assert.Equal("Lakeside", (await _admin.GetCustomerAsync(added.CustomerID)).Name);

            added.Name = "Lakeside Coin";
            await _admin.UpdateCustomerAsync(added);
            Assert.Contains("Lakeside Coin", (await _admin.GetCustomersAsync()).Select(c => c.Name));

            // The service answers 404 for an ID that is gone. The test expects false from a second
            // delete and an HttpRequestException from reading the deleted customer.
            Assert.True(await _admin.DeleteCustomerAsync(added.CustomerID));
            Assert.False(await _admin.DeleteCustomerAsync(added.CustomerID));
            await Assert.ThrowsAsync<HttpRequestException>(() => _admin.GetCustomerAsync(added.CustomerID));
        }

        [Fact]
        public async Task UsersAreAddedUpdatedListedGivenPasswordsAndDeleted()
        {
            var carol = new User { UserName = "carol", CustomerID = "2", Active = true, NewPassword = "first" };
            Assert.False(await _admin.IsUserNameTakenAsync("carol"));
            Assert.NotNull(await _admin.AddUserAsync(carol));
            Assert.True(await _admin.IsUserNameTakenAsync("carol"));
            // The service answers 409 Conflict for a name that is already taken, and the client is
            // expected to return null.
            Assert.Null(await _admin.AddUserAsync(carol));

            carol.FullName = "Carol Lind";
            // The service changes the password only when NewPassword is not null, so clearing it
            // keeps "first" valid for the login below.
            carol.NewPassword = null;
            await _admin.UpdateUserAsync(carol);
            Assert.Equal("Carol Lind", (await _admin.GetUserAsync("carol")).FullName);
            Assert.Contains("carol", (await _admin.GetCustomerUsersAsync("2")).Select(u => u.UserName));
            // admin is the only seeded system user and carol is not one, so the list holds just
            // admin.
            Assert.Equal(new[] { "admin" }, (await _admin.GetSystemUsersAsync()).Select(u => u.UserName));
            Assert.True((await _admin.AuthenticateUserAsync("carol", "first")).Authorized);

            Assert.True(await _admin.ChangeCurrentUserPasswordAsync("carol", "second"));
            Assert.True((await _admin.AuthenticateUserAsync("carol", "second")).Authorized);
            // Both password routes do the same work in the service, so after this call only
            // "third" is accepted.
            Assert.True(await _admin.ChangeOtherUserPasswordAsync("carol", "third"));
            Assert.True((await _admin.AuthenticateUserAsync("carol", "third")).Authorized);
            Assert.False((await _admin.AuthenticateUserAsync("carol", "second")).Authorized);

            Assert.True(await _admin.DeleteUserAsync("carol"));
            Assert.False(await _admin.IsUserNameTakenAsync("carol"));
        }

        [Fact]
        public async Task AccountsAreAddedReadListedUpdatedAndDeleted()
        {
            Account added = await _admin.AddAccountAsync(new Account { CustomerID = "1", Name = "Harbour Road", CustomerCode = "SUN" });
            Assert.Equal("Harbour Road", (await _admin.GetAccountAsync(added.AccountID)).Name);
            Assert.Contains(added.AccountID, (await _admin.GetCustomerAccountsAsync("1")).Select(a => a.AccountID));

            added.Name = "Harbour Road East";
            Assert.Equal("Harbour Road East", (await _admin.UpdateAccountAsync(added)).Name);
            // The links seed only accounts 10 and 11 to alice. The new account is under customer 1
            // but has no link, so it is left out of this list.
            Assert.Equal(new[] { "10", "11" }, (await _admin.GetCustomerAccountsAccessibleByUserAsync("1", "alice")).Select(a => a.AccountID));

            Assert.True(await _admin.DeleteAccountAsync(added.AccountID));
            Assert.DoesNotContain(added.AccountID, (await _admin.GetCustomerAccountsAsync("1")).Select(a => a.AccountID));
        }

        [Fact]
        public async Task AccountLinksAndRolesChangeWhatAUserMayReach()
        {
            // bob is seeded with a link to account 20 only. This link to 10 is removed again below
            // so the shared data is unchanged.
            Assert.True(await _admin.AddUserToAccountAsync("bob", "10"));
            Assert.Contains("bob", (await _admin.GetUsersForAccountAsync("10")).Select(u => u.UserName));
            Assert.True(await _admin.UserCanAccessAccount("bob", "10"));
            Assert.True(await _admin.RemoveUserFromAccount("bob", "10"));
            Assert.False(await _admin.UserCanAccessAccount("bob", "10"));
            // The service answers 404 for an unknown user, which the client is expected to turn
            // into false.
            Assert.False(await _admin.AddUserToAccountAsync("nobody", "10"));

            Assert.True(await _admin.AddUserToRoleAsync("bob", "Auditor"));
            Assert.Contains("Auditor", (await _admin.GetUserAsync("bob")).Roles);
            Assert.True(await _admin.RemoveUserFromRole("bob", "Auditor"));
            Assert.DoesNotContain("Auditor", (await _admin.GetUserAsync("bob")).Roles);
        }
    }
}
