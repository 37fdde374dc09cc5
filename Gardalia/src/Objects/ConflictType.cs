/*
 * Conflict kinds; Unknown is zero and so the default of an unset field.
 */
using System;

namespace Gardalia.Objects
{
    public enum ConflictType
    {
		Unknown = 0,
		Parent = 1,
		Name = 2,
		Content = 3,
		Type = 4,
		LocationClash = 5,
		SingleLocationClash = 6,
		DeleteLocationClash = 7
	}
}
