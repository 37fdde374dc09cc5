/*
 * Caching choices; StoreOnline is zero and therefore the default value.
 */
namespace Gardalia.Objects
{
	public enum CacheOption : short
	{
		StoreOnline = 0,
		StoreLocal = 1,
		StoreSmallLocal = 2
	}
}
