/*
 * Reads application packages (XAP files) and deploys them to devices. A XAP is opened as a ZIP
 * archive by ZipArchive, which walks the local file headers once through ZipArchiveFile.ReadHeader
 * and then hands out a readable stream for each entry. The manifest readers parse
 * WMAppManifest.xml from such a stream and return one attribute of its App element. The image
 * helpers copy an entry into a temporary file. Device listing and installation go through
 * Microsoft.SmartDevice.Connectivity, with DeviceInfo carrying the string ids between them and
 * DeployArguments bundling one deployment's inputs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.XPath;

static class Utils
{
    const string AppIconFileName = "ApplicationIcon.png";
    const string AppNode = "//App";
    /// <summary>
    /// Name of a resource embedded in this assembly, copied out whenever the requested image entry
    /// is missing from the package.
    /// </summary>
    const string DefaultAppIcon = "Microsoft.Phone.Tools.DefaultAppIcon.png";
    const string ProductIdNode = "ProductID";
    const string WMAppManifestFile = "WMAppManifest.xml";

    /// <summary>
    /// Copies ApplicationIcon.png out of the package into a new temporary file and returns its
    /// path; the file is not deleted here. If the entry is missing, the embedded default icon is
    /// copied instead. Any exception, including an unreadable package or a missing resource stream,
    /// gives null.
    /// </summary>
    internal static string ExtractIconFile(string xapPath)
    {
        try
        {
            using (FileStream xapFilestream = new FileStream(xapPath, FileMode.Open, FileAccess.Read))
            {
                // The archive indexes all headers at this point. The entry stream reads from
                // xapFilestream, so it must be fully copied before the using block closes that
                // stream.
                Stream icon = new ZipArchive(xapFilestream).GetFileStream(AppIconFileName);
                if (icon == null)
                {
                    icon = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(DefaultAppIcon);
                }

                // GetTempFileName creates an empty file, which FileMode.Create then overwrites.
                string iconFile = Path.GetTempFileName();
                using (FileStream iconFilestream = new FileStream(iconFile, FileMode.Create))
                {
                    icon.CopyTo(iconFilestream);
                }
                return iconFile;
            }
        }
        catch (Exception) { }
        return null;
    }
    /// <summary>
    /// Same steps as ExtractIconFile but for GameThumbnail.png, still falling back to the default
    /// application icon.
    /// </summary>
    internal static string ExtractGameIconFile(string xapPath)
    {
        try
        {
            using (FileStream xapFilestream = new FileStream(xapPath, FileMode.Open, FileAccess.Read))
            {
                Stream icon = new ZipArchive(xapFilestream).GetFileStream("GameThumbnail.png");
                if (icon == null)
                {
                    icon = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(DefaultAppIcon);
                }

                string iconFile = Path.GetTempFileName();
                using (FileStream iconFilestream = new FileStream(iconFile, FileMode.Create))
                {
                    icon.CopyTo(iconFilestream);
                }
                return iconFile;
            }
        }
        catch (Exception) { }
        return null;
    }
    /// <summary>
    /// Same steps for Background.png; the fallback is again the default application icon, not a
    /// background image.
    /// </summary>
    internal static string ExtractGameBackGroundFile(string xapPath)
    {
        try
        {
            using (FileStream xapFilestream = new FileStream(xapPath, FileMode.Open, FileAccess.Read))
            {
                Stream icon = new ZipArchive(xapFilestream).GetFileStream("Background.png");
                if (icon == null)
                {
                    icon = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(DefaultAppIcon);
                }

                string iconFile = Path.GetTempFileName();
                using (FileStream iconFilestream = new FileStream(iconFile, FileMode.Create))
                {
                    icon.CopyTo(iconFilestream);
                }
                return iconFile;
            }
        }
        catch (Exception) { }
        return null;
    }

    /// <summary>
    /// Returns the Title attribute of the first App element anywhere in WMAppManifest.xml. A
    /// package without the manifest, or a manifest without an App element, throws inside the try
    /// and gives null. An App element without Title gives an empty string, because
    /// XPathNavigator.GetAttribute returns String.Empty for a missing attribute.
    /// </summary>
    internal static string NameApp(string xapPath)
    {
        try
        {
            using (FileStream xapFilestream = new FileStream(xapPath, FileMode.Open, FileAccess.Read))
            {
                ZipArchive zip = new ZipArchive(xapFilestream);
                using (Stream WMAppManifest = zip.GetFileStream(WMAppManifestFile))
                {
                    XPathDocument xpdoc = new XPathDocument(WMAppManifest);
                    return xpdoc.CreateNavigator().SelectSingleNode(AppNode).GetAttribute("Title", String.Empty);
                }
            }
        }
        catch (Exception) { }
        return null;
    }

    /// <summary>
    /// Same manifest lookup for the Version attribute. Each of these readers reopens and re-parses
    /// the whole package on every call.
    /// </summary>
    internal static string VerApp(string xapPath)
    {
        try
        {
            using (FileStream xapFilestream = new FileStream(xapPath, FileMode.Open, FileAccess.Read))
            {
                ZipArchive zip = new ZipArchive(xapFilestream);
                using (Stream WMAppManifest = zip.GetFileStream(WMAppManifestFile))
                {
                    XPathDocument xpdoc = new XPathDocument(WMAppManifest);
                    return xpdoc.CreateNavigator().SelectSingleNode(AppNode).GetAttribute("Version", String.Empty);
                }
            }
        }
        catch (Exception) { }
        return null;
    }
    /// <summary>
    /// Same manifest lookup for the Author attribute.
    /// </summary>
    internal static string AuthorApp(string xapPath)
    {
        try
        {
            using (FileStream xapFilestream = new FileStream(xapPath, FileMode.Open, FileAccess.Read))
            {
                ZipArchive zip = new ZipArchive(xapFilestream);
                using (Stream WMAppManifest = zip.GetFileStream(WMAppManifestFile))
                {
                    XPathDocument xpdoc = new XPathDocument(WMAppManifest);
                    return xpdoc.CreateNavigator().SelectSingleNode(AppNode).GetAttribute("Author", String.Empty);
                }
            }
        }
        catch (Exception) { }
        return null;
    }
    /// <summary>
    /// Same manifest lookup for the Description attribute.
    /// </summary>
    internal static string DescriptionApp(string xapPath)
    {
        try
        {
            using (FileStream xapFilestream = new FileStream(xapPath, FileMode.Open, FileAccess.Read))
            {
                ZipArchive zip = new ZipArchive(xapFilestream);
                using (Stream WMAppManifest = zip.GetFileStream(WMAppManifestFile))
                {
                    XPathDocument xpdoc = new XPathDocument(WMAppManifest);
                    return xpdoc.CreateNavigator().SelectSingleNode(AppNode).GetAttribute("Description", String.Empty);
                }
            }
        }
        catch (Exception) { }
        return null;
    }

    /// <summary>
    /// Lists every device of every platform known to the local datastore as one flat array. The ids
    /// are kept as strings so that the install methods can rebuild ObjectId values from them. The
    /// result is an empty array when there are no devices; exceptions from the datastore are not
    /// caught.
    /// </summary>
    internal static DeviceInfo[] GetDevices()
    {
        List<DeviceInfo> deviceInfos = new List<DeviceInfo>();

        Microsoft.SmartDevice.Connectivity.DatastoreManager dsm = new Microsoft.SmartDevice.Connectivity.DatastoreManager(1033);

        foreach (Microsoft.SmartDevice.Connectivity.Platform p in dsm.GetPlatforms())
        {
            foreach (Microsoft.SmartDevice.Connectivity.Device d in p.GetDevices())
            {
                deviceInfos.Add(new DeviceInfo(p.Id.ToString(), d.Id.ToString(), d.Name));

            }
        }

        return deviceInfos.ToArray();
    }

    /// <summary>
    /// Parses the App element's ProductID attribute as a Guid. A missing or malformed value makes
    /// the Guid constructor throw, so the caller gets null instead of an exception.
    /// </summary>
    internal static Guid? GetXapGuid(string xapPath)
    {
        try
        {
            using (FileStream xapFilestream = new FileStream(xapPath, FileMode.Open, FileAccess.Read))
            {
                ZipArchive zip = new ZipArchive(xapFilestream);
                using (Stream WMAppManifest = zip.GetFileStream(WMAppManifestFile))
                {
                    XPathDocument xpdoc = new XPathDocument(WMAppManifest);
                    return new Guid(xpdoc.CreateNavigator().SelectSingleNode(AppNode).GetAttribute(ProductIdNode, String.Empty));
                }
            }
        }
        catch (Exception) { }
        return null;
    }


    /// <summary>
    /// Connects to the device named by deviceInfo. It removes any installed copy with the same
    /// product id after stopping that copy's running instances, then installs the XAP with appGuid
    /// as both product and instance id and launches it. Failures from the connectivity API reach
    /// the caller.
    /// </summary>
    internal static Microsoft.SmartDevice.Connectivity.RemoteApplication InstallApplication(DeviceInfo deviceInfo, Guid appGuid, string applicationGenre, string iconFile, string xapFile)
    {
        Microsoft.SmartDevice.Connectivity.DatastoreManager dsm = new Microsoft.SmartDevice.Connectivity.DatastoreManager(1033);
        Microsoft.SmartDevice.Connectivity.Device d = dsm.GetPlatform(new Microsoft.SmartDevice.Connectivity.ObjectId(deviceInfo.PlatformId)).GetDevice(new Microsoft.SmartDevice.Connectivity.ObjectId(deviceInfo.DeviceId));


        // The connection must be open before the installed check, the uninstall and the install.
        d.Connect();

        // Uninstalling first lets a package that is already on the device be deployed again under
        // the same guid.
        if (d.IsApplicationInstalled(appGuid))
        {
            Microsoft.SmartDevice.Connectivity.RemoteApplication application = d.GetApplication(appGuid);
            application.TerminateRunningInstances();
            application.Uninstall();
        }

        Microsoft.SmartDevice.Connectivity.RemoteApplication newApplication = d.InstallApplication(appGuid, appGuid, applicationGenre, iconFile, xapFile);

        newApplication.Launch();

        return newApplication;



    }

    /// <summary>
    /// Same as InstallApplication, except that the new application is not launched.
    /// </summary>
    internal static Microsoft.SmartDevice.Connectivity.RemoteApplication MultiInstallApplication(DeviceInfo deviceInfo, Guid appGuid, string applicationGenre, string iconFile, string xapFile)
    {
        Microsoft.SmartDevice.Connectivity.DatastoreManager dsm = new Microsoft.SmartDevice.Connectivity.DatastoreManager(1033);
        Microsoft.SmartDevice.Connectivity.Device d = dsm.GetPlatform(new Microsoft.SmartDevice.Connectivity.ObjectId(deviceInfo.PlatformId)).GetDevice(new Microsoft.SmartDevice.Connectivity.ObjectId(deviceInfo.DeviceId));


        d.Connect();

        if (d.IsApplicationInstalled(appGuid))
        {
            Microsoft.SmartDevice.Connectivity.RemoteApplication application = d.GetApplication(appGuid);
            application.TerminateRunningInstances();
            application.Uninstall();
        }

        Microsoft.SmartDevice.Connectivity.RemoteApplication newApplication = d.InstallApplication(appGuid, appGuid, applicationGenre, iconFile, xapFile);

        return newApplication;



    }

    /// <summary>
    /// Holds one device's name together with its platform and device ids in string form, as
    /// GetDevices produces them and the install methods read them.
    /// </summary>
    internal class DeviceInfo
    {
        private string _DeviceId;
        private string _DeviceName;
        private string _PlatformId;

        internal DeviceInfo(string platformId, string deviceId, string deviceName)
        {
            PlatformId = platformId;
            DeviceId = deviceId;
            DeviceName = deviceName;
        }

        /// <summary>
        /// Returning the name makes the object appear as the device name wherever it is turned into
        /// text.
        /// </summary>
        public override string ToString()
        {
            return DeviceName;
        }
        internal string DeviceId
        {
            get
            {
                return _DeviceId;
            }
            set
            {
                _DeviceId = value;
            }
        }
        internal string DeviceName
        {
            get
            {
                return _DeviceName;
            }
            set
            {
                _DeviceName = value;
            }
        }
        internal string PlatformId
        {
            get
            {
                return _PlatformId;
            }
            set
            {
                _PlatformId = value;
            }
        }
    }
    /// <summary>
    /// Minimal ZIP reader. It indexes entries by scanning local file headers from the stream's
    /// current position and never reads the central directory.
    /// </summary>
    internal class ZipArchive
    {
        System.IO.FileStream stream;
        List<ZipArchiveFile> fileList = new List<ZipArchiveFile>();
        internal ZipArchive(System.IO.FileStream stream)
        {
            this.stream = stream;

            // ReadHeader returns null at the first record that is not a local file header, such as
            // the start of the central directory, and that ends the scan. The scan starts wherever
            // the stream stands, so it needs a freshly opened stream.
            ZipArchiveFile file = ZipArchiveFile.ReadHeader(stream);
            while (file != null)
            {
                fileList.Add(file);
                file = ZipArchiveFile.ReadHeader(stream);
            }
        }

        /// <summary>
        /// Names are compared without regard to case, so "applicationicon.png" finds
        /// "ApplicationIcon.png". The first match wins, and no match returns null. Names are
        /// compared as stored, so an entry inside a folder has to be asked for by its full path.
        /// </summary>
        internal Stream GetFileStream(string filename)
        {
            foreach (ZipArchiveFile file in fileList)
            {
                if (String.Compare(file.Name, filename, true) == 0)
                {
                    return file.GetUncompressedStream(stream);
                }
            }
            return null;
        }
    }
    /// <summary>
    /// Bundles the inputs of one deployment: the target device, the product guid, the icon and XAP
    /// paths, and a callback that takes an Exception.
    /// </summary>
    internal class DeployArguments
    {
        private DeviceInfo _DeviceInfo;
        private Guid _Guid;
        private string _Icon;
        private OnCompleteAction _OnComplete;
        private string _Xap;
        internal delegate void OnCompleteAction(Exception ex);
        internal DeployArguments(DeviceInfo deviceInfo, Guid guid, string icon, string xap, OnCompleteAction onComplete)
        {
            this.DeviceInfo = deviceInfo;
            this.Guid = guid;
            this.Icon = icon;
            this.Xap = xap;
            this.OnComplete = onComplete;
        }

        internal DeviceInfo DeviceInfo
        {
            get
            {
                return _DeviceInfo;
            }
            set
            {
                _DeviceInfo = value;
            }
        }
        internal Guid Guid
        {
            get
            {
                return _Guid;
            }
            set
            {
                _Guid = value;
            }
        }
        internal string Icon
        {
            get
            {
                return _Icon;
            }
            set
            {
                _Icon = value;
            }

        }
        internal OnCompleteAction OnComplete
        {
            get
            {
                return _OnComplete;
            }
            set
            {
                _OnComplete = value;
            }

        }

        internal string Xap
        {
            get
            {
                return _Xap;
            }
            set
            {
                _Xap = value;
            }
        }
    }

    /// <summary>
    /// One entry found by ReadHeader: its name, compression method, compressed size and the
    /// absolute offset where its data starts.
    /// </summary>
    internal class ZipArchiveFile
    {

        ushort compressMethod;
        long dataPosition;
        uint compressedSize;

        ZipArchiveFile() { }

        string _Name;
        internal string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        /// <summary>
        /// Moves the shared archive stream to the entry's data and wraps it. Every entry reads from
        /// the same underlying stream, so only one returned stream should be read at a time, and a
        /// later call moves the position under an earlier one. Methods other than 0 and 8 return
        /// null.
        /// </summary>
        internal Stream GetUncompressedStream(Stream zipStream)
        {
            zipStream.Seek(dataPosition, SeekOrigin.Begin);

            switch (compressMethod)
            {
                case 0:
                    // Stored entries are read out up to their compressed size, so a reader stops at
                    // the end of the entry.
                    return new MemoryStream(new BinaryReader(zipStream).ReadBytes((int)compressedSize));
                // Deflate: the returned stream decompresses directly from the archive stream,
                // starting at the entry's offset.
                case 8:
                    return new DeflateStream(zipStream, CompressionMode.Decompress);
            }
            return null;
        }

        /// <summary>
        /// Reads one local file header at the current position, field by field in ZIP order, and
        /// leaves the position at the next record.
        /// </summary>
        internal static ZipArchiveFile ReadHeader(FileStream stream)
        {

            BinaryReader reader = new BinaryReader(stream);

            // Local file header signature; anything else ends the scan.
            if (reader.ReadUInt32() != 0x04034b50)
            {
                return null;
            }

            ZipArchiveFile file = new ZipArchiveFile();

            // Fields that are never used are still read, so that the reader moves past them in
            // order.
            ushort versionNeeded = reader.ReadUInt16(); //2 bytes
            ushort generalPurposeFlags = reader.ReadUInt16(); //2 bytes

            file.compressMethod = reader.ReadUInt16(); //2 bytes
            ushort modificationTime = reader.ReadUInt16();
            ushort modificationDate = reader.ReadUInt16();
            uint crc32 = reader.ReadUInt32();
            uint compressedSize = reader.ReadUInt32();
            uint unCompressedSize = reader.ReadUInt32();
            ushort fileNameLength = reader.ReadUInt16();
            ushort extraFieldLength = reader.ReadUInt16();
            file.Name = System.Text.Encoding.UTF8.GetString(reader.ReadBytes(fileNameLength));
            byte[] extraField = reader.ReadBytes(extraFieldLength);

            // Data starts right after the name and the extra field. For a header at offset 0 with
            // a 19-byte name and no extra field, the 30-byte fixed part gives 30 + 19 = 49.
            file.dataPosition = reader.BaseStream.Position;
            file.compressedSize = compressedSize;

            // Skipping compressedSize bytes lands on the next record, so the scan reads headers
            // only and never the entry data.
            reader.BaseStream.Seek(compressedSize, SeekOrigin.Current);

            return file;
        }

    }
}
