/*
 * Holds the millimetres-per-inch factor used to convert inch-based measures to millimetres.
 */
namespace CapSure
{
    static class Constants
    {
        internal const float mmPerInch = 25.4f;
    }
}
