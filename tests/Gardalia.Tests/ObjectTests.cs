/*
 * Checks Conflict equality and hashing, LDTraceSwitches' per-name switches, and PriorityFileType's
 * string form. Make builds a conflict from a client file that is not a backup unless asked, a
 * server file that is either absent or a backup, and an empty change array.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Gardalia.Objects;
using Xunit;

namespace Gardalia.Tests
{
    public class ObjectTests
    {
        private static Conflict Make(string client, string server, ConflictType type, bool clientBackup = false)
        {
            return new Conflict(new ConflictFile(client, clientBackup), null, server == null ? null : new ConflictFile(server, true), null, type, new Change[0]);
        }

        [Fact]
        public void ConflictsCompareByTheirFilesEitherWayRound()
        {
            // Traced: a/b as Name equals b/a as Parent, while a/b as Content differs from a/b as
            // Name. Swapping the ids does not matter, but some type pairs do.
            Assert.Equal(Make("a", "b", ConflictType.Name), Make("b", "a", ConflictType.Parent));
            Assert.NotEqual(Make("a", "b", ConflictType.Name), Make("a", "c", ConflictType.Name));
            Assert.NotEqual(Make("a", "b", ConflictType.Name), Make("a", null, ConflictType.Name));
            Assert.NotEqual(Make("a", "b", ConflictType.Content), Make("a", "b", ConflictType.Name));
            Assert.Equal(Make("a", null, ConflictType.Content), Make("a", null, ConflictType.Content));
            // The hash agrees with that equality, so the swapped pair collapses into one set
            // element.
            Assert.Single(new HashSet<Conflict> { Make("a", "b", ConflictType.Name), Make("b", "a", ConflictType.Parent) });

            var serverOnly = new Conflict(null, null, new ConflictFile("b", true), null, ConflictType.Name, null);
            Assert.Equal(serverOnly, new Conflict(null, null, new ConflictFile("b", true), null, ConflictType.Name, null));
            Assert.NotEqual(serverOnly, Make("a", "b", ConflictType.Name));

            // IsBackup is false with a non-backup client file and true for a conflict that has
            // only a backup server file.
            Assert.False(Make("a", "b", ConflictType.Name).IsBackup);
            Assert.True(new Conflict(null, null, new ConflictFile("b", true), null, ConflictType.Name, null).IsBackup);
        }

        [Fact]
        public void TraceSwitchesAreMadeOnceAndCanBeReplaced()
        {
            // An unknown name yields a new switch set to Off, and the same instance on later
            // calls. The empty name maps to GlobalSwitch.
            TraceSwitch made = LDTraceSwitches.GetSwitch("ObjectTests");
            Assert.Equal(TraceLevel.Off, made.Level);
            Assert.Same(made, LDTraceSwitches.GetSwitch("ObjectTests"));
            Assert.Same(LDTraceSwitches.GlobalSwitch, LDTraceSwitches.GetSwitch(""));

            var replacement = new TraceSwitch("ObjectTests", "") { Level = TraceLevel.Verbose };
            LDTraceSwitches.SetSwitch("ObjectTests", replacement);
            Assert.Same(replacement, LDTraceSwitches.GetSwitch("ObjectTests"));
        }

        [Fact]
        public void PriorityFileTypeFormatsIndexTypesAndName()
        {
            // The string joins the index, the comma-joined extensions and the name, separated by
            // '|'.
            Assert.Equal("2|doc,rtf|Word Documents", new PriorityFileType(2, "Word Documents", new ArrayList { "doc", "rtf" }).ToString());
        }
    }
}
