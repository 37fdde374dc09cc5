/*
 * Declares a public class with no members, so its instances hold no state.
 */
namespace Gardalia.Objects
{
    public class AccountSettings
    {

    }
}
