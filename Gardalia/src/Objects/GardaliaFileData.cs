/*
 * Holds one synced file's record and moves it between three stored forms: a fixed-layout binary
 * map entry, a binary metadata entry, and name-keyed rows or dictionaries. Each persisted field
 * has a dirty flag that its setter raises only when the value changes. WriteMapEntry,
 * WriteMetaData and GetChanges write either every field or only the dirty ones, seeking past clean
 * slots, and ClearDirtyFlags lowers the flags for a saved dictionary. A map entry read by the
 * constructor is completed by SetMetaData, a row is completed by SetChangeLog, and a new record
 * starts with most flags raised so its first write is complete. Changes sit in a log whose entries
 * are marked processed rather than removed, and UpdateWith merges another record's dirty fields in
 * through the same setters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.IO;
using System.Data;

using ICSharpCode.SharpZipLib.Zip;

using Gardalia.Exceptions;

namespace Gardalia.Objects
{
    /// <summary>
    /// Identity is the id string alone (Equals, GetHashCode, ToString), so two objects for one file
    /// compare equal even when their other fields differ.
    /// </summary>
    public class GardaliaFileData
    {
        /// <summary>
        /// Whether this file a new file, that has never been seen before on this machine (and the map file needs creating)
        /// </summary>
        public bool IsNew { get; set; }

        /// <summary>
        /// Generated ids are GUIDs in "N" form, 32 hex digits, which fills the 65-byte SEEK_ID slot
        /// of the metadata entry; the id is stored in the metadata only, while the map stores the
        /// parent id.
        /// </summary>
        private string _id;
        /// <summary>
        /// Written into the map where a partial write skips SEEK_ID bytes, so the layout expects a
        /// 32-character id here; the new-file constructor sets an empty string, which is written as
        /// a single zero length byte.
        /// </summary>
        private string _parent;
        /// <summary>
        /// Padded with NUL characters to MAX_FILENAME when written to the map and trimmed when read
        /// back, so a name longer than MAX_FILENAME would shift every later map field.
        /// </summary>
        private string _filename;

        // MAP FILE

        private List<Change> _changelog;            // metadataVersion1
        /// <summary>
        /// Stored as the map byte at OFFSET_MAP_DELETED; SetMetaData reads it to decide whether a
        /// metadata id mismatch is tolerated.
        /// </summary>
        private bool _deleted;                      // metadataVersion1    // Active
        private bool _duplicate;                    // metadataVersion1    // Active

        /// <summary>
        /// Forces WriteMapEntry, WriteMetaData and GetChanges() to write every field and also makes
        /// Dirty true; apart from the property setter, WriteMapEntry is the only member that
        /// changes it, clearing it at its end.
        /// </summary>
        private bool _versionupdate;                // metadataVersion1+   // Active
            
        
        /// <summary>
        /// Map int16 at OFFSET_MAP_FILETYPE; ValidateMapEntry rejects the entry when the stored
        /// value is not a defined FileType.
        /// </summary>
        private FileType _type;                     // metadataVersion1+ + metadataVersion2 // Active
        /// <summary>
        /// null means no hash; it is written as HASH_LENGTH NUL characters, and a read-back string
        /// that is empty after trimming becomes null again.
        /// </summary>
        private string _hash;                       // metadataVersion2    // Reserved-1 - Used to be active

        /// <summary>
        /// Metadata int16 right after the five flag bytes; ValidateMetaEntry rejects an entry whose
        /// value is not a defined DownloadPreference.
        /// </summary>
        private DownloadPreference _downloadpref;   // metadataVersion1++++             // Active
        private bool _online;                       // metadataVersion1++++             // Reserved-1

        /// <summary>
        /// Not written by any writer here; the loading constructors throw when it is null, while
        /// the new-file constructor stores what it is given.
        /// </summary>
        private string _path;
        /// <summary>
        /// Has no dirty flag, so WriteMapEntry and GetChanges put it out on every call; UpdateWith
        /// does not copy it.
        /// </summary>
        private bool _backup;

        /** TEMPORARY FILED **/
        private string _fullDataPath;
        /// <summary>
        /// The three full paths are held and merged by UpdateWith but belong to none of the
        /// serialized forms.
        /// </summary>
        private string _fullMetaPath;
        private string _fullMapPath;
        /// <summary>
        /// Set by whichever of the map constructor and SetMetaData ran last; the writers ignore it
        /// and stamp METADATA_VERSION instead.
        /// </summary>
        private short _version;                 // The map version number of this file object (may not exist on disk)
       /** **/

        private bool _iddirty;                      // metadataVersion1
        /// <summary>
        /// Each flag in these groups is raised by its setter only when the assigned value differs,
        /// and lowered by the writer or ClearDirtyFlags that persists the field; a raised flag
        /// makes the next partial write include the field and UpdateWith copy it.
        /// </summary>
        private bool _parentdirty;                  // metadataVersion1
        private bool _filenamedirty;                // metadataVersion1
        private bool _deleteddirty;                 // metadataVersion1
        private bool _duplicatedirty;               // metadataVersion1
        private bool _changelogdirty;               // metadataVersion1
        private bool _rowversiondirty;              // metadataVersion1
        private bool _typedirty;                    // metadataVersion1
        private bool _hashdirty;                    // metadataVersion2
        private bool _downloadprefdirty;            // metadataVersion1++++
        private bool _onlinedirty;                  // metadataVersion1++++
        /// <summary>
        /// The path flags are read only by UpdateWith; no writer or ClearDirtyFlags lowers them,
        /// and Dirty does not consult them.
        /// </summary>
        private bool _fulldatapathdirty;
        private bool _fullmetapathdirty;
        private bool _fullmappathdirty;
        private bool _pathdirty;

        /// <summary>
        /// Stored twice, as the map byte at OFFSET_MAP_DOWNLOADING and the metadata byte at
        /// OFFSET_META_DOWNLOAD; the map constructor reads past its copy, so the value comes from
        /// SetMetaData or a row.
        /// </summary>
        private bool _downloading;                  // metadataVersion1++++
        private bool _readonly;                     // metadataVersion1++++
        private bool _hidden;                       // metadataVersion1++++
        /// <summary>
        /// Kept only in rows and dictionaries; neither binary writer stores it.
        /// </summary>
        private bool _temporary;                    // metadataVersion2                 // Active
        /// <summary>
        /// Kept in step with the change log: LogChange raises it for a Contents change, and the
        /// change-removal methods recompute or clear it.
        /// </summary>
        private bool _uploading;                    // metadataVersion1++++             // Active
        private long _dataid;                       // metadataVersion1++++             
        /// <summary>
        /// Any nonzero value makes Shared true.
        /// </summary>
        private long _shareid;                      // metadataVersion1++++             // Active
        /// <summary>
        /// -1 for a new record and after SetMetaData resets a deleted record with a mismatched id.
        /// </summary>
        private long _size;                         // metadataVersion1++++             // Active
        private ulong _checksum;                    // metadataVersion1++++             // Active
        /// <summary>
        /// Kept only in rows and dictionaries; a row without the FullChecksum column loads it as 0.
        /// </summary>
        private ulong _fullchecksum;                // metadataVersion1+                // Reserved-1
        /// <summary>
        /// Stored as a UTC file time in which 0 stands for DateTime.MinValue, in both reading and
        /// writing.
        /// </summary>
        private DateTime _modifieddate;             // metadataVersion1++++             // Active
        private DateTime _creationdate;             // metadataVersion1+                // Reserved-1
        private DateTime _lastaccessdate;           // metadataVersion2                 // Active
        private ShareType _sharetype;               // metadataVersion1++++             // Active
        /// <summary>
        /// Metadata byte at offset 35, the first of the three bytes that follow the size.
        /// </summary>
        private bool _donttransfer;                 // metadataVersion1++++

        private bool _downloadingdirty;             // metadataVersion1++++
        private bool _readonlydirty;                // metadataVersion1++++
        private bool _hiddendirty;                  // metadataVersion1++++
        /// <summary>
        /// Set by the Temporary setter but lowered only by ClearDirtyFlags, since neither binary
        /// writer stores Temporary.
        /// </summary>
        private bool _temporarydirty;               // metadataVersion1++++
        private bool _dataiddirty;                  // metadataVersion1++++
        private bool _shareiddirty;                 // metadataVersion1++++
        private bool _sizedirty;                    // metadataVersion1++++
        private bool _sharetypedirty;               // metadataVersion1++++
        private bool _uploadingdirty;               // metadataVersion1++++
        private bool _checksumdirty;                // metadataVersion1++++
        /// <summary>
        /// This flag and the creation and last-access date flags are likewise lowered only by
        /// ClearDirtyFlags.
        /// </summary>
        private bool _fullchecksumdirty;            // metadataVersion1++++
        private bool _modifieddatedirty;            // metadataVersion1++++
        private bool _creationdatedirty;            // metadataVersion1++++
        private bool _lastaccessdatedirty;          // metadataVersion1++++
        private bool _donttransferdirty;            // metadataVersion1++++

        /// <summary>
        /// Eight zero bytes; IsSynced treats a row version equal to it as never synced.
        /// </summary>
        private byte[] _nullversion = new byte[8];
        /// <summary>
        /// Empty for a new record until a first version arrives, eight bytes once read from a map;
        /// RowVersionGreater compares it from the first byte, so the first byte weighs most.
        /// </summary>
        private byte[] _rowversion = new byte[8];   // metadataVersion1+
        
        /// Allowed flags (for future implementation of file share, not all will be used immediately):
        private bool _allowread = true;             // metadataVersion2    // Active
        /// <summary>
        /// The allow flags are merged by UpdateWith and counted in Dirty, but no writer or
        /// GetChanges puts them out.
        /// </summary>
        private bool _allowwrite = true;            // metadataVersion2    // Active
        private bool _allowreaddirty;               // metadataVersion2    // Active
        private bool _allowwritedirty;              // metadataVersion2    // Active
        /// <summary>
        /// The map-only reserved byte at offset 16, read and written so the later map offsets stay
        /// fixed.
        /// </summary>
        private bool _unusedmapb1;                  // metadataVersion2
        /// <summary>
        /// These two bytes have slots in both the map and the metadata; WriteExtensionMetaData
        /// fills the metadata slots with its retained and synced flags, so SetMetaData reading such
        /// an entry loads those flags into these fields.
        /// </summary>
        private bool _unusedb2;                     // metadataVersion2
        private bool _unusedb3;                     // metadataVersion2
        /// <summary>
        /// The reserved longs and shorts fill fixed 8- and 2-byte slots in both entries and are
        /// skipped by seeking when a write is partial and their flags are clear.
        /// </summary>
        private long _unusedl1;                     // metadataVersion2
        private long _unusedl2;                     // metadataVersion2
        private long _unusedl3;                     // metadataVersion2
        private short _unuseds1;                    // metadataVersion2
        private short _unuseds2;                    // metadataVersion2
        private short _unuseds3;                    // metadataVersion2
        /// <summary>
        /// These reserved flags start clear and nothing here raises them, so their slots are
        /// written only on a full write.
        /// </summary>
        private bool _unusedmapb1dirty;             // metadataVersion2
        private bool _unusedb2dirty;                // metadataVersion2
        private bool _unusedb3dirty;                // metadataVersion2
        private bool _unusedl1dirty;                // metadataVersion2
        private bool _unusedl2dirty;                // metadataVersion2
        private bool _unusedl3dirty;                // metadataVersion2
        private bool _unuseds1dirty;                // metadataVersion2
        private bool _unuseds2dirty;                // metadataVersion2
        private bool _unuseds3dirty;                // metadataVersion2

        public bool VersionUpdate
        {
            get { return _versionupdate; }
            set { _versionupdate = value; }
        }

        public string FullMetaPath 
        {
            get { return _fullMetaPath; }
            set 
            {
                // As in the other tracked setters, the flag is raised only on a real change and
                // never lowered here, so setting the old value back keeps it raised.
                if (_fullMetaPath != value)
                {
                    _fullmetapathdirty = true;
                }
                _fullMetaPath = value;
            }
        }
        public string FullDataPath 
        {
            get { return _fullDataPath; }
            set 
            {
                if (_fullDataPath != value)
                {
                    _fulldatapathdirty = true;
                }
                _fullDataPath = value;
            }
        }
        public string FullMapPath
        {
            get { return _fullMapPath; }
            set 
            {
                if (_fullMapPath != value)
                {
                    _fullmappathdirty = true;
                }
                _fullMapPath = value;
            }
        }
        public string Path
        {
            get { return _path; }
            set
            {
                if (_path != value)
                {
                    _pathdirty = true;
                }
                _path = value;
            }
        }
        
        /// <summary>
        /// Equals and GetHashCode use this value, so changing it while the object sits in a
        /// hash-based collection leaves it under its old hash; a raised id flag also makes the next
        /// map write and GetChanges() write everything.
        /// </summary>
        public string Id
        {
            get { return _id; }
            set
            {
                if (value != _id)
                {
                    _iddirty = true;
                }
                _id = value;
            }
        }
        public string ParentId
        {
            get { return _parent; }
            set
            {
                if (value != _parent)
                {
                    _parentdirty = true;
                }
                _parent = value;
            }
        }

        /// <summary>
        /// Returns a new array on each call, but the Change objects in it are the log's own, so
        /// setting Processed on them alters this log without raising ChangeLogDirty.
        /// </summary>
        public Change[] ChangeLog
        {
            get { return _changelog.ToArray(); }
        }
        public bool ChangeLogDirty
        {
            get { return _changelogdirty; }
        }

        /// <summary>
        /// Builds a fresh list of the entries not yet processed, in log order; GetChanges puts this
        /// array under the ChangeLog key.
        /// </summary>
        public Change[] ActiveChangeLog
        {
            get
            {
                List<Change> ret = new List<Change>();
                foreach (Change change in _changelog)
                {
                    if (!change.Processed)
                    {
                        ret.Add(change);
                    }
                }
                return ret.ToArray();
            }
        }

        public bool Deleted
        {
            get { return _deleted; }
            set
            {
                if (value != _deleted)
                {
                    _deleteddirty = true;
                }
                _deleted = value;
            }
        }
        public bool Duplicate
        {
            get { return _duplicate; }
            set
            {
                if (value != _duplicate)
                {
                    _duplicatedirty = true;
                }
                _duplicate = value;
            }
        }

        public string FileName
        {
            get { return _filename; }
            set
            {
                if (value != _filename)
                {
                    _filenamedirty = true;
                }
                _filename = value;
            }
        }

        /// <summary>
        /// A same-length value is taken only if it is strictly greater, so an older or equal
        /// version is silently ignored; a value of another length, such as the first eight-byte
        /// version replacing a new record's empty array, is always taken. value must not be null,
        /// since its Length is read first.
        /// </summary>
        public byte[] RowVersion
        {
            get { return _rowversion; }
            set
            {
                // Example: with the current version 00..00 05, assigning 00..00 03 or 00..00 05
                // returns here and changes nothing, while 00..00 07 passes on.
                if (value.Length == _rowversion.Length && !RowVersionGreater(value, _rowversion)) return;

                // Arrays of different lengths never match, so a length change always raises the
                // flag.
                if (!RowVersionsMatch(_rowversion, value))
                {
                    _rowversiondirty = true;
                }
                // The caller's array is stored as it is, so later writes to that array change this
                // row version as well.
                _rowversion = value;
            }
        }

        public FileType Type
        {
            get { return _type; }
            set
            {
                if (value != _type)
                {
                    _typedirty = true;
                }
                _type = value;
            }
        }

        /// <summary>
        /// Whether this filed needs processing or not...
        /// </summary>
        public bool HasChanged
        {
            get
            {
                // Processed entries stay in the log, so only an unprocessed one makes the record
                // need processing.
                foreach (var c in _changelog)
                {
                    if (!c.Processed) return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Whether this filed has structural (i.e: server side) changes that are not yet processed
        /// </summary>
        public bool HasStructureChanged
        {
            get
            {
                // Only entries that are both unprocessed and structural, as Change decides, count
                // here.
                foreach (var c in _changelog)
                {
                    if (!c.Processed && c.IsStructural) return true;
                }

                return false;
            }
        }

        /// <summary>
        /// True when any flag named in the expression below is raised or VersionUpdate is set, so a
        /// pending full rewrite counts as dirty; flags not named there do not affect the result.
        /// </summary>
        public bool Dirty
        {
            get
            {
                return _allowreaddirty || _allowwritedirty || _changelogdirty || _checksumdirty || _dataiddirty || _deleteddirty || _downloadingdirty
                    || _downloadprefdirty || _duplicatedirty || _filenamedirty || _hashdirty || _hiddendirty || _iddirty
                    || _modifieddatedirty || _onlinedirty || _parentdirty || _readonlydirty || _rowversiondirty || _shareiddirty
                    || _sharetypedirty || _sizedirty || _unusedmapb1dirty || _donttransferdirty || _unusedb2dirty || _unusedb3dirty
                    || _unusedl1dirty || _unusedl2dirty || _unusedl3dirty || _uploadingdirty || _versionupdate || _temporarydirty
                    || _lastaccessdatedirty;
            }
        }

        public bool ReadOnly
        {
            get { return _readonly; }
            set
            {
                if (value != _readonly)
                {
                    _readonlydirty = true;
                }
                _readonly = value;
            }
        }
        
        public bool Hidden
        {
            get { return _hidden; }
            set
            {
                if (value != _hidden)
                {
                    _hiddendirty = true;
                }
                _hidden = value;
            }
        }

        public bool Temporary
        {
            get { return _temporary; }
            set
            {
                if (_temporary != value)
                {
                    _temporarydirty = true;
                }
                _temporary = value;
            }
        }

        public bool Uploading
        {
            get { return _uploading; }
            set
            {
                if (value != _uploading)
                {
                    _uploadingdirty = true;
                }
                _uploading = value;
            }
        }

        public bool Shared
        {
            get { return _shareid != 0; }
        }

        public long DataId
        {
            get { return _dataid; }
            set
            {
                if (value != _dataid)
                {
                    _dataiddirty = true;
                }
                _dataid = value;
            }
        }
        public long ShareId
        {
            get { return _shareid; }
            set
            {
                if (value != _shareid)
                {
                    _shareiddirty = true;
                }
                _shareid = value;
            }
        }

        public ShareType ShareType
        {
            get { return _sharetype; }
            set
            {
                if (value != _sharetype)
                {
                    _sharetypedirty = true;
                }
                _sharetype = value;
            }
        }

        public string Hash
        {
            get { return _hash; }
            set
            {
                if (value != _hash)
                {
                    _hashdirty = true;
                }
                _hash = value;
            }
        }

        public bool Online
        {
            get { return _online; }
            set
            {
                if (value != _online)
                {
                    _onlinedirty = true;
                }
                _online = value;
            }
        }

        public DownloadPreference DownloadPref
        {
            get { return _downloadpref; }
            set
            {
                if (value != _downloadpref)
                {
                    _downloadprefdirty = true;
                }
                _downloadpref = value;
            }
        }
        
        public bool Downloading
        {
            get { return _downloading; }
            set
            {
                if (value != _downloading)
                {
                    _downloadingdirty = true;
                }
                _downloading = value;
            }
        }

        /// <summary>
        /// False for a new record's empty row version and for eight zero bytes, such as
        /// CreateMapEntry writes; any other value counts as synced, including one whose length is
        /// not eight, because RowVersionsMatch returns false on a length mismatch.
        /// </summary>
        public bool IsSynced
        {
            get { return _rowversion.Length != 0 && !RowVersionsMatch(_rowversion, _nullversion); }
        }
        
        public long Size
        {
            get { return _size; }
            set
            {
                if (_size != value)
                {
                    _sizedirty = true;
                }
                _size = value;
            }
        }
        public ulong Checksum
        {
            get { return _checksum; }
            set
            {
                if (_checksum != value)
                {
                    _checksumdirty = true;
                }
                _checksum = value;
            }
        }
        public ulong FullChecksum
        {
            get { return _fullchecksum; }
            set
            {
                if (_fullchecksum != value)
                {
                    _fullchecksumdirty = true;
                }
                _fullchecksum = value;
            }
        }

        public DateTime ModifiedDate
        {
            get { return _modifieddate; }
            set
            {
                if (_modifieddate != value)
                {
                    _modifieddatedirty = true;
                }
                _modifieddate = value;
            }
        }

        public DateTime CreationDate
        {
            get { return _creationdate; }
            set
            {
                if (_creationdate != value)
                {
                    _creationdatedirty = true;
                }
                _creationdate = value;
            }
        }

        public DateTime LastAccessDate
        {
            get { return _lastaccessdate; }
            set
            {
                if (_lastaccessdate != value)
                {
                    _lastaccessdatedirty = true;
                }
                _lastaccessdate = value;
            }
        }

        public bool Backup
        {
            get { return _backup; }
            set { _backup = value; }
        }

        public bool AllowRead
        {
            get { return _allowread; }
            set
            {
                if (_allowread != value)
                {
                    _allowreaddirty = true;
                }
                _allowread = value;
            }
        }
        public bool AllowWrite
        {
            get { return _allowwrite; }
            set
            {
                if (_allowwrite != value)
                {
                    _allowwritedirty = true;
                }
                _allowwrite = value;
            }
        }
        public bool DontTransfer
        {
            get { return _donttransfer; }
            set 
            {
                if (_donttransfer != value)
                {
                    _donttransferdirty = true;
                }
                _donttransfer = value; 
            }
        }

        public bool IsFolder
        {
            get { return _type == FileType.Folder; }
        }
        public bool IsFile
        {
            get { return _type == FileType.File; }
        }

        /// <summary>
        /// Generates a fresh id in GUID "N" form (32 hex digits, no hyphens) and takes the file
        /// name from the last segment of path.
        /// </summary>
        public static GardaliaFileData CreateNewFileDataForPath(string path)
        {
            return new GardaliaFileData(path, Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// System.IO.Path is written out in full because inside this class the simple name Path
        /// refers to the string property. Example: "docs/a.txt" gives the file name "a.txt".
        /// </summary>
        public GardaliaFileData(string path, string id)
            : this(path, System.IO.Path.GetFileName(path), id)
        {
        }

        /// <summary>
        /// Starts a new record with IsNew true and most flags raised, so the first WriteMapEntry,
        /// WriteMetaData or GetChanges() carries those fields; the row version stays empty and
        /// unflagged until a real version arrives.
        /// </summary>
        public GardaliaFileData(string path, string filename, string id)
        {
            IsNew = true;

            _changelog = new List<Change>();
            _changelogdirty = true;

            _dataid = 0;
            _dataiddirty = true;

            _path = path;
            _pathdirty = true;

            _deleted = false;
            _deleteddirty = true;
            
            _duplicate = false;
            // Duplicate, the allow flags, DontTransfer and the reserved fields start clear; they
            // still reach the map because the raised id flag makes the first map write complete,
            // and a new metadata stream shorter than 149 bytes does the same there.
            _duplicatedirty = false;
            
            _uploading = false;
            _uploadingdirty = true;

            _hash = null;
            _hashdirty = true;

            _hidden = false;
            _hiddendirty = true;

            _id = id;
            _iddirty = true;

            // Empty until a parent is assigned; written to the map it takes one length byte
            // instead of the 65-byte id slot.
            _parent = string.Empty;
            _parentdirty = true;
            
            _filename = filename;
            _filenamedirty = true;

            _readonly = false;
            _readonlydirty = true;

            _temporary = false;
            _temporarydirty = true;

            _shareid = 0;
            _shareiddirty = true;

            // -1 is also the value SetMetaData gives a deleted record whose metadata id does not
            // match.
            _size = -1;
            _sizedirty = true;

            _type = FileType.File;
            _typedirty = true;

            // An empty array, not eight zeros: IsSynced is false, and the first eight-byte
            // RowVersion assignment is accepted whatever its value because the lengths differ.
            _rowversion = new byte[0];
            _rowversiondirty = false;

            _online = false;
            _onlinedirty = true;

            _downloadpref = DownloadPreference.None;
            _downloadprefdirty = true;
            // _downloading keeps its default of false but is flagged, so the first writes store it
            // in both the map and the metadata.
            _downloadingdirty = true;

            _sharetype = ShareType.None;
            _sharetypedirty = true;

            _checksum = 0;
            _checksumdirty = true;

            _fullchecksum = 0;
            _fullchecksumdirty = true;

            _allowread = true;
            _allowreaddirty = false;
            
            _allowwrite = true;
            _allowwritedirty = false;
            
            _unusedmapb1 = false;
            _unusedmapb1dirty = false;

            _donttransfer = false;
            _donttransferdirty = false;

            _unusedb2 = false;
            _unusedb2dirty = false;
            
            _unusedb3 = false;
            _unusedb3dirty = false;
            
            _unusedl1 = 0;
            _unusedl1dirty = false;
            
            _unusedl2 = 0;
            _unusedl2dirty = false;
            
            _unusedl3 = 0;
            _unusedl3dirty = false;
        }

        /// <summary>
        /// Rebuilds a record from map bytes in the layout that WriteMapEntry and CreateMapEntry
        /// produce; the metadata fields keep their defaults until SetMetaData runs. Every dirty
        /// flag starts clear and IsNew is false, so nothing is rewritten until a setter changes a
        /// value.
        /// </summary>
        public GardaliaFileData(string id, byte[] map, string path)
        {
            if (path == null)
            {
                throw new Exception("Path cannot be null");
            }

            IsNew = false;

            _changelog = new List<Change>();
            
            _path = path;
            _id = id;

            // Byte offsets read below: version 0, backup 2, deleted 3, duplicate 4, row version 5
            // to 12, type 13, downloading 15, reserved bytes 16 to 18, longs from 19, shorts from
            // 43, parent from 49 and file name from 114.
            using (MemoryStream ms = new MemoryStream(map))
            using (BinaryReader br = new BinaryReader(ms, Encoding.Unicode))
            {
                // Active filed
                _version = br.ReadInt16();
                _backup = br.ReadBoolean();
                _deleted = br.ReadBoolean();
                _duplicate = br.ReadBoolean();

                // ReadBytes returns fewer than eight bytes on a short stream instead of throwing,
                // and the reads after it then throw.
                _rowversion = br.ReadBytes(8);

                // After the type comes the map's downloading byte, which is read and discarded
                // below; Downloading is taken from the metadata instead.
                _type = (FileType)(br.ReadInt16());

                // Unused filed
                br.ReadBoolean();
                _unusedmapb1 = br.ReadBoolean();
                _unusedb2 = br.ReadBoolean();
                _unusedb3 = br.ReadBoolean();

                _unusedl1 = br.ReadInt64();
                _unusedl2 = br.ReadInt64();
                _unusedl3 = br.ReadInt64();

                _unuseds1 = br.ReadInt16();
                _unuseds2 = br.ReadInt16();
                _unuseds3 = br.ReadInt16();

                // --
                _parent = br.ReadString();
                // The NUL padding written up to MAX_FILENAME characters is stripped here.
                _filename = br.ReadString().TrimEnd('\x0000');

                // Hash
                _hash = br.ReadString().TrimEnd('\x0000');
                // The hash padding is stripped the same way, and a hash that was all padding
                // becomes null, as it was before writing.
                if (_hash == string.Empty)
                {
                    _hash = null;
                }

                // Whatever follows the hash is the change log: an int16 type and two strings per
                // entry, up to the end of the map bytes.
                while (ms.Position < ms.Length)
                {
                    // A truncated or malformed trailing entry ends the loop and keeps the entries
                    // read before it; no error is reported.
                    try
                    {
                        ChangeType type = (ChangeType)br.ReadInt16();
                        string oldName = br.ReadString();
                        string oldParent = br.ReadString();

                        _changelog.Add(new Change(type, oldName, oldParent));
                    }
                    catch { break; }
                }
            }
        }

        /// <summary>
        /// Loads a record from a name-keyed result row: every key used below must be present except
        /// FullChecksum, and Id and ParentId must hold Guid values. The change log stays null until
        /// SetChangeLog runs, so that call has to come before any change-log member is used. All
        /// dirty flags start clear.
        /// </summary>
        public GardaliaFileData(Dictionary<string, object> row, string path)
        {
            if (path == null)
            {
                throw new Exception("Path cannot be null");
            }

            IsNew = false;

            _path = path;

            // Guids are rendered in "N" form so the ids match generated ones and the 32-character
            // slots.
            _id = ((Guid)row[SID]).ToString("N");
            _parent = ((Guid)row[SPARENTID]).ToString("N");
            _filename = row[SFILENAME].ToString();
            _duplicate = Convert.ToBoolean(row[SDUPLICATE]);
            _rowversion = (byte[])row[SROWVERSION];
            _type = (FileType)Convert.ToInt16(row[STYPE]);
            _downloading = Convert.ToBoolean(row[SDOWNLOADING]);
            _online = Convert.ToBoolean(row[SONLINE]);
            _readonly = Convert.ToBoolean(row[SREADONLY]);
            _hidden = Convert.ToBoolean(row[SHIDDEN]);
            _temporary = Convert.ToBoolean(row[STEMPORARY]);
            _uploading = Convert.ToBoolean(row[SUPLOADING]);
            _deleted = Convert.ToBoolean(row[SDELETED]);
            _donttransfer = Convert.ToBoolean(row[SDONTTRANSFER]);
            _backup = Convert.ToBoolean(row[SBACKUP]);
            _downloadpref = (DownloadPreference)Convert.ToInt16(row[SDOWNLOADPREF]);

            _shareid = Convert.ToInt64(row[SSHAREID]);
            _sharetype = (ShareType)Convert.ToInt16(row[SSHARETYPE]);
            _size = Convert.ToInt64(row[SSIZE]);
            // DBNull becomes null, matching how the map loader treats an empty hash.
            _hash = row[SHASH] != DBNull.Value ? row[SHASH].ToString() : null;
            _dataid = Convert.ToInt64(row[SDATAID]);
            _checksum = Convert.ToUInt64(row[SCHECKSUM]);
            // FullChecksum is optional; a dictionary without the key yields 0.
            _fullchecksum = row.ContainsKey(SFULLCHECKSUM) ? Convert.ToUInt64(row[SFULLCHECKSUM]) : 0;

            // A stored 0 maps back to DateTime.MinValue, the inverse of how GetChanges writes
            // MinValue; any other value is read as a UTC file time.
            long timestamp = Convert.ToInt64(row[SMODIFIEDDATE]);
            _modifieddate = timestamp == 0 ? DateTime.MinValue : DateTime.FromFileTimeUtc(timestamp);
            timestamp = Convert.ToInt64(row[SCREATIONDATE]);
            _creationdate = timestamp == 0 ? DateTime.MinValue : DateTime.FromFileTimeUtc(timestamp);
            timestamp = Convert.ToInt64(row[SLASTACCESSDATE]);
            _lastaccessdate = timestamp == 0 ? DateTime.MinValue : DateTime.FromFileTimeUtc(timestamp);
        }

        /// <summary>
        /// Same mapping as the dictionary constructor, for a DataRow; the optional FullChecksum
        /// column is found through the row's table columns, and the change log again waits for
        /// SetChangeLog.
        /// </summary>
        public GardaliaFileData(DataRow row, string path)
        {
            if (path == null)
            {
                throw new Exception("Path cannot be null");
            }

            IsNew = false;

            _path = path;

            _id = ((Guid) row[SID]).ToString("N");
            _parent = ((Guid) row[SPARENTID]).ToString("N");
            _filename = row[SFILENAME].ToString();
            _duplicate = Convert.ToBoolean(row[SDUPLICATE]);
            _rowversion = (byte[])row[SROWVERSION];
            _type = (FileType)Convert.ToInt16(row[STYPE]);
            _downloading = Convert.ToBoolean(row[SDOWNLOADING]);
            _online = Convert.ToBoolean(row[SONLINE]);
            _readonly = Convert.ToBoolean(row[SREADONLY]);
            _hidden = Convert.ToBoolean(row[SHIDDEN]);
            _temporary = Convert.ToBoolean(row[STEMPORARY]);
            _uploading = Convert.ToBoolean(row[SUPLOADING]);
            _deleted = Convert.ToBoolean(row[SDELETED]);
            _donttransfer = Convert.ToBoolean(row[SDONTTRANSFER]);
            _backup = Convert.ToBoolean(row[SBACKUP]);
            _downloadpref = (DownloadPreference)Convert.ToInt16(row[SDOWNLOADPREF]);

            _shareid = Convert.ToInt64(row[SSHAREID]);
            _sharetype = (ShareType)Convert.ToInt16(row[SSHARETYPE]);
            _size = Convert.ToInt64(row[SSIZE]);
            _hash = row[SHASH] != DBNull.Value ? row[SHASH].ToString() : null;
            _dataid = Convert.ToInt64(row[SDATAID]);
            _checksum = Convert.ToUInt64(row[SCHECKSUM]);
            _fullchecksum = row.Table.Columns.Contains(SFULLCHECKSUM) ? Convert.ToUInt64(row[SFULLCHECKSUM]) : 0;

            long timestamp = Convert.ToInt64(row[SMODIFIEDDATE]);
            _modifieddate = timestamp == 0 ? DateTime.MinValue : DateTime.FromFileTimeUtc(timestamp);
            timestamp = Convert.ToInt64(row[SCREATIONDATE]);
            _creationdate = timestamp == 0 ? DateTime.MinValue : DateTime.FromFileTimeUtc(timestamp);
            timestamp = Convert.ToInt64(row[SLASTACCESSDATE]);
            _lastaccessdate = timestamp == 0 ? DateTime.MinValue : DateTime.FromFileTimeUtc(timestamp);
		}

        /// <summary>
        /// Only this object's list is cleared, so Change objects also added to another record's log
        /// through UpdateWith remain there.
        /// </summary>
        ~GardaliaFileData()
        {
            if (_changelog != null) _changelog.Clear();
            _changelog = null;

            _filename = null;
            _parent = null;
            _hash = null;

            _id = null;
            _parent = null;
        }

        #region Setters / Getters / Methods

        /// <summary>
        /// Copies every field flagged dirty on changes into this record through the setters, so
        /// this record's flags rise only for values that really differ; fields that are clean on
        /// changes keep their current values here. Backup, VersionUpdate and the reserved fields
        /// are not copied, and the flags of changes are left as they are.
        /// </summary>
        public void UpdateWith(GardaliaFileData changes)
        {
            // A record merged with itself is left unchanged.
            if (changes == this) return;

            if (changes._allowreaddirty)
            {
                AllowRead = changes._allowread;
            }
            if (changes._allowwritedirty)
            {
                AllowWrite = changes._allowwrite;
            }
            // Only unprocessed entries not already present, as judged by Change's equality, are
            // appended; they are shared with changes rather than copied, and nothing is removed
            // from this log.
            if (changes._changelogdirty)
            {
                foreach (Change change in changes._changelog)
                {
                    if (!change.Processed && !_changelog.Contains(change))
                    {
                        _changelog.Add(change);
                        _changelogdirty = true;
                    }
                }
            }
            if (changes._checksumdirty)
            {
                Checksum = changes._checksum;
            }
            if (changes._fullchecksumdirty)
            {
                FullChecksum = changes._fullchecksum;
            }
            if (changes._dataiddirty)
            {
                DataId = changes._dataid;
            }
            if (changes._deleteddirty)
            {
                Deleted = changes._deleted;
            }
            if (changes._downloadingdirty)
            {
                Downloading = changes._downloading;
            }
            if (changes._downloadprefdirty)
            {
                DownloadPref = changes._downloadpref;
            }
            if (changes._duplicatedirty)
            {
                Duplicate = changes._duplicate;
            }
            if (changes._filenamedirty)
            {
                FileName = changes._filename;
            }
            if (changes._hashdirty)
            {
                Hash = changes._hash;
            }
            if (changes._hiddendirty)
            {
                Hidden = changes._hidden;
            }
            if (changes._temporarydirty)
            {
                Temporary = changes._temporary;
            }
            // The id bypasses the setter, so its flag is raised even when the value is equal,
            // which makes the next map write and GetChanges() write every field.
            if (changes._iddirty)
            {
                _id = changes._id;
                _iddirty = true;
            }
            if (changes._modifieddatedirty)
            {
                ModifiedDate = changes._modifieddate;
            }
            if (changes._creationdatedirty)
            {
                CreationDate = changes._creationdate;
            }
            if (changes._lastaccessdatedirty)
            {
                LastAccessDate = changes._lastaccessdate;
            }
            if (changes._onlinedirty)
            {
                Online = changes._online;
            }
            if (changes._parentdirty)
            {
                ParentId = changes._parent;
            }
            if (changes._readonlydirty)
            {
                ReadOnly = changes._readonly;
            }
            // The incoming version is only taken if it is newer, or of another length, as the
            // first version replacing the empty one of a new object. It is cloned so that later
            // changes to the other object's array cannot alter this one.
            if (changes._rowversiondirty && (changes._rowversion.Length != _rowversion.Length || RowVersionGreater(changes._rowversion, _rowversion)))
            {
                RowVersion = (byte[])changes._rowversion.Clone();
            }
            if (changes._shareiddirty)
            {
                ShareId = changes._shareid;
            }
            if (changes._sharetypedirty)
            {
                ShareType = changes._sharetype;
            }
            if (changes._sizedirty)
            {
                Size = changes._size;
            }
            if (changes._typedirty)
            {
                Type = changes._type;
            }
            if (changes._uploadingdirty)
            {
                Uploading = changes._uploading;
            }
            if (changes._pathdirty)
            {
                Path = changes._path;
            }
            if (changes._fulldatapathdirty)
            {
                FullDataPath = changes._fullDataPath;
            }
            if (changes._fullmappathdirty)
            {
                FullMapPath = changes._fullMapPath;
            }
            if (changes._fullmetapathdirty)
            {
                FullMetaPath = changes._fullMetaPath;
            }
            if (changes._donttransferdirty)
            {
                DontTransfer = changes._donttransfer;
            }
        }

        /// <summary>
        /// Reads a metadata entry in WriteMetaData's layout into the metadata fields without
        /// raising any flags, then compares the stored id with this record's id. A mismatch is
        /// tolerated for a deleted record, whose transfer fields are reset, and otherwise throws
        /// MetadataException; when this record's id is the text Copy, the stored id is adopted.
        /// </summary>
        public void SetMetaData(byte[] meta)
        {
            string id = string.Empty;
            using (MemoryStream ms = new MemoryStream(meta))
            using (BinaryReader br = new BinaryReader(ms, Encoding.Unicode))
            {
                // Byte offsets read below: downloading 2, online 3, read-only 4, hidden 5,
                // uploading 6, download preference 7, share id 9, share type 17, data id 19, size
                // 27, reserved bytes from 35, longs from 38, shorts from 62, id at 68, checksum at
                // 133 and modified date at 141, 149 bytes in all.
                _version = br.ReadInt16();

                _downloading = br.ReadBoolean();
                _online = br.ReadBoolean();
                _readonly = br.ReadBoolean();
                _hidden = br.ReadBoolean();
                _uploading = br.ReadBoolean();
                _downloadpref = (DownloadPreference)br.ReadInt16();
                _shareid = br.ReadInt64();
                _sharetype = (ShareType)br.ReadInt16();
                _dataid = br.ReadInt64();
                _size = br.ReadInt64();

                // The byte after size is DontTransfer; the next two hold WriteExtensionMetaData's
                // retained and synced flags when that writer produced the entry.
                _donttransfer = br.ReadBoolean();
                _unusedb2 = br.ReadBoolean();
                _unusedb3 = br.ReadBoolean();

                _unusedl1 = br.ReadInt64();
                _unusedl2 = br.ReadInt64();
                _unusedl3 = br.ReadInt64();

                _unuseds1 = br.ReadInt16();
                _unuseds2 = br.ReadInt16();
                _unuseds3 = br.ReadInt16();

                id = br.ReadString();
                _checksum = br.ReadUInt64();

                long timestamp = br.ReadInt64();
                // Values above DateTime.MaxValue.Ticks are treated like 0, as they lie beyond what
                // FromFileTimeUtc accepts.
                _modifieddate = (timestamp == 0 || timestamp > DateTime.MaxValue.Ticks) ? DateTime.MinValue : DateTime.FromFileTimeUtc(timestamp);
            }

            // Example: a record with id A read against metadata holding id B throws unless the
            // record is deleted, while a record whose id is Copy takes B as its id.
            if (id != _id && _id != "Copy")
            {
                // The transfer fields just read are replaced with neutral values, -1 for size and
                // 0 for the ids, and the record keeps its own id; the other values just read, such
                // as the checksum and share type, are kept.
                if (_deleted)
                {
                    _downloading = false;
                    _readonly = false;
                    _hidden = false;
                    _uploading = false;
                    _shareid = 0;
                    _size = -1;
                    _dataid = 0;

                    return;
                }

                string message = string.Format("Map entry ({0}) does not match metadata ({1}) at {2}", _id, id, Path);
                throw new MetadataException(message);
            }
            else if (_id == "Copy")
            {
                _id = id;
            }
        }

        /// <summary>
        /// Sets the change log for this object, using the specified results (probably as a result from GardaliaMetaData)
        /// </summary>
        /// <param name="changes">List of dictionaries with data in</param>
        public void SetChangeLog(List<Dictionary<string, object>> changes)
        {
            // Replaces the log with entries built from rows holding Type, OldName and OldParentId,
            // turning DBNull names into null; ChangeLogDirty is not raised. This is the call that
            // gives row-loaded records a log.
            _changelog = new List<Change>();
            foreach (Dictionary<string, object> change in changes)
            {
                ChangeType type = (ChangeType)Convert.ToInt16(change[STYPE]);
                string oldName = change[SOLDNAME] == DBNull.Value ? null : change[SOLDNAME].ToString();
                string oldParent = change[SOLDPARENTID] == DBNull.Value ? null : change[SOLDPARENTID].ToString();
                
                _changelog.Add(new Change(type, oldName, oldParent));
            }            
        }
        /// <summary>
        /// Sets the change log for this object, using the specified results (probably as a result from GardaliaMetaData)
        /// </summary>
        /// <param name="table">Table with the change rows in</param>
        public void SetChangeLog(DataTable table)
        {
            // Same as the dictionary overload, reading the rows of a DataTable.
            _changelog = new List<Change>();
            foreach (DataRow change in table.Rows)
            {
                ChangeType type = (ChangeType)Convert.ToInt16(change[STYPE]);
                string oldName = change[SOLDNAME] == DBNull.Value ? null : change[SOLDNAME].ToString();
                string oldParent = change[SOLDPARENTID] == DBNull.Value ? null : change[SOLDPARENTID].ToString();

                _changelog.Add(new Change(type, oldName, oldParent));
            }
        }

        /// <summary>
        /// Only unprocessed entries count, and the search stops at the first match.
        /// </summary>
        public bool ChangeLogContains(ChangeType type)
        {
            bool contained = false;
            foreach (Change change in _changelog)
            {
                if (change.Type == type && !change.Processed)
                {
                    contained = true;
                    break;
                }
            }
            return contained;
        }

        /// <summary>
        /// Returns the old name of the earliest unprocessed rename, or null when there is none;
        /// renames from A to B and then B to C give A.
        /// </summary>
        public string GetPreviousName()
        {
            string ret = null;
            foreach (Change change in _changelog)
            {
                if (change.Type == ChangeType.Rename && !change.Processed)
                {
                    ret = change.OldName;
                    break;
                }
            }
            return ret;
        }
        /// <summary>
        /// Raises the log flag without touching the entries, so the next map write rewrites the
        /// change log and GetChanges() includes it.
        /// </summary>
        public void MarkChangeLogDirty()
        {
            _changelogdirty = true;
        }

        /// <summary>
        /// Marks every entry processed rather than removing it; the flag rises only if something
        /// was unprocessed, and Uploading is cleared either way.
        /// </summary>
        public void ClearChangeLog()
        {
            bool dirty = false;
            foreach (Change change in _changelog)
            {
                if (!change.Processed)
                {
                    change.Processed = true;
                    dirty = true;
                }
            }
            if (dirty)
            {
                _changelogdirty = true;
            }
            Uploading = false;
        }

        /// <summary>
        /// Forces the entry to unprocessed before appending, so a reused Change object becomes
        /// active again; no duplicate check is made, and a Contents change also sets Uploading.
        /// </summary>
        public void LogChange(Change change)
        {
            change.Processed = false;
            _changelog.Add(change);
            
            _changelogdirty = true;
            
            if (change.Type == ChangeType.Contents)
            {
                Uploading = true;
            }
        }

        /// <summary>
        /// Walks the first count positions of the log, processed entries included, marking the
        /// entries that are neither Contents nor Upload; Uploading is then recomputed from what is
        /// left. Example: Rename, Contents, Move with count 2 marks only the Rename, and Uploading
        /// stays true.
        /// </summary>
        public void ClearOldChanges(int count)
        {
            bool dirty = false;
            for (int i = 0; i < count; i++)
            {
                if (i >= _changelog.Count) break;
                if (_changelog[i].Type != ChangeType.Contents && _changelog[i].Type != ChangeType.Upload)
                {
                    if (!_changelog[i].Processed)
                    {
                        _changelog[i].Processed = true;
                        dirty = true;
                    }
                }
            }
            if (dirty)
            {
                _changelogdirty = true;
            }
            Uploading = ChangeLogContains(ChangeType.Contents);
        }

        /// <summary>
        /// Marks the earliest unprocessed entry of the type; for Contents, Uploading stays true
        /// only if another unprocessed Contents entry remains.
        /// </summary>
        public void RemoveFirstChangeType(ChangeType type)
        {
            for (int i = 0; i < _changelog.Count; i++)
            {
                if (i >= _changelog.Count) break;
                Change change = _changelog[i];
                if (change.Type == type && !change.Processed)
                {
                    change.Processed = true;
                    _changelogdirty = true;
                    break;
                }
            }
            if (type == ChangeType.Contents)
            {
                Uploading = ChangeLogContains(ChangeType.Contents);
            }
        }

        /// <summary>
        /// Returns the entry object itself, so changes made to it show in this log, or null when no
        /// unprocessed entry of the type exists.
        /// </summary>
        public Change FindFirstChangeType(ChangeType type)
        {
            Change ret = null;
            for (int i = 0; i < _changelog.Count; i++)
            {
                if (i >= _changelog.Count) break;
                if (_changelog[i].Type == type && !_changelog[i].Processed)
                {
                    ret = _changelog[i];
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Marks entries of the type whether or not they were processed already and raises the flag
        /// whenever one exists; for Contents, Uploading is cleared outright.
        /// </summary>
        public void RemoveAllChangeTypes(ChangeType type)
        {
            for (int i = 0; i < _changelog.Count; i++)
            {
                if (i >= _changelog.Count) break;
                if (_changelog[i].Type == type)
                {
                    _changelog[i].Processed = true;
                    _changelogdirty = true;
                }
            }

            if (type == ChangeType.Contents)
            {
                Uploading = false;
            }
        }

        /// <summary>
        /// Marks up to count unprocessed entries of the type in log order. The count is checked
        /// only after a mark, so a count of 0 or less still marks the first match; count 2 with
        /// three matches marks the first two.
        /// </summary>
        public void RemoveChanges(ChangeType type, int count)
        {
            for (int i = 0; i < _changelog.Count; i++)
            {
                if (i >= _changelog.Count) break;
                Change change = _changelog[i];
                if (change.Type == type && !change.Processed)
                {
                    change.Processed = true;
                    _changelogdirty = true;

                    if (--count <= 0) break;
                }
            }
            if (type == ChangeType.Contents)
            {
                Uploading = ChangeLogContains(ChangeType.Contents);
            }
        }

        /// <summary>
        /// Writes this record's map entry into s from its current position, either completely or
        /// only the dirty fields, seeking over clean slots so the bytes already there stay; a
        /// partial write needs a seekable s positioned at an existing entry's start. Each written
        /// field's flag is lowered, and the id and VersionUpdate flags are lowered at the end.
        /// Disposing the writer also closes s.
        /// </summary>
        public void WriteMapEntry(Stream s)
        {
            // 758 bytes is the fixed part: 49 bytes up to the parent, 65 for a 32-character
            // parent, 514 for the padded name and 130 for the padded hash; a stream shorter than
            // that cannot hold every slot, so everything is written.
            bool writeall = _iddirty || s.Length < 758 || _versionupdate;

            using (BinaryWriter bw = new BinaryWriter(s, Encoding.Unicode))
            {
                // The current version is stamped on every write, partial ones included.
                bw.Write(METADATA_VERSION);

                // General Filed:
                bw.Write(_backup);

                if (writeall || _deleteddirty)
                {
                    bw.Write(_deleted);
                    _deleteddirty = false;
                }
                else
                {
                    // Each skip moves by the field's size, 1 byte for a bool, 2 for a short and 8
                    // for a long, so the next write lands on its own slot.
                    bw.Seek(1, SeekOrigin.Current);
                }
                if (writeall || _duplicatedirty)
                {
                    bw.Write(_duplicate);
                    _duplicatedirty = false;
                }
                else
                {
                    bw.Seek(1, SeekOrigin.Current);
                }
                if (writeall || _rowversiondirty)
                {
                    // An empty row version is written as eight zero bytes so the slot keeps its
                    // size; IsSynced reads those back as never synced.
                    bw.Write(_rowversion.Length != 0 ? _rowversion : new byte[8]);
                    _rowversiondirty = false;
                }
                else
                {
                    bw.Seek(8, SeekOrigin.Current);
                }
                if (writeall || _typedirty)
                {
                    bw.Write((short)_type);
                    _typedirty = false;
                }
                else
                {
                    bw.Seek(2, SeekOrigin.Current);
                }
                // This is the copy the map constructor discards; since its flag is lowered here, a
                // later WriteMetaData skips the metadata copy unless that call writes everything.
                if (writeall || _downloadingdirty)
                {
                    bw.Write(_downloading);
                    _downloadingdirty = false;
                }
                else
                {
                    bw.Seek(1, SeekOrigin.Current);
                }

                // Write only
                if (writeall || _unusedmapb1dirty)
                {
                    bw.Write(_unusedmapb1);
                    _unusedmapb1dirty = false;
                }
                else
                {
                    bw.Seek(1, SeekOrigin.Current);
                }
                if (writeall || _unusedb2dirty)
                {
                    bw.Write(_unusedb2);
                    _unusedb2dirty = false;
                }
                else
                {
                    bw.Seek(1, SeekOrigin.Current);
                }
                if (writeall || _unusedb3dirty)
                {
                    bw.Write(_unusedb3);
                    _unusedb3dirty = false;
                }
                else
                {
                    bw.Seek(1, SeekOrigin.Current);
                }
                if (writeall || _unusedl1dirty)
                {
                    bw.Write(_unusedl1);
                    _unusedl1dirty = false;
                }
                else
                {
                    bw.Seek(8, SeekOrigin.Current);
                }
                if (writeall || _unusedl2dirty)
                {
                    bw.Write(_unusedl2);
                    _unusedl2dirty = false;
                }
                else
                {
                    bw.Seek(8, SeekOrigin.Current);
                }
                if (writeall || _unusedl3dirty)
                {
                    bw.Write(_unusedl3);
                    _unusedl3dirty = false;
                }
                else
                {
                    bw.Seek(8, SeekOrigin.Current);
                }
                if (writeall || _unuseds1dirty)
                {
                    bw.Write(_unuseds1);
                    _unuseds1dirty = false;
                }
                else
                {
                    bw.Seek(sizeof(short), SeekOrigin.Current);
                }
                if (writeall || _unuseds2dirty)
                {
                    bw.Write(_unuseds2);
                    _unuseds2dirty = false;
                }
                else
                {
                    bw.Seek(sizeof(short), SeekOrigin.Current);
                }
                if (writeall || _unuseds3dirty)
                {
                    bw.Write(_unuseds3);
                    _unuseds3dirty = false;
                }
                else
                {
                    bw.Seek(sizeof(short), SeekOrigin.Current);
                }

                // A parent takes one length byte plus two bytes per character, so only a
                // 32-character parent fills the slot the skip below assumes.
                if (writeall || _parentdirty)
                {
                    bw.Write(_parent);
                    _parentdirty = false;
                }
                else
                {
                    // SEEK_ID is 1 + 32 × 2 = 65 bytes.
                    bw.Seek(SEEK_ID, SeekOrigin.Current);
                }

                if (writeall || _filenamedirty)
                {
                    // Padding to MAX_FILENAME characters gives 512 bytes of text behind a two-byte
                    // length prefix, since 512 needs two 7-bit groups, which is SEEK_FILENAME's
                    // 514.
                    bw.Write(_filename.PadRight(MAX_FILENAME, '\0'));
                    _filenamedirty = false;
                }
                else
                {
                    bw.Seek(SEEK_FILENAME, SeekOrigin.Current);
                }

                if (writeall || _hashdirty)
                {
                    // A null hash becomes 64 NUL characters: 128 bytes of text plus a two-byte
                    // prefix, since 128 also needs two 7-bit groups, which is SEEK_HASH's 130.
                    bw.Write((_hash ?? string.Empty).PadRight(HASH_LENGTH, '\0'));
                    _hashdirty = false;
                }
                else
                {
                    bw.Seek(SEEK_HASH, SeekOrigin.Current);
                }

                // The change log has no slot of its own: when it is written the stream is cut at
                // the end of the fixed part and the unprocessed entries are appended, and when it
                // is clean the old entries stay in place.
                if (writeall || _changelogdirty)
                {
                    // Not in our dataspace, but we need to change the length
                    // This is the mechanism that allows the new vars to be added without breaking backwards compat.
                    s.SetLength(s.Position);

                    // Processed entries are dropped here, so they are gone once the map is read
                    // back.
                    foreach (Change c in _changelog)
                    {
                        if (!c.Processed)
                        {
                            bw.Write((short)c.Type);
                            // A null old name or parent, as SetChangeLog makes from DBNull, is
                            // written as an empty string, since BinaryWriter rejects null.
                            bw.Write(c.OldName ?? string.Empty);
                            bw.Write(c.OldParentId ?? string.Empty);
                        }
                    }
                    _changelogdirty = false;
                }

                bw.Flush();

                // Lowered only here, after the flush; WriteMetaData and GetChanges() read both
                // flags and find them clear once this has run.
                _versionupdate = false;
                _iddirty = false;
            }
        }

        /// <summary>
        /// Writes a complete metadata entry in WriteMetaData's layout on each call, without reading
        /// or lowering any dirty flag; the two bytes after DontTransfer carry isRetained and a
        /// synced flag in place of the reserved booleans. Disposing the writer closes s.
        /// </summary>
        public void WriteExtensionMetaData(Stream s, bool isRetained)
        {
            using (BinaryWriter bw = new BinaryWriter(s, Encoding.Unicode))
            {
                bw.Write(METADATA_VERSION);

                // Extended:
                bw.Write(_downloading);
                bw.Write(_online);
                bw.Write(_readonly);
                bw.Write(_hidden);
                bw.Write(_uploading);
                bw.Write((short)_downloadpref);
                bw.Write(_shareid);
                bw.Write((short)_sharetype);
                bw.Write(_dataid);
                bw.Write(_size);
                bw.Write(_donttransfer);
                bw.Write(isRetained);
                // True when no upload is pending and the row version is set and nonzero: uploading
                // false with row version 00..00 01 writes true, and a new record's empty row
                // version writes false.
                bw.Write(!_uploading && IsSynced);

                bw.Write(_unusedl1);
                bw.Write(_unusedl2);
                bw.Write(_unusedl3);

                bw.Write(_unuseds1);
                bw.Write(_unuseds2);
                bw.Write(_unuseds3);

                bw.Write(_id);
                bw.Write(_checksum);
                // MinValue is stored as 0, which SetMetaData reads back as MinValue.
                bw.Write(_modifieddate == DateTime.MinValue ? 0 : _modifieddate.ToFileTimeUtc());

                bw.Flush();
            }
        }

        /// <summary>
        /// Writes the metadata entry into s from its current position, fully when the stream is
        /// shorter than the 149-byte entry or VersionUpdate is set, otherwise only dirty fields,
        /// seeking over clean ones. It lowers the flags of the fields it writes except downloading
        /// and the id, which are left for WriteMapEntry to lower, so calling this first lets both
        /// reach the metadata. Disposing the writer closes s.
        /// </summary>
        public void WriteMetaData(Stream s)
        {
            // 149 is the full entry size: 68 bytes before the id, 65 for a 32-character id, then 8
            // for the checksum and 8 for the modified date.
            bool writeall = s.Length < 149 || _versionupdate;

            using (BinaryWriter bw = new BinaryWriter(s, Encoding.Unicode))
            {
                bw.Write(METADATA_VERSION);

                // Extended and id:
                if (writeall || _downloadingdirty)
                {
                    bw.Write(_downloading);
                }
                else
                {
                    // s.Seek and bw.Seek move the same stream, so either form skips the slot.
                    s.Seek(1, SeekOrigin.Current);
                }
                if (writeall || _onlinedirty)
                {
                    bw.Write(_online);
                    _onlinedirty = false;
                }
                else
                {
                    s.Seek(1, SeekOrigin.Current);
                }
                if (writeall || _readonlydirty)
                {
                    bw.Write(_readonly);
                    _readonlydirty = false;
                }
                else
                {
                    s.Seek(1, SeekOrigin.Current);
                }
                if (writeall || _hiddendirty)
                {
                    bw.Write(_hidden);
                    _hiddendirty = false;
                }
                else
                {
                    s.Seek(1, SeekOrigin.Current);
                }
                if (writeall || _uploadingdirty)
                {
                    bw.Write(_uploading);
                    _uploadingdirty = false;
                }
                else
                {
                    s.Seek(1, SeekOrigin.Current);
                }
                if (writeall || _downloadprefdirty)
                {
                    bw.Write((short)_downloadpref);
                    _downloadprefdirty = false;
                }
                else
                {
                    s.Seek(2, SeekOrigin.Current);
                }
                if (writeall || _shareiddirty)
                {
                    bw.Write(_shareid);
                    _shareiddirty = false;
                }
                else
                {
                    s.Seek(8, SeekOrigin.Current);
                }
                if (writeall || _sharetypedirty)
                {
                    bw.Write((short)_sharetype);
                    _sharetypedirty = false;
                }
                else
                {
                    s.Seek(2, SeekOrigin.Current);
                }
                if (writeall || _dataiddirty)
                {
                    bw.Write(_dataid);
                    _dataiddirty = false;
                }
                else
                {
                    s.Seek(8, SeekOrigin.Current);
                }
                if (writeall || _sizedirty)
                {
                    bw.Write(_size);
                    _sizedirty = false;
                }
                else
                {
                    s.Seek(8, SeekOrigin.Current);
                }


                if (writeall || _donttransferdirty)
                {
                    bw.Write(_donttransfer);
                    _donttransferdirty = false;
                }
                else
                {
                    bw.Seek(1, SeekOrigin.Current);
                }
                if (writeall || _unusedb2dirty)
                {
                    bw.Write(_unusedb2);
                    _unusedb2dirty = false;
                }
                else
                {
                    bw.Seek(1, SeekOrigin.Current);
                }
                if (writeall || _unusedb3dirty)
                {
                    bw.Write(_unusedb3);
                    _unusedb3dirty = false;
                }
                else
                {
                    bw.Seek(1, SeekOrigin.Current);
                }
                if (writeall || _unusedl1dirty)
                {
                    bw.Write(_unusedl1);
                    _unusedl1dirty = false;
                }
                else
                {
                    bw.Seek(8, SeekOrigin.Current);
                }
                if (writeall || _unusedl2dirty)
                {
                    bw.Write(_unusedl2);
                    _unusedl2dirty = false;
                }
                else
                {
                    bw.Seek(8, SeekOrigin.Current);
                }
                if (writeall || _unusedl3dirty)
                {
                    bw.Write(_unusedl3);
                    _unusedl3dirty = false;
                }
                else
                {
                    bw.Seek(8, SeekOrigin.Current);
                }
                if (writeall || _unuseds1dirty)
                {
                    bw.Write(_unuseds1);
                    _unuseds1dirty = false;
                }
                else
                {
                    bw.Seek(sizeof(short), SeekOrigin.Current);
                }
                if (writeall || _unuseds2dirty)
                {
                    bw.Write(_unuseds2);
                    _unuseds2dirty = false;
                }
                else
                {
                    bw.Seek(sizeof(short), SeekOrigin.Current);
                }
                if (writeall || _unuseds3dirty)
                {
                    bw.Write(_unuseds3);
                    _unuseds3dirty = false;
                }
                else
                {
                    bw.Seek(sizeof(short), SeekOrigin.Current);
                }


                // Only a 32-character id fills the 65-byte slot that SEEK_ID skips; the id flag
                // stays raised here.
                if (writeall || _iddirty)
                {
                    bw.Write(_id);
                }
                else
                {
                    s.Seek(SEEK_ID, SeekOrigin.Current);
                }
                if (writeall || _checksumdirty)
                {
                    bw.Write(_checksum);
                    _checksumdirty = false;
                }
                else
                {
                    s.Seek(8, SeekOrigin.Current);
                }

                if (writeall || _modifieddatedirty)
                {
                    bw.Write(_modifieddate == DateTime.MinValue ? 0 : _modifieddate.ToFileTimeUtc());
                    _modifieddatedirty = false;
                }
                else
                {
                    s.Seek(8, SeekOrigin.Current);
                }

                bw.Flush();
            }
        }

        /// <summary>
        /// Assembles a set of all variables that are marked dirty for XL to use in execute non query
        /// </summary>
        /// <returns>A table containing the dirty values</returns>
        public Dictionary<string, object> GetChanges()
        {
            // The id flag and VersionUpdate select a full set; neither this method nor
            // ClearDirtyFlags lowers them, so repeated calls return every field until
            // WriteMapEntry runs.
            bool writeall = _iddirty || _versionupdate;

            return GetChanges(writeall);
        }

        /// <summary>
        /// Assembles a set of all variables that are marked dirty for XL to use in execute non query.
        /// <param name="writeall">Whether or not to write all of the values</param>
        /// </summary>
        /// <returns>A table containing the dirty values</returns>
        public Dictionary<string, object> GetChanges(bool writeall)
        {
            // Keys are the column-name constants; Backup is added on every call, and the id is
            // never among the values. Dates go out as UTC file times with MinValue as 0, the
            // encoding the row constructors read back.
            Dictionary<string, object> values = new Dictionary<string, object>();

            values[SBACKUP] = Backup;

            if (_parentdirty || writeall)
            {
                values[SPARENTID] = ParentId;
            }
            if (_filenamedirty || writeall)
            {
                values[SFILENAME] = FileName;
            }
            if (_duplicatedirty || writeall)
            {
                values[SDUPLICATE] = Duplicate;
            }
            if (_rowversiondirty || writeall)
            {
                // The row version array is put in as it is, not copied.
                values[SROWVERSION] = RowVersion;
            }
            if (_typedirty || writeall)
            {
                values[STYPE] = (short)Type;
            }
            if (_downloadingdirty || writeall)
            {
                values[SDOWNLOADING] = Downloading;
            }
            if (_onlinedirty || writeall)
            {
                values[SONLINE] = Online;
            }
            if (_readonlydirty || writeall)
            {
                values[SREADONLY] = ReadOnly;
            }
            if (_hiddendirty || writeall)
            {
                values[SHIDDEN] = Hidden;
            }
            if (_temporarydirty || writeall)
            {
                values[STEMPORARY] = Temporary;
            }
            if (_uploadingdirty || writeall)
            {
                values[SUPLOADING] = Uploading;
            }
            if (_deleteddirty || writeall)
            {
                values[SDELETED] = Deleted;
            }
            if (_donttransferdirty || writeall)
            {
                values[SDONTTRANSFER] = DontTransfer;
            }
            if (_downloadprefdirty || writeall)
            {
                values[SDOWNLOADPREF] = (short)DownloadPref;
            }
            if (_shareiddirty || writeall)
            {
                values[SSHAREID] = ShareId;
            }
            if (_sharetypedirty || writeall)
            {
                values[SSHARETYPE] = (short)ShareType;
            }
            if (_sizedirty || writeall)
            {
                values[SSIZE] = Size;
            }
            if (_hashdirty || writeall)
            {
                values[SHASH] = Hash;
            }
            if (_dataiddirty || writeall)
            {
                values[SDATAID] = DataId;
            }
            if (_checksumdirty || writeall)
            {
                values[SCHECKSUM] = Checksum;
            }
            if (_fullchecksumdirty || writeall)
            {
                values[SFULLCHECKSUM] = FullChecksum;
            }
            if (_modifieddatedirty || writeall)
            {
                values[SMODIFIEDDATE] = ModifiedDate == DateTime.MinValue ? 0 : ModifiedDate.ToFileTimeUtc();
            }
            if (_creationdatedirty || writeall)
            {
                values[SCREATIONDATE] = CreationDate == DateTime.MinValue ? 0 : CreationDate.ToFileTimeUtc();
            }
            if (_lastaccessdatedirty || writeall)
            {
                values[SLASTACCESSDATE] = LastAccessDate == DateTime.MinValue ? 0 : LastAccessDate.ToFileTimeUtc();
            }
            if (_changelogdirty || writeall)
            {
                // The log goes out as an array of unprocessed entries only, which may be empty.
                values[SCHANGELOG] = ActiveChangeLog;
            }

            return values;
        }
        /// <summary>
        /// Clears all of the dirty flags on this object, except for the ones used in the supplied table
        /// </summary>
        /// <param name="table"></param>
        public void ClearDirtyFlags(Dictionary<string, object> table)
        {
            // A null table lowers every flag this method handles; otherwise only flags whose
            // column key is in table, such as a dictionary returned by GetChanges, are lowered.
            // The id, VersionUpdate, allow, path and reserved flags are not lowered here, and
            // IsNew becomes false in both cases.
            bool all = table == null;

            if (all || table.ContainsKey(SPARENTID))
            {
                _parentdirty = false;
            }
            if (all || table.ContainsKey(SFILENAME))
            {
                _filenamedirty = false;
            }
            if (all || table.ContainsKey(SDUPLICATE))
            {
                _duplicatedirty = false;
            }
            if (all || table.ContainsKey(SROWVERSION))
            {
                _rowversiondirty = false;
            }
            if (all || table.ContainsKey(STYPE))
            {
                _typedirty = false;
            }
            if (all || table.ContainsKey(SDOWNLOADING))
            {
                _downloadingdirty = false;
            }
            if (all || table.ContainsKey(SONLINE))
            {
                _onlinedirty = false;
            }
            if (all || table.ContainsKey(SREADONLY))
            {
                _readonlydirty = false;
            }
            if (all || table.ContainsKey(SHIDDEN))
            {
                _hiddendirty = false;
            }
            if (all || table.ContainsKey(STEMPORARY))
            {
                _temporarydirty = false;
            }
            if (all || table.ContainsKey(SUPLOADING))
            {
                _uploadingdirty = false;
            }
            if (all || table.ContainsKey(SDELETED))
            {
                _deleteddirty = false;
            }
            if (all || table.ContainsKey(SDONTTRANSFER))
            {
                _donttransferdirty = false;
            }
            if (all || table.ContainsKey(SDOWNLOADPREF))
            {
                _downloadprefdirty = false;
            }
            if (all || table.ContainsKey(SSHAREID))
            {
                _shareiddirty = false;
            }
            if (all || table.ContainsKey(SSHARETYPE))
            {
                _sharetypedirty = false;
            }
            if (all || table.ContainsKey(SSIZE))
            {
                _sizedirty = false;
            }
            if (all || table.ContainsKey(SHASH))
            {
                _hashdirty = false;
            }
            if (all || table.ContainsKey(SDATAID))
            {
                _dataiddirty = false;
            }
            if (all || table.ContainsKey(SCHECKSUM))
            {
                _checksumdirty = false;
            }
            if (all || table.ContainsKey(SFULLCHECKSUM))
            {
                _fullchecksumdirty = false;
            }
            if (all || table.ContainsKey(SMODIFIEDDATE))
            {
                _modifieddatedirty = false;
            }
            if (all || table.ContainsKey(SCREATIONDATE))
            {
                _creationdatedirty = false;
            }
            if (all || table.ContainsKey(SLASTACCESSDATE))
            {
                _lastaccessdatedirty = false;
            }
            if (all || table.ContainsKey(SCHANGELOG))
            {
                _changelogdirty = false;
            }
            IsNew = false;
        }
        
        #endregion

        #region Static Methods

        /// <summary>
        /// Rewinds meta and reads one metadata entry field by field, returning false only for an
        /// undefined download preference or share type; a short stream, or an id that is not GUID
        /// text, raises an exception from the reader or Guid instead. The reader is not disposed,
        /// so meta stays open and ends positioned after the entry.
        /// </summary>
        public static bool ValidateMetaEntry(Stream meta)
        {
            meta.Seek(0, SeekOrigin.Begin);
            BinaryReader br = new BinaryReader(meta, Encoding.Unicode);
            int version = br.ReadInt16();			// metadataVersion

            bool downloading = br.ReadBoolean();
            bool online = br.ReadBoolean();
            bool readOnly = br.ReadBoolean();
            bool hidden = br.ReadBoolean();
            bool uploading = br.ReadBoolean();

            short downloadpref = br.ReadInt16();
            if (!Enum.IsDefined(typeof(DownloadPreference), downloadpref))
            {
                return false;
            }

            long shareid = br.ReadInt64();
            short sharetype = br.ReadInt16();
            if (!Enum.IsDefined(typeof(ShareType), sharetype))
            {
                return false;
            }

            long dataid = br.ReadInt64();
            long size = br.ReadInt64();
            bool donttransfer = br.ReadBoolean();
            bool unusedb2 = br.ReadBoolean();
            bool unusedb3 = br.ReadBoolean();
            long unusedl1 = br.ReadInt64();
            long unusedl2 = br.ReadInt64();
            long unusedl3 = br.ReadInt64();
            short unuseds1 = br.ReadInt16();
            short unuseds2 = br.ReadInt16();
            short unuseds3 = br.ReadInt16();
            Guid id = new Guid(br.ReadString());
            ulong checksum = br.ReadUInt64();

            long timestamp = br.ReadInt64();
            DateTime modifieddate = timestamp == 0 ? DateTime.MinValue : DateTime.FromFileTimeUtc(timestamp);
            return true;
        }

        /// <summary>
        /// Rewinds map and walks one map entry, returning false for an undefined file type, a file
        /// name that is all padding, or an unreadable change-log entry. A parent that is not GUID
        /// text, including the empty parent of a new record, throws from Guid instead, because it
        /// is read outside the try.
        /// </summary>
        public static bool ValidateMapEntry(Stream map)
        {
            map.Seek(0, SeekOrigin.Begin);
            BinaryReader br = new BinaryReader(map, Encoding.Unicode);
            int version = br.ReadInt16();			// metadataVersion
            
            bool backup = br.ReadBoolean();
            bool deleted = br.ReadBoolean();
            bool duplicate = br.ReadBoolean();

            byte[] rowversion = br.ReadBytes(8);
            
            short type = br.ReadInt16();
            if (!Enum.IsDefined(typeof(FileType), type))
            {
                return false;
            }
            bool downloading = br.ReadBoolean();			// Duplicate value, retained for compat.
            bool unusedmapb1 = br.ReadBoolean();
            bool unusedb2 = br.ReadBoolean();
            bool unusedb3 = br.ReadBoolean();

            long unusedl1 = br.ReadInt64();
            long unusedl2 = br.ReadInt64();
            long unusedl3 = br.ReadInt64();
            short unuseds1 = br.ReadInt16();
            short unuseds2 = br.ReadInt16();
            short unuseds3 = br.ReadInt16();

            Guid parent = new Guid(br.ReadString());
            string filename = br.ReadString();
            if (filename.TrimEnd('\x0000').Length == 0)
            {
                return false;
            }
            string hash = br.ReadString();


            // Each change-log entry is checked by type: for Move the second string must parse as a
            // GUID, for Duplicate the first, and other types need only two readable strings; any
            // exception makes the entry invalid.
            while (map.Position < map.Length)
            {
                try
                {
                    ChangeType c = (ChangeType)br.ReadInt16();
                    switch (c)
                    {
                        case ChangeType.Move:
                            br.ReadString();
                            Guid o1 = new Guid(br.ReadString());
                            break;
                        case ChangeType.Duplicate:
                            Guid o2 = new Guid(br.ReadString());
                            br.ReadString();
                            break;
                        default:
                            br.ReadString();
                            br.ReadString();
                            break;
                    }
                }
                catch { return false; }
            }
            return true;
        }

        /// <summary>
        /// Builds a fresh map entry with a zero row version, the given type and downloading flag,
        /// clear reserved fields, the padded name and an empty padded hash, and no change log. With
        /// a 32-character parent the result is exactly 758 bytes, so a later WriteMapEntry on it
        /// can write partially.
        /// </summary>
        public static byte[] CreateMapEntry(string parent, string filename, bool downloading, FileType type)
        {
            byte[] map;
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter bw = new BinaryWriter(ms, Encoding.Unicode))
            {
                bw.Write(METADATA_VERSION);

                bw.Write(false);
                bw.Write(false);
                bw.Write(false);
                // A zero row version makes IsSynced false for a record loaded from this entry.
                bw.Write(new byte[8]);
                bw.Write((short)type);
                bw.Write(downloading);

                bw.Write(false);
                bw.Write(false);
                bw.Write(false);

                bw.Write((long)0);
                bw.Write((long)0);
                bw.Write((long)0);

                bw.Write((short)0);
                bw.Write((short)0);
                bw.Write((short)0);

                bw.Write(parent);
                bw.Write(filename.PadRight(MAX_FILENAME, '\0'));
                bw.Write(string.Empty.PadRight(HASH_LENGTH, '\0'));
                map = ms.ToArray();
            }
            return map;
        }

        /// <summary>
        /// Compares from index 0 and decides at the first differing byte, so equal arrays give
        /// false; 00 00 00 00 00 00 01 00 is greater than 00 00 00 00 00 00 00 FF because index 6
        /// decides. Arrays of unequal length throw instead of comparing.
        /// </summary>
        public static bool RowVersionGreater(byte[] greater, byte[] less)
        {
            if (greater == null) throw new ArgumentNullException("Greater cannot be null");
            if (less == null) throw new ArgumentNullException("Less cannot be null");
            if (greater.Length != less.Length) throw new ArgumentException("Arrays must be the same length");

            for (int i = 0; i < greater.Length; i++)
            {
                if (greater[i] > less[i])
                {
                    return true;
                }
                if (greater[i] < less[i])
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// A length difference gives false here, while RowVersionGreater throws on it; null
        /// arguments throw.
        /// </summary>
        public static bool RowVersionsMatch(byte[] version1, byte[] version2)
        {
            if (version1 == null) throw new ArgumentNullException("version1");
            if (version2 == null) throw new ArgumentNullException("version2");
            if (version1.Length != version2.Length)
            {
                return false;
            }
            for (int i = 0; i < version1.Length; i++)
            {
                if (version1[i] != version2[i]) return false;
            }
            return true;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Equality, hashing and ToString all go through _id, which therefore has to be set before
        /// any of them is used.
        /// </summary>
        public override bool Equals(object obj)
        {
            GardaliaFileData file = obj as GardaliaFileData;
            return file == null ? false : _id.Equals(file._id);
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

        public override string ToString()
        {
            return _id.ToString();
        }

        #endregion
        #region Constants

        /// <summary>
        /// The maximum length of the filename (in characters)
        /// </summary>
        public const int MAX_FILENAME = 256;
        /// <summary>
        /// The maximum length of the hash (in characters)
        /// </summary>
        public const int HASH_LENGTH = 64;
        /// <summary>
        /// The length of an ID (in characters)
        /// </summary>
        public const int ID_LENGTH = 32;
        /// <summary>
        /// The number of bytes to seek from the last byte of the filename to the start of the hash
        /// </summary>
        public const int SEEK_FILENAME = 514;
        /// <summary>
        /// The number of bytes to seek from the last byte of the hash to the start of the change log
        /// </summary>
        public const int SEEK_HASH = 130;
        /// <summary>
        /// The number of bytes to seek from the last byte of the id to the start of the filename
        /// </summary>
        public const int SEEK_ID = 65;
        /// <summary>
        /// The current version of the metadata protocol
        /// </summary>
        public const short METADATA_VERSION = 2;
        /// <summary>
        /// The number of bytes to the start of the parentID in the map file (from the start of the stream)
        /// </summary>
        public const int OFFSET_MAP_PARENTID = 49;
        /// <summary>
        /// The number of bytes to the start of the filename in the map file (from the start of the stream)
        /// </summary>
        public const int OFFSET_MAP_FILENAME = 114;
        /// <summary>
        /// The number of bytes to the start of the file type in the map file (from the start of the stream)
        /// </summary>
        public const int OFFSET_MAP_FILETYPE = 13;
        /// <summary>
        /// The number of bytes to the start of the downloading flag in the map file (from the start of the stream)
        /// </summary>
        public const int OFFSET_MAP_DOWNLOADING = 15;
        /// <summary>
        /// The number of bytes to the start of the deleted flag in the map file (from the start of the stream)
        /// </summary>
        public const int OFFSET_MAP_DELETED = 3;
        /// <summary>
        /// The number of bytes to the start of the downloading in the metadata file (from the start of the stream)
        /// </summary>
        public const int OFFSET_META_DOWNLOAD = 2;
        /// <summary>
        /// The number of bytes to the start of the ID in the metadata file (from the start of the stream)
        /// </summary>
        public const int OFFSET_META_ID = 68;
        #endregion




        /// <summary>
        /// Column and key names shared by the row constructors, GetChanges, ClearDirtyFlags and
        /// SetChangeLog; Id is read by the constructors but never put out by GetChanges.
        /// </summary>
        public const string SID = "Id";
        /// <summary>
        /// Backup is read from rows but has no dirty flag, so every GetChanges result contains it.
        /// </summary>
        public const string SBACKUP = "Backup";
        public const string SPARENTID = "ParentId";
        public const string SFILENAME = "FileName";
        public const string SDUPLICATE = "Duplicate";
        public const string SROWVERSION = "RowVersion";
        /// <summary>
        /// Type names the file type column in records and the change type column in change-log rows
        /// alike.
        /// </summary>
        public const string STYPE = "Type";
        public const string SDOWNLOADING = "Downloading";
        public const string SONLINE = "Online";
        public const string SREADONLY = "ReadOnly";
        public const string SHIDDEN = "Hidden";
        public const string STEMPORARY = "Temporary";
        public const string SUPLOADING = "Uploading";
        public const string SDELETED = "Deleted";
        public const string SDONTTRANSFER = "DontTransfer";
        public const string SDOWNLOADPREF = "DownloadPref";
        public const string SSHAREID = "ShareId";
        public const string SSHARETYPE = "ShareType";
        public const string SSIZE = "Size";
        public const string SHASH = "Hash";
        public const string SDATAID = "DataId";
        public const string SMODIFIEDDATE = "ModifiedDate";
        public const string SCREATIONDATE = "CreationDate";
        /// <summary>
        /// ChangeLog is a key only in GetChanges output, holding a Change array; the row
        /// constructors do not read it.
        /// </summary>
        public const string SCHANGELOG = "ChangeLog";
        public const string SCHECKSUM = "Checksum";
        /// <summary>
        /// FullChecksum is optional when reading a row.
        /// </summary>
        public const string SFULLCHECKSUM = "FullChecksum";
        public const string SLASTACCESSDATE = "LastAccessDate";
        /// <summary>
        /// OldName and OldParentId are read only from change-log rows, in SetChangeLog.
        /// </summary>
        public const string SOLDNAME = "OldName";
        public const string SOLDPARENTID = "OldParentId";
    }
}
