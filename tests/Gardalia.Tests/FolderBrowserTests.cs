/*
 * Drives FolderBrowser through ShowDialog under a throwaway parent Form and checks the folder it
 * reports. Show first sets SelectedFolder to a sentinel, so a test can see that a cancelled dialog
 * leaves it untouched.
 */
using System.IO;
using System.Windows.Forms;
using Gardalia.Win32;
using Xunit;

namespace Gardalia.Tests
{
    public class FolderBrowserTests
    {
        private static DialogResult Show(string initial, string root, out string selected)
        {
            using (var form = new Form())
            {
                var browser = new FolderBrowser(form, initial, root, "Choose", true) { SelectedFolder = "unchanged" };
                DialogResult result = browser.ShowDialog();
                selected = browser.SelectedFolder;
                return result;
            }
        }

        [Fact]
        public void SelectsTheInitialFolderUnderTheRoot()
        {
            string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string inner = Directory.CreateDirectory(Path.Combine(root, "Grüße")).FullName;
            Assert.Equal(DialogResult.OK, Show(inner, root, out string selected));
            Assert.Equal(inner, selected);
            // The name is sized so the full path is 258 characters: a 40-character root gives 258
            // - 40 - 1 = 217 'd's, the 1 being the separator that Path.Combine adds.
            string longPath = Directory.CreateDirectory(Path.Combine(root, new string('d', 258 - root.Length - 1))).FullName;
            Assert.Equal(DialogResult.OK, Show(longPath, root, out selected));
            Assert.Equal(longPath, selected);

            // An initial folder that is missing, or that lies outside the root, falls back to the
            // root and the dialog still returns OK.
            Assert.Equal(DialogResult.OK, Show(Path.Combine(root, "missing"), root, out selected));
            Assert.Equal(root, selected);
            Assert.Equal(DialogResult.OK, Show(Path.GetTempPath(), root, out selected));
            Assert.Equal(root, selected);

            // When the root is missing as well, the dialog cancels and SelectedFolder keeps the
            // sentinel.
            Assert.Equal(DialogResult.Cancel, Show(Path.Combine(root, "missing"), Path.Combine(root, "none"), out selected));
            Assert.Equal("unchanged", selected);
            Directory.Delete(root, true);
        }
    }
}
