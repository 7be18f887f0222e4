/*
 * Two WinForms controls. The first is a PictureBox whose Image setter turns and flips each
 * assigned picture by its EXIF orientation tag. The second is an owner-drawn tooltip that sizes
 * its popup to the measured text and paints it white on black in 18-point Arial.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

namespace ZenriLor
{
	public class PictureBoxWithOrientation : PictureBox
	{
		private System.ComponentModel.IContainer components = null;

		public PictureBoxWithOrientation( )
		{
			InitializeComponent();
		}

		private void CorrectExifOrientation( Image image )
		{
			if (image == null) return;
			// EXIF orientation tag
			int orientationId = 0x0112;
			if (image.PropertyIdList.Contains( orientationId ))
			{
				// Value[0] is the first byte of the tag's raw value. For example, 6 maps to
				// Rotate90FlipNone, a quarter turn clockwise.
				int orientation = image.GetPropertyItem( orientationId ).Value[ 0 ];
				RotateFlipType rotateFlip = RotateFlipType.RotateNoneFlipNone;
				switch (orientation)
				{
					case 1:
						rotateFlip = RotateFlipType.RotateNoneFlipNone;
						break;
					case 2:
						rotateFlip = RotateFlipType.RotateNoneFlipX;
						break;
					case 3:
						rotateFlip = RotateFlipType.Rotate180FlipNone;
						break;
					case 4:
						rotateFlip = RotateFlipType.Rotate180FlipX;
						break;
					case 5:
						rotateFlip = RotateFlipType.Rotate90FlipX;
						break;
					case 6:
						rotateFlip = RotateFlipType.Rotate90FlipNone;
						break;
					case 7:
						rotateFlip = RotateFlipType.Rotate270FlipX;
						break;
					case 8:
						rotateFlip = RotateFlipType.Rotate270FlipNone;
						break;
					default:
						rotateFlip = RotateFlipType.RotateNoneFlipNone;
						break;
				}
				// The tag is removed only after an actual turn. A second call on the same image
				// therefore finds no tag and does not turn it twice.
				if (rotateFlip != RotateFlipType.RotateNoneFlipNone)
				{
					image.RotateFlip( rotateFlip );
					image.RemovePropertyItem( orientationId );
				}
			}
		}

		[System.ComponentModel.Localizable( true )]
		[System.ComponentModel.Bindable( true )]
		public new Image Image
		{
			get { return base.Image; }
			// The correction runs after the base assignment, on the same Image object the box now
			// holds. RotateFlip works in place, so the caller's image is changed as well.
			set
			{
				base.Image = value;
				CorrectExifOrientation( value );
			}
		}

		protected override void Dispose( bool disposing )
		{
			// The container is disposed only on an explicit Dispose, not when called from a
			// finalizer.
			if (disposing && ( components != null ))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent( )
		{
			components = new System.ComponentModel.Container();
		}
	}

	public class MyTooltip : ToolTip
	{
		private System.Drawing.Font _font = null;
		// The font the text is drawn and measured in
		private System.Drawing.Font drawFont = new System.Drawing.Font("Arial" , 18);

		/// <summary>
		/// Only this constructor sets _font; the container constructor leaves it null. Both size the
		/// popup to the drawn text.
		/// </summary>
		public MyTooltip( System.Drawing.Font font ) 
		{
			OwnerDraw = true; 
			_font = font;
			Draw += new DrawToolTipEventHandler(OnDraw); 
			Popup += new PopupEventHandler(OnPopUp);
		}
		public MyTooltip( System.ComponentModel.IContainer Cont) 
		{ 
			OwnerDraw = true; 
			Draw += new DrawToolTipEventHandler(OnDraw); 
			Popup += new PopupEventHandler(OnPopUp);
		}

		private void OnPopUp( object sender, PopupEventArgs e )
		{
			// Get the size here, in the font the text is drawn in
			SizeF sizef = e.AssociatedControl.CreateGraphics().MeasureString(this.GetToolTip(e.AssociatedControl), drawFont);
			// Convert.ToInt32 rounds to the nearest whole number. For example, a measured 120.6 by
			// 27.4 gives a popup of 121 by 27.
			e.ToolTipSize = new Size(Convert.ToInt32(sizef.Width), Convert.ToInt32(sizef.Height));
		}

		private void OnDraw( object sender, DrawToolTipEventArgs e )
		{
			// New event args replace the incoming colours and font with white, black and drawFont.
			// They are laid over a fixed 900 by 400 rectangle instead of e.Bounds, while the
			// popup's size still comes from OnPopUp.
			DrawToolTipEventArgs drawArgs = new DrawToolTipEventArgs(e.Graphics ,e.AssociatedWindow, e.AssociatedControl , 
				new Rectangle(0,0,900,400) , e.ToolTipText , Color.White , Color.Black, drawFont);
			drawArgs.DrawBackground();
			drawArgs.DrawBorder();
			drawArgs.DrawText(TextFormatFlags.TextBoxControl);
		}

		private void InitializeComponent() {
			this.Draw += new System.Windows.Forms.DrawToolTipEventHandler(this.OnDraw);
			this.Popup += new System.Windows.Forms.PopupEventHandler(this.OnPopUp);
		}
	}
}
