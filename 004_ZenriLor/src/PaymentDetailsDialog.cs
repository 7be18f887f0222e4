/*
 * Shows a read-only payment breakdown as a table with one header row, one row per purchased item,
 * an optional sales-tax row and a total row. The constructor builds all rows into a table that
 * sits inside a scrolling panel. It then grows the form by however much the table grew, up to 90%
 * of the primary screen's height. The ResizeEnd handler keeps the buttons and the scroll panel
 * pinned to the form's bottom edge, using offsets taken from the designer layout before any
 * resizing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VelsaVia.DataObjects;

namespace ZenriLor
{
    internal class PaymentDetailsDialog : Form
    {
        // layout parameters
        private const int lineSpacing = 6;
        /// <summary>
        /// Header text, fixed pixel width and text alignment for one table column.
        /// </summary>
        private struct columnParams
        {
            internal string Name;
            internal int Width;
            internal ContentAlignment Align;
            internal columnParams(string name, int width, ContentAlignment align)
            {
                (Name, Width, Align) = (name, width, align);
            }
        }

        /// <summary>
        /// List order sets the column index: value j passed to addDetailValues lands under
        /// columns[j]. The widths add up to 470 pixels.
        /// </summary>
        private static readonly List<columnParams> columns = 
            new List<columnParams> 
            {
                new columnParams("Item Description", 250, ContentAlignment.TopLeft                ),
                new columnParams("Quantity"        ,  60, ContentAlignment.TopRight               ),
                new columnParams("Unit Price"      ,  50, ContentAlignment.TopRight               ),
                new columnParams("Discount"        ,  60, ContentAlignment.TopRight               ),
                new columnParams("Total Price"     ,  50, ContentAlignment.TopRight               )
        };


        /// <summary>
        /// Form height minus scroll-panel height, from the designer layout; ResizeEnd subtracts it
        /// from the current height to size the panel.
        /// </summary>
        private int scrollPanelHeightAdjust;
        /// <summary>
        /// Distance from the form's bottom edge to the top of the buttons, so ResizeEnd can keep
        /// them that far from the bottom.
        /// </summary>
        private int buttonLocationAdjust;

        /// <param name="details">Details of the payment transaction</param>
        public PaymentDetailsDialog(PaymentDetails details)
        {
            InitializeComponent();
            // Both offsets must be read before Height is changed below, or they would not match
            // the designer layout.
            scrollPanelHeightAdjust = Height - panel_Scroller.Height;
            buttonLocationAdjust    = Height - button_Okay.Location.Y;
            // Kept so the form can later grow by exactly the height the table gains from the added
            // rows.
            int initialTableLayoutHeight = tableLayoutPanel_Details.Size.Height;

            panel_Scroller       .SuspendLayout();
            SuspendLayout();

            // Replaces the designer's percent-based column and row styles with one absolute-width
            // column per entry in columns. RowCount 1 reserves row 0 for the header.
            tableLayoutPanel_Details.ColumnCount = columns.Count;
            tableLayoutPanel_Details.RowCount    = 1;
            tableLayoutPanel_Details.ColumnStyles.Clear();
            tableLayoutPanel_Details.RowStyles   .Clear();
            columns.ForEach(column => tableLayoutPanel_Details.ColumnStyles.Add(
                new ColumnStyle(SizeType.Absolute, column.Width)));
            // With ColumnCount equal to columns.Count, these labels fill row 0 left to right. They
            // use the bold header font.
            columns.ForEach(column => tableLayoutPanel_Details.Controls.Add(new Label { Text = column.Name, TextAlign = column.Align, Margin = new Padding(0,0,0,0), AutoSize = true, Font = headerFont, Size = new Size(column.Width, 14), MinimumSize = new Size(column.Width, 14), MaximumSize = new Size(column.Width, 100) }));
            details.Items.ForEach(item => addDetailLine(item));
            // The tax row appears only when tax is non-zero, and its value is shown as a
            // percentage in the last column.
            if(details.SalesTax != 0)
                addDetailValues("Sales Tax", "", "", "", details.SalesTax.ToString("0.00") + "%");
            addDetailValues("Total", "", "", "", details.TotalPurchase.ToString("0.00"));

            panel_Scroller       .ResumeLayout(false);
            panel_Scroller       .PerformLayout();

            // Sets the height cap before growing, so the Height increase below is clamped. On a
            // 1080-pixel screen the cap is 972.
            MaximumSize    = new Size(MaximumSize.Width, Screen.PrimaryScreen.Bounds.Height*90/100); 
            // For example, a table that grows from 30 to 200 pixels adds 170 pixels to the form,
            // unless the cap stops it first.
            Height        += tableLayoutPanel_Details.Size.Height - initialTableLayoutHeight;
            // Called directly so the buttons and the scroll panel match the new height before
            // layout resumes.
            PaymentDetailsDialog_ResizeEnd(null, null);
            ResumeLayout(false);
            PerformLayout();
        }

        private void addDetailLine(string name, int quantity, decimal unitPrice)
        {
            addDetailValues(name, quantity.ToString(), "", unitPrice.ToString("0.00"));
        }

        private void addDetailLine(PaymentDetails.Item item)
        {
            addDetailValues(item.Name, item.Quantity.ToString(), item.UnitPrice.ToString("0.00"), "", item.TotalPrice.ToString("0.00"));
        }

        /// <summary>
        /// Values map to columns by position, so at most columns.Count may be passed. RowCount++
        /// yields the old count as the new row index: after the header, RowCount is 1, so the first
        /// item goes to row 1 and RowCount becomes 2.
        /// </summary>
        private void addDetailValues(params string[] values)
        {
            int i = tableLayoutPanel_Details.RowCount++;
            for (int j = 0; j < values.Length; j++) 
                tableLayoutPanel_Details.Controls.Add(new Label 
                { 
                    Text      = values[j], 
                    AutoSize  = true, 
                    Font      = itemFont, 
                    Size      = new Size(columns[j].Width, 14), 
                    MinimumSize = new Size(columns[j].Width, 14), 
                    MaximumSize = new Size(columns[j].Width, 100),
                    Margin    = new Padding(0, lineSpacing, 0, 0),
                    TextAlign = columns[j].Align
                }, j, i);
        }

        /// <summary>
        /// The panel is set to its maximum height; when the table is taller than that, the panel's
        /// AutoScroll shows a scrollbar.
        /// </summary>
        private void PaymentDetailsDialog_ResizeEnd(object sender, EventArgs e)
        {
            int ButtonY               = Height - buttonLocationAdjust; 
            button_Okay.Location      = new Point(button_Okay .Location.X, ButtonY );
            button_Copy.Location      = new Point(button_Copy .Location.X, ButtonY );
            button_Print.Location     = new Point(button_Print.Location.X, ButtonY );
            panel_Scroller.MaximumSize= new Size(panel_Scroller.MaximumSize.Width, Height - scrollPanelHeightAdjust); 
            panel_Scroller.Size       = panel_Scroller.MaximumSize; 
        }

        private void button_Okay_Click ( object sender, EventArgs e )
        {
            DialogResult = DialogResult.OK;
        }

        private void button_Copy_Click ( object sender, EventArgs e )
        {
        }
        private void button_Print_Click ( object sender, EventArgs e )
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The two fonts are field-initialized and not added to components, so they are
            // disposed here.
            if (disposing)
            {
                headerFont.Dispose();
                itemFont.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// headerFont styles row 0; itemFont styles every row added by addDetailValues.
        /// </summary>
        private Font headerFont = 
            new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold   , GraphicsUnit.Point, 0);
        private Font itemFont   = 
            new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.button_Okay = new System.Windows.Forms.Button();
            this.button_Print = new System.Windows.Forms.Button();
            this.tableLayoutPanel_Details = new System.Windows.Forms.TableLayoutPanel();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.button_Copy = new System.Windows.Forms.Button();
            this.panel_Scroller = new System.Windows.Forms.Panel();
            this.panel_Scroller.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_Okay
            // 
            this.button_Okay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_Okay.Location = new System.Drawing.Point(169, 81);
            this.button_Okay.Name = "button_Okay";
            this.button_Okay.Size = new System.Drawing.Size(75, 23);
            this.button_Okay.TabIndex = 0;
            this.button_Okay.Text = "Okay";
            this.button_Okay.UseVisualStyleBackColor = true;
            this.button_Okay.Click += new System.EventHandler(this.button_Okay_Click);
            // 
            // button_Print
            // 
            this.button_Print.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_Print.Enabled = false;
            this.button_Print.Location = new System.Drawing.Point(389, 81);
            this.button_Print.Name = "button_Print";
            this.button_Print.Size = new System.Drawing.Size(75, 23);
            this.button_Print.TabIndex = 1;
            this.button_Print.Text = "Print";
            this.button_Print.UseVisualStyleBackColor = true;
            this.button_Print.Click += new System.EventHandler(this.button_Print_Click);
            // 
            // tableLayoutPanel_Details
            // 
            this.tableLayoutPanel_Details.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel_Details.AutoSize = true;
            this.tableLayoutPanel_Details.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel_Details.ColumnCount = 1;
            this.tableLayoutPanel_Details.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel_Details.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel_Details.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel_Details.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel_Details.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel_Details.MaximumSize = new System.Drawing.Size(573, 9999);
            this.tableLayoutPanel_Details.MinimumSize = new System.Drawing.Size(550, 30);
            this.tableLayoutPanel_Details.Name = "tableLayoutPanel_Details";
            this.tableLayoutPanel_Details.RowCount = 1;
            this.tableLayoutPanel_Details.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel_Details.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel_Details.Size = new System.Drawing.Size(550, 30);
            this.tableLayoutPanel_Details.TabIndex = 5;
            // 
            // textBox3
            // 
            this.textBox3.BackColor = System.Drawing.SystemColors.Control;
            this.textBox3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox3.Location = new System.Drawing.Point(29, 342);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new System.Drawing.Size(100, 13);
            this.textBox3.TabIndex = 6;
            // 
            // button_Copy
            // 
            this.button_Copy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_Copy.Enabled = false;
            this.button_Copy.Location = new System.Drawing.Point(279, 81);
            this.button_Copy.Name = "button_Copy";
            this.button_Copy.Size = new System.Drawing.Size(75, 23);
            this.button_Copy.TabIndex = 1;
            this.button_Copy.Text = "Copy";
            this.button_Copy.UseVisualStyleBackColor = true;
            this.button_Copy.Click += new System.EventHandler(this.button_Copy_Click);
            // 
            // panel_Scroller
            // 
            this.panel_Scroller.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left))));
            this.panel_Scroller.AutoScroll = true;
            this.panel_Scroller.AutoSize = true;
            this.panel_Scroller.Controls.Add(this.tableLayoutPanel_Details);
            this.panel_Scroller.Location = new System.Drawing.Point(29, 25);
            this.panel_Scroller.Margin = new System.Windows.Forms.Padding(0);
            this.panel_Scroller.Name = "panel_Scroller";
            this.panel_Scroller.Size = new System.Drawing.Size(573, 33);
            this.panel_Scroller.TabIndex = 7;
            // 
            // PaymentDetailsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(634, 127);
            this.Controls.Add(this.panel_Scroller);
            this.Controls.Add(this.textBox3);
            this.Controls.Add(this.button_Copy);
            this.Controls.Add(this.button_Print);
            this.Controls.Add(this.button_Okay);
            this.MaximumSize = new System.Drawing.Size(650, 9999);
            this.MinimumSize = new System.Drawing.Size(650, 165);
            this.Name = "PaymentDetailsDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Payment Details";
            this.ResizeEnd += new System.EventHandler(this.PaymentDetailsDialog_ResizeEnd);
            this.panel_Scroller.ResumeLayout(false);
            this.panel_Scroller.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button button_Okay;
        private System.Windows.Forms.Button button_Print;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Details;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.Button button_Copy;
        private System.Windows.Forms.Panel panel_Scroller;
        private System.ComponentModel.IContainer components = null;

        #endregion
    }
}
