using System.Collections;
using Gardalia.Interfaces;

namespace Gardalia.Objects
{
    /// <summary>
    /// The container for the result of a new/changed minus removed set operation.
    /// </summary>
    public class SymmetricDifference
    {
        /// <summary>
        /// The positive difference
        /// </summary>
        public ArrayList Added;
        /// <summary>
        /// The negative difference
        /// </summary>
        public ArrayList Removed;

        /// <summary>
        /// Default constructor, initializes to empty ArrayLists
        /// </summary>
        public SymmetricDifference()
        {
            // Both lists start empty so callers can add items without checking for null.
            Added = new ArrayList();
            Removed = new ArrayList();
        }

        /// <summary>
        /// Sets the container's difference to an existing set object pair.
        /// </summary>
        /// <param name="added">Previously computed added set</param>
        /// <param name="removed">Previously computed removed set</param>
        public SymmetricDifference(ArrayList added, ArrayList removed)
        {
            // Takes the given lists by reference without copying them, so later changes to them
            // show through here.
            Added = added;
            Removed = removed;
        }
    }
}
