/*
 * Shows a checkout form that lists the purchase's charges plus a computed tax line, lets the user
 * pick, add or remove a saved billing card, and sends a charge for the purchase total to the
 * selected card. The card selection lives in static fields shared by every instance: the load
 * handler fills the card list, the cardSelected setter keeps one card marked, and the payment, add
 * and remove handlers read or replace the selected card. The load handler needs paymentDetails, so
 * only the constructor that takes a payment supplies what loading reads.
 */
using VelsaVia.DataObjects;
using ZenriLor.Controls;
using ZenriLor.Properties;
using VelsaViaClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ChargeInfo = ZenriLor.Controls.ChargeInfo;

namespace ZenriLor.Dialogs
{
	public class PicSureCheckoutDialog : Form
	{
		internal PicSureCheckoutDialog(PaymentDetails payment)
		{
			this.InitializeComponent();
			this.billingEntries = PicSureDatabase.GetBillingEntries();
			this.paymentDetails = payment;
		}

		internal PicSureCheckoutDialog()
		{
			this.InitializeComponent();
			this.billingEntries = PicSureDatabase.GetBillingEntries();
		}

		/// <summary>
		/// Storing the new card, then clearing IsSelected on every other tracked card, keeps at
		/// most one card in cardList marked as selected.
		/// </summary>
		internal static CardDisplay cardSelected
		{
			set
			{
				PicSureCheckoutDialog.selectedCard = value;
				foreach (CardDisplay cardDisplay in PicSureCheckoutDialog.cardList)
				{
					if (!cardDisplay.Equals(PicSureCheckoutDialog.selectedCard))
					{
						cardDisplay.IsSelected = false;
					}
				}
			}
		}

		private void PicSureCheckoutDialog_Load(object sender, EventArgs e)
		{
			// Item totals are summed as double to derive tax; for example, items of 10.00 and
			// 15.00 give 25.00, and a tax line of 2.00.
			double itemsTotal = 0.0;
			foreach (PaymentDetails.Item item in this.paymentDetails.Items)
			{
				ChargeInfo chargeInfo = new ChargeInfo(item);
				this.chargesPanel.Controls.Add(chargeInfo);
				itemsTotal += (double)item.TotalPrice;
			}
			ChargeInfo taxInfo = new ChargeInfo();
			taxInfo.name = "Tax";
			taxInfo.qty = 0;
			taxInfo.unitPrice = decimal.Zero;
			taxInfo.totalPrice = (decimal)(itemsTotal * 0.08);
			taxInfo.set_ChargeInfo();
			this.chargesPanel.Controls.Add(taxInfo);
			// The displayed total comes from TotalPurchase and is not recomputed from the rows
			// above.
			this.FinalTotal.Text = Utility.decimalToUSD(this.paymentDetails.TotalPurchase);
			int entryCount = this.billingEntries.Count();
			if (entryCount > 0)
			{
				for (int i = 0; i < entryCount; i++)
				{
					// When no default card is stored, the first entry becomes the default before
					// the comparison, so one card starts selected.
					if (PicSureDatabase.GetDefaultCard().Count() == 0)
					{
						PicSureDatabase.SetDefaultCard(this.billingEntries[0].BillingEntryKey);
					}
					if (PicSureDatabase.GetDefaultCard().First().BillingEntryKey == this.billingEntries[i].BillingEntryKey)
					{
						CardDisplay cardDisplay = new CardDisplay(this.billingEntries[i], true);
						this.cardsPanel.Controls.Add(cardDisplay);
						PicSureCheckoutDialog.selectedCard = cardDisplay;
						PicSureCheckoutDialog.cardList.Add(cardDisplay);
					}
					else
					{
						CardDisplay cardDisplay = new CardDisplay(this.billingEntries[i]);
						this.cardsPanel.Controls.Add(cardDisplay);
						PicSureCheckoutDialog.cardList.Add(cardDisplay);
					}
				}
			}
			else
			{
				// With no saved entries there is nothing to charge, and the null value makes the
				// payment handler ask for a card.
				PicSureCheckoutDialog.selectedCard = null;
			}
			this.addCardButton.setText("Add Card");
			this.removeCardButton.setText("Remove Card");
			this.setDefaultButton.setText("Set Default");
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			base.Close();
		}

		private void cardsPanel_Paint(object sender, PaintEventArgs e)
		{
		}

		private void cardsPanel_Click(object sender, EventArgs e)
		{
		}

		private void authorizePaymentButton_Click(object sender, EventArgs e)
		{
			if (PicSureCheckoutDialog.selectedCard != null)
			{
				// Disabling the button before the remote call stops a second click from sending
				// another charge while this one runs.
				this.authorizePaymentButton.Enabled = false;
				VelsaViaComClient client = new VelsaViaComClient();
				VelsaVia.DataObjects.ChargeInfo info = new VelsaVia.DataObjects.ChargeInfo
				{
					cardIndex = PicSureCheckoutDialog.selectedCard.card.CardPicServerId,
					amount = this.paymentDetails.TotalPurchase
				};
				try
				{
					// The charge runs on the thread pool; an exception from it surfaces through
					// Wait or Result and is caught below. Only a result of 1 counts as success.
					Task<int> task = Task.Run<int>(() => client.ChargeCardAsync(info));
					task.Wait(15000);
					if (task.Result == 1)
					{
						this.paymentSuccess = true;
						base.DialogResult = DialogResult.OK;
						base.Close();
						// The receipt dialog opens modally after this form has closed, using the
						// same payment details.
						new PaymentDetailsDialog(this.paymentDetails).ShowDialog();
					}
					else
					{
						this.paymentSuccess = false;
						MessageBox.Show("Payment Error", "Payment Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
				}
				catch
				{
					MessageBox.Show("Card error, you have not been charged", "Payment Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			else
			{
				MessageBox.Show("Add a payment card", "Payment Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void addCardButton_Click(object sender, EventArgs e)
		{
			PicSureBillingForm picSureBillingForm = new PicSureBillingForm();
			picSureBillingForm.ShowDialog();
			// Only a confirmed billing form adds a card; the entry is reloaded from the database
			// by its local key. Assigning through cardSelected deselects the other tracked cards.
			if (picSureBillingForm.DialogResult == DialogResult.OK)
			{
				int newBillingEntryKey = picSureBillingForm.newBillingEntryKey;
				BillingEntry billingEntryFromLocalKey = PicSureDatabase.GetBillingEntryFromLocalKey(newBillingEntryKey);
				CardDisplay cardDisplay = new CardDisplay(billingEntryFromLocalKey);
				this.cardsPanel.Controls.Add(cardDisplay);
				PicSureCheckoutDialog.cardSelected = cardDisplay;
			}
		}

		private void removeCardButton_Click(object sender, EventArgs e)
		{
			if (PicSureCheckoutDialog.selectedCard == null)
			{
				return;
			}
			// The entry is deleted from storage first, then its display control is removed and the
			// selection is cleared.
			PicSureDatabase.deleteBillingEntry(PicSureCheckoutDialog.selectedCard.card);
			foreach (CardDisplay cardDisplay in this.cardsPanel.Controls)
			{
				if (cardDisplay == PicSureCheckoutDialog.selectedCard)
				{
					this.cardsPanel.Controls.Remove(cardDisplay);
					PicSureCheckoutDialog.selectedCard = null;
				}
			}
		}

		private bool MouseIsOverControl(PicSureButton btn)
		{
			// Cursor.Position is in screen coordinates, so it is converted to the button's client
			// space before the hit test.
			return btn.ClientRectangle.Contains(btn.PointToClient(Cursor.Position));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and lays out the controls and wires the handlers; for the custom buttons, clicks
		/// are wired on their inner button.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(PicSureCheckoutDialog));
			this.label1 = new Label();
			this.label2 = new Label();
			this.label3 = new Label();
			this.label4 = new Label();
			this.label5 = new Label();
			this.label6 = new Label();
			this.label7 = new Label();
			this.cancelButton = new Button();
			this.pictureBox1 = new PictureBox();
			this.authorizePaymentButton = new Button();
			this.pictureBox2 = new PictureBox();
			this.FinalTotal = new Label();
			this.Description = new Label();
			this.Total = new Label();
			this.Price = new Label();
			this.Qty = new Label();
			this.pictureBox3 = new PictureBox();
			this.cardsPanel = new FlowLayoutPanel();
			this.chargesPanel = new FlowLayoutPanel();
			this.setDefaultButton = new PicSureButton();
			this.removeCardButton = new PicSureButton();
			this.addCardButton = new PicSureButton();
			((ISupportInitialize)this.pictureBox1).BeginInit();
			((ISupportInitialize)this.pictureBox2).BeginInit();
			((ISupportInitialize)this.pictureBox3).BeginInit();
			base.SuspendLayout();
			this.label1.AutoSize = true;
			this.label1.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label1.ForeColor = Color.FromArgb(22, 22, 22);
			this.label1.Location = new Point(318, 9);
			this.label1.Name = "label1";
			this.label1.Size = new Size(112, 15);
			this.label1.TabIndex = 0;
			this.label1.Text = "Transaction ID# ";
			this.label2.AutoSize = true;
			this.label2.BackColor = Color.Transparent;
			this.label2.FlatStyle = FlatStyle.Flat;
			this.label2.Font = new Font("Microsoft Sans Serif", 18f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label2.ForeColor = Color.FromArgb(22, 22, 22);
			this.label2.Location = new Point(55, 117);
			this.label2.Name = "label2";
			this.label2.Size = new Size(111, 29);
			this.label2.TabIndex = 1;
			this.label2.Text = "Charges";
			this.label3.AutoSize = true;
			this.label3.Font = new Font("Microsoft Sans Serif", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label3.ForeColor = Color.FromArgb(22, 22, 22);
			this.label3.Location = new Point(34, 339);
			this.label3.Name = "label3";
			this.label3.Size = new Size(142, 18);
			this.label3.TabIndex = 2;
			this.label3.Text = "Select card below";
			this.label4.AutoSize = true;
			this.label4.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label4.ForeColor = Color.FromArgb(22, 22, 22);
			this.label4.Location = new Point(481, 324);
			this.label4.Name = "label4";
			this.label4.Size = new Size(115, 24);
			this.label4.TabIndex = 4;
			this.label4.Text = "Total price:";
			this.label5.AutoSize = true;
			this.label5.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label5.ForeColor = Color.FromArgb(22, 22, 22);
			this.label5.Location = new Point(214, 9);
			this.label5.Name = "label5";
			this.label5.Size = new Size(111, 15);
			this.label5.TabIndex = 8;
			this.label5.Text = "PicSure Office - ";
			this.label6.AutoSize = true;
			this.label6.BackColor = Color.Transparent;
			this.label6.Font = new Font("Microsoft Sans Serif", 21.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label6.ForeColor = Color.FromArgb(4, 32, 53);
			this.label6.Location = new Point(242, 47);
			this.label6.Name = "label6";
			this.label6.Size = new Size(246, 33);
			this.label6.TabIndex = 12;
			this.label6.Text = "Payment Invoice";
			this.label7.AutoSize = true;
			this.label7.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.label7.ForeColor = Color.FromArgb(22, 22, 22);
			this.label7.Location = new Point(436, 9);
			this.label7.Name = "label7";
			this.label7.Size = new Size(95, 15);
			this.label7.TabIndex = 14;
			this.label7.Text = "###########";
			this.cancelButton.BackColor = Color.Transparent;
			this.cancelButton.BackgroundImage = Resources.button3;
			this.cancelButton.BackgroundImageLayout = ImageLayout.Stretch;
			this.cancelButton.FlatStyle = FlatStyle.Flat;
			this.cancelButton.Font = new Font("Calibri", 18f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.cancelButton.ForeColor = Color.Transparent;
			this.cancelButton.Location = new Point(384, 654);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new Size(147, 71);
			this.cancelButton.TabIndex = 18;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = false;
			this.cancelButton.Click += this.cancelButton_Click;
			this.pictureBox1.BackColor = Color.Transparent;
			this.pictureBox1.BackgroundImage = (Image)resources.GetObject("pictureBox1.BackgroundImage");
			this.pictureBox1.BackgroundImageLayout = ImageLayout.Stretch;
			this.pictureBox1.InitialImage = Resources.Card;
			this.pictureBox1.Location = new Point(-4, 675);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size(127, 79);
			this.pictureBox1.TabIndex = 1;
			this.pictureBox1.TabStop = false;
			this.authorizePaymentButton.BackColor = Color.Transparent;
			this.authorizePaymentButton.BackgroundImage = Resources.button2;
			this.authorizePaymentButton.BackgroundImageLayout = ImageLayout.Stretch;
			this.authorizePaymentButton.FlatStyle = FlatStyle.Flat;
			this.authorizePaymentButton.Font = new Font("Calibri", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.authorizePaymentButton.ForeColor = Color.Transparent;
			this.authorizePaymentButton.Location = new Point(554, 654);
			this.authorizePaymentButton.Name = "authorizePaymentButton";
			this.authorizePaymentButton.Size = new Size(151, 71);
			this.authorizePaymentButton.TabIndex = 11;
			this.authorizePaymentButton.Text = "Authorize Payment";
			this.authorizePaymentButton.UseVisualStyleBackColor = false;
			this.authorizePaymentButton.Click += this.authorizePaymentButton_Click;
			this.pictureBox2.BackColor = Color.Transparent;
			this.pictureBox2.BackgroundImageLayout = ImageLayout.None;
			this.pictureBox2.Image = Resources.MenuBar;
			this.pictureBox2.InitialImage = Resources.MenuBar;
			this.pictureBox2.Location = new Point(26, 122);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new Size(718, 21);
			this.pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
			this.pictureBox2.TabIndex = 19;
			this.pictureBox2.TabStop = false;
			this.FinalTotal.AutoSize = true;
			this.FinalTotal.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.FinalTotal.ForeColor = Color.FromArgb(22, 22, 22);
			this.FinalTotal.Location = new Point(614, 324);
			this.FinalTotal.Name = "FinalTotal";
			this.FinalTotal.Size = new Size(60, 24);
			this.FinalTotal.TabIndex = 20;
			this.FinalTotal.Text = "##.##";
			this.Description.AutoSize = true;
			this.Description.BackColor = Color.Gainsboro;
			this.Description.Font = new Font("Calibri", 15f, FontStyle.Underline | FontStyle.Bold, GraphicsUnit.Point, 0);
			this.Description.Location = new Point(75, 156);
			this.Description.Name = "Description";
			this.Description.Size = new Size(106, 24);
			this.Description.TabIndex = 24;
			this.Description.Text = "Description";
			this.Total.AutoSize = true;
			this.Total.BackColor = Color.Gainsboro;
			this.Total.Font = new Font("Calibri", 15f, FontStyle.Underline | FontStyle.Bold, GraphicsUnit.Point, 0);
			this.Total.Location = new Point(567, 156);
			this.Total.Name = "Total";
			this.Total.Size = new Size(51, 24);
			this.Total.TabIndex = 23;
			this.Total.Text = "Total";
			this.Price.AutoSize = true;
			this.Price.BackColor = Color.Gainsboro;
			this.Price.Font = new Font("Calibri", 15f, FontStyle.Underline | FontStyle.Bold, GraphicsUnit.Point, 0);
			this.Price.Location = new Point(391, 156);
			this.Price.Name = "Price";
			this.Price.Size = new Size(51, 24);
			this.Price.TabIndex = 22;
			this.Price.Text = "Price";
			this.Qty.AutoSize = true;
			this.Qty.BackColor = Color.Gainsboro;
			this.Qty.Font = new Font("Calibri", 15f, FontStyle.Underline | FontStyle.Bold, GraphicsUnit.Point, 0);
			this.Qty.Location = new Point(245, 155);
			this.Qty.Name = "Qty";
			this.Qty.Size = new Size(40, 24);
			this.Qty.TabIndex = 21;
			this.Qty.Text = "Qty";
			this.pictureBox3.BackColor = Color.Gainsboro;
			this.pictureBox3.Location = new Point(26, 149);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new Size(718, 31);
			this.pictureBox3.TabIndex = 25;
			this.pictureBox3.TabStop = false;
			this.cardsPanel.AutoScroll = true;
			this.cardsPanel.Location = new Point(26, 360);
			this.cardsPanel.Name = "cardsPanel";
			this.cardsPanel.Size = new Size(718, 179);
			this.cardsPanel.TabIndex = 31;
			this.cardsPanel.Click += this.cardsPanel_Click;
			this.cardsPanel.Paint += this.cardsPanel_Paint;
			this.chargesPanel.FlowDirection = FlowDirection.TopDown;
			this.chargesPanel.Location = new Point(60, 186);
			this.chargesPanel.Name = "chargesPanel";
			this.chargesPanel.Size = new Size(684, 135);
			this.chargesPanel.TabIndex = 0;
			this.setDefaultButton.BackColor = Color.Transparent;
			this.setDefaultButton.BackgroundImageLayout = ImageLayout.None;
			this.setDefaultButton.ForeColor = Color.Transparent;
			this.setDefaultButton.Location = new Point(465, 543);
			this.setDefaultButton.Name = "setDefaultButton";
			this.setDefaultButton.Size = new Size(131, 49);
			this.setDefaultButton.TabIndex = 29;
			this.removeCardButton.BackColor = Color.Transparent;
			this.removeCardButton.BackgroundImageLayout = ImageLayout.None;
			this.removeCardButton.ForeColor = Color.Transparent;
			this.removeCardButton.Location = new Point(172, 545);
			this.removeCardButton.Name = "removeCardButton";
			this.removeCardButton.Size = new Size(143, 47);
			this.removeCardButton.TabIndex = 27;
			this.removeCardButton.button.Click += this.removeCardButton_Click;
			this.addCardButton.BackColor = Color.Transparent;
			this.addCardButton.BackgroundImageLayout = ImageLayout.None;
			this.addCardButton.ForeColor = Color.Transparent;
			this.addCardButton.Location = new Point(26, 543);
			this.addCardButton.Name = "addCardButton";
			this.addCardButton.Size = new Size(140, 49);
			this.addCardButton.TabIndex = 26;
			this.addCardButton.button.Click += this.addCardButton_Click;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = SystemColors.Window;
			base.ClientSize = new Size(756, 745);
			base.Controls.Add(this.chargesPanel);
			base.Controls.Add(this.cardsPanel);
			base.Controls.Add(this.setDefaultButton);
			base.Controls.Add(this.removeCardButton);
			base.Controls.Add(this.addCardButton);
			base.Controls.Add(this.Description);
			base.Controls.Add(this.Qty);
			base.Controls.Add(this.FinalTotal);
			base.Controls.Add(this.Total);
			base.Controls.Add(this.label2);
			base.Controls.Add(this.Price);
			base.Controls.Add(this.pictureBox2);
			base.Controls.Add(this.cancelButton);
			base.Controls.Add(this.pictureBox1);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.label7);
			base.Controls.Add(this.label6);
			base.Controls.Add(this.authorizePaymentButton);
			base.Controls.Add(this.label5);
			base.Controls.Add(this.label4);
			base.Controls.Add(this.label3);
			base.Controls.Add(this.pictureBox3);
			base.FormBorderStyle = FormBorderStyle.None;
			base.Name = "PicSureCheckoutDialog";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "PicSureCheckoutDialog";
			base.Load += this.PicSureCheckoutDialog_Load;
			((ISupportInitialize)this.pictureBox1).EndInit();
			((ISupportInitialize)this.pictureBox2).EndInit();
			((ISupportInitialize)this.pictureBox3).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private List<BillingEntry> billingEntries;

		/// <summary>
		/// Static, so the static cardSelected setter can reach it; it holds every card display
		/// added during loading.
		/// </summary>
		private static List<CardDisplay> cardList = new List<CardDisplay>();

		/// <summary>
		/// Set by the payment handler after the charge reports success or failure.
		/// </summary>
		public bool paymentSuccess = false;

		private static CardDisplay selectedCard = new CardDisplay();

		private PaymentDetails paymentDetails;

		private IContainer components = null;

		private Label label1;

		private Label label2;

		private Label label3;

		private Label label4;

		private Label label5;

		private Button authorizePaymentButton;

		private Label label6;

		private Label label7;

		private PictureBox pictureBox1;

		private Button cancelButton;

		private PictureBox pictureBox2;

		private Label FinalTotal;

		private Label Description;

		private Label Total;

		private Label Price;

		private Label Qty;

		private PictureBox pictureBox3;

		private PicSureButton setDefaultButton;

		private PicSureButton addCardButton;

		private PicSureButton removeCardButton;

		private FlowLayoutPanel cardsPanel;

		private FlowLayoutPanel chargesPanel;
	}
}
