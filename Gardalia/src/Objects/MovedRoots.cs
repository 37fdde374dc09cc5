/*
 * Groups one shallow IBackupRoot with any number of deep ones added later, tagged with whether the
 * move went deeper or shallower.
 */
using System.Collections;

namespace Gardalia.Objects
{
    public class MovedRoots
    {
        public enum MoveDirection
        {
            MovedDeeper = 0,
            MovedShallower = 1
        }

        private MoveDirection _direction;
        private IBackupRoot _shallowWatch;
        private ArrayList _deepWatches = new ArrayList();

        public MovedRoots(MoveDirection direction, IBackupRoot shallowWatch)
        {
            _direction = direction;
            _shallowWatch = shallowWatch;
        }

        public void AddDeepWatch(IBackupRoot deepWatch)
        {
            _deepWatches.Add(deepWatch);
        }

        public MoveDirection Direction
        {
            get { return _direction; }
        }

        public IBackupRoot ShallowWatch
        {
            get { return _shallowWatch; }
        }

        /// <summary>
        /// Returns the internal list itself, so items added later through AddDeepWatch also show up
        /// in a collection obtained earlier.
        /// </summary>
        public ICollection DeepWatches
        {
            get { return _deepWatches; }
        }
    }
}
