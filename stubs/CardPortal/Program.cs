// Stand-in for the card portal web service that AdminClient and CardImageProvider call. It keeps
// seeded customers, accounts, users and card setups in memory, does the work of each call and
// serves only the routes the clients use.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Hosting;
using SmartcardInterfaceTool.Admin;
using SmartcardInterfaceTool.ImageProvider;
using SmartcardInterfaceTool.SmartCard;

namespace SmartcardInterfaceTool.CardPortal
{
    /// <summary>
    /// One running service and its data. Every request must carry the X-GI-AUTH header; an
    /// unknown ID or name gets 404.
    /// </summary>
    public class Program
    {
        private int _nextID = 100;
        private List<Customer> _customers = new List<Customer>
        {
            new Customer { CustomerID = "1", Name = "Sunrise Laundries" },
            new Customer { CustomerID = "2", Name = "Harbor Wash" }
        };
        private List<Account> _accounts = new List<Account>
        {
            new Account { AccountID = "10", CustomerID = "1", Name = "Main Street", CustomerCode = "SUN" },
            new Account { AccountID = "11", CustomerID = "1", Name = "Airport", CustomerCode = "SUN" },
            new Account { AccountID = "20", CustomerID = "2", Name = "Pier", CustomerCode = "HAR" }
        };
        private List<User> _users = new List<User>
        {
            new User { UserName = "admin", Active = true, IsSystemUser = true, Roles = new List<string> { "Administrator" }, FullName = "Portal Admin", TimeZone = "UTC" },
            new User { UserName = "alice", CustomerID = "1", Active = true, Roles = new List<string> { "Operator" }, FullName = "Alice Moreau", EmailAddress = "alice@sunrise.example", TimeZone = "Europe/Paris" },
            new User { UserName = "bob", CustomerID = "2", Active = true, Roles = new List<string>(), FullName = "Bob Reyes", Phone = "555-0100", TimeZone = "America/Chicago" }
        };
        private Dictionary<string, string> _passwords = new Dictionary<string, string>
        {
            { "admin", "admin-pass" },
            { "alice", "alice-pass" },
            { "bob", "bob-pass" }
        };
        private HashSet<(string AccountID, string UserName)> _links = new HashSet<(string, string)>
        {
            ("10", "alice"),
            ("11", "alice"),
            ("20", "bob")
        };
        private List<string> _makes = new List<string> { "LG", "Maytag", "Wascomat" };
        private List<string> _laundryTypes = new List<string> { "Vended", "OPL" };
        private List<(string AccountID, CardImage Image)> _setups = new List<(string, CardImage)>
        {
            ("10", Setup("S1", "LG vended prices", "LG", "Vended", "alice", CardType.SetupCardTypeID.LGMachineSetupCard)),
            ("10", Setup("S2", "LG OPL cycles", "LG", "OPL", "admin", CardType.SetupCardTypeID.LGMachineSetupCard)),
            ("10", Setup("S3", "Maytag vended prices", "Maytag", "Vended", "alice", CardType.SetupCardTypeID.MaytagGen2SetupCard)),
            ("20", Setup("S4", "LG pier prices", "LG", "Vended", "bob", CardType.SetupCardTypeID.LGMachineSetupCard)),
            ("20", Setup("S5", "Wascomat pier setup", "Wascomat", "Vended", "bob", CardType.SetupCardTypeID.WascomatGen7SetupCard))
        };

        /// <summary>
        /// Listens on the address given as the first argument, or on http://127.0.0.1:5080.
        /// </summary>
        public static void Main(string[] args)
        {
            Start(args.Length > 0 ? args[0] : "http://127.0.0.1:5080").WaitForShutdown();
        }

        /// <summary>
        /// Starts a service with freshly seeded data on the address and returns the running app;
        /// its Urls hold the address it is bound to, port 0 included.
        /// </summary>
        public static WebApplication Start(string address)
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.WebHost.UseUrls(address);
            var app = builder.Build();
            new Program().Map(app);
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        private static CardImage Setup(string id, string name, string make, string laundryType, string user, CardType.SetupCardTypeID cardType)
        {
            byte[] data = { (byte)cardType, 0x00, 0x01, 0x90, 0x00 };
            return new CardImage
            {
                CardImageID = id,
                Name = name,
                MachineTypeName = make + " washer",
                MachineMake = make,
                LaundryType = laundryType,
                CardTypeID = ((byte)cardType).ToString("X2"),
                CreateUser = user,
                CreateTime = new DateTime(2026, 1, 5),
                NumberOfRecords = 1,
                DataLength = data.Length,
                Base64EncodedData = Convert.ToBase64String(data)
            };
        }

        private User FindUser(string name)
        {
            return _users.FirstOrDefault(u => u.UserName == name);
        }

        private Customer FindCustomer(string id)
        {
            return _customers.FirstOrDefault(c => c.CustomerID == id);
        }

        private Account FindAccount(string id)
        {
            return _accounts.FirstOrDefault(a => a.AccountID == id);
        }

        private static IResult Replace<T>(List<T> list, Predicate<T> match, T item)
        {
            int index = list.FindIndex(match);
            if (index < 0)
                return Results.NotFound();

            list[index] = item;
            return Results.Ok(item);
        }

        private string NewID()
        {
            return (_nextID++).ToString();
        }

        private IResult SetPassword(string name, [FromBody] string password)
        {
            if (FindUser(name) == null)
                return Results.NotFound();

            _passwords[name] = password;
            return Results.Ok();
        }

        private void Map(WebApplication app)
        {
            app.Use(async (context, next) =>
            {
                if (!context.Request.Headers.ContainsKey("X-GI-AUTH"))
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    return;
                }
                await next(context);
            });

            app.MapPost("/api/auth", (Credentials credentials) =>
            {
                User user = FindUser(credentials.UserName);
                if (user == null || !user.Active || _passwords[user.UserName] != credentials.Password)
                    return Results.Unauthorized();

                return Results.Ok(new AuthResult
                {
                    Authorized = true,
                    UserName = user.UserName,
                    CustomerID = user.CustomerID,
                    CustomerName = FindCustomer(user.CustomerID)?.Name,
                    IsSystemUser = user.IsSystemUser,
                    Roles = user.Roles,
                    FullName = user.FullName,
                    TimeZone = user.TimeZone,
                    PasswordChangeRequired = user.PasswordChangeRequired
                });
            });

            /***** Users *****/
            app.MapGet("/api/users", () => _users.Where(u => u.IsSystemUser));
            app.MapGet("/api/users/{name}", (string name) => FindUser(name) is User user ? Results.Ok(user) : Results.NotFound());
            app.MapGet("/api/users/{name}/taken", (string name) => FindUser(name) != null);
            app.MapPost("/api/users", (User user) =>
            {
                if (FindUser(user.UserName) != null)
                    return Results.Conflict();

                _passwords[user.UserName] = user.NewPassword;
                user.NewPassword = null;
                _users.Add(user);
                return Results.Ok(user);
            });
            app.MapPut("/api/users/{name}", (string name, User user) =>
            {
                if (FindUser(name) == null)
                    return Results.NotFound();

                if (user.NewPassword != null)
                    _passwords[name] = user.NewPassword;
                user.UserName = name;
                user.NewPassword = null;
                return Replace(_users, u => u.UserName == name, user);
            });
            app.MapDelete("/api/users/{name}", (string name) =>
            {
                if (_users.RemoveAll(u => u.UserName == name) == 0)
                    return Results.NotFound();

                _passwords.Remove(name);
                _links.RemoveWhere(l => l.UserName == name);
                return Results.Ok();
            });
            app.MapPost("/api/users/{name}/password", SetPassword);
            app.MapPost("/api/users/{name}/resetPassword", SetPassword);

            /***** Customers *****/
            app.MapGet("/api/customers", () => _customers);
            app.MapPost("/api/customers", (Customer customer) =>
            {
                customer.CustomerID = NewID();
                _customers.Add(customer);
                return customer;
            });
            app.MapGet("/api/customers/{id}", (string id) => FindCustomer(id) is Customer customer ? Results.Ok(customer) : Results.NotFound());
            app.MapPut("/api/customers/{id}", (string id, Customer customer) =>
            {
                customer.CustomerID = id;
                return Replace(_customers, c => c.CustomerID == id, customer);
            });
            app.MapDelete("/api/customers/{id}", (string id) => _customers.RemoveAll(c => c.CustomerID == id) > 0 ? Results.Ok() : Results.NotFound());
            app.MapGet("/api/customers/{id}/users", (string id) =>
                FindCustomer(id) == null ? Results.NotFound() : Results.Ok(_users.Where(u => u.CustomerID == id)));
            app.MapGet("/api/customers/{id}/accounts", (string id) =>
                FindCustomer(id) == null ? Results.NotFound() : Results.Ok(_accounts.Where(a => a.CustomerID == id)));
            app.MapGet("/api/customers/{id}/users/{name}/accounts", (string id, string name) =>
                FindCustomer(id) == null || FindUser(name) == null
                    ? Results.NotFound()
                    : Results.Ok(_accounts.Where(a => a.CustomerID == id && _links.Contains((a.AccountID, name)))));

            /***** Accounts *****/
            app.MapPost("/api/accounts", (Account account) =>
            {
                account.AccountID = NewID();
                _accounts.Add(account);
                return account;
            });
            app.MapGet("/api/accounts/{id}", (string id) => FindAccount(id) is Account account ? Results.Ok(account) : Results.NotFound());
            app.MapPut("/api/accounts/{id}", (string id, Account account) =>
            {
                account.AccountID = id;
                return Replace(_accounts, a => a.AccountID == id, account);
            });
            app.MapDelete("/api/accounts/{id}", (string id) =>
            {
                if (_accounts.RemoveAll(a => a.AccountID == id) == 0)
                    return Results.NotFound();

                _links.RemoveWhere(l => l.AccountID == id);
                return Results.Ok();
            });
            app.MapGet("/api/accounts/{id}/users", (string id) =>
                FindAccount(id) == null ? Results.NotFound() : Results.Ok(_users.Where(u => _links.Contains((id, u.UserName)))));
            app.MapPost("/api/accounts/{id}/users", (string id, [FromBody] string name) =>
            {
                if (FindAccount(id) == null || FindUser(name) == null)
                    return Results.NotFound();

                _links.Add((id, name));
                return Results.Ok();
            });
            app.MapDelete("/api/accounts/{id}/users/{name}", (string id, string name) => _links.Remove((id, name)) ? Results.Ok() : Results.NotFound());
            app.MapGet("/api/accounts/{id}/users/{name}/access", (string id, string name) =>
                FindAccount(id) == null || FindUser(name) == null ? Results.NotFound() : Results.Ok(_links.Contains((id, name))));

            /***** Roles *****/
            app.MapPost("/api/roles/{role}/users", (string role, [FromBody] string name) =>
            {
                User user = FindUser(name);
                if (user == null)
                    return Results.NotFound();

                user.Roles = (user.Roles ?? new List<string>()).Union(new[] { role }).ToList();
                return Results.Ok();
            });
            app.MapDelete("/api/roles/{role}/users/{name}", (string role, string name) =>
            {
                User user = FindUser(name);
                if (user == null)
                    return Results.NotFound();

                user.Roles?.Remove(role);
                return Results.Ok();
            });

            /***** Setups *****/
            app.MapGet("/api/makes", () => _makes);
            app.MapGet("/api/laundrytypes", () => _laundryTypes);
            app.MapGet("/api/accounts/{id}/setups", (string id) =>
                FindAccount(id) == null
                    ? Results.NotFound()
                    : Results.Ok(_setups.Where(s => s.AccountID == id).Select(s => (CardImageTag)s.Image)));
            app.MapGet("/api/setups/{id}", (string id) =>
                _setups.FirstOrDefault(s => s.Image.CardImageID == id).Image is CardImage image ? Results.Ok(image) : Results.NotFound());
        }
    }
}
