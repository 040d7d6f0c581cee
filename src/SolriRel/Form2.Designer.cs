namespace SolriRel
{
    partial class Form2
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.addButton = new System.Windows.Forms.Button();
            this.packageListView = new System.Windows.Forms.ListView();
            this.packageColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.resultColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.deviceComboBox = new System.Windows.Forms.ComboBox();
            this.installButton = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // addButton
            // 
            this.addButton.Location = new System.Drawing.Point(12, 12);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(120, 23);
            this.addButton.Text = "Add packages...";
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // packageListView
            // 
            this.packageListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.packageColumnHeader,
            this.resultColumnHeader});
            this.packageListView.Location = new System.Drawing.Point(12, 41);
            this.packageListView.Name = "packageListView";
            this.packageListView.Size = new System.Drawing.Size(520, 200);
            this.packageListView.View = System.Windows.Forms.View.Details;
            // 
            // packageColumnHeader
            // 
            this.packageColumnHeader.Text = "Package";
            this.packageColumnHeader.Width = 300;
            // 
            // resultColumnHeader
            // 
            this.resultColumnHeader.Text = "Result";
            this.resultColumnHeader.Width = 200;
            // 
            // deviceComboBox
            // 
            this.deviceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.deviceComboBox.Location = new System.Drawing.Point(12, 253);
            this.deviceComboBox.Name = "deviceComboBox";
            this.deviceComboBox.Size = new System.Drawing.Size(260, 21);
            // 
            // installButton
            // 
            this.installButton.Location = new System.Drawing.Point(282, 252);
            this.installButton.Name = "installButton";
            this.installButton.Size = new System.Drawing.Size(100, 23);
            this.installButton.Text = "Install";
            this.installButton.Click += new System.EventHandler(this.installButton_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "Windows Phone packages (*.xap)|*.xap";
            this.openFileDialog.Multiselect = true;
            // 
            // Form2
            // 
            this.ClientSize = new System.Drawing.Size(544, 287);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.packageListView);
            this.Controls.Add(this.deviceComboBox);
            this.Controls.Add(this.installButton);
            this.Name = "Form2";
            this.Text = "SolriRel";
            this.Load += new System.EventHandler(this.Form2_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button addButton;
        private System.Windows.Forms.ListView packageListView;
        private System.Windows.Forms.ColumnHeader packageColumnHeader;
        private System.Windows.Forms.ColumnHeader resultColumnHeader;
        private System.Windows.Forms.ComboBox deviceComboBox;
        private System.Windows.Forms.Button installButton;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
    }
}
