namespace ZenriLor
{
    partial class MaintainPackagesDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.button_SavePackage = new System.Windows.Forms.Button();
            this.panel_Outside = new System.Windows.Forms.Panel();
            this.panel_Middle = new System.Windows.Forms.Panel();
            this.panel_Inside = new System.Windows.Forms.Panel();
            this.tableLayoutPanel_Packages = new System.Windows.Forms.TableLayoutPanel();
            this.button_CancelPackage = new System.Windows.Forms.Button();
            this.button_DeletePackage = new System.Windows.Forms.Button();
            this.button_EditPackage = new System.Windows.Forms.Button();
            this.button_AddPackage = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.comboBox_PackageSets = new System.Windows.Forms.ComboBox();
            this.button_CancelPackageSet = new System.Windows.Forms.Button();
            this.textBox_PackageSetDescription = new System.Windows.Forms.TextBox();
            this.button_SavePackageSet = new System.Windows.Forms.Button();
            this.button_DeletePackageSet = new System.Windows.Forms.Button();
            this.checkBox_IsDefaultSet = new System.Windows.Forms.CheckBox();
            this.button_EditPackageSet = new System.Windows.Forms.Button();
            this.button_AddPackageSet = new System.Windows.Forms.Button();
            this.button_SaveAll = new System.Windows.Forms.Button();
            this.button_CancelAll = new System.Windows.Forms.Button();
            System.Windows.Forms.Panel panel_PackageSet = new System.Windows.Forms.Panel();
            System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            System.Windows.Forms.TextBox textBox00 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox textBox01 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox textBox02 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox textBox10 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox textBox11 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox textBox12 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox textBox20 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox textBox21 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox textBox22 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox textBox30 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox textBox31 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox textBox32 = new System.Windows.Forms.TextBox();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Panel panel_PackageSets = new System.Windows.Forms.Panel();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            panel_PackageSet.SuspendLayout();
            this.panel_Outside.SuspendLayout();
            this.panel_Middle.SuspendLayout();
            this.panel_Inside.SuspendLayout();
            this.tableLayoutPanel_Packages.SuspendLayout();
            panel_PackageSets.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_PackageSet
            // 
            panel_PackageSet.Anchor = ( ( System.Windows.Forms.AnchorStyles ) ( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
            | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
            panel_PackageSet.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panel_PackageSet.Controls.Add( this.button_SavePackage );
            panel_PackageSet.Controls.Add( this.panel_Outside );
            panel_PackageSet.Controls.Add( this.button_CancelPackage );
            panel_PackageSet.Controls.Add( this.button_DeletePackage );
            panel_PackageSet.Controls.Add( this.button_EditPackage );
            panel_PackageSet.Controls.Add( this.button_AddPackage );
            panel_PackageSet.Location = new System.Drawing.Point( 21, 219 );
            panel_PackageSet.Name = "panel_PackageSet";
            panel_PackageSet.Size = new System.Drawing.Size( 382, 217 );
            panel_PackageSet.TabIndex = 13;
            // 
            // button_SavePackage
            // 
            this.button_SavePackage.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.button_SavePackage.Enabled = false;
            this.button_SavePackage.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            this.button_SavePackage.Location = new System.Drawing.Point( 232, 181 );
            this.button_SavePackage.Name = "button_SavePackage";
            this.button_SavePackage.Size = new System.Drawing.Size( 56, 23 );
            this.button_SavePackage.TabIndex = 14;
            this.button_SavePackage.Text = "Save";
            this.button_SavePackage.UseVisualStyleBackColor = true;
            this.button_SavePackage.Click += new System.EventHandler( this.button_SavePackage_Click );
            // 
            // panel_Outside
            // 
            this.panel_Outside.Anchor = ( ( System.Windows.Forms.AnchorStyles ) ( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
            | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.panel_Outside.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_Outside.Controls.Add( label7 );
            this.panel_Outside.Controls.Add( label6 );
            this.panel_Outside.Controls.Add( label5 );
            this.panel_Outside.Controls.Add( this.panel_Middle );
            this.panel_Outside.Location = new System.Drawing.Point( 16, 15 );
            this.panel_Outside.Margin = new System.Windows.Forms.Padding( 0 );
            this.panel_Outside.Name = "panel_Outside";
            this.panel_Outside.Size = new System.Drawing.Size( 348, 154 );
            this.panel_Outside.TabIndex = 13;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            label7.Location = new System.Drawing.Point( 89, 4 );
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size( 71, 13 );
            label7.TabIndex = 13;
            label7.Text = "Description";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            label6.Location = new System.Drawing.Point( 42, 4 );
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size( 36, 13 );
            label6.TabIndex = 12;
            label6.Text = "Price";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            label5.Location = new System.Drawing.Point( 0, 4 );
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size( 36, 13 );
            label5.TabIndex = 11;
            label5.Text = "Code";
            // 
            // panel_Middle
            // 
            this.panel_Middle.Anchor = ( ( System.Windows.Forms.AnchorStyles ) ( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
            | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.panel_Middle.AutoScroll = true;
            this.panel_Middle.Controls.Add( this.panel_Inside );
            this.panel_Middle.Location = new System.Drawing.Point( 1, 21 );
            this.panel_Middle.Margin = new System.Windows.Forms.Padding( 0 );
            this.panel_Middle.Name = "panel_Middle";
            this.panel_Middle.Size = new System.Drawing.Size( 346, 128 );
            this.panel_Middle.TabIndex = 0;
            this.panel_Middle.Tag = "Outside panel";
            this.panel_Middle.SizeChanged += new System.EventHandler( this.panel_Outside_SizeChanged );
            this.panel_Middle.Click += new System.EventHandler( this.panel_Outside_Click );
            // 
            // panel_Inside
            // 
            this.panel_Inside.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel_Inside.Controls.Add( this.tableLayoutPanel_Packages );
            this.panel_Inside.Location = new System.Drawing.Point( 0, 0 );
            this.panel_Inside.Margin = new System.Windows.Forms.Padding( 0 );
            this.panel_Inside.Name = "panel_Inside";
            this.panel_Inside.Size = new System.Drawing.Size( 344, 124 );
            this.panel_Inside.TabIndex = 0;
            this.panel_Inside.Tag = "Inside panel";
            // 
            // tableLayoutPanel_Packages
            // 
            this.tableLayoutPanel_Packages.AutoSize = true;
            this.tableLayoutPanel_Packages.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel_Packages.ColumnCount = 3;
            this.tableLayoutPanel_Packages.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Absolute, 40F ) );
            this.tableLayoutPanel_Packages.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Absolute, 48F ) );
            this.tableLayoutPanel_Packages.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() );
            this.tableLayoutPanel_Packages.Controls.Add( textBox00, 0, 0 );
            this.tableLayoutPanel_Packages.Controls.Add( textBox01, 1, 0 );
            this.tableLayoutPanel_Packages.Controls.Add( textBox02, 2, 0 );
            this.tableLayoutPanel_Packages.Controls.Add( textBox10, 0, 1 );
            this.tableLayoutPanel_Packages.Controls.Add( textBox11, 1, 1 );
            this.tableLayoutPanel_Packages.Controls.Add( textBox12, 2, 1 );
            this.tableLayoutPanel_Packages.Controls.Add( textBox20, 0, 2 );
            this.tableLayoutPanel_Packages.Controls.Add( textBox21, 1, 2 );
            this.tableLayoutPanel_Packages.Controls.Add( textBox22, 2, 2 );
            this.tableLayoutPanel_Packages.Controls.Add( textBox30, 0, 3 );
            this.tableLayoutPanel_Packages.Controls.Add( textBox31, 1, 3 );
            this.tableLayoutPanel_Packages.Controls.Add( textBox32, 2, 3 );
            this.tableLayoutPanel_Packages.Location = new System.Drawing.Point( 0, 0 );
            this.tableLayoutPanel_Packages.Margin = new System.Windows.Forms.Padding( 0 );
            this.tableLayoutPanel_Packages.Name = "tableLayoutPanel_Packages";
            this.tableLayoutPanel_Packages.RowCount = 4;
            this.tableLayoutPanel_Packages.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.tableLayoutPanel_Packages.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.tableLayoutPanel_Packages.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.tableLayoutPanel_Packages.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.tableLayoutPanel_Packages.Size = new System.Drawing.Size( 345, 102 );
            this.tableLayoutPanel_Packages.TabIndex = 0;
            this.tableLayoutPanel_Packages.Tag = "Table panel";
            this.tableLayoutPanel_Packages.Click += new System.EventHandler( this.tableLayoutPanel_Packages_Click );
            // 
            // textBox00
            // 
            textBox00.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox00.Location = new System.Drawing.Point( 3, 3 );
            textBox00.Name = "textBox00";
            textBox00.ReadOnly = true;
            textBox00.Size = new System.Drawing.Size( 34, 13 );
            textBox00.TabIndex = 1;
            textBox00.TabStop = false;
            textBox00.Text = "A";
            textBox00.Click += new System.EventHandler( this.packageCell_Click );
            // 
            // textBox01
            // 
            textBox01.BackColor = System.Drawing.SystemColors.Control;
            textBox01.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox01.Location = new System.Drawing.Point( 43, 3 );
            textBox01.Name = "textBox01";
            textBox01.ReadOnly = true;
            textBox01.Size = new System.Drawing.Size( 42, 13 );
            textBox01.TabIndex = 6;
            textBox01.TabStop = false;
            textBox01.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBox02
            // 
            textBox02.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox02.Location = new System.Drawing.Point( 91, 3 );
            textBox02.MaximumSize = new System.Drawing.Size( 251, 999 );
            textBox02.Multiline = true;
            textBox02.Name = "textBox02";
            textBox02.ReadOnly = true;
            textBox02.Size = new System.Drawing.Size( 251, 26 );
            textBox02.TabIndex = 11;
            textBox02.TabStop = false;
            textBox02.Tag = "TextBox";
            textBox02.Text = "label label label label label label label label label label label label label label label";
            textBox02.TextChanged += new System.EventHandler( this.textBox_TextChanged );
            // 
            // textBox10
            // 
            textBox10.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox10.Location = new System.Drawing.Point( 3, 35 );
            textBox10.Name = "textBox10";
            textBox10.ReadOnly = true;
            textBox10.Size = new System.Drawing.Size( 34, 13 );
            textBox10.TabIndex = 2;
            textBox10.TabStop = false;
            textBox10.Text = "B";
            textBox10.Click += new System.EventHandler( this.packageCell_Click );
            // 
            // textBox11
            // 
            textBox11.BackColor = System.Drawing.SystemColors.Control;
            textBox11.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox11.Location = new System.Drawing.Point( 43, 35 );
            textBox11.Name = "textBox11";
            textBox11.ReadOnly = true;
            textBox11.Size = new System.Drawing.Size( 42, 13 );
            textBox11.TabIndex = 7;
            textBox11.TabStop = false;
            textBox11.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBox12
            // 
            textBox12.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox12.ForeColor = System.Drawing.SystemColors.WindowText;
            textBox12.Location = new System.Drawing.Point( 91, 35 );
            textBox12.MaximumSize = new System.Drawing.Size( 251, 999 );
            textBox12.Multiline = true;
            textBox12.Name = "textBox12";
            textBox12.ReadOnly = true;
            textBox12.Size = new System.Drawing.Size( 251, 26 );
            textBox12.TabIndex = 12;
            textBox12.TabStop = false;
            textBox12.Tag = "2nd TextBox";
            textBox12.Text = "la dee dah dee dah dee dah.  lala deedee dahh dahh deedee dahdah deedee dahdah. ";
            textBox12.TextChanged += new System.EventHandler( this.textBox_TextChanged );
            // 
            // textBox20
            // 
            textBox20.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox20.Location = new System.Drawing.Point( 3, 67 );
            textBox20.Name = "textBox20";
            textBox20.ReadOnly = true;
            textBox20.Size = new System.Drawing.Size( 34, 13 );
            textBox20.TabIndex = 3;
            textBox20.TabStop = false;
            textBox20.Text = "C";
            textBox20.Click += new System.EventHandler( this.packageCell_Click );
            // 
            // textBox21
            // 
            textBox21.BackColor = System.Drawing.SystemColors.Control;
            textBox21.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox21.Location = new System.Drawing.Point( 43, 67 );
            textBox21.Name = "textBox21";
            textBox21.ReadOnly = true;
            textBox21.Size = new System.Drawing.Size( 42, 13 );
            textBox21.TabIndex = 8;
            textBox21.TabStop = false;
            textBox21.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBox22
            // 
            textBox22.BackColor = System.Drawing.SystemColors.Control;
            textBox22.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox22.Location = new System.Drawing.Point( 91, 67 );
            textBox22.MaximumSize = new System.Drawing.Size( 251, 999 );
            textBox22.Multiline = true;
            textBox22.Name = "textBox22";
            textBox22.ReadOnly = true;
            textBox22.Size = new System.Drawing.Size( 251, 13 );
            textBox22.TabIndex = 13;
            textBox22.TabStop = false;
            textBox22.Text = "Just a little bit of text. And a little bit more. And......";
            textBox22.TextChanged += new System.EventHandler( this.textBox_TextChanged );
            // 
            // textBox30
            // 
            textBox30.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox30.Location = new System.Drawing.Point( 3, 86 );
            textBox30.Name = "textBox30";
            textBox30.ReadOnly = true;
            textBox30.Size = new System.Drawing.Size( 34, 13 );
            textBox30.TabIndex = 4;
            textBox30.TabStop = false;
            textBox30.Text = "D";
            textBox30.Click += new System.EventHandler( this.packageCell_Click );
            // 
            // textBox31
            // 
            textBox31.BackColor = System.Drawing.SystemColors.Control;
            textBox31.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox31.Location = new System.Drawing.Point( 43, 86 );
            textBox31.Name = "textBox31";
            textBox31.ReadOnly = true;
            textBox31.Size = new System.Drawing.Size( 42, 13 );
            textBox31.TabIndex = 9;
            textBox31.TabStop = false;
            textBox31.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBox32
            // 
            textBox32.BackColor = System.Drawing.SystemColors.Control;
            textBox32.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox32.Location = new System.Drawing.Point( 91, 86 );
            textBox32.MaximumSize = new System.Drawing.Size( 251, 999 );
            textBox32.Multiline = true;
            textBox32.Name = "textBox32";
            textBox32.ReadOnly = true;
            textBox32.Size = new System.Drawing.Size( 251, 13 );
            textBox32.TabIndex = 14;
            textBox32.TabStop = false;
            textBox32.TextChanged += new System.EventHandler( this.textBox_TextChanged );
            // 
            // button_CancelPackage
            // 
            this.button_CancelPackage.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.button_CancelPackage.Enabled = false;
            this.button_CancelPackage.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            this.button_CancelPackage.Location = new System.Drawing.Point( 304, 181 );
            this.button_CancelPackage.Name = "button_CancelPackage";
            this.button_CancelPackage.Size = new System.Drawing.Size( 56, 23 );
            this.button_CancelPackage.TabIndex = 12;
            this.button_CancelPackage.Text = "Cancel";
            this.button_CancelPackage.UseVisualStyleBackColor = true;
            this.button_CancelPackage.Click += new System.EventHandler( this.button_CancelPackage_Click );
            // 
            // button_DeletePackage
            // 
            this.button_DeletePackage.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.button_DeletePackage.Enabled = false;
            this.button_DeletePackage.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            this.button_DeletePackage.Location = new System.Drawing.Point( 160, 181 );
            this.button_DeletePackage.Name = "button_DeletePackage";
            this.button_DeletePackage.Size = new System.Drawing.Size( 56, 23 );
            this.button_DeletePackage.TabIndex = 11;
            this.button_DeletePackage.Text = "Delete";
            this.button_DeletePackage.UseVisualStyleBackColor = true;
            this.button_DeletePackage.Click += new System.EventHandler( this.button_DeletePackage_Click );
            // 
            // button_EditPackage
            // 
            this.button_EditPackage.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.button_EditPackage.Enabled = false;
            this.button_EditPackage.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            this.button_EditPackage.Location = new System.Drawing.Point( 88, 181 );
            this.button_EditPackage.Name = "button_EditPackage";
            this.button_EditPackage.Size = new System.Drawing.Size( 56, 23 );
            this.button_EditPackage.TabIndex = 10;
            this.button_EditPackage.Text = "Edit";
            this.button_EditPackage.UseVisualStyleBackColor = true;
            this.button_EditPackage.Click += new System.EventHandler( this.button_EditPackage_Click );
            // 
            // button_AddPackage
            // 
            this.button_AddPackage.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.button_AddPackage.Enabled = false;
            this.button_AddPackage.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            this.button_AddPackage.Location = new System.Drawing.Point( 16, 181 );
            this.button_AddPackage.Name = "button_AddPackage";
            this.button_AddPackage.Size = new System.Drawing.Size( 56, 23 );
            this.button_AddPackage.TabIndex = 9;
            this.button_AddPackage.Text = "Add";
            this.button_AddPackage.UseVisualStyleBackColor = true;
            this.button_AddPackage.Click += new System.EventHandler( this.button_AddPackage_Click );
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            label1.Location = new System.Drawing.Point( 15, 12 );
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size( 64, 13 );
            label1.TabIndex = 0;
            label1.Text = "Set name:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            label2.Location = new System.Drawing.Point( 18, 58 );
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size( 75, 13 );
            label2.TabIndex = 2;
            label2.Text = "Description:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            label3.Location = new System.Drawing.Point( 31, 212 );
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size( 208, 13 );
            label3.TabIndex = 9;
            label3.Text = "Packages in Selected Package Set";
            // 
            // panel_PackageSets
            // 
            panel_PackageSets.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panel_PackageSets.Controls.Add( this.button1 );
            panel_PackageSets.Controls.Add( this.comboBox_PackageSets );
            panel_PackageSets.Controls.Add( label1 );
            panel_PackageSets.Controls.Add( label2 );
            panel_PackageSets.Controls.Add( this.button_CancelPackageSet );
            panel_PackageSets.Controls.Add( this.textBox_PackageSetDescription );
            panel_PackageSets.Controls.Add( this.button_SavePackageSet );
            panel_PackageSets.Controls.Add( this.button_DeletePackageSet );
            panel_PackageSets.Controls.Add( this.checkBox_IsDefaultSet );
            panel_PackageSets.Controls.Add( this.button_EditPackageSet );
            panel_PackageSets.Controls.Add( this.button_AddPackageSet );
            panel_PackageSets.Location = new System.Drawing.Point( 21, 20 );
            panel_PackageSets.Name = "panel_PackageSets";
            panel_PackageSets.Size = new System.Drawing.Size( 382, 183 );
            panel_PackageSets.TabIndex = 11;
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            this.button1.Location = new System.Drawing.Point( 220, 21 );
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size( 63, 23 );
            this.button1.TabIndex = 9;
            this.button1.Text = "TEST";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler( this.button_TEST_Click );
            // 
            // comboBox_PackageSets
            // 
            this.comboBox_PackageSets.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_PackageSets.FormattingEnabled = true;
            this.comboBox_PackageSets.Location = new System.Drawing.Point( 18, 29 );
            this.comboBox_PackageSets.Name = "comboBox_PackageSets";
            this.comboBox_PackageSets.Size = new System.Drawing.Size( 171, 21 );
            this.comboBox_PackageSets.Sorted = true;
            this.comboBox_PackageSets.TabIndex = 1;
            this.comboBox_PackageSets.DropDown += new System.EventHandler( this.comboBox_PackageSets_DropDown );
            this.comboBox_PackageSets.SelectedIndexChanged += new System.EventHandler( this.comboBox_PackageSets_SelectedIndexChanged );
            this.comboBox_PackageSets.DropDownClosed += new System.EventHandler( this.comboBox_PackageSets_DropDownClosed );
            // 
            // button_CancelPackageSet
            // 
            this.button_CancelPackageSet.Enabled = false;
            this.button_CancelPackageSet.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            this.button_CancelPackageSet.Location = new System.Drawing.Point( 304, 141 );
            this.button_CancelPackageSet.Name = "button_CancelPackageSet";
            this.button_CancelPackageSet.Size = new System.Drawing.Size( 56, 23 );
            this.button_CancelPackageSet.TabIndex = 8;
            this.button_CancelPackageSet.Text = "Cancel";
            this.button_CancelPackageSet.UseVisualStyleBackColor = true;
            this.button_CancelPackageSet.Click += new System.EventHandler( this.button_CancelPackageSet_Click );
            // 
            // textBox_PackageSetDescription
            // 
            this.textBox_PackageSetDescription.Enabled = false;
            this.textBox_PackageSetDescription.Location = new System.Drawing.Point( 12, 74 );
            this.textBox_PackageSetDescription.Multiline = true;
            this.textBox_PackageSetDescription.Name = "textBox_PackageSetDescription";
            this.textBox_PackageSetDescription.Size = new System.Drawing.Size( 271, 67 );
            this.textBox_PackageSetDescription.TabIndex = 3;
            // 
            // button_SavePackageSet
            // 
            this.button_SavePackageSet.Enabled = false;
            this.button_SavePackageSet.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            this.button_SavePackageSet.Location = new System.Drawing.Point( 304, 111 );
            this.button_SavePackageSet.Name = "button_SavePackageSet";
            this.button_SavePackageSet.Size = new System.Drawing.Size( 56, 23 );
            this.button_SavePackageSet.TabIndex = 7;
            this.button_SavePackageSet.Text = "Save";
            this.button_SavePackageSet.UseVisualStyleBackColor = true;
            this.button_SavePackageSet.Click += new System.EventHandler( this.button_SavePackageSet_Click );
            // 
            // button_DeletePackageSet
            // 
            this.button_DeletePackageSet.Enabled = false;
            this.button_DeletePackageSet.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            this.button_DeletePackageSet.Location = new System.Drawing.Point( 304, 81 );
            this.button_DeletePackageSet.Name = "button_DeletePackageSet";
            this.button_DeletePackageSet.Size = new System.Drawing.Size( 56, 23 );
            this.button_DeletePackageSet.TabIndex = 7;
            this.button_DeletePackageSet.Text = "Delete";
            this.button_DeletePackageSet.UseVisualStyleBackColor = true;
            this.button_DeletePackageSet.Click += new System.EventHandler( this.button_DeletePackageSet_Click );
            // 
            // checkBox_IsDefaultSet
            // 
            this.checkBox_IsDefaultSet.AutoSize = true;
            this.checkBox_IsDefaultSet.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            this.checkBox_IsDefaultSet.Location = new System.Drawing.Point( 21, 152 );
            this.checkBox_IsDefaultSet.Name = "checkBox_IsDefaultSet";
            this.checkBox_IsDefaultSet.Size = new System.Drawing.Size( 153, 17 );
            this.checkBox_IsDefaultSet.TabIndex = 4;
            this.checkBox_IsDefaultSet.Text = "Is default package set";
            this.checkBox_IsDefaultSet.UseVisualStyleBackColor = true;
            // 
            // button_EditPackageSet
            // 
            this.button_EditPackageSet.Enabled = false;
            this.button_EditPackageSet.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            this.button_EditPackageSet.Location = new System.Drawing.Point( 304, 51 );
            this.button_EditPackageSet.Name = "button_EditPackageSet";
            this.button_EditPackageSet.Size = new System.Drawing.Size( 56, 23 );
            this.button_EditPackageSet.TabIndex = 6;
            this.button_EditPackageSet.Text = "Edit";
            this.button_EditPackageSet.UseVisualStyleBackColor = true;
            this.button_EditPackageSet.Click += new System.EventHandler( this.button_EditPackageSet_Click );
            // 
            // button_AddPackageSet
            // 
            this.button_AddPackageSet.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            this.button_AddPackageSet.Location = new System.Drawing.Point( 304, 21 );
            this.button_AddPackageSet.Name = "button_AddPackageSet";
            this.button_AddPackageSet.Size = new System.Drawing.Size( 56, 23 );
            this.button_AddPackageSet.TabIndex = 5;
            this.button_AddPackageSet.Text = "Add";
            this.button_AddPackageSet.UseVisualStyleBackColor = true;
            this.button_AddPackageSet.Click += new System.EventHandler( this.button_AddPackageSet_Click );
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            label4.Location = new System.Drawing.Point( 31, 12 );
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size( 86, 13 );
            label4.TabIndex = 12;
            label4.Text = "Package Sets";
            // 
            // button_SaveAll
            // 
            this.button_SaveAll.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.button_SaveAll.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            this.button_SaveAll.Location = new System.Drawing.Point( 102, 453 );
            this.button_SaveAll.Name = "button_SaveAll";
            this.button_SaveAll.Size = new System.Drawing.Size( 79, 23 );
            this.button_SaveAll.TabIndex = 10;
            this.button_SaveAll.Text = "Save All";
            this.button_SaveAll.UseVisualStyleBackColor = true;
            this.button_SaveAll.Click += new System.EventHandler( this.button_SaveAll_Click );
            // 
            // button_CancelAll
            // 
            this.button_CancelAll.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.button_CancelAll.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_CancelAll.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 0 ) ) );
            this.button_CancelAll.Location = new System.Drawing.Point( 244, 453 );
            this.button_CancelAll.Name = "button_CancelAll";
            this.button_CancelAll.Size = new System.Drawing.Size( 79, 23 );
            this.button_CancelAll.TabIndex = 10;
            this.button_CancelAll.Text = "Cancel All";
            this.button_CancelAll.UseVisualStyleBackColor = true;
            this.button_CancelAll.Click += new System.EventHandler( this.button_Cancel_ClickAll );
            // 
            // MaintainPackagesDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.CancelButton = this.button_CancelAll;
            this.ClientSize = new System.Drawing.Size( 425, 493 );
            this.Controls.Add( label3 );
            this.Controls.Add( panel_PackageSet );
            this.Controls.Add( label4 );
            this.Controls.Add( this.button_CancelAll );
            this.Controls.Add( panel_PackageSets );
            this.Controls.Add( this.button_SaveAll );
            this.MaximumSize = new System.Drawing.Size( 441, 9999 );
            this.MinimumSize = new System.Drawing.Size( 441, 475 );
            this.Name = "MaintainPackagesDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PicSure Maintain Packages";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.maintainPackagesDialog_FormClosing );
            panel_PackageSet.ResumeLayout( false );
            this.panel_Outside.ResumeLayout( false );
            this.panel_Outside.PerformLayout();
            this.panel_Middle.ResumeLayout( false );
            this.panel_Inside.ResumeLayout( false );
            this.panel_Inside.PerformLayout();
            this.tableLayoutPanel_Packages.ResumeLayout( false );
            this.tableLayoutPanel_Packages.PerformLayout();
            panel_PackageSets.ResumeLayout( false );
            panel_PackageSets.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox comboBox_PackageSets;
        private System.Windows.Forms.TextBox textBox_PackageSetDescription;
        private System.Windows.Forms.CheckBox checkBox_IsDefaultSet;
        private System.Windows.Forms.Button button_AddPackageSet;
        private System.Windows.Forms.Button button_EditPackageSet;
        private System.Windows.Forms.Button button_DeletePackageSet;
        private System.Windows.Forms.Button button_CancelPackageSet;
        private System.Windows.Forms.Button button_SaveAll;
        private System.Windows.Forms.Button button_CancelPackage;
        private System.Windows.Forms.Button button_DeletePackage;
        private System.Windows.Forms.Button button_EditPackage;
        private System.Windows.Forms.Button button_AddPackage;
        private System.Windows.Forms.Panel panel_Outside;
        private System.Windows.Forms.Panel panel_Middle;
        private System.Windows.Forms.Panel panel_Inside;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Packages;
        private System.Windows.Forms.Button button_CancelAll;
        private System.Windows.Forms.Button button_SavePackage;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button_SavePackageSet;
    }
}
