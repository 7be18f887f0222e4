using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZenriLor
{
    internal partial class ZenriLorForm : Form
    {
        /// <summary>
        /// The one main form, for the code that reaches it from elsewhere.
        /// </summary>
        internal static ZenriLorForm Self;

        /// <summary>
        /// Help text of each list item, by the item's text.
        /// </summary>
        private Dictionary<string, string> helpLookup = new Dictionary<string, string>();

        /// <summary>
        /// Whether each item of a list is done; a done item is drawn with the reportComplete brush.
        /// </summary>
        internal bool[] beforeListBoxComplete = new bool[5];
        internal bool[] afterListBoxComplete = new bool[2];
        internal bool[] createListBoxComplete = new bool[2];
        internal bool[] deliveryListBoxComplete = new bool[4];
        internal bool[] maintenanceListBoxComplete = new bool[11];

        private SolidBrush reportsBackgroundBrush2 = new SolidBrush(Color.White);
        private SolidBrush reportsBackgroundBrushSelected = new SolidBrush(Color.SteelBlue);
        private SolidBrush reportComplete = new SolidBrush(Color.PaleGreen);
        private SolidBrush reportsForegroundBrush = new SolidBrush(Color.Black);
        private SolidBrush reportsForegroundBrushSelected = new SolidBrush(Color.White);

        /// <summary>
        /// Last mouse position over a list at which its help text was shown.
        /// </summary>
        private int lastX = -1, lastY = -1;

        internal ZenriLorForm()
        {
            InitializeComponent();
            Self = this;
        }

        /// <summary>
        /// Fills the lists with their items and the help texts of the items.
        /// </summary>
        internal void Initialize()
        {
            createBackgroundTasks();
            beforeListBox.Items.AddRange(addListItems(new OfficeListItem[] {
                new OfficeListItem("Add Client", "Adds a client, the school or organization you photograph, with its name."),
                new OfficeListItem("Add Job", "Adds a photo job for a client. The job number you give it names the job everywhere in VelsaVia Office."),
                new OfficeListItem("Load Subject Info", "Loads the subject info file you received for a job: the id, name, grade and group of each subject to photograph."),
                new OfficeListItem("Job Packages", "Sets the photo packages offered for a job, from a package set or another job."),
                new OfficeListItem("Print Camera Cards", "Prints a camera card with a barcode for each subject of a job, to scan at the camera on photo day.")
            }));
            afterListBox.Items.AddRange(addListItems(new OfficeListItem[] {
                new OfficeListItem("Load Session Files", "Loads the photo session files (zip folders) made by the CapSure systems on photo day, and matches the photos to the job's subjects."),
                new OfficeListItem("Set Prepay Job Number", "Chooses the job that prepaid photo orders belong to.")
            }));
            createListBox.Items.AddRange(addListItems(new OfficeListItem[] {
                new OfficeListItem("Create Yearbook Media", "Creates the yearbook images and index files of a job's photos in the delivery folder."),
                new OfficeListItem("Create Order Batch", "Creates a batch of the job's photo orders to send to the lab.")
            }));
            deliveryListBox.Items.AddRange(addListItems(new OfficeListItem[] {
                new OfficeListItem("Order Upload Info File", "Writes the info file that goes with a job's photo order upload."),
                new OfficeListItem("Job Orders Info File", "Writes the info file of all the photo orders of a job."),
                new OfficeListItem("Print Photo ID Stickers", "Prints one photo ID sticker for each chosen subject of a job."),
                new OfficeListItem("Print Photo ID Sticker Sheets", "Prints sheets of photo ID stickers, as many of each as you choose, for the chosen subjects of a job.")
            }));
            maintenanceListBox.Items.AddRange(addListItems(new OfficeListItem[] {
                new OfficeListItem("Delete Job", "Deletes a job and all its subjects, photos, orders, order batches, customers and packages from the database."),
                new OfficeListItem("Job Status", "Shows the state of a job: subjects loaded and matched, photos and orders."),
                new OfficeListItem("Change Subject Info", "Changes the name, grade or group of a subject of a job."),
                new OfficeListItem("Maintain Package Sets", "Adds, changes and deletes the package sets that jobs take their packages from."),
                new OfficeListItem("Reprint Order Forms", "Prints again the order forms of a job's subjects."),
                new OfficeListItem("Reprint Batch Worksheet", "Prints again the worksheet of an order batch."),
                new OfficeListItem("Assign Printers", "Chooses the printer that prints each kind of form."),
                new OfficeListItem("Create Retake Index", "Writes the list of a job's subjects that have no photo yet, for retake day."),
                new OfficeListItem("Autocrop Photo Batch", "Crops each photo of a folder around the subject's face."),
                new OfficeListItem("Manually Crop Photos", "Crops the photos of a folder by hand."),
                new OfficeListItem("Tutorials", "Opens the VelsaVia Office tutorial videos.")
            }));
        }

        /// <summary>
        /// The texts of the items, each help text kept under its item's text.
        /// </summary>
        private string[] addListItems(OfficeListItem[] items)
        {
            List<string> texts = new List<string>();
            foreach (OfficeListItem item in items)
            {
                helpLookup[item.ToString()] = item.returnHelpText();
                texts.Add(item.ToString());
            }
            return texts.ToArray();
        }

        private IContainer components;
        private ListBox beforeListBox;
        private Label label1;
        private ListBox afterListBox;
        private Label label2;
        private ListBox createListBox;
        private Label label3;
        private ListBox deliveryListBox;
        private Label label4;
        private ListBox maintenanceListBox;
        private Label label5;
        private Button depositoryButton;
        private Button deliveryButton;
        private Button tutorialsButton;
        private Button capSureButton;
        private Button resourcesButton;
        private Button capSureSystemsButton;
        private Button uploadBatchButton;
        private Button paymentsButton;
        private CheckBox showHelpCheckBox;
        private RichTextBox helpTextBox;
        private Label helpLabel;
        private Button searchButton;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel prepayJobNumberStatusLabel;
        private ToolStripStatusLabel progressBarDescriptionLabel;
        private ToolStripProgressBar progressBar;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem officeMenuItem, registerToolStripMenuItem, billingToolStripMenuItem, generateCapSureInstallToolStripMenuItem;
        private ToolStripMenuItem toolsMenuItem, jpegTagReportMenuItem, picSureDayMenuItem;
        private ToolStripMenuItem testMenuItem, runTestCode1MenuItem, runTestCode2MenuItem, telrelixFixMenuItem;
        private OpenFileDialog openFileDialog;
        private ToolTip tt;

        private void InitializeComponent()
        {
            components = new Container();
            beforeListBox = new ListBox();
            label1 = new Label();
            afterListBox = new ListBox();
            label2 = new Label();
            createListBox = new ListBox();
            label3 = new Label();
            deliveryListBox = new ListBox();
            label4 = new Label();
            maintenanceListBox = new ListBox();
            label5 = new Label();
            depositoryButton = new Button();
            deliveryButton = new Button();
            tutorialsButton = new Button();
            capSureButton = new Button();
            resourcesButton = new Button();
            capSureSystemsButton = new Button();
            uploadBatchButton = new Button();
            paymentsButton = new Button();
            showHelpCheckBox = new CheckBox();
            helpTextBox = new RichTextBox();
            helpLabel = new Label();
            searchButton = new Button();
            statusStrip1 = new StatusStrip();
            prepayJobNumberStatusLabel = new ToolStripStatusLabel();
            progressBarDescriptionLabel = new ToolStripStatusLabel();
            progressBar = new ToolStripProgressBar();
            menuStrip1 = new MenuStrip();
            officeMenuItem = new ToolStripMenuItem();
            registerToolStripMenuItem = new ToolStripMenuItem();
            billingToolStripMenuItem = new ToolStripMenuItem();
            generateCapSureInstallToolStripMenuItem = new ToolStripMenuItem();
            toolsMenuItem = new ToolStripMenuItem();
            jpegTagReportMenuItem = new ToolStripMenuItem();
            picSureDayMenuItem = new ToolStripMenuItem();
            testMenuItem = new ToolStripMenuItem();
            runTestCode1MenuItem = new ToolStripMenuItem();
            runTestCode2MenuItem = new ToolStripMenuItem();
            telrelixFixMenuItem = new ToolStripMenuItem();
            openFileDialog = new OpenFileDialog();
            tt = new ToolTip(components);
            statusStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // label1
            // 
            label1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            label1.Location = new Point(12, 60);
            label1.Name = "label1";
            label1.Size = new Size(210, 24);
            label1.Text = "Before Photo Day";
            // 
            // beforeListBox
            // 
            beforeListBox.DrawMode = DrawMode.OwnerDrawFixed;
            beforeListBox.ItemHeight = 24;
            beforeListBox.DrawItem += new DrawItemEventHandler(beforeListBox_DrawItem);
            beforeListBox.MouseDoubleClick += new MouseEventHandler(beforeListBox_MouseDoubleClick_1);
            beforeListBox.SelectedIndexChanged += new EventHandler(beforeListBox_SelectedIndexChanged);
            beforeListBox.KeyDown += new KeyEventHandler(beforeListBox_KeyDown);
            beforeListBox.KeyPress += new KeyPressEventHandler(beforeListBox_KeyPress);
            beforeListBox.MouseMove += new MouseEventHandler(listBox_MouseMove);
            beforeListBox.MouseLeave += new EventHandler(beforeListBox_MouseLeave);
            beforeListBox.Location = new Point(12, 86);
            beforeListBox.Name = "beforeListBox";
            beforeListBox.Size = new Size(210, 270);
            // 
            // label2
            // 
            label2.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            label2.Location = new Point(232, 60);
            label2.Name = "label2";
            label2.Size = new Size(210, 24);
            label2.Text = "After Photo Day";
            // 
            // afterListBox
            // 
            afterListBox.DrawMode = DrawMode.OwnerDrawFixed;
            afterListBox.ItemHeight = 24;
            afterListBox.DrawItem += new DrawItemEventHandler(afterListBox_DrawItem);
            afterListBox.MouseDoubleClick += new MouseEventHandler(afterListBox_MouseDoubleClick_);
            afterListBox.SelectedIndexChanged += new EventHandler(afterListBox_SelectedIndexChanged);
            afterListBox.KeyDown += new KeyEventHandler(afterListBox_KeyDown);
            afterListBox.KeyPress += new KeyPressEventHandler(afterListBox_KeyPress);
            afterListBox.MouseMove += new MouseEventHandler(listBox_MouseMove);
            afterListBox.Location = new Point(232, 86);
            afterListBox.Name = "afterListBox";
            afterListBox.Size = new Size(210, 270);
            // 
            // label3
            // 
            label3.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            label3.Location = new Point(452, 60);
            label3.Name = "label3";
            label3.Size = new Size(210, 24);
            label3.Text = "Create";
            // 
            // createListBox
            // 
            createListBox.DrawMode = DrawMode.OwnerDrawFixed;
            createListBox.ItemHeight = 24;
            createListBox.DrawItem += new DrawItemEventHandler(createListBox_DrawItem);
            createListBox.MouseDoubleClick += new MouseEventHandler(createListBox_MouseDoubleClick_1);
            createListBox.SelectedIndexChanged += new EventHandler(createListBox_SelectedIndexChanged);
            createListBox.KeyDown += new KeyEventHandler(createListBox_KeyDown);
            createListBox.KeyPress += new KeyPressEventHandler(createListBox_KeyPress);
            createListBox.MouseMove += new MouseEventHandler(listBox_MouseMove);
            createListBox.Location = new Point(452, 86);
            createListBox.Name = "createListBox";
            createListBox.Size = new Size(210, 270);
            // 
            // label4
            // 
            label4.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            label4.Location = new Point(672, 60);
            label4.Name = "label4";
            label4.Size = new Size(210, 24);
            label4.Text = "Delivery";
            // 
            // deliveryListBox
            // 
            deliveryListBox.DrawMode = DrawMode.OwnerDrawFixed;
            deliveryListBox.ItemHeight = 24;
            deliveryListBox.DrawItem += new DrawItemEventHandler(deliveryListBox_DrawItem);
            deliveryListBox.MouseDoubleClick += new MouseEventHandler(deliveryListBox_MouseDoubleClick_1);
            deliveryListBox.SelectedIndexChanged += new EventHandler(deliveryListBox_SelectedIndexChanged);
            deliveryListBox.KeyDown += new KeyEventHandler(deliveryListBox_KeyDown);
            deliveryListBox.KeyPress += new KeyPressEventHandler(deliveryListBox_KeyPress);
            deliveryListBox.MouseMove += new MouseEventHandler(listBox_MouseMove);
            deliveryListBox.Location = new Point(672, 86);
            deliveryListBox.Name = "deliveryListBox";
            deliveryListBox.Size = new Size(210, 270);
            // 
            // label5
            // 
            label5.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            label5.Location = new Point(892, 60);
            label5.Name = "label5";
            label5.Size = new Size(210, 24);
            label5.Text = "Maintenance";
            // 
            // maintenanceListBox
            // 
            maintenanceListBox.DrawMode = DrawMode.OwnerDrawFixed;
            maintenanceListBox.ItemHeight = 24;
            maintenanceListBox.DrawItem += new DrawItemEventHandler(maintenanceListBox_DrawItem);
            maintenanceListBox.MouseDoubleClick += new MouseEventHandler(maintenanceListBox_MouseDoubleClick_1);
            maintenanceListBox.SelectedIndexChanged += new EventHandler(maintenanceListBox_SelectedIndexChanged);
            maintenanceListBox.KeyDown += new KeyEventHandler(maintenanceListBox_KeyDown);
            maintenanceListBox.KeyPress += new KeyPressEventHandler(maintenanceListBox_KeyPress);
            maintenanceListBox.MouseMove += new MouseEventHandler(listBox_MouseMove);
            maintenanceListBox.Location = new Point(892, 86);
            maintenanceListBox.Name = "maintenanceListBox";
            maintenanceListBox.Size = new Size(210, 270);
            // 
            // depositoryButton
            // 
            depositoryButton.Location = new Point(12, 369);
            depositoryButton.Name = "depositoryButton";
            depositoryButton.Size = new Size(130, 30);
            depositoryButton.Text = "Depository";
            depositoryButton.UseVisualStyleBackColor = true;
            depositoryButton.Click += new EventHandler(depositoryButton_Click);
            depositoryButton.MouseEnter += new EventHandler(depositoryButton_MouseEnter);
            depositoryButton.MouseLeave += new EventHandler(allButtons_MouseLeave);
            // 
            // deliveryButton
            // 
            deliveryButton.Location = new Point(150, 369);
            deliveryButton.Name = "deliveryButton";
            deliveryButton.Size = new Size(130, 30);
            deliveryButton.Text = "Delivery";
            deliveryButton.UseVisualStyleBackColor = true;
            deliveryButton.Click += new EventHandler(deliveryButton_Click);
            deliveryButton.MouseEnter += new EventHandler(deliveryButton_MouseEnter);
            deliveryButton.MouseLeave += new EventHandler(allButtons_MouseLeave);
            // 
            // tutorialsButton
            // 
            tutorialsButton.Location = new Point(288, 369);
            tutorialsButton.Name = "tutorialsButton";
            tutorialsButton.Size = new Size(130, 30);
            tutorialsButton.Text = "Tutorials";
            tutorialsButton.UseVisualStyleBackColor = true;
            tutorialsButton.Click += new EventHandler(tutorialsToolStripMenuItem_Click);
            tutorialsButton.MouseEnter += new EventHandler(tutorialsButton_MouseEnter);
            tutorialsButton.MouseLeave += new EventHandler(allButtons_MouseLeave);
            // 
            // capSureButton
            // 
            capSureButton.Location = new Point(426, 369);
            capSureButton.Name = "capSureButton";
            capSureButton.Size = new Size(130, 30);
            capSureButton.Text = "CapSure";
            capSureButton.UseVisualStyleBackColor = true;
            capSureButton.Click += new EventHandler(capSureButton_Click);
            capSureButton.MouseEnter += new EventHandler(capSureButton_MouseEnter);
            capSureButton.MouseLeave += new EventHandler(allButtons_MouseLeave);
            // 
            // resourcesButton
            // 
            resourcesButton.Location = new Point(564, 369);
            resourcesButton.Name = "resourcesButton";
            resourcesButton.Size = new Size(130, 30);
            resourcesButton.Text = "Resources";
            resourcesButton.UseVisualStyleBackColor = true;
            resourcesButton.Click += new EventHandler(resourcesButton_Click);
            resourcesButton.MouseEnter += new EventHandler(resourcesButton_MouseEnter);
            resourcesButton.MouseLeave += new EventHandler(allButtons_MouseLeave);
            // 
            // capSureSystemsButton
            // 
            capSureSystemsButton.Location = new Point(702, 369);
            capSureSystemsButton.Name = "capSureSystemsButton";
            capSureSystemsButton.Size = new Size(130, 30);
            capSureSystemsButton.Text = "CapSure Systems";
            capSureSystemsButton.UseVisualStyleBackColor = true;
            capSureSystemsButton.Click += new EventHandler(capSureSystemsButton_Click);
            capSureSystemsButton.MouseLeave += new EventHandler(allButtons_MouseLeave);
            // 
            // uploadBatchButton
            // 
            uploadBatchButton.Location = new Point(840, 369);
            uploadBatchButton.Name = "uploadBatchButton";
            uploadBatchButton.Size = new Size(130, 30);
            uploadBatchButton.Text = "Upload Batch";
            uploadBatchButton.UseVisualStyleBackColor = true;
            uploadBatchButton.Click += new EventHandler(uploadBatchButton_Click);
            uploadBatchButton.MouseLeave += new EventHandler(allButtons_MouseLeave);
            // 
            // paymentsButton
            // 
            paymentsButton.Location = new Point(978, 369);
            paymentsButton.Name = "paymentsButton";
            paymentsButton.Size = new Size(130, 30);
            paymentsButton.Text = "Payments";
            paymentsButton.UseVisualStyleBackColor = true;
            paymentsButton.Click += new EventHandler(paymentsButton_Click);
            paymentsButton.MouseLeave += new EventHandler(allButtons_MouseLeave);
            // 
            // showHelpCheckBox
            // 
            showHelpCheckBox.AutoSize = true;
            showHelpCheckBox.Location = new Point(12, 36);
            showHelpCheckBox.Name = "showHelpCheckBox";
            showHelpCheckBox.Text = "Show help";
            showHelpCheckBox.UseVisualStyleBackColor = true;
            showHelpCheckBox.CheckedChanged += new EventHandler(showHelpCheckBox_CheckedChanged);
            // 
            // helpLabel
            // 
            helpLabel.AutoSize = true;
            helpLabel.Location = new Point(12, 409);
            helpLabel.Name = "helpLabel";
            helpLabel.Text = "Help";
            helpLabel.Visible = false;
            // 
            // helpTextBox
            // 
            helpTextBox.Location = new Point(12, 426);
            helpTextBox.Name = "helpTextBox";
            helpTextBox.ReadOnly = true;
            helpTextBox.Size = new Size(1090, 80);
            helpTextBox.Visible = false;
            helpTextBox.ContentsResized += new ContentsResizedEventHandler(helpTextBox_ContentsResized);
            helpTextBox.TextChanged += new EventHandler(helpTextBox_TextChanged);
            // 
            // searchButton
            // 
            searchButton.Name = "searchButton";
            searchButton.Size = new Size(75, 23);
            searchButton.Text = "Search";
            searchButton.UseVisualStyleBackColor = true;
            searchButton.Visible = false;
            searchButton.Click += new EventHandler(searchButton_Click);
            // 
            // statusStrip1
            // 
            statusStrip1.Items.AddRange(new ToolStripItem[] { prepayJobNumberStatusLabel, progressBarDescriptionLabel, progressBar });
            statusStrip1.Name = "statusStrip1";
            // 
            // prepayJobNumberStatusLabel
            // 
            prepayJobNumberStatusLabel.Name = "prepayJobNumberStatusLabel";
            // 
            // progressBarDescriptionLabel
            // 
            progressBarDescriptionLabel.Name = "progressBarDescriptionLabel";
            progressBarDescriptionLabel.Visible = false;
            // 
            // progressBar
            // 
            progressBar.Name = "progressBar";
            progressBar.Size = new Size(300, 16);
            progressBar.Visible = false;
            // 
            // menuStrip1
            // 
            menuStrip1.Items.AddRange(new ToolStripItem[] { officeMenuItem, toolsMenuItem, testMenuItem });
            menuStrip1.Name = "menuStrip1";
            officeMenuItem.DropDownItems.AddRange(new ToolStripItem[] { registerToolStripMenuItem, billingToolStripMenuItem, generateCapSureInstallToolStripMenuItem });
            officeMenuItem.Text = "Office";
            registerToolStripMenuItem.Text = "Register";
            registerToolStripMenuItem.Click += new EventHandler(registerToolStripMenuItem_Click_1);
            billingToolStripMenuItem.Text = "Billing";
            billingToolStripMenuItem.Click += new EventHandler(billingToolStripMenuItem_Click);
            generateCapSureInstallToolStripMenuItem.Text = "Generate CapSure Install";
            generateCapSureInstallToolStripMenuItem.Click += new EventHandler(generateCapSureInstallToolStripMenuItem_Click);
            toolsMenuItem.DropDownItems.AddRange(new ToolStripItem[] { jpegTagReportMenuItem, picSureDayMenuItem });
            toolsMenuItem.Text = "Tools";
            jpegTagReportMenuItem.Text = "JPEG Tag Report";
            jpegTagReportMenuItem.Click += new EventHandler(jpegTagReportMenuItem_Click);
            picSureDayMenuItem.Text = "VelsaVia Day Website";
            picSureDayMenuItem.Click += new EventHandler(picSureDayMenuItem_Click);
            testMenuItem.DropDownItems.AddRange(new ToolStripItem[] { runTestCode1MenuItem, runTestCode2MenuItem, telrelixFixMenuItem });
            testMenuItem.Text = "Test";
            runTestCode1MenuItem.Text = "Run Test Code 1";
            runTestCode1MenuItem.Click += new EventHandler(runTestCode1MenuItem_Click);
            runTestCode2MenuItem.Text = "Run Test Code 2";
            runTestCode2MenuItem.Click += new EventHandler(runTestCode2MenuItem_Click);
            telrelixFixMenuItem.Text = "Telrelix Fix";
            telrelixFixMenuItem.Click += new EventHandler(telrelixFixMenuItem_Click);
            // 
            // openFileDialog
            // 
            openFileDialog.Filter = "JPEG files (*.jpg)|*.jpg|All files (*.*)|*.*";
            // 
            // ZenriLorForm
            // 
            ClientSize = new Size(1114, 545);
            Controls.Add(label1);
            Controls.Add(beforeListBox);
            Controls.Add(label2);
            Controls.Add(afterListBox);
            Controls.Add(label3);
            Controls.Add(createListBox);
            Controls.Add(label4);
            Controls.Add(deliveryListBox);
            Controls.Add(label5);
            Controls.Add(maintenanceListBox);
            Controls.Add(depositoryButton);
            Controls.Add(deliveryButton);
            Controls.Add(tutorialsButton);
            Controls.Add(capSureButton);
            Controls.Add(resourcesButton);
            Controls.Add(capSureSystemsButton);
            Controls.Add(uploadBatchButton);
            Controls.Add(paymentsButton);
            Controls.Add(showHelpCheckBox);
            Controls.Add(helpLabel);
            Controls.Add(helpTextBox);
            Controls.Add(statusStrip1);
            Controls.Add(menuStrip1);
            MainMenuStrip = menuStrip1;
            Resize += new EventHandler(ZenriLorForm_Resize);
            Name = "ZenriLorForm";
            StartPosition = FormStartPosition.Manual;
            Text = "VelsaVia Office";
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
