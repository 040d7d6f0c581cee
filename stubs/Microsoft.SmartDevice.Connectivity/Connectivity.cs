// Stand-in for the Windows Phone SDK's device connectivity library, which needs a phone or the
// emulator. It holds one platform with two devices; a device keeps its installed applications on
// disk, one folder per product id under SmartDevice/<device id>/ in the system's temp folder.
using System;
using System.IO;

namespace Microsoft.SmartDevice.Connectivity
{
    public class ObjectId
    {
        private string id;

        public ObjectId(string id)
        {
            this.id = id;
        }

        public override string ToString()
        {
            return id;
        }
    }

    public class DatastoreManager
    {
        private Platform[] platforms = { new Platform() };

        public DatastoreManager(int localeId)
        {
        }

        public Platform[] GetPlatforms()
        {
            return platforms;
        }

        public Platform GetPlatform(ObjectId id)
        {
            return Array.Find(platforms, p => p.Id.ToString() == id.ToString());
        }
    }

    public class Platform
    {
        private Device[] devices = { new Device("Emulator", "Windows Phone Emulator"), new Device("Device", "Windows Phone Device") };

        public ObjectId Id
        {
            get
            {
                return new ObjectId("WindowsPhone");
            }
        }

        public Device[] GetDevices()
        {
            return devices;
        }

        public Device GetDevice(ObjectId id)
        {
            return Array.Find(devices, d => d.Id.ToString() == id.ToString());
        }
    }

    public class Device
    {
        private string id;
        private string name;
        private string folder;

        internal Device(string id, string name)
        {
            this.id = id;
            this.name = name;
            folder = Path.Combine(Path.GetTempPath(), "SmartDevice", id);
        }

        public ObjectId Id
        {
            get
            {
                return new ObjectId(id);
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public void Connect()
        {
            Directory.CreateDirectory(folder);
        }

        public bool IsApplicationInstalled(Guid productId)
        {
            return Directory.Exists(Path.Combine(folder, productId.ToString()));
        }

        public RemoteApplication GetApplication(Guid productId)
        {
            return new RemoteApplication(Path.Combine(folder, productId.ToString()));
        }

        /// <summary>
        /// Copies the package and its icon into the application's folder; the genre and instance
        /// id are not kept.
        /// </summary>
        public RemoteApplication InstallApplication(Guid productId, Guid instanceId, string genre, string iconPath, string xapPath)
        {
            string appFolder = Path.Combine(folder, productId.ToString());
            Directory.CreateDirectory(appFolder);
            File.Copy(xapPath, Path.Combine(appFolder, "Application.xap"), true);
            File.Copy(iconPath, Path.Combine(appFolder, "ApplicationIcon.png"), true);
            return new RemoteApplication(appFolder);
        }
    }

    public class RemoteApplication
    {
        private string folder;

        internal RemoteApplication(string folder)
        {
            this.folder = folder;
        }

        /// <summary>
        /// Marks the application as running with a file in its folder.
        /// </summary>
        public void Launch()
        {
            File.WriteAllText(Path.Combine(folder, "Running"), String.Empty);
        }

        public void TerminateRunningInstances()
        {
            File.Delete(Path.Combine(folder, "Running"));
        }

        public void Uninstall()
        {
            Directory.Delete(folder, true);
        }
    }
}
