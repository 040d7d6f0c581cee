using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace SolriRel
{
    /// <summary>
    /// Installs several packages in turn on one device, leaving each of them stopped.
    /// </summary>
    public partial class Form2 : Form
    {
        public Form2()
        {
            InitializeComponent();
        }

        private void Form2_Load(object sender, EventArgs e)
        {
            deviceComboBox.Items.AddRange(Utils.GetDevices());
            deviceComboBox.SelectedIndex = 0;
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                foreach (string file in openFileDialog.FileNames)
                {
                    packageListView.Items.Add(file).SubItems.Add(String.Empty);
                }
            }
        }

        private void installButton_Click(object sender, EventArgs e)
        {
            List<string> packages = new List<string>();
            foreach (ListViewItem item in packageListView.Items)
            {
                item.SubItems[1].Text = String.Empty;
                packages.Add(item.Text);
            }
            Utils.DeviceInfo device = (Utils.DeviceInfo)deviceComboBox.SelectedItem;
            addButton.Enabled = false;
            installButton.Enabled = false;
            ThreadPool.QueueUserWorkItem(delegate { InstallAll(device, packages); });
        }

        /// <summary>
        /// Runs off the UI thread: installs the packages one after another, deletes each temp icon
        /// and shows each result in the list.
        /// </summary>
        private void InstallAll(Utils.DeviceInfo device, List<string> packages)
        {
            for (int i = 0; i < packages.Count; i++)
            {
                int index = i;
                Guid? guid = Utils.GetXapGuid(packages[index]);
                if (guid == null)
                {
                    ShowResult(index, "Not a valid package.");
                    continue;
                }
                Utils.DeployArguments args = new Utils.DeployArguments(device, guid.Value, Utils.ExtractIconFile(packages[index]), packages[index], delegate(Exception ex)
                {
                    ShowResult(index, ex == null ? "Installed." : ex.Message);
                });
                Exception error = null;
                try
                {
                    Utils.MultiInstallApplication(args.DeviceInfo, args.Guid, "NormalApp", args.Icon, args.Xap);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                if (args.Icon != null)
                {
                    File.Delete(args.Icon);
                }
                args.OnComplete(error);
            }
            BeginInvoke((MethodInvoker)delegate
            {
                addButton.Enabled = true;
                installButton.Enabled = true;
            });
        }

        private void ShowResult(int index, string result)
        {
            BeginInvoke((MethodInvoker)delegate
            {
                packageListView.Items[index].SubItems[1].Text = result;
            });
        }
    }
}
