/*
 * Shows metadata and images read from the package at Program.filepath and deploys it to the device
 * picked in the combo box. On load, the labels and pictures are filled from Utils, and each
 * extracted temp image becomes an in-memory image. A click disables the button and queues Deploy
 * on the thread pool with a DeployArguments bundle. OnDeployComplete then reports the result on
 * the UI thread and re-enables the button.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace SolriRel
{
    /// <summary>
    /// Shows the package given on the command line and deploys it to the chosen device.
    /// </summary>
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            titleLabel.Text = "Title: " + Utils.NameApp(Program.filepath);
            versionLabel.Text = "Version: " + Utils.VerApp(Program.filepath);
            authorLabel.Text = "Author: " + Utils.AuthorApp(Program.filepath);
            descriptionLabel.Text = Utils.DescriptionApp(Program.filepath);
            iconPictureBox.Image = LoadImage(Utils.ExtractIconFile(Program.filepath));
            gameIconPictureBox.Image = LoadImage(Utils.ExtractGameIconFile(Program.filepath));
            backgroundPictureBox.Image = LoadImage(Utils.ExtractGameBackGroundFile(Program.filepath));
            deviceComboBox.Items.AddRange(Utils.GetDevices());
            // Assumes GetDevices yields at least one device, since the first one is preselected.
            deviceComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Reads an image from a temp file that an Extract method returned, then deletes the file.
        /// </summary>
        private static Image LoadImage(string imageFile)
        {
            if (imageFile == null)
            {
                return null;
            }
            // Reading the whole file into memory lets it be deleted at once, because the image
            // then depends only on the MemoryStream and not on the file.
            byte[] image = File.ReadAllBytes(imageFile);
            File.Delete(imageFile);
            return Image.FromStream(new MemoryStream(image));
        }

        private void deployButton_Click(object sender, EventArgs e)
        {
            Guid? guid = Utils.GetXapGuid(Program.filepath);
            if (guid == null)
            {
                MessageBox.Show(this, "The file is not a valid package.", Text);
                return;
            }
            // The button stays disabled until OnDeployComplete, so a second click cannot queue
            // another deploy while this one runs.
            deployButton.Enabled = false;
            // ExtractIconFile makes a fresh temp icon here, and Deploy deletes it when it
            // finishes.
            Utils.DeployArguments args = new Utils.DeployArguments((Utils.DeviceInfo)deviceComboBox.SelectedItem, guid.Value, Utils.ExtractIconFile(Program.filepath), Program.filepath, OnDeployComplete);
            ThreadPool.QueueUserWorkItem(Deploy, args);
        }

        /// <summary>
        /// Runs off the UI thread: installs and launches the package, deletes the temp icon and
        /// hands the exception, or null, to OnComplete.
        /// </summary>
        private static void Deploy(object state)
        {
            Utils.DeployArguments args = (Utils.DeployArguments)state;
            Exception error = null;
            try
            {
                Utils.InstallApplication(args.DeviceInfo, args.Guid, "NormalApp", args.Icon, args.Xap);
            }
            catch (Exception ex)
            {
                // Catching every exception means OnComplete always runs, so the button is
                // re-enabled even when the install fails.
                error = ex;
            }
            if (args.Icon != null)
            {
                File.Delete(args.Icon);
            }
            args.OnComplete(error);
        }

        private void OnDeployComplete(Exception ex)
        {
            // OnComplete is called on a thread-pool thread, so BeginInvoke runs the update on the
            // UI thread that owns the controls without blocking the worker.
            BeginInvoke((MethodInvoker)delegate
            {
                deployButton.Enabled = true;
                MessageBox.Show(this, ex == null ? "The app was deployed and launched." : ex.Message, Text);
            });
        }
    }
}
