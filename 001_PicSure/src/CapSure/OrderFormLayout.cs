/*
 * Describes the geometry of an order form: the page size, the sizes and positions of two photo
 * boxes, an arrow box, a barcode and a QR code box, plus photo proportions, crop factors and
 * barcode settings. The abstract base constructor fills in a standard layout. Each derived
 * constructor runs after it and overrides only the values that differ, so anything a subclass
 * leaves alone keeps its base value. Sizes and points are in the same units as PageSize.
 */
namespace CapSure
{
    abstract class OrderFormLayout
    {
        public OrderFormLayout()
        {
            // Both photos start at proportion 0.8 with crop factor 1, meaning no cropping;
            // subclasses can derive their own crop factors from these values.
            PhotoProportion1 = (PhotoProportion2 = 0.8f);
            PhotoCropFactor1 = 1f;
            PhotoCropFactor2 = 1f;
            EnvelopeHeight = 99f;

            // OrderForm constructor sets up standard layout
            PageSize = new SuperSize(214f, 357f);
            PhotoBox1Size = new SuperSize(75f, 75f);
            PhotoBox2Size = new SuperSize(60f, 60f);
            ArrowBoxSize = new SuperSize(22.9f, 27.9f);
            UnitBarSize = new SuperSize(0.3f, 4f);
            PhotoBox1Pos = new SuperPoint(8f, 8f);
            PhotoBox2Pos = new SuperPoint(8f, 97.5f);
            Barcode3BoxPos = new SuperPoint(10f, 302f);
            ArrowBoxPos = new SuperPoint(33.5f, 122f);
            QRCodeBoxPos = new SuperPoint(22f, 171f);
            QRCodeBoxSize = new SuperSize(25.4f, 25.4f);

            // constants defined by CodeOne barcode font
            BarcodeTopMargin = 0;
            BarcodeNumDigits = 11;
        }

        public float PhotoProportion1 { get; protected set; }
        public float PhotoProportion2 { get; protected set; }
        public float PhotoCropFactor1 { get; protected set; }
        public float PhotoCropFactor2 { get; protected set; }
        /// <summary>
        /// Computed on every read as ten unit-bar widths, so the base bar width of 0.3 gives a
        /// quiet zone of 3, and it follows any later change to UnitBarSize.
        /// </summary>
        public float BarcodeQuietZone { get { return UnitBarSize.Width * 10f; } }
        public float BarcodeTopMargin { get; protected set; }
        public float EnvelopeHeight { get; protected set; }

        public SuperSize PageSize { get; set; }
        public SuperSize PhotoBox1Size { get; protected set; }
        public SuperSize PhotoBox2Size { get; protected set; }
        public SuperSize ArrowBoxSize { get; protected set; }
        /// <summary>
        /// PageSize and UnitBarSize can be set from outside the class hierarchy; setting
        /// UnitBarSize also moves BarcodeQuietZone.
        /// </summary>
        public SuperSize UnitBarSize { get; set; }

        public SuperPoint PhotoBox1Pos { get; protected set; }
        public SuperPoint PhotoBox2Pos { get; protected set; }
        public SuperPoint ArrowBoxPos { get; protected set; }
        public SuperPoint Barcode3BoxPos { get; protected set; }
        public SuperPoint QRCodeBoxPos { get; protected set; }
        public SuperSize QRCodeBoxSize { get; protected set; }

        public int BarcodeNumDigits { get; protected set; }
    }

    class PicSureOrderFormLayout_Lordedor : OrderFormLayout
    {
        public PicSureOrderFormLayout_Lordedor()
        {
            PhotoProportion1 = 0.7f;
            PhotoCropFactor2 = 0.9f;
            // Must come after the two assignments above. With PhotoProportion1 at 0.7,
            // PhotoCropFactor2 at 0.9 and the base PhotoProportion2 at 0.8, this gives 0.9 × 0.7 /
            // 0.8 = 0.7875.
            PhotoCropFactor1 = PhotoCropFactor2 * PhotoProportion1 / PhotoProportion2;

            // Both photo boxes become the same 61 by 61 size, replacing the base sizes of 75 and
            // 60.
            PhotoBox1Size = new SuperSize(61f, 61f);
            PhotoBox2Size = new SuperSize(61f, 61f);
        }
    }

    class PicSureOrderFormLayout_Square : OrderFormLayout
    {
        public PicSureOrderFormLayout_Square()
        {
            // Restates the base photo box sizes, so this layout keeps the standard geometry.
            PhotoBox1Size = new SuperSize(75f, 75f);
            PhotoBox2Size = new SuperSize(60f, 60f);
        }
    }
}
