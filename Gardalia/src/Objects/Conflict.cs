/*
 * Describes one sync conflict between a client-side file and a server-side file, either of which
 * may be null. It also holds a suggested name for each side, the conflict type and, once assigned,
 * a resolution file and resolution type. Equality ignores names and resolutions. Two conflicts
 * match when both or neither have a server file, both or neither are Content conflicts, and their
 * file ids agree in the same or swapped order. GetHashCode follows the same rules.
 */
using System;

using Gardalia.Interfaces;

namespace Gardalia.Objects
{
    public class Conflict
    {

        private ConflictFile _clientfile;
        private ConflictFile _serverfile;
        private ConflictFile _resolution;
        private ConflictType _type;
		/// <summary>
		/// Not set by the constructor, so it stays Unknown, which is zero, until assigned.
		/// </summary>
		private ConflictResolutionType _resolutiontype;
        private Change[] _clientchanges;
        private string _namesuggestionclient;
        private string _namesuggestionserver;

        public string NameSuggestionClient
        {
            get { return _namesuggestionclient; }
            set { _namesuggestionclient = value; }
        }

        public string NameSuggestionServer
        {
            get { return _namesuggestionserver; }
            set { _namesuggestionserver = value; }
        }

        public ConflictFile ClientFile
        {
            get { return _clientfile; }
            set { _clientfile = value; }
        }

        public ConflictFile ServerFile
        {
            get { return _serverfile; }
            set { _serverfile = value; }
        }

        public ConflictFile Resolution
        {
            get { return _resolution; }
            set { _resolution = value; }
        }

        public ConflictType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public ConflictResolutionType ResolutionType
        {
			get { return _resolutiontype; }
			set { _resolutiontype = value; }
		}

		/// <summary>
		/// Read-only, with the array fixed by the constructor; callers can still change its
		/// elements.
		/// </summary>
		public Change[] ClientChanges
		{
            get { return _clientchanges; }
		}

        /// <summary>
        /// Takes the flag from the client file when one is present, and otherwise from the server
        /// file.
        /// </summary>
        public bool IsBackup
        {
            get
            {
                if( _clientfile != null ) return _clientfile.IsBackup;
                return _serverfile.IsBackup;
            }
        }
        
        public Conflict
            (
				ConflictFile clientfile, 
                string clientnamesuggestion,
                ConflictFile serverfile, 
                string servernamesuggestion,
				ConflictType type,
				Change[] clientchanges
            )
        {
            _clientfile = clientfile;
            _namesuggestionclient = clientnamesuggestion;
            _serverfile = serverfile;
            _namesuggestionserver = servernamesuggestion;
			_type = type;
			_clientchanges = clientchanges;
      
        }

		public override bool Equals(object obj)
		{
			// Check the types are the same
			if (_serverfile == null && ((Conflict)obj).ServerFile != null)
				return false;

			if (_serverfile != null && ((Conflict)obj).ServerFile == null)
				return false;

			// Only Content is singled out, so any two non-Content types, such as Name and Parent,
			// count as the same kind here.
			if ((this.Type == ConflictType.Content && ((Conflict)obj).Type != ConflictType.Content) ||
				(this.Type != ConflictType.Content && ((Conflict)obj).Type == ConflictType.Content))
			{
				return false;
			}

			// Neither conflict has a server file, so only the client ids are compared.
			if( _serverfile == null && ((Conflict)obj).ServerFile == null )
				return _clientfile.Id == ((Conflict)obj).ClientFile.Id;

			// The swapped comparison makes a conflict seen from the server side equal to the same
			// conflict seen from the client side.
			// A one-sided conflict may have no client file, so its id is read as null.
			return (_clientfile?.Id == ((Conflict)obj).ClientFile?.Id && _serverfile.Id == ((Conflict)obj).ServerFile.Id) ||
				(_clientfile?.Id == ((Conflict)obj).ServerFile.Id && _serverfile.Id == ((Conflict)obj).ClientFile?.Id);
		}

		/// <summary>
		/// Hashes what Equals compares: whether the type is Content and the file ids in either
		/// order, so equal conflicts hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			// XOR does not depend on order, so swapping the client and server ids leaves the hash
			// unchanged. A Content type flips the lowest bit.
			return (_type == ConflictType.Content ? 1 : 0) ^ (_clientfile?.Id?.GetHashCode() ?? 0) ^ (_serverfile?.Id?.GetHashCode() ?? 0);
		}
	}
}
