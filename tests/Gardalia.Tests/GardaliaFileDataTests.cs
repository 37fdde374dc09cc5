/*
 * Exercises GardaliaFileData's two binary records, the map entry and the metadata entry, by
 * writing them into memory streams and building instances back from the bytes. It also covers
 * dirty-field tracking, the change log, merging by UpdateWith, and construction from a
 * database-style row. Write runs a writer over a stream that may already hold an older record, so
 * a test can see which bytes a second write leaves alone. NewEntry builds a known entry in memory,
 * and Loaded reads that same entry back from its map bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Gardalia.Exceptions;
using Gardalia.Objects;
using Xunit;

namespace Gardalia.Tests
{
    public class GardaliaFileDataTests
    {
        private const string Path = "/data/docs/report.txt";
        /// <summary>
        /// Generated once per process in the 32-hex-digit 'N' form. The row test rebuilds a Guid
        /// from Id and expects this exact string back.
        /// </summary>
        private static readonly string Id = Guid.NewGuid().ToString("N");
        private static readonly string Parent = Guid.NewGuid().ToString("N");

        /// <summary>
        /// Returns every byte the stream holds afterwards. With an existing record, the result is
        /// never shorter than that record, and bytes the writer skips keep their old values.
        /// </summary>
        private static byte[] Write(Action<Stream> write, byte[] existing = null)
        {
            var ms = new MemoryStream();
            if (existing != null)
            {
                ms.Write(existing, 0, existing.Length);
                // Rewinding makes the writer overwrite the old record in place instead of
                // appending after it.
                ms.Position = 0;
            }
            write(ms);
            return ms.ToArray();
        }

        /// <summary>
        /// Logs a Rename, clears the log, then logs a Move from a random old parent and a Contents
        /// change with an empty old name and parent. The read-back tests compare against
        /// ActiveChangeLog.
        /// </summary>
        private static GardaliaFileData NewEntry()
        {
            var entry = new GardaliaFileData(Path, Id) { ParentId = Parent, Hash = "abc123", Type = FileType.Folder, Duplicate = true };
            entry.LogChange(new Change(ChangeType.Rename, "gone.txt", Parent));
            entry.ClearChangeLog();
            entry.LogChange(new Change(ChangeType.Move, "report.txt", Guid.NewGuid().ToString("N")));
            entry.LogChange(new Change(ChangeType.Contents, "", ""));
            return entry;
        }

        /// <summary>
        /// Feeds NewEntry's map bytes to the (id, bytes, path) constructor; an entry built this way
        /// is expected to start out not Dirty.
        /// </summary>
        private static GardaliaFileData Loaded()
        {
            return new GardaliaFileData(Id, Write(NewEntry().WriteMapEntry), Path);
        }

        [Fact]
        public void MapEntryReadsBackWhatWasWritten()
        {
            GardaliaFileData written = NewEntry();
            byte[] map = Write(written.WriteMapEntry);

            var read = new GardaliaFileData(Id, map, Path);
            Assert.Equal(Parent, read.ParentId);
            // The name came from the path given to NewEntry and travels inside the map bytes. The
            // created entry below gets 'new.txt' with the same path, so the reader takes the name
            // from the bytes.
            Assert.Equal("report.txt", read.FileName);
            Assert.Equal("abc123", read.Hash);
            Assert.Equal(FileType.Folder, read.Type);
            Assert.True(read.Duplicate);
            Assert.False(read.Deleted);
            Assert.False(read.IsSynced);
            // Change equality compares only type, old name and old parent, so the logged entries
            // must match element by element on those fields.
            Assert.Equal(written.ActiveChangeLog, read.ChangeLog);
            Assert.False(read.Dirty);
            Assert.True(GardaliaFileData.ValidateMapEntry(new MemoryStream(map)));
            Assert.False(GardaliaFileData.ValidateMapEntry(new MemoryStream(GardaliaFileData.CreateMapEntry(Parent, "", false, FileType.File))));

            var created = new GardaliaFileData(Id, GardaliaFileData.CreateMapEntry(Parent, "new.txt", true, FileType.File), Path);
            Assert.Equal(Parent, created.ParentId);
            Assert.Equal("new.txt", created.FileName);
            Assert.Null(created.Hash);
            Assert.Equal(FileType.File, created.Type);
            Assert.Empty(created.ChangeLog);
        }

        [Fact]
        public void SecondMapWriteRewritesOnlyTheDirtyFields()
        {
            GardaliaFileData entry = NewEntry();
            byte[] first = Write(entry.WriteMapEntry);
            // A marker in the deleted byte shows whether the clean fields were skipped.
            first[GardaliaFileData.OFFSET_MAP_DELETED] = 1;
            // After the first write only the name changes. The second write may therefore touch
            // nothing outside the SEEK_FILENAME bytes that start at OFFSET_MAP_FILENAME.
            entry.FileName = "renamed.txt";
            byte[] second = Write(entry.WriteMapEntry, first);

            Assert.Equal(first.Length, second.Length);
            for (int i = 0; i < first.Length; i++)
            {
                if (i < GardaliaFileData.OFFSET_MAP_FILENAME || i >= GardaliaFileData.OFFSET_MAP_FILENAME + GardaliaFileData.SEEK_FILENAME)
                {
                    Assert.Equal(first[i], second[i]);
                }
            }
            var read = new GardaliaFileData(Id, second, Path);
            Assert.Equal("renamed.txt", read.FileName);
            Assert.True(read.Deleted);
        }

        [Fact]
        public void MetaDataReadsBackAndChecksTheId()
        {
            var entry = new GardaliaFileData(Path, Id)
            {
                Downloading = true, Online = true, ReadOnly = true, Hidden = true, DownloadPref = DownloadPreference.KeepOnline,
                ShareId = 5, ShareType = ShareType.Private, DataId = 7, Size = 123, DontTransfer = true, Checksum = 99,
                ModifiedDate = new DateTime(2020, 5, 6, 7, 8, 9, DateTimeKind.Utc)
            };
            byte[] meta = Write(entry.WriteMetaData);
            Assert.True(GardaliaFileData.ValidateMetaEntry(new MemoryStream(meta)));

            // Loaded carries the same Id as the writer, so SetMetaData accepts the record.
            GardaliaFileData read = Loaded();
            read.SetMetaData(meta);
            Assert.True(read.Downloading && read.Online && read.ReadOnly && read.Hidden && read.DontTransfer);
            Assert.Equal(DownloadPreference.KeepOnline, read.DownloadPref);
            Assert.Equal(5, read.ShareId);
            Assert.Equal(ShareType.Private, read.ShareType);
            Assert.Equal(7, read.DataId);
            Assert.Equal(123, read.Size);
            Assert.Equal(99UL, read.Checksum);
            Assert.Equal(entry.ModifiedDate, read.ModifiedDate);

            byte[] map = Write(NewEntry().WriteMapEntry);
            // This uses the same map with a new random id. The record's id no longer matches, and
            // SetMetaData throws MetadataException.
            var other = new GardaliaFileData(Guid.NewGuid().ToString("N"), map, Path);
            Assert.Throws<MetadataException>(() => other.SetMetaData(meta));
            // Once the entry is Deleted, the mismatched record is accepted without error, and Size
            // reads -1 instead of the record's 123.
            other.Deleted = true;
            other.SetMetaData(meta);
            Assert.Equal(-1, other.Size);
            // The id 'Copy' is not rejected either; the entry takes its Id from the record.
            var copy = new GardaliaFileData("Copy", map, Path);
            copy.SetMetaData(meta);
            Assert.Equal(Id, copy.Id);

            // A fresh entry writes its download preference over an older record.
            read.SetMetaData(Write(new GardaliaFileData(Path, Id).WriteMetaData, meta));
            Assert.Equal(DownloadPreference.None, read.DownloadPref);

            // Overwriting a single byte is enough for ValidateMetaEntry to reject the record.
            meta[7] = 9;
            Assert.False(GardaliaFileData.ValidateMetaEntry(new MemoryStream(meta)));
        }

        [Fact]
        public void UpdateWithTakesOnlyTheChangedFields()
        {
            GardaliaFileData existing = Loaded();
            existing.DownloadPref = DownloadPreference.KeepOnline;
            // Null clears every dirty flag, so the KeepOnline preference counts as already stored.
            existing.ClearDirtyFlags(null);
            // Because this entry is read from a map, its name and type are not dirty. Only Size,
            // DontTransfer and RowVersion are set on it afterwards.
            GardaliaFileData changes = new GardaliaFileData(Id, GardaliaFileData.CreateMapEntry(Parent, "other.txt", false, FileType.File), Path);
            changes.Size = 50;
            changes.DontTransfer = true;
            changes.RowVersion = new byte[] { 0, 0, 0, 0, 0, 0, 0, 5 };

            existing.UpdateWith(changes);
            Assert.Equal(50, existing.Size);
            Assert.True(existing.DontTransfer);
            Assert.True(existing.GetChanges(false).ContainsKey(GardaliaFileData.SDONTTRANSFER));
            // The clean name and type of changes are not copied, so 'report.txt' and Folder stay.
            Assert.Equal("report.txt", existing.FileName);
            Assert.Equal(FileType.Folder, existing.Type);
            Assert.Equal(DownloadPreference.KeepOnline, existing.DownloadPref);
            Assert.Equal(5, existing.RowVersion[7]);

            var fresh = new GardaliaFileData(Path, Id);
            fresh.UpdateWith(changes);
            Assert.Equal(changes.RowVersion, fresh.RowVersion);

            // older's RowVersion ends in 1, against the 5 already held. The smaller version does
            // not replace the larger one, yet older's None preference still overwrites KeepOnline.
            var older = new GardaliaFileData(Path, Id) { RowVersion = new byte[] { 0, 0, 0, 0, 0, 0, 0, 1 } };
            existing.UpdateWith(older);
            Assert.Equal(5, existing.RowVersion[7]);
            Assert.Equal(DownloadPreference.None, existing.DownloadPref);
        }

        [Fact]
        public void ChangeLogRules()
        {
            var entry = new GardaliaFileData(Path, Id);
            // Contents is not one of the structural types (Create, Move, Delete, Rename,
            // Duplicate). The entry reports Uploading but not HasStructureChanged.
            entry.LogChange(new Change(ChangeType.Contents, "", ""));
            Assert.True(entry.Uploading);
            Assert.False(entry.HasStructureChanged);
            entry.LogChange(new Change(ChangeType.Upload, "", ""));
            entry.LogChange(new Change(ChangeType.Rename, "first.txt", Parent));
            entry.LogChange(new Change(ChangeType.Contents, "", ""));
            Assert.True(entry.HasStructureChanged);

            // Traced: the log Contents, Upload, Rename, Contents becomes Contents, Upload,
            // Contents after ClearOldChanges(3). Only the Rename goes, and with it
            // HasStructureChanged.
            entry.ClearOldChanges(3);
            Assert.Equal(new[] { ChangeType.Contents, ChangeType.Upload, ChangeType.Contents }, Array.ConvertAll(entry.ActiveChangeLog, c => c.Type));
            Assert.False(entry.HasStructureChanged);

            // Two Contents entries are logged. Uploading therefore survives the first single
            // removal and ends only after the second, while HasChanged stays true.
            entry.RemoveChanges(ChangeType.Contents, 1);
            Assert.True(entry.Uploading);
            entry.RemoveChanges(ChangeType.Contents, 1);
            Assert.False(entry.Uploading);
            Assert.True(entry.HasChanged);

            entry.LogChange(new Change(ChangeType.Rename, "second.txt", Parent));
            Assert.Equal("second.txt", entry.GetPreviousName());

            GardaliaFileData loaded = Loaded();
            // A change row as stored: STYPE holds the ChangeType as a short, and DBNull marks the
            // missing old name and old parent.
            var row = new Dictionary<string, object> { { GardaliaFileData.STYPE, (short)ChangeType.Create }, { GardaliaFileData.SOLDNAME, DBNull.Value }, { GardaliaFileData.SOLDPARENTID, DBNull.Value } };
            loaded.SetChangeLog(new List<Dictionary<string, object>> { row });
            // After SetChangeLog and a map round trip, only the Create is left, so the rows
            // replaced NewEntry's Move and Contents.
            var read = new GardaliaFileData(Id, Write(loaded.WriteMapEntry), Path);
            Assert.Equal(new[] { ChangeType.Create }, Array.ConvertAll(read.ChangeLog, c => c.Type));
        }

        [Fact]
        public void DirtyFieldsMakeTheChangesUntilCleared()
        {
            GardaliaFileData entry = Loaded();
            entry.Deleted = true;
            Assert.True(entry.Dirty);
            entry.Size = 10;

            // Only Deleted and Size were set, yet SBACKUP is listed too, so one of these setters
            // also dirties Backup. The keys go into a sorted set because their order is not under
            // test.
            Dictionary<string, object> changes = entry.GetChanges();
            Assert.Equal(new[] { GardaliaFileData.SBACKUP, GardaliaFileData.SDELETED, GardaliaFileData.SSIZE }, new SortedSet<string>(changes.Keys));
            // A dictionary clears only the keys it names, here SSIZE, and leaves Deleted and
            // Backup dirty. Null then clears the rest.
            entry.ClearDirtyFlags(new Dictionary<string, object> { { GardaliaFileData.SSIZE, 10 } });
            Assert.True(entry.Dirty);
            Assert.False(entry.GetChanges().ContainsKey(GardaliaFileData.SSIZE));
            entry.ClearDirtyFlags(null);
            Assert.False(entry.Dirty);
        }

        [Fact]
        public void RowConstructorReadsNullsAndFileTimes()
        {
            var modified = new DateTime(2021, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            // Ids arrive as Guid values, dates as UTC FILETIME longs with 0 for none, and the hash
            // as DBNull.
            var row = new Dictionary<string, object>
            {
                { GardaliaFileData.SID, new Guid(Id) }, { GardaliaFileData.SPARENTID, new Guid(Parent) },
                { GardaliaFileData.SFILENAME, "row.txt" }, { GardaliaFileData.SDUPLICATE, false },
                { GardaliaFileData.SROWVERSION, new byte[8] }, { GardaliaFileData.STYPE, (short)1 },
                { GardaliaFileData.SDOWNLOADING, false }, { GardaliaFileData.SONLINE, true }, { GardaliaFileData.SREADONLY, false },
                { GardaliaFileData.SHIDDEN, false }, { GardaliaFileData.STEMPORARY, false }, { GardaliaFileData.SUPLOADING, false },
                { GardaliaFileData.SDELETED, false }, { GardaliaFileData.SDONTTRANSFER, false }, { GardaliaFileData.SBACKUP, true },
                { GardaliaFileData.SDOWNLOADPREF, (short)1 }, { GardaliaFileData.SSHAREID, 0L }, { GardaliaFileData.SSHARETYPE, (short)0 },
                { GardaliaFileData.SSIZE, 42L }, { GardaliaFileData.SHASH, DBNull.Value }, { GardaliaFileData.SDATAID, 3L },
                { GardaliaFileData.SCHECKSUM, 8L }, { GardaliaFileData.SMODIFIEDDATE, modified.ToFileTimeUtc() },
                { GardaliaFileData.SCREATIONDATE, 0L }, { GardaliaFileData.SLASTACCESSDATE, 0L }
            };
            var entry = new GardaliaFileData(row, Path);
            // The Guid turns back into the same 'N'-form string it was built from.
            Assert.Equal(Id, entry.Id);
            Assert.Equal(Parent, entry.ParentId);
            Assert.Null(entry.Hash);
            // The time converted with ToFileTimeUtc must convert back exactly, and the zero
            // creation time must become DateTime.MinValue.
            Assert.Equal(modified, entry.ModifiedDate);
            Assert.Equal(DateTime.MinValue, entry.CreationDate);
            // FullChecksum reads 0 even though the row's checksum column holds 8.
            Assert.Equal(0UL, entry.FullChecksum);
            Assert.True(entry.Backup);
        }
    }
}
