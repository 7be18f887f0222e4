/*
 * Reads the typed key and name, decodes them through CapSureKey.DecodeCapSureKey and shows the
 * result. On success it stores the id and tag in saved settings and CapSureConfig, then closes.
 */
using System;
using System.Windows.Forms;

namespace CapSure
{
	public partial class VelsaViaActivation : Form
	{
		public VelsaViaActivation()
		{
			InitializeComponent();
		}

		private void button_DecodeKey_Click(object sender, EventArgs e)
		{
			bool nameOkay;
			int id;
			string tag;
			int photoId;

			// decoding test cases
			bool decodingOkay = CapSureKey.DecodeCapSureKey(textBox_DecodingKey.Text, textBox_DecodingName.Text,
				out nameOkay, out id, out tag, out photoId);

			textBox_DecodingKeyOkay.Text = decodingOkay.ToString();

			// A key that decodes but fails the name check counts as a failure, so nothing is
			// saved.
			if (!decodingOkay || !nameOkay)
			{
				textBox_DecodingNameOkay.Text = "N/A";
				textBox_DecodingId.Text = "N/A";
				textBox_DecodingTag.Text = "N/A";
				textBox_DecodingPhotoId.Text = "N/A";
			}
			else
			{
				textBox_DecodingNameOkay.Text = nameOkay.ToString();
				textBox_DecodingId.Text = id.ToString();
				textBox_DecodingTag.Text = tag;
				// A photo id of zero shows as an empty box.
				textBox_DecodingPhotoId.Text = (photoId == 0) ? "" : photoId.ToString();
				Properties.Settings.Default.CapSureKeyVerify = true;
				Properties.Settings.Default.CapSureId = id;
				CapSureConfig.CapSureOrdinal = id;
				CapSureConfig.CapSureId = tag;
				// Set before Close so the FormClosing handler sees a verified install and does not
				// exit.
				CapSureConfig.IsInstallVerified = true;
				Properties.Settings.Default.Save();
				this.Close();
			}
		}

		private void textBox_DecodingKey_TextChanged(object sender, EventArgs e)
		{
			// Clears stale decoded values when the key changes; the key-okay and photo id boxes
			// keep theirs.
			textBox_DecodingNameOkay.Text = "";
			textBox_DecodingId.Text = "";
			textBox_DecodingTag.Text = "";
		}

		private void PicSureActivation_Load(object sender, EventArgs e)
		{

		}

		private void PicSureActivation_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing the dialog without a verified installation ends the whole application. Application.Exit
			// closes this dialog again (Mono raises FormClosing once more), which must not exit a second time.
			if( CapSureConfig.IsInstallVerified == false && e.CloseReason != CloseReason.ApplicationExitCall )
				Application.Exit();
		}
	}
}
