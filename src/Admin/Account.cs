/*
 * Plain data shape for one account as sent to and received from the admin service; ToString shows
 * only Name.
 */
namespace SmartcardInterfaceTool.Admin
{
    public class Account
    {
        public string AccountID { get; set; }
        public string CustomerID { get; set; }
        public string Name { get; set; }
        public string CustomerCode { get; set; }
        
        public override string ToString()
        {
            return Name;
        }
    }
}
