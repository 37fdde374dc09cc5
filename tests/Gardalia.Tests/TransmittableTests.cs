/*
 * Each transmittable type is packed with its Pack method, rebuilt through its byte-array
 * constructor, and checked field by field. Byte arrays hand-written with the Bytes helper play the
 * part of shorter or damaged input. They show which trailing fields fall back to defaults and
 * which impossible lengths end in InvalidDataException. Dates, registry tables, nested upload
 * details, compressed log text and the RSA handshake each get their own checks of how they are
 * encoded.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Gardalia.Objects;
using Gardalia.Objects.Data_Objects;
using Gardalia.Objects.Security;
using Xunit;
using GardaliaVersion = Gardalia.Objects.Version;

namespace Gardalia.Tests
{
    public class TransmittableTests
    {
        /// <summary>
        /// Gives the caller a BinaryWriter and returns what it wrote, so a test can lay out bytes
        /// in a chosen order without a packing class.
        /// </summary>
        private static byte[] Bytes(Action<BinaryWriter> write)
        {
            using (var ms = new MemoryStream())
            {
                // The writer is disposed before ToArray so that every buffered byte is flushed;
                // MemoryStream.ToArray still works after the writer has closed the stream.
                using (var writer = new BinaryWriter(ms))
                {
                    write(writer);
                }
                return ms.ToArray();
            }
        }

        [Fact]
        public void SimpleObjectsSurvivePackAndUnpack()
        {
            var ident = new ClientIdent(new ClientIdent("ident", "label").Pack());
            Assert.Equal(new[] { "ident", "label" }, new[] { ident.Ident, ident.Label });
            var version = new ClientVersionInfo(new ClientVersionInfo(3, 4).Pack());
            Assert.Equal(new[] { 3L, 4L }, new[] { version.ClientVersion, version.LatestVersion });
            // ulong.MaxValue checks that the top bit of the unsigned checksum survives and is not
            // read back as a signed value.
            Assert.Equal(ulong.MaxValue, new ChecksumWrapper(new ChecksumWrapper(ulong.MaxValue).Pack()).Value);
            Assert.Equal("text", new StringWrapper(new StringWrapper("text").Pack()).Value);
            Assert.Equal("https://example.invalid/a", new URLWrapper(new URLWrapper("https://example.invalid/a").Pack()).URL);

            var server = new ServerDetails(new ServerDetails { Id = 2, Name = "n", DBId = "d", IP = "127.0.0.1", Online = true }.Pack());
            // Each expected value is boxed with the property's exact type (short here, long and
            // uint further on), because boxed numbers of different types never compare equal.
            Assert.Equal(new object[] { (short)2, "n", "d", "127.0.0.1", true }, new object[] { server.Id, server.Name, server.DBId, server.IP, server.Online });
            var extension = new DesktopExtension(new DesktopExtension { Id = 9, Name = "a", DisplayName = "b", Description = "c", Assembly = "d" }.Pack());
            Assert.Equal(new object[] { 9, "a", "b", "c", "d" }, new object[] { extension.Id, extension.Name, extension.DisplayName, extension.Description, extension.Assembly });
            var analytics = new AnalyticsSettings(new AnalyticsSettings { Name = "n", PercentThreshold = 12.5, Endpoint = "e", Token = "t" }.Pack());
            Assert.Equal(new object[] { "n", 12.5, "e", "t" }, new object[] { analytics.Name, analytics.PercentThreshold, analytics.Endpoint, analytics.Token });

            // Two blocks are recorded with 4096 as the block length, the second at offset 4096;
            // the rebuilt copy reports that last offset as FinalOffset.
            var signatures = new SignaturePairs(4096);
            signatures.UpdateBlocks(11, 0);
            signatures.UpdateBlocks(22, 4096);
            var readSignatures = new SignaturePairs(signatures.Pack());
            Assert.Equal(4096, readSignatures.BlockLength);
            Assert.Equal(4096, readSignatures.FinalOffset);
            Assert.Equal(new object[] { 11u, 22u }, readSignatures.Blocks.ToArray());
        }

        [Fact]
        public void DatesTravelAsFileTimesWithMinValueAsZero()
        {
            var deleted = new DateTime(2022, 2, 3, 4, 5, 6, DateTimeKind.Utc);
            var entry = new ShareEntry(new ShareEntry { ShareId = 1, AccountId = 2, DeletedDate = deleted }.Pack());
            Assert.Equal(new object[] { 1L, 2L, deleted }, new object[] { entry.ShareId, entry.AccountId, entry.DeletedDate });
            // Without DeletedDate, the last eight bytes hold 0. DateTime.MinValue falls before
            // 1601, so it cannot be a file time; it travels as 0 and reads back as MinValue, and
            // the unset FileID reads back as an empty string.
            byte[] packed = new SharedFile { ShareID = 3, ShareType = ShareType.Public }.Pack();
            Assert.Equal(0L, BitConverter.ToInt64(packed, packed.Length - 8));
            var file = new SharedFile(packed);
            Assert.Equal(new object[] { string.Empty, 3L, ShareType.Public, DateTime.MinValue }, new object[] { file.FileID, file.ShareID, file.ShareType, file.DeletedDate });
        }

        [Fact]
        public void OptionalTailsKeepTheirDefaults()
        {
            var info = new ShareInfo("file", "share", new[] { "a@example.invalid", "b@example.invalid" }, ShareType.Private, "hi", SharePermission.ReadOnly, false) { ShareId = 8 };
            byte[] packed = info.Pack();
            var read = new ShareInfo(packed);
            Assert.Equal(info.Addresses, read.Addresses);
            Assert.Equal(new object[] { "file", "share", ShareType.Private, "hi", false, 8L }, new object[] { read.FileId, read.ShareName, read.ShareType, read.PersonalMessage, read.StoreAddresses, read.ShareId });
            // An empty share name packs as a single zero length byte, and the test relies on it
            // being the packed tail. Cutting that byte leaves no tail to read, so ShareName stays
            // null.
            byte[] withoutName = new ShareInfo("file", "", new string[0], ShareType.Public, "", 0, true).Pack();
            Array.Resize(ref withoutName, withoutName.Length - 1);
            Assert.Null(new ShareInfo(withoutName).ShareName);
            byte[] tooMany = new ShareInfo("f", "s", new string[0], ShareType.Public, "", 0, true).Pack();
            // With "s" packed as two bytes at the end, this writes 1000 into the four bytes just
            // before them, a value the reader must reject.
            BitConverter.GetBytes(1000).CopyTo(tooMany, tooMany.Length - 6);
            Assert.Throws<System.IO.InvalidDataException>(() => new ShareInfo(tooMany));

            var server = new TransferServer(new TransferServer("host", 443, 5).Pack());
            Assert.Equal(new object[] { "host", 443, 5 }, new object[] { server.Server, server.Port, server.MaxConcurrentUploads });
            // Only host and port are written, so the rebuilt server keeps its default of 1
            // concurrent upload.
            Assert.Equal(1, new TransferServer(Bytes(w => { w.Write("host"); w.Write(443); })).MaxConcurrentUploads);

            var hash = new byte[104];
            // The last byte of the 104-byte hash is set so that a hash cut short would fail the
            // comparison.
            hash[103] = 7;
            var download = new DownloadData(new DownloadData { FileId = "f", DataId = 2, PartialChecksum = 3, PartialHash = hash, Position = 4 }.Pack());
            Assert.Equal(new object[] { "f", 2L, 3UL, 4L }, new object[] { download.FileId, download.DataId, download.PartialChecksum, download.Position });
            Assert.Equal(hash, download.PartialHash);
            // This layout stops after the checksum, so the missing hash becomes an empty array and
            // the position becomes 0.
            var older = new DownloadData(Bytes(w => { w.Write("f"); w.Write(2L); w.Write(3UL); }));
            Assert.Empty(older.PartialHash);
            Assert.Equal(0, older.Position);

            // The timestamp is written as 0L and Size is left out, so they come back as
            // DateTime.MinValue and 0.
            var versionData = Bytes(w => { w.Write(1L); w.Write("file"); w.Write(2L); w.Write(3); w.Write(0L); });
            var shortVersion = new GardaliaVersion(versionData);
            Assert.Equal(new object[] { 1L, "file", 2L, 3, DateTime.MinValue, 0L }, new object[] { shortVersion.Id, shortVersion.FileId, shortVersion.DataId, shortVersion.VersionNumber, shortVersion.TimeStamp, shortVersion.Size });
        }

        [Fact]
        public void TablesAndBlocksPackTheirContents()
        {
            var table = new Hashtable { { "bytes", new byte[] { 0x0A, 0xFF } }, { "list", new[] { "a", "b" } }, { "number", 5 } };
            // After the round trip, every value is a string: byte arrays become uppercase hex,
            // string arrays are joined with commas, and anything else becomes its ToString text.
            Hashtable read = new RegistryHastable(new RegistryHastable(table).Pack()).Table;
            Assert.Equal("0AFF", read["bytes"]);
            Assert.Equal("a,b", read["list"]);
            Assert.Equal("5", read["number"]);

            var details = new PartialUploadDetails(new UploadDetails(new byte[] { 1 }), new UploadDetails(new byte[] { 2, 3 }), new UploadDetails(new byte[0]));
            var readDetails = new PartialUploadDetails(details.Pack());
            // Each nested UploadDetails repacks to exactly the bytes it was built from, and the
            // empty one stays empty.
            Assert.Equal(new byte[] { 1 }, readDetails.BaseData.Pack());
            Assert.Equal(new byte[] { 2, 3 }, readDetails.PartialData.Pack());
            Assert.Empty(readDetails.NewData.Pack());
            // The length prefix claims 50 bytes while only 3 follow.
            Assert.Throws<System.IO.InvalidDataException>(() => new PartialUploadDetails(Bytes(w => { w.Write(50); w.Write(new byte[3]); })));
        }

        /// <summary>
        /// Sets RawFileIdBytes through the base type's parameterless constructor, so Pack has raw
        /// identifier bytes to start from instead of a FileId string.
        /// </summary>
        private class RawVersion : GardaliaVersion
        {
            public RawVersion(byte[] raw)
            {
                RawFileIdBytes = raw;
            }
        }

        [Fact]
        public void VersionWritesRawFileIdAsHexString()
        {
            Guid id = Guid.NewGuid();
            var version = new RawVersion(id.ToByteArray()) { Id = 1, DataId = 2, VersionNumber = 3, TimeStamp = new DateTime(2023, 1, 1, 0, 0, 0, DateTimeKind.Utc), Size = 4 };
            var read = new GardaliaVersion(version.Pack());
            // The "N" form prints the first eight Guid bytes in a different order from
            // ToByteArray. Both assertions hold only if the raw bytes are read back as a Guid
            // rather than hex-dumped in array order.
            Assert.Equal(id.ToString("N"), read.FileId);
            Assert.Equal(id.ToString("N"), version.FileId);
            Assert.Equal(new object[] { 1L, 2L, 3, version.TimeStamp, 4L }, new object[] { read.Id, read.DataId, read.VersionNumber, read.TimeStamp, read.Size });
        }

        [Fact]
        public void LogPacksItsFilesCompressed()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string first = Path.Combine(dir, "1.log"), second = Path.Combine(dir, "2.log");
            // Five thousand repeated characters compress well, so the packed log stays under 1000
            // bytes only if the file text is compressed.
            string text = new string('x', 5000);
            System.IO.File.WriteAllText(first, text);
            System.IO.File.WriteAllText(second, "second");
            byte[] packed = new Log("message", first, second, Path.Combine(dir, "missing.log")).Pack();
            Assert.True(packed.Length < 1000);

            var log = new Log(packed);
            // The log path that does not exist reads back as an empty string instead of causing an
            // error.
            Assert.Equal(new[] { "message", text, "second", "" }, new[] { log.Message, log.Log1, log.Log2, log.Log3 });
            // A length of -1 cannot be valid, so unpacking must fail with InvalidDataException.
            Assert.Throws<System.IO.InvalidDataException>(() => new Log(Bytes(w => { w.Write("m"); w.Write(-1); w.Write(0); w.Write(0); })));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void HandshakeEncryptsForTheKeyOwner()
        {
            byte[] pad = Encoding.ASCII.GetBytes("one-time pad");
            using (var owner = new Handshake())
            using (var remote = new Handshake(owner.Pack()))
            using (var publicKey = new RSACryptoServiceProvider())
            {
                Assert.Equal(pad, owner.Decrypt(remote.Encrypt(pad)));
                // The owner's packed form begins with its public key as an XML string, so reading
                // that string loads a key of KEYSIZE bits.
                publicKey.FromXmlString(new BinaryReader(new MemoryStream(owner.Pack())).ReadString());
                Assert.Equal(Handshake.KEYSIZE, publicKey.KeySize);
            }

            using (var rsa = new RSACryptoServiceProvider(1024))
            using (var remote = new Handshake(false))
            {
                RSAParameters key = rsa.ExportParameters(false);
                // JUnpack takes the modulus and exponent as raw byte arrays, each preceded by its
                // Int32 length, not as BinaryWriter strings.
                remote.JUnpack(Bytes(w => { w.Write(key.Modulus.Length); w.Write(key.Modulus); w.Write(key.Exponent.Length); w.Write(key.Exponent); }));
                // Decrypting with fOAEP false shows that Encrypt uses PKCS#1 v1.5 padding.
                Assert.Equal(pad, rsa.Decrypt(remote.Encrypt(pad), false));
            }
        }
    }
}
