/*
 * Asks the user whether to pay for a chargeable service and how: cancel, charge the first stored
 * card, pick another saved card, or enter a new card. The outcome is reported through a Result
 * field, which hides Form.DialogResult, plus SelectedCard, SetAsDefault and paymentSuccess;
 * closing handlers also set the base DialogResult to OK. Paths that pay open PaymentDetailsDialog
 * afterwards with the stored payment details.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using VelsaVia.DataObjects;
using VelsaViaClient;

namespace ZenriLor
{
    internal class PaymentQueryDialog : Form
    {
        internal enum Result { No, YesSavedCard, YesNewCard };

        /// <summary>
        /// Hides Form.DialogResult; handlers write the form's own result through base.DialogResult.
        /// </summary>
        internal Result DialogResult;
        internal int    SelectedCard;
        internal bool   SetAsDefault;
        public bool     paymentSuccess = false;

        private PaymentDetails        paymentDetails;
        private List<string>          paymentCards;

        public PaymentQueryDialog(decimal charge)
        {
            InitializeComponent();
            // Setting the minimum and maximum to the current size locks the window size.
            MinimumSize = MaximumSize = Size;
            // Fills the designer text's {0:f2} placeholder; a charge of 12.5 shows as $12.50.
            label_Charge.Text = string.Format(label_Charge.Text, charge);
        }

        /// <summary>
        /// The label shows details.TotalPurchase. Only this constructor sets paymentDetails and
        /// paymentCards, which the handlers read.
        /// </summary>
        public PaymentQueryDialog(PaymentDetails details, List<string> paymentCards) : this(details.TotalPurchase)
        {
            paymentDetails = details;
            this .paymentCards = paymentCards;
        }

        private void button_No_Click(object sender, EventArgs e)
        {
            DialogResult = Result.No;
            base.DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The first stored entry id is used as the card index for the charge.
        /// </summary>
        private void button_YesDefaultCard_Click(object sender, EventArgs e)
        {
            // With no card stored there is no default card to charge
            if (!PicSureDatabase.getCCEntriesServerEntryId().Any())
            {
                MessageBox.Show("No payment card is stored.");
                return;
            }
            DialogResult = Result.YesSavedCard;
            SelectedCard = 0;
            SetAsDefault = false;

            var paymentClient = new VelsaViaComClient();

            VelsaVia.DataObjects.ChargeInfo ci = new VelsaVia.DataObjects.ChargeInfo();
            ci.cardIndex = PicSureDatabase.getCCEntriesServerEntryId().First();
            ci.amount = paymentDetails.TotalPurchase;
            // The charge runs on a thread-pool task, and Wait blocks the UI thread until it
            // finishes.
            var paymentTask = Task.Run(() => paymentClient.ChargeCardAsync(ci));
            paymentTask.Wait();

            base.DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();

            // The details dialog opens after this form is closed. paymentSuccess is true only when
            // the charge task returned 1.
            PaymentDetailsDialog paymentDetailsDialog = new PaymentDetailsDialog(paymentDetails);
            DialogResult result = paymentDetailsDialog.ShowDialog();
            if (paymentTask.Result == 1)
                paymentSuccess = true;
            else
                paymentSuccess = false;
        }

        /// <summary>
        /// Cancel in the selection dialog maps to Result.No; any other result copies the chosen
        /// card and the default flag and sets paymentSuccess. The details dialog is shown in both
        /// cases.
        /// </summary>
        private void button_YesOtherCard_Click(object sender, EventArgs e)
        {
            PaymentSelectionDialog dialog = new PaymentSelectionDialog(paymentCards, paymentDetails);
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
            {
                DialogResult = Result.No;
                paymentSuccess = false;
            }
            else
            {
                DialogResult = Result.YesSavedCard;
                SelectedCard = dialog.SelectedCard;
                SetAsDefault = dialog.SetAsDefault;
                base.DialogResult = System.Windows.Forms.DialogResult.OK;
                paymentSuccess = true;
            }
            PaymentDetailsDialog paymentDetyailsDialog = new PaymentDetailsDialog(paymentDetails);
            DialogResult result = paymentDetyailsDialog.ShowDialog();        
        }

        /// <summary>
        /// The billing form's result is not read, and none of the result fields change here.
        /// </summary>
        private void button_YesNewCard_Click(object sender, EventArgs e)
        {
            PicSureBillingForm newCardDialog = new PicSureBillingForm();
            newCardDialog.ShowDialog();
        }

        /// <summary>
        /// Read-only view of the stored payment details; this form stays open.
        /// </summary>
        private void button_ShowDetails_Click(object sender, EventArgs e)
        {
            PaymentDetailsDialog dialog = new PaymentDetailsDialog(paymentDetails);
            DialogResult result = dialog.ShowDialog();
        }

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
            this.label1 = new System.Windows.Forms.Label();
            this.button_YesDefaultCard = new System.Windows.Forms.Button();
            this.label_YesDefaultCard = new System.Windows.Forms.Label();
            this.button_YesOtherCard = new System.Windows.Forms.Button();
            this.label_YesOtherCard = new System.Windows.Forms.Label();
            this.button_No = new System.Windows.Forms.Button();
            this.label_No = new System.Windows.Forms.Label();
            this.button_YesNewCard = new System.Windows.Forms.Button();
            this.label_YesNewCard = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.button_ShowDetails = new System.Windows.Forms.Button();
            this.label_ShowDetails = new System.Windows.Forms.Label();
            this.label_Charge = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(24, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(208, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "You have requested a chargeable service.";
            // 
            // button_YesDefaultCard
            // 
            this.button_YesDefaultCard.Location = new System.Drawing.Point(30, 170);
            this.button_YesDefaultCard.Name = "button_YesDefaultCard";
            this.button_YesDefaultCard.Size = new System.Drawing.Size(29, 23);
            this.button_YesDefaultCard.TabIndex = 3;
            this.button_YesDefaultCard.UseVisualStyleBackColor = true;
            this.button_YesDefaultCard.Click += new System.EventHandler(this.button_YesDefaultCard_Click);
            // 
            // label_YesDefaultCard
            // 
            this.label_YesDefaultCard.AutoSize = true;
            this.label_YesDefaultCard.Location = new System.Drawing.Point(65, 175);
            this.label_YesDefaultCard.Name = "label_YesDefaultCard";
            this.label_YesDefaultCard.Size = new System.Drawing.Size(139, 13);
            this.label_YesDefaultCard.TabIndex = 4;
            this.label_YesDefaultCard.Text = "Yes, use default saved card";
            // 
            // button_YesOtherCard
            // 
            this.button_YesOtherCard.Location = new System.Drawing.Point(30, 208);
            this.button_YesOtherCard.Name = "button_YesOtherCard";
            this.button_YesOtherCard.Size = new System.Drawing.Size(29, 23);
            this.button_YesOtherCard.TabIndex = 3;
            this.button_YesOtherCard.UseVisualStyleBackColor = true;
            this.button_YesOtherCard.Click += new System.EventHandler(this.button_YesOtherCard_Click);
            // 
            // label_YesOtherCard
            // 
            this.label_YesOtherCard.AutoSize = true;
            this.label_YesOtherCard.Location = new System.Drawing.Point(65, 213);
            this.label_YesOtherCard.Name = "label_YesOtherCard";
            this.label_YesOtherCard.Size = new System.Drawing.Size(130, 13);
            this.label_YesOtherCard.TabIndex = 4;
            this.label_YesOtherCard.Text = "Use another saved card...";
            // 
            // button_No
            // 
            this.button_No.Location = new System.Drawing.Point(30, 132);
            this.button_No.Name = "button_No";
            this.button_No.Size = new System.Drawing.Size(29, 23);
            this.button_No.TabIndex = 3;
            this.button_No.UseVisualStyleBackColor = true;
            this.button_No.Click += new System.EventHandler(this.button_No_Click);
            // 
            // label_No
            // 
            this.label_No.AutoSize = true;
            this.label_No.Location = new System.Drawing.Point(65, 137);
            this.label_No.Name = "label_No";
            this.label_No.Size = new System.Drawing.Size(97, 13);
            this.label_No.TabIndex = 5;
            this.label_No.Text = "No, cancel request";
            // 
            // button_YesNewCard
            // 
            this.button_YesNewCard.Location = new System.Drawing.Point(30, 246);
            this.button_YesNewCard.Name = "button_YesNewCard";
            this.button_YesNewCard.Size = new System.Drawing.Size(29, 23);
            this.button_YesNewCard.TabIndex = 3;
            this.button_YesNewCard.UseVisualStyleBackColor = true;
            this.button_YesNewCard.Click += new System.EventHandler(this.button_YesNewCard_Click);
            // 
            // label_YesNewCard
            // 
            this.label_YesNewCard.AutoSize = true;
            this.label_YesNewCard.Location = new System.Drawing.Point(65, 251);
            this.label_YesNewCard.Name = "label_YesNewCard";
            this.label_YesNewCard.Size = new System.Drawing.Size(99, 13);
            this.label_YesNewCard.TabIndex = 4;
            this.label_YesNewCard.Text = "Enter new card info";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(24, 101);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(211, 13);
            this.label6.TabIndex = 6;
            this.label6.Text = "Do you want to proceed with this payment?";
            // 
            // button_ShowDetails
            // 
            this.button_ShowDetails.Location = new System.Drawing.Point(30, 284);
            this.button_ShowDetails.Name = "button_ShowDetails";
            this.button_ShowDetails.Size = new System.Drawing.Size(29, 23);
            this.button_ShowDetails.TabIndex = 3;
            this.button_ShowDetails.UseVisualStyleBackColor = true;
            this.button_ShowDetails.Click += new System.EventHandler(this.button_ShowDetails_Click);
            // 
            // label_ShowDetails
            // 
            this.label_ShowDetails.AutoSize = true;
            this.label_ShowDetails.Location = new System.Drawing.Point(65, 289);
            this.label_ShowDetails.Name = "label_ShowDetails";
            this.label_ShowDetails.Size = new System.Drawing.Size(119, 13);
            this.label_ShowDetails.TabIndex = 4;
            this.label_ShowDetails.Text = "Show payment details...";
            // 
            // label_Charge
            // 
            this.label_Charge.Location = new System.Drawing.Point(24, 49);
            this.label_Charge.Name = "label_Charge";
            this.label_Charge.Size = new System.Drawing.Size(230, 52);
            this.label_Charge.TabIndex = 7;
            this.label_Charge.Text = "The charge for this service is ${0:f2} to be applied to your default payment card" +
    " or to another payment card of your choice.";
            // 
            // PaymentQueryDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(265, 331);
            this.Controls.Add(this.label_Charge);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label_No);
            this.Controls.Add(this.label_ShowDetails);
            this.Controls.Add(this.label_YesNewCard);
            this.Controls.Add(this.label_YesOtherCard);
            this.Controls.Add(this.label_YesDefaultCard);
            this.Controls.Add(this.button_ShowDetails);
            this.Controls.Add(this.button_YesNewCard);
            this.Controls.Add(this.button_YesOtherCard);
            this.Controls.Add(this.button_No);
            this.Controls.Add(this.button_YesDefaultCard);
            this.Controls.Add(this.label1);
            this.Name = "PaymentQueryDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PicSure Office";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button_YesDefaultCard;
        private System.Windows.Forms.Label label_YesDefaultCard;
        private System.Windows.Forms.Button button_YesOtherCard;
        private System.Windows.Forms.Label label_YesOtherCard;
        private System.Windows.Forms.Button button_No;
        private System.Windows.Forms.Label label_No;
        private System.Windows.Forms.Button button_YesNewCard;
        private System.Windows.Forms.Label label_YesNewCard;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button button_ShowDetails;
        private System.Windows.Forms.Label label_ShowDetails;
        private System.Windows.Forms.Label label_Charge;
        private System.ComponentModel.IContainer components = null;

        #endregion
    }
}
