namespace CapSure
{
	partial class VelsaViaActivation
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
			this.groupBox_Decoding = new System.Windows.Forms.GroupBox();
			this.textBox_DecodingPhotoId = new System.Windows.Forms.TextBox();
			this.textBox_DecodingKeyOkay = new System.Windows.Forms.TextBox();
			this.textBox_DecodingName = new System.Windows.Forms.TextBox();
			this.textBox_DecodingKey = new System.Windows.Forms.TextBox();
			this.button_DecodeKey = new System.Windows.Forms.Button();
			this.textBox_DecodingId = new System.Windows.Forms.TextBox();
			this.textBox_DecodingTag = new System.Windows.Forms.TextBox();
			this.textBox_DecodingNameOkay = new System.Windows.Forms.TextBox();
			System.Windows.Forms.Label label__DecodingPhotoId = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label_DecodingKeyOkay = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label_DecodingName = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label_DecodingKey = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label_DecodingTag = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label_DecodingId = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label_DecodingNameOkay = new System.Windows.Forms.Label();
			this.groupBox_Decoding.SuspendLayout();
			this.SuspendLayout();
			// 
			// label__DecodingPhotoId
			// 
			label__DecodingPhotoId.AutoSize = true;
			label__DecodingPhotoId.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			label__DecodingPhotoId.Location = new System.Drawing.Point(24, 264);
			label__DecodingPhotoId.Name = "label__DecodingPhotoId";
			label__DecodingPhotoId.Size = new System.Drawing.Size(59, 13);
			label__DecodingPhotoId.TabIndex = 5;
			label__DecodingPhotoId.Text = "Photo Id:";
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			label1.Location = new System.Drawing.Point(24, 96);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(28, 13);
			label1.TabIndex = 4;
			label1.Text = "Key";
			// 
			// label_DecodingKeyOkay
			// 
			label_DecodingKeyOkay.AutoSize = true;
			label_DecodingKeyOkay.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			label_DecodingKeyOkay.Location = new System.Drawing.Point(24, 112);
			label_DecodingKeyOkay.Name = "label_DecodingKeyOkay";
			label_DecodingKeyOkay.Size = new System.Drawing.Size(40, 13);
			label_DecodingKeyOkay.TabIndex = 5;
			label_DecodingKeyOkay.Text = "Okay:";
			// 
			// label_DecodingName
			// 
			label_DecodingName.AutoSize = true;
			label_DecodingName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			label_DecodingName.Location = new System.Drawing.Point(23, 64);
			label_DecodingName.Name = "label_DecodingName";
			label_DecodingName.Size = new System.Drawing.Size(43, 13);
			label_DecodingName.TabIndex = 1;
			label_DecodingName.Text = "Name:";
			// 
			// label_DecodingKey
			// 
			label_DecodingKey.AutoSize = true;
			label_DecodingKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			label_DecodingKey.Location = new System.Drawing.Point(23, 28);
			label_DecodingKey.Name = "label_DecodingKey";
			label_DecodingKey.Size = new System.Drawing.Size(32, 13);
			label_DecodingKey.TabIndex = 1;
			label_DecodingKey.Text = "Key:";
			// 
			// label_DecodingTag
			// 
			label_DecodingTag.AutoSize = true;
			label_DecodingTag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			label_DecodingTag.Location = new System.Drawing.Point(24, 227);
			label_DecodingTag.Name = "label_DecodingTag";
			label_DecodingTag.Size = new System.Drawing.Size(33, 13);
			label_DecodingTag.TabIndex = 1;
			label_DecodingTag.Text = "Tag:";
			// 
			// label_DecodingId
			// 
			label_DecodingId.AutoSize = true;
			label_DecodingId.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			label_DecodingId.Location = new System.Drawing.Point(25, 192);
			label_DecodingId.Name = "label_DecodingId";
			label_DecodingId.Size = new System.Drawing.Size(32, 13);
			label_DecodingId.TabIndex = 1;
			label_DecodingId.Text = "ID#:";
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			label2.Location = new System.Drawing.Point(25, 142);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(39, 13);
			label2.TabIndex = 1;
			label2.Text = "Name";
			// 
			// label_DecodingNameOkay
			// 
			label_DecodingNameOkay.AutoSize = true;
			label_DecodingNameOkay.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			label_DecodingNameOkay.Location = new System.Drawing.Point(25, 158);
			label_DecodingNameOkay.Name = "label_DecodingNameOkay";
			label_DecodingNameOkay.Size = new System.Drawing.Size(40, 13);
			label_DecodingNameOkay.TabIndex = 1;
			label_DecodingNameOkay.Text = "Okay:";
			// 
			// groupBox_Decoding
			// 
			this.groupBox_Decoding.Controls.Add(this.textBox_DecodingPhotoId);
			this.groupBox_Decoding.Controls.Add(this.textBox_DecodingKeyOkay);
			this.groupBox_Decoding.Controls.Add(label__DecodingPhotoId);
			this.groupBox_Decoding.Controls.Add(label1);
			this.groupBox_Decoding.Controls.Add(label_DecodingKeyOkay);
			this.groupBox_Decoding.Controls.Add(label_DecodingName);
			this.groupBox_Decoding.Controls.Add(this.textBox_DecodingName);
			this.groupBox_Decoding.Controls.Add(label_DecodingKey);
			this.groupBox_Decoding.Controls.Add(this.textBox_DecodingKey);
			this.groupBox_Decoding.Controls.Add(this.button_DecodeKey);
			this.groupBox_Decoding.Controls.Add(this.textBox_DecodingId);
			this.groupBox_Decoding.Controls.Add(label_DecodingTag);
			this.groupBox_Decoding.Controls.Add(this.textBox_DecodingTag);
			this.groupBox_Decoding.Controls.Add(label_DecodingId);
			this.groupBox_Decoding.Controls.Add(this.textBox_DecodingNameOkay);
			this.groupBox_Decoding.Controls.Add(label2);
			this.groupBox_Decoding.Controls.Add(label_DecodingNameOkay);
			this.groupBox_Decoding.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBox_Decoding.Location = new System.Drawing.Point(8, 23);
			this.groupBox_Decoding.Name = "groupBox_Decoding";
			this.groupBox_Decoding.Size = new System.Drawing.Size(407, 301);
			this.groupBox_Decoding.TabIndex = 4;
			this.groupBox_Decoding.TabStop = false;
			this.groupBox_Decoding.Text = "Capsure Activation";
			// 
			// textBox_DecodingPhotoId
			// 
			this.textBox_DecodingPhotoId.Enabled = false;
			this.textBox_DecodingPhotoId.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBox_DecodingPhotoId.Location = new System.Drawing.Point(86, 261);
			this.textBox_DecodingPhotoId.Name = "textBox_DecodingPhotoId";
			this.textBox_DecodingPhotoId.ReadOnly = true;
			this.textBox_DecodingPhotoId.Size = new System.Drawing.Size(62, 20);
			this.textBox_DecodingPhotoId.TabIndex = 6;
			this.textBox_DecodingPhotoId.TabStop = false;
			// 
			// textBox_DecodingKeyOkay
			// 
			this.textBox_DecodingKeyOkay.Enabled = false;
			this.textBox_DecodingKeyOkay.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBox_DecodingKeyOkay.Location = new System.Drawing.Point(86, 105);
			this.textBox_DecodingKeyOkay.Name = "textBox_DecodingKeyOkay";
			this.textBox_DecodingKeyOkay.ReadOnly = true;
			this.textBox_DecodingKeyOkay.Size = new System.Drawing.Size(56, 20);
			this.textBox_DecodingKeyOkay.TabIndex = 3;
			this.textBox_DecodingKeyOkay.TabStop = false;
			// 
			// textBox_DecodingName
			// 
			this.textBox_DecodingName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBox_DecodingName.Location = new System.Drawing.Point(86, 61);
			this.textBox_DecodingName.Name = "textBox_DecodingName";
			this.textBox_DecodingName.Size = new System.Drawing.Size(188, 20);
			this.textBox_DecodingName.TabIndex = 1;
			// 
			// textBox_DecodingKey
			// 
			this.textBox_DecodingKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBox_DecodingKey.Location = new System.Drawing.Point(86, 25);
			this.textBox_DecodingKey.Name = "textBox_DecodingKey";
			this.textBox_DecodingKey.Size = new System.Drawing.Size(188, 20);
			this.textBox_DecodingKey.TabIndex = 0;
			this.textBox_DecodingKey.TextChanged += new System.EventHandler(this.textBox_DecodingKey_TextChanged);
			// 
			// button_DecodeKey
			// 
			this.button_DecodeKey.Location = new System.Drawing.Point(297, 23);
			this.button_DecodeKey.Name = "button_DecodeKey";
			this.button_DecodeKey.Size = new System.Drawing.Size(92, 23);
			this.button_DecodeKey.TabIndex = 2;
			this.button_DecodeKey.TabStop = false;
			this.button_DecodeKey.Text = "Activate";
			this.button_DecodeKey.UseVisualStyleBackColor = true;
			this.button_DecodeKey.Click += new System.EventHandler(this.button_DecodeKey_Click);
			// 
			// textBox_DecodingId
			// 
			this.textBox_DecodingId.Enabled = false;
			this.textBox_DecodingId.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBox_DecodingId.Location = new System.Drawing.Point(86, 189);
			this.textBox_DecodingId.Name = "textBox_DecodingId";
			this.textBox_DecodingId.ReadOnly = true;
			this.textBox_DecodingId.Size = new System.Drawing.Size(45, 20);
			this.textBox_DecodingId.TabIndex = 0;
			this.textBox_DecodingId.TabStop = false;
			// 
			// textBox_DecodingTag
			// 
			this.textBox_DecodingTag.Enabled = false;
			this.textBox_DecodingTag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBox_DecodingTag.Location = new System.Drawing.Point(86, 224);
			this.textBox_DecodingTag.Name = "textBox_DecodingTag";
			this.textBox_DecodingTag.ReadOnly = true;
			this.textBox_DecodingTag.Size = new System.Drawing.Size(45, 20);
			this.textBox_DecodingTag.TabIndex = 0;
			this.textBox_DecodingTag.TabStop = false;
			// 
			// textBox_DecodingNameOkay
			// 
			this.textBox_DecodingNameOkay.Enabled = false;
			this.textBox_DecodingNameOkay.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBox_DecodingNameOkay.Location = new System.Drawing.Point(86, 151);
			this.textBox_DecodingNameOkay.Name = "textBox_DecodingNameOkay";
			this.textBox_DecodingNameOkay.ReadOnly = true;
			this.textBox_DecodingNameOkay.Size = new System.Drawing.Size(56, 20);
			this.textBox_DecodingNameOkay.TabIndex = 0;
			this.textBox_DecodingNameOkay.TabStop = false;
			// 
			// PicSureActivation
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(437, 344);
			this.Controls.Add(this.groupBox_Decoding);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PicSureActivation";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Activation";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PicSureActivation_FormClosing);
			this.Load += new System.EventHandler(this.PicSureActivation_Load);
			this.groupBox_Decoding.ResumeLayout(false);
			this.groupBox_Decoding.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox groupBox_Decoding;
		private System.Windows.Forms.TextBox textBox_DecodingPhotoId;
		private System.Windows.Forms.TextBox textBox_DecodingKeyOkay;
		private System.Windows.Forms.TextBox textBox_DecodingName;
		private System.Windows.Forms.TextBox textBox_DecodingKey;
		private System.Windows.Forms.Button button_DecodeKey;
		private System.Windows.Forms.TextBox textBox_DecodingId;
		private System.Windows.Forms.TextBox textBox_DecodingTag;
		private System.Windows.Forms.TextBox textBox_DecodingNameOkay;
	}
}
