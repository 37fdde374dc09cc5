/*
 * Checks LocalisationManager lookups by resource set and key. GetString falls back to the caller's
 * default for an unknown key or set. GetObject returns null for an unknown key in a known set but
 * throws MissingManifestResourceException for an unknown set. GetResourceImage returns a 1×1 image
 * for both Placeholder and PlaceholderStream, and null for a missing key.
 */
using System.Drawing;
using System.Resources;
using Gardalia.Localisation;
using Xunit;

namespace Gardalia.Tests
{
    public class LocalisationManagerTests
    {
        private readonly LocalisationManager _manager = new LocalisationManager();

        [Fact]
        public void GetStringResolvesBrandPlaceholders()
        {
            Assert.Equal("Gardalia", _manager.GetString("Gardalia", "ProductName", "default"));
            Assert.Equal("Gardalia Backup", _manager.GetString("Gardalia", "BackupProduct", "default"));
            Assert.Equal("default", _manager.GetString("Gardalia", "Missing", "default"));
            Assert.Equal("default", _manager.GetString("Unknown", "ProductName", "default"));
        }

        [Fact]
        public void GetObjectAndGetResourceImageReturnTheImage()
        {
            Assert.IsType<Bitmap>(_manager.GetObject("Gardalia", "Placeholder"));
            Assert.Null(_manager.GetObject("Gardalia", "Missing"));
            Assert.Throws<MissingManifestResourceException>(() => _manager.GetObject("Unknown", "Placeholder"));

            Image image = _manager.GetResourceImage("Gardalia", "Placeholder");
            Assert.Equal(new Size(1, 1), image.Size);
            Assert.Null(_manager.GetResourceImage("Gardalia", "Missing"));
            Assert.Equal(new Size(1, 1), _manager.GetResourceImage("Gardalia", "PlaceholderStream").Size);
        }
    }
}
