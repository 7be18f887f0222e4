/*
 * Shows a borderless modal prompt for a subject id and turns keystrokes into a result the caller
 * reads back. Because KeyPreview is set, OnKeyDown sees every key before the entry box does. Enter
 * with non-empty text closes with DialogResult.Yes and fills BarcodeNumber. Escape closes with
 * Cancel, but only when allowed. Go-back, reprint and exit all close with DialogResult.No, and
 * ReturnStatus tells them apart.
 */
#define DEBUG

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Timers;

namespace PicSure {
    public class PicSureBarcodeDialog: Form {
        bool escapeOkay;    // okay to exit in imaging mode
        bool goBackOkay;    // okay to go back to imaging mode

	string barcodeNumber = "";
	/// <summary>
	/// Null until a go-back, reprint or exit key sets it. Those three share DialogResult.No, so
	/// this string is the only way to distinguish them.
	/// </summary>
	string returnStatus;

	private Label labelDescription;
	private Label labelErrorMessage;
	private Label label1;
	private PicSureBarcodeTextBox textBoxBarcodeEntry;
	private IContainer components = null;

	public string BarcodeNumber { 
	    get { return barcodeNumber; }
	}

	public string ReturnStatus {
	    get { return returnStatus; }
	}

	class PicSureBarcodeTextBox : TextBox {
	    /// <summary>
	    /// Shift-Tab is treated as an input key so that the dialog receives it
	    /// instead of moving the focus.
	    /// </summary>
	    /// <param name="keyData"></param>
	    /// <returns></returns>
	    protected override bool IsInputKey(Keys keyData) {
                 // Keys.Back | Keys.LButton has the numeric value of Keys.Tab, so this test
                 // matches Shift+Tab.
                 if (keyData == (Keys.Shift | Keys.Back | Keys.LButton))
		       return true;

                 return base.IsInputKey(keyData);
	    }
	}

	public PicSureBarcodeDialog(bool escapeOkay,bool goBackOkay) {
	    InitializeComponent();
	    this.escapeOkay = escapeOkay;
	    this.goBackOkay = goBackOkay;

	    // The logo is one shared control. Adding it here makes this form its parent and takes it
	    // from any form that held it before.
	    this.Controls.Add(PicSureCommon.PicSureSmallLogo);

	    PicSureCommon.PicSureSmallLogo.Location = new Point((Width - PicSureCommon.PicSureSmallLogo.Width) / 2, 20);

	    PicSureCommon.PicSureSmallLogo.Visible = true;
	}

	protected override void Dispose(bool disposing) {
	    if (disposing && components != null) {
		components.Dispose();
	    }
	    base.Dispose(disposing);
	}

	private void InitializeComponent() {
	    labelDescription = new Label();
	    labelErrorMessage = new Label();
	    label1 = new Label();
	    textBoxBarcodeEntry = new PicSureBarcodeTextBox();
	    this.SuspendLayout();
	    //
	    // labelDescription
	    //
	    labelDescription.AutoSize = true;
	    labelDescription.Font = new Font("Microsoft Sans Serif", 16F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
	    labelDescription.ForeColor = Color.FromArgb(0, 192, 192);
	    labelDescription.Location = new Point(87, 99);
	    labelDescription.Name = "labelDescription";
	    labelDescription.Size = new Size(376, 52);
	    labelDescription.TabIndex = 0;
	    labelDescription.Text = "Enter subject id number.\nUse barcode scanner or keyboard.";
	    labelDescription.TextAlign = ContentAlignment.MiddleCenter;
	    labelDescription.Click += new EventHandler(labelDescription_Click);
	    //
	    // labelErrorMessage
	    //
	    labelErrorMessage.AutoSize = true;
	    labelErrorMessage.Font = new Font("Microsoft Sans Serif", 18F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
	    labelErrorMessage.ForeColor = Color.Red;
	    labelErrorMessage.Location = new Point(119, 256);
	    labelErrorMessage.Name = "labelErrorMessage";
	    labelErrorMessage.Size = new Size(0, 29);
	    labelErrorMessage.TabIndex = 2;
	    //
	    // label1
	    //
	    label1.AutoSize = true;
	    label1.Font = new Font("Microsoft Sans Serif", 22F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
	    label1.ForeColor = Color.FromArgb(0, 192, 192);
	    label1.Location = new Point(12, 272);
	    label1.Name = "label1";
	    label1.Size = new Size(527, 72);
	    label1.TabIndex = 3;
	    label1.Text = "Press Alt-R to Reprint\nPress Alt-X to End Session and Exit";
	    label1.TextAlign = ContentAlignment.TopCenter;
	    //
	    // textBoxBarcodeEntry
	    //
	    textBoxBarcodeEntry.Font = new Font("Microsoft Sans Serif", 20F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
	    textBoxBarcodeEntry.Location = new Point(168, 180);
	    textBoxBarcodeEntry.MaxLength = 12;
	    textBoxBarcodeEntry.Name = "textBoxBarcodeEntry";
	    textBoxBarcodeEntry.Size = new Size(214, 38);
	    textBoxBarcodeEntry.TabIndex = 1;
	    textBoxBarcodeEntry.TextChanged += new EventHandler(textBoxBarcodeEntry_TextChanged);
	    //
	    // PicSureBarcodeDialog
	    //
	    AutoScaleBaseSize = new Size(14, 34);
	    this.BackColor = Color.Blue;
	    ClientSize = new Size(550, 358);
	    this.Controls.Add(textBoxBarcodeEntry);
	    this.Controls.Add(label1);
	    this.Controls.Add(labelErrorMessage);
	    this.Controls.Add(labelDescription);
	    this.Font = new Font("Microsoft Sans Serif", 22F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
	    FormBorderStyle = FormBorderStyle.None;
	    KeyPreview = true;
	    MaximizeBox = false;
	    MinimizeBox = false;
	    this.Name = "PicSureBarcodeDialog";
	    ShowInTaskbar = false;
	    StartPosition = FormStartPosition.CenterParent;
	    Load += new EventHandler(PicSureBarcodeDialog_Load);
	    this.Leave += new EventHandler(OnLeave_PicSureForm);
	    this.ResumeLayout(false);
	    this.PerformLayout();
	}

	protected override void OnKeyDown(KeyEventArgs e) {
	    switch (e.KeyData) {
	      case Keys.Escape:
		if (escapeOkay) {
              	   e.Handled = true;
              	   // Setting DialogResult closes a modal form. With escapeOkay false the key is
              	   // ignored and the dialog stays open.
              	   DialogResult = DialogResult.Cancel;
		}
		break;

	      case Keys.Shift | Keys.Back | Keys.LButton:
		if (goBackOkay) {
		   e.Handled = true;
              	   DialogResult = DialogResult.No;
		   returnStatus = "GoBack";
		}
		break;

	      case Keys.R|Keys.Control:
	      case Keys.R|Keys.Alt:
              	e.Handled = true;
              	DialogResult = DialogResult.No;
		returnStatus = "Reprint";
		break;

	      case Keys.X|Keys.Control:
	      case Keys.X|Keys.Alt:
              	e.Handled = true;
              	DialogResult = DialogResult.No;
		returnStatus = "Exit";
		break;

	      case Keys.Return:

		// Trailing ] } \ | characters are stripped, so an entry of "12345]" yields "12345". Empty
		// input leaves the dialog open.
		barcodeNumber = textBoxBarcodeEntry.Text.TrimEnd(new char[] {']', '}', '\\', '|'});
		if (barcodeNumber != "") {
		    e.Handled = true;
		    DialogResult = DialogResult.Yes;
		}
		break;

	      case Keys.Alt|Keys.F4:
		e.Handled = true;	// inhibit ALT-F4 key processing in picsure control
		break;
	    }
	}

	private void SetErrorMessage(string errorMessage) {
	    labelErrorMessage.Text = errorMessage;
	    // Recentres the label after its text changes. AutoSize has already resized it, so Width
	    // reflects the new text.
	    labelErrorMessage.Left = (this.Width- labelErrorMessage.Width) / 2;
	}

	private void PicSureBarcodeDialog_Load(object sender, EventArgs e) {

	}

	private void labelDescription_Click(object sender, EventArgs e) {

	}

	private void textBoxBarcodeEntry_TextChanged(object sender, EventArgs e) {

	}

	private void OnLeave_PicSureForm(object sender, EventArgs e) {
	    MessageBox.Show("PicSure lost focus.");
	}
    }
}
