namespace VelsaVia.DataObjects
{
    /// <summary>
    /// The postal address of an account.
    /// </summary>
    public class AddressData
    {
    }
}
