using System;
using System.IO;
using System.Windows.Forms;
using Gardalia.Localisation;
using Gardalia.Win32;

namespace FolderPicker
{
    /// <summary>
    /// Opens the folder picker on the folder given as the argument, rooted at its parent, and
    /// prints the folder chosen, or Cancel.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            string folder = Path.GetFullPath(args.Length > 0 ? args[0] : ".");
            string caption = new LocalisationManager().GetString("Gardalia", "ProductName", "Gardalia");
            using (Form parent = new Form())
            {
                FolderBrowser browser = new FolderBrowser(parent, folder, Path.GetDirectoryName(folder), caption, true);
                Console.WriteLine(browser.ShowDialog() == DialogResult.OK ? browser.SelectedFolder : "Cancel");
            }
            return 0;
        }
    }
}
