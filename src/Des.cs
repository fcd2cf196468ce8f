namespace SmartcardInterfaceTool
{
    /// <summary>
    /// DES cipher that each chipset creates for its card exchanges.
    /// </summary>
    public class Des
    {
        public Des()
        {
        }
    }
}
