/*
 * Extension methods that clamp int, double and float values to 0–255 bytes, so 300 gives 255 and
 * -5 gives 0.
 */
namespace jalbevio.effects.randomshapefill
{
	public static class Extensions
	{
		public static byte ClampToByte(this int val)
		{
			return (val > 255) ? (byte)255 : ((val < 0) ? (byte)0 : (byte)val);
		}
		public static byte ClampToByte(this double val)
		{
			// In-range fractions are truncated by the cast, so 12.9 gives 12.
			return (val > 255d) ? (byte)255 : ((val < 0d) ? (byte)0 : (byte)val);
		}
		public static byte ClampToByte(this float val)
		{
			return (val > 255f) ? (byte)255 : ((val < 0f) ? (byte)0 : (byte)val);
		}
	}
}
