/*
 * Static Use overloads either ignore a value or reset a ref argument to null, zero or false.
 */
namespace Gardalia.Objects
{
	public class DummyUser
	{
		public static void Use(object anObject) { }
		public static void Use(ref object anObject)
		{
			anObject = null;
		}
		public static void Use(ref int anInt)
		{
			anInt = 0;
		}
		public static void Use(ref bool aBool)
		{
			aBool = false;
		} 
	}
}
