/*
 * Queues package files in a list, then installs them all on the chosen device in one background
 * run. The click handler copies the paths and the device on the UI thread, disables both buttons
 * and hands the work to a pool thread. Each result, and the final re-enabling, comes back through
 * BeginInvoke and is matched to its row by index.
 */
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
            // Preselects the first device so the install handler always has a SelectedItem to
            // cast; an empty device list would throw here.
            deviceComboBox.SelectedIndex = 0;
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                foreach (string file in openFileDialog.FileNames)
                {
                    // The empty second subitem gives every row a Result cell for SubItems[1];
                    // picking the same file twice adds two rows.
                    packageListView.Items.Add(file).SubItems.Add(String.Empty);
                }
            }
        }

        private void installButton_Click(object sender, EventArgs e)
        {
            // Paths are copied here so the worker thread never reads the ListView.
            List<string> packages = new List<string>();
            foreach (ListViewItem item in packageListView.Items)
            {
                item.SubItems[1].Text = String.Empty;
                packages.Add(item.Text);
            }
            Utils.DeviceInfo device = (Utils.DeviceInfo)deviceComboBox.SelectedItem;
            // Both buttons stay off until InstallAll ends, so no rows can be added mid-run and
            // each index passed to ShowResult still names its package.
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
                Guid? guid = Utils.GetXapGuid(packages[i]);
                // A package with no readable GUID is reported and skipped, with no install or icon
                // extraction.
                if (guid == null)
                {
                    ShowResult(i, "Not a valid package.");
                    continue;
                }
                string icon = Utils.ExtractIconFile(packages[i]);
                string result = "Installed.";
                try
                {
                    Utils.MultiInstallApplication(device, guid.Value, "NormalApp", icon, packages[i]);
                }
                catch (Exception ex)
                {
                    // A failed install shows the exception message as its result, and the loop
                    // goes on to the next package.
                    result = ex.Message;
                }
                if (icon != null)
                {
                    File.Delete(icon);
                }
                ShowResult(i, result);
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
