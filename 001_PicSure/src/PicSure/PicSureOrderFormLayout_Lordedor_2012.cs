/*
 * Defines order form geometry in millimetres. The abstract base constructor sets default photo
 * box, page, envelope, barcode and QR code placement. Each concrete layout's constructor runs
 * after it and overrides only the values that differ. Most setters are protected, so only the
 * layouts change them.
 */
namespace PicSure
{
	abstract class OrderFormLayout
	{
		public OrderFormLayout()
		{
			PhotoProportion1		=  0.8f;
			PhotoProportion2		=  0.8f;
			PhotoCropFactor1		=  1.0f;
			EnvelopeHeight			= 99.0f;
			PageSize            	= new SuperSize(214.0f, 357.0f);
			PhotoBox1Size			= new SuperSize(75.0f, 75.0f);
			PhotoBox2Size			= new SuperSize(60.0f, 60.0f);
			UnitBarSize				= new SuperSize(0.3f, 4.0f);
			PhotoBox1Pos			= new SuperPoint(8.0f,  8.0f);
			PhotoBox2Pos			= new SuperPoint(8.0f, 97.5f);
			Barcode3BoxPos			= new SuperPoint(10.0f, 302.0f);	// Left-middle position
			BarcodeTopMargin		= 0.0f;
			BarcodeNumDigits		= 11;
			QRCodeBoxPos			= new SuperPoint(22.0f, 171.0f);	// 25.4mm is 1"
			QRCodeBoxSize			= new SuperSize(25.4f, 25.4f);		// square box, 1"x1"
		}

		public float PhotoProportion1 { get; protected set; }
		public float PhotoProportion2 { get; protected set; }
		public float PhotoCropFactor1 { get; protected set; }
		public float PhotoCropFactor2 { get; protected set; }
		/// <summary>
		/// Not stored but derived from ten unit bar widths, so the default 0.3 mm bar gives a 3.0
		/// mm quiet zone, and the value follows any replacement of UnitBarSize.
		/// </summary>
		public float BarcodeQuietZone
		{
			get { return UnitBarSize.Width * 10.0f; }
		}
		public float BarcodeTopMargin { get; protected set; }
		public float EnvelopeHeight { get; protected set; }

		/// <summary>
		/// Unlike the other geometry, PageSize and UnitBarSize have public setters, so code outside
		/// the layouts may replace them after construction.
		/// </summary>
		public SuperSize PageSize { get; set; }
		public SuperSize PhotoBox1Size { get; protected set; }
		public SuperSize PhotoBox2Size { get; protected set; }
		public SuperSize UnitBarSize { get; set; }

		public SuperPoint PhotoBox1Pos { get; protected set; }
		public SuperPoint PhotoBox2Pos { get; protected set; }
		public SuperPoint Barcode3BoxPos { get; protected set; }

		public int BarcodeNumDigits { get; protected set; }

		public SuperPoint QRCodeBoxPos { get; protected set; }
		public SuperSize QRCodeBoxSize { get; protected set; }
	}

	class PicSureOrderFormLayout_Lordedor : OrderFormLayout
	{
		public PicSureOrderFormLayout_Lordedor()
		{
			PhotoProportion1 = 0.7f;
			PhotoCropFactor2 = 0.9f;
			// Uses PhotoProportion1 just set above and PhotoProportion2 still at the base 0.8, so
			// 0.9 * 0.7 / 0.8 = 0.7875; moving this line before the assignments changes the
			// result.
			PhotoCropFactor1 = PhotoCropFactor2 * PhotoProportion1/PhotoProportion2;
			PhotoBox1Size = new SuperSize(61.0f, 61.0f);
			PhotoBox2Size = new SuperSize(61.0f, 61.0f);
		}
	}

	class PicSureOrderFormLayout_Square : OrderFormLayout
	{
		// The 75.0 x 75.0 millimeter square photo requires a 1:1 photo that's cropped slightly on the top and bottom
		public PicSureOrderFormLayout_Square()
		{
			PhotoBox1Size = new SuperSize(75.0f, 75.0f);	// 75.0 x 75.0 mm square photo box
			PhotoBox2Size = new SuperSize(60.0f, 60.0f);	// 60.0 x 60.0 mm square photo box
		}
	}
}
