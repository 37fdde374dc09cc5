namespace Gardalia.Objects
{
	/// <summary>
	/// Provides the actual object for the Business Share service
	/// </summary>
	internal class BusinessShareDetails
	{
        /// <summary>
        /// Holds no state; the constructor only exists so the type can be created.
        /// </summary>
        public BusinessShareDetails()
        {
        }
    }
}
