/*
 * Login payload that AdminClient serializes to JSON for the auth request.
 */
namespace SmartcardInterfaceTool.Admin
{
    public class Credentials
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
