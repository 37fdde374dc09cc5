/*
 * Stores a WaitCallback with one state object, so Execute can later call it with that state.
 */
using System.Threading;

namespace Gardalia.Objects
{
	public class ThreadStarter
	{
		private WaitCallback _function;
		private object _state;
		
		public ThreadStarter ( WaitCallback function, object state )
		{
			this._function = function;
			this._state = state;
		}

		public void Execute()
		{
			// A null callback makes Execute do nothing instead of throwing.
			if ( _function != null ) { _function( _state ); }
		}
	}
}
