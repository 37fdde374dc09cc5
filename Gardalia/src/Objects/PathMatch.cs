/*
 * Pairs a match kind, defaulting to NoMatch, with a path lock that defaults to null.
 */
using Gardalia.Interfaces;

namespace Gardalia.Objects
{
	public class PathMatch
	{
		public enum MatchType { NoMatch, Exact, Ancestor, Descendent }

		public MatchType matchType = MatchType.NoMatch;
		public IPathLock pathLock = null;
	}
}
