/*
 * Constant zero defaults for int and long, plus millimetres per inch.
 */
namespace ZenriLor
{
	internal static class Constants
	{
		public const int NullInt = 0;
		public const long NullLong = 0L;
		public const float mmPerInch = 25.4f;
	}
}
