/*
 * Customer record as exchanged with the admin service; ToString shows only its Name.
 */
namespace SmartcardInterfaceTool.Admin
{
    public class Customer
    {
        public string CustomerID { get; set; }
        public string Name { get; set; }
        
        public override string ToString()
        {
             return Name;
        }
    }
}
