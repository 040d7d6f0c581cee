/*
 * Tests Utils' package reading and device installation against package files the tests write
 * themselves. MakePackage and WriteEntry emit a minimal ZIP: a manifest entry, an optional icon
 * entry, then only a central directory signature, with each entry stored or deflated so both
 * decode paths run. The install tests need GetDevices to return at least two devices, and they
 * check the files left in a per-device, per-product folder under the temp path.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Xunit;

namespace SolriRel.Tests
{
    public class UtilsTests
    {
        /// <summary>
        /// MakePackage fills the {0} placeholder with the product GUID in braces format; the other
        /// attribute values are what the manifest test expects back.
        /// </summary>
        const string Manifest = "<?xml version=\"1.0\" encoding=\"utf-8\"?><Deployment xmlns=\"http://schemas.microsoft.com/windowsphone/2009/deployment\" AppPlatformVersion=\"7.0\"><App xmlns=\"\" ProductID=\"{0}\" Title=\"Tide Clock\" Version=\"1.2.0.0\" Author=\"Ann Lee\" Description=\"Shows the tides.\" /></Deployment>";
        static readonly byte[] Icon = { 137, 80, 78, 71, 1, 2, 3, 4, 5, 6, 7, 8, 9 };

        [Fact]
        public void ExtractIconFile_PackageWithoutImages_GivesDefaultIcon()
        {
            string iconFile = Utils.ExtractIconFile(MakePackage(Guid.NewGuid(), false, false));

            MemoryStream defaultIcon = new MemoryStream();
            // The expected bytes come from a resource embedded in the Utils assembly, so this
            // checks that a package without ApplicationIcon.png falls back to that resource.
            typeof(Utils).Assembly.GetManifestResourceStream("Microsoft.Phone.Tools.DefaultAppIcon.png").CopyTo(defaultIcon);
            Assert.Equal(defaultIcon.ToArray(), File.ReadAllBytes(iconFile));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ManifestValuesAndIcon_AreRead(bool stored)
        {
            Guid productId = Guid.NewGuid();
            // This package always carries the icon; the theory runs once with stored entries and
            // once with deflated ones.
            string xap = MakePackage(productId, stored, true);

            Assert.Equal(productId, Utils.GetXapGuid(xap));
            Assert.Equal("Tide Clock", Utils.NameApp(xap));
            Assert.Equal("1.2.0.0", Utils.VerApp(xap));
            Assert.Equal("Ann Lee", Utils.AuthorApp(xap));
            Assert.Equal("Shows the tides.", Utils.DescriptionApp(xap));
            Assert.Equal(Icon, File.ReadAllBytes(Utils.ExtractIconFile(xap)));
        }

        [Fact]
        public void GetXapGuid_NotAPackage_GivesNull()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "not a package");

            // A plain text file lacks the header signature, so it must give null rather than
            // throw.
            Assert.Null(Utils.GetXapGuid(path));
        }

        [Fact]
        public void InstallApplication_InstallsAndLaunches_ReplacingAnEarlierCopy()
        {
            Guid productId = Guid.NewGuid();
            Utils.DeviceInfo device = Utils.GetDevices()[0];
            string first = MakePackage(productId, false, true);
            // Both packages share the product ID but use different entry methods, so their bytes
            // differ and the Application.xap assertion shows the second replaced the first.
            string second = MakePackage(productId, true, true);

            Utils.InstallApplication(device, productId, "NormalApp", Utils.ExtractIconFile(first), first);
            Utils.InstallApplication(device, productId, "NormalApp", Utils.ExtractIconFile(second), second);

            string appFolder = AppFolder(device, productId);
            Assert.Equal(File.ReadAllBytes(second), File.ReadAllBytes(Path.Combine(appFolder, "Application.xap")));
            Assert.Equal(Icon, File.ReadAllBytes(Path.Combine(appFolder, "ApplicationIcon.png")));
            // InstallApplication is expected to leave a Running marker, unlike
            // MultiInstallApplication below.
            Assert.True(File.Exists(Path.Combine(appFolder, "Running")));
        }

        [Fact]
        public void MultiInstallApplication_InstallsEachPackageStopped()
        {
            Utils.DeviceInfo device = Utils.GetDevices()[1];
            foreach (Guid productId in new Guid[] { Guid.NewGuid(), Guid.NewGuid() })
            {
                string xap = MakePackage(productId, false, false);
                Utils.MultiInstallApplication(device, productId, "NormalApp", Utils.ExtractIconFile(xap), xap);

                string appFolder = AppFolder(device, productId);
                Assert.Equal(File.ReadAllBytes(xap), File.ReadAllBytes(Path.Combine(appFolder, "Application.xap")));
                // There is no Running marker here, because the multi-install path leaves each app
                // stopped.
                Assert.False(File.Exists(Path.Combine(appFolder, "Running")));
            }
        }

        static string AppFolder(Utils.DeviceInfo device, Guid productId)
        {
            // This is the folder layout the tests expect installs to use: temp path, SmartDevice,
            // the device ID, then the GUID in default hyphenated form.
            return Path.Combine(Path.GetTempPath(), "SmartDevice", device.DeviceId, productId.ToString());
        }

        /// <summary>
        /// Writes a package holding the manifest and, where asked, ApplicationIcon.png after it, each
        /// entry stored or deflated.
        /// </summary>
        static string MakePackage(Guid productId, bool stored, bool withIcon)
        {
            string path = Path.GetTempFileName();
            using (BinaryWriter writer = new BinaryWriter(new FileStream(path, FileMode.Create)))
            {
                WriteEntry(writer, "WMAppManifest.xml", Encoding.UTF8.GetBytes(String.Format(Manifest, productId.ToString("B"))), stored);
                if (withIcon)
                {
                    WriteEntry(writer, "ApplicationIcon.png", Icon, stored);
                }
                // Central directory signature, where the reader stops.
                writer.Write(0x02014b50);
            }
            return path;
        }

        /// <summary>
        /// Writes one local header and its data; the reader does not check the CRC, so it is left 0.
        /// </summary>
        static void WriteEntry(BinaryWriter writer, string name, byte[] data, bool stored)
        {
            MemoryStream packed = new MemoryStream();
            // Stored data goes straight into the buffer; otherwise a DeflateStream compresses into
            // it and must be disposed to flush its last block. ToArray still works on the closed
            // MemoryStream.
            using (Stream stream = stored ? (Stream)packed : new DeflateStream(packed, CompressionMode.Compress))
            {
                stream.Write(data, 0, data.Length);
            }
            byte[] packedData = packed.ToArray();
            // The fields follow the ZIP local header order: signature, version needed, flags,
            // method (0 stored, 8 deflate), a four-byte zero covering modification time and date,
            // CRC, compressed size, uncompressed size, name length and extra length.
            writer.Write(0x04034b50);
            writer.Write((ushort)20);
            writer.Write((ushort)0);
            writer.Write((ushort)(stored ? 0 : 8));
            writer.Write(0);
            writer.Write(0);
            writer.Write(packedData.Length);
            writer.Write(data.Length);
            writer.Write((ushort)name.Length);
            writer.Write((ushort)0);
            // Names are written as ASCII, so name.Length equals the byte count recorded as the
            // name length above.
            writer.Write(Encoding.ASCII.GetBytes(name));
            writer.Write(packedData);
        }
    }
}
