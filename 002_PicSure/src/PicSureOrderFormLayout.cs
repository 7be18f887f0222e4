/*
 * Holds the order form's page geometry in millimetres. The abstract base sets defaults for the
 * page, photo boxes, arrow box, barcode position and bar size. Each subclass constructor runs
 * after the base one and overrides only the values it needs. Most setters are protected, so only
 * PageSize and UnitBarSize can be changed after construction.
 */
namespace PicSure
{
    abstract class OrderFormLayout    // abstract base class for order form data
    {
        // constructor...
        //
        public OrderFormLayout()
        {
            this.PhotoProportion1 = 0.80F;
            this.PhotoProportion2 = 0.80F;
            this.PhotoCropFactor1 = 1.0F;    // no photo crop needed initially
            this.PhotoCropFactor2 = 1.0F;
            this.EnvelopeHeight = 99.0F;
            this.PageSize = new SuperSize(214.0F, 357.0F);     // 8.5x14 page (mm)

            this.PhotoBox1Size = new SuperSize(75.0F, 75.0F);  // 75mm x 75mm
            this.PhotoBox2Size = new SuperSize(60.0F, 60.0F);  // 60mm x 60mm
            this.ArrowBoxSize = new SuperSize(22.9F, 27.9F);   // 22.9mm x 27.9mm
            this.UnitBarSize = new SuperSize(0.3F, 4.0F);      // .012" (1/80")

            this.PhotoBox1Pos = new SuperPoint(8, 8);   // mm margin @top-left
            this.PhotoBox2Pos = new SuperPoint(8, 97.5F);
            this.Barcode3BoxPos = new SuperPoint(10, 302); // at bottom-left

            this.ArrowBoxPos = new SuperPoint(33.5F, 122.0F);            
            this.BarcodeTopMargin = 0;
            this.BarcodeNumDigits = 11;
        }

        public float PhotoProportion1 { get; protected set; }
        public float PhotoProportion2 { get; protected set; }
        public float PhotoCropFactor1 { get; protected set; }
        public float PhotoCropFactor2 { get; protected set; }

        // get...
        //
        public float BarcodeQuietZone
        {
            // Derived on each read from UnitBarSize, so setting a new bar size changes it too: the
            // default width 0.3 gives 10 × 0.3 = 3.0.
            get { return 10 * UnitBarSize.Width; }
        }

        public float BarcodeTopMargin { get; protected set; }

        public float EnvelopeHeight { get; protected set; }

        // get/set...
        //
        public SuperSize PageSize { get; set; }

        public SuperSize PhotoBox1Size { get; protected set; }
        public SuperSize PhotoBox2Size { get; protected set; }
        public SuperSize ArrowBoxSize { get; protected set; }

        public SuperSize UnitBarSize { get; set; }

        public SuperPoint PhotoBox1Pos { get; protected set; }
        public SuperPoint PhotoBox2Pos { get; protected set; }
        public SuperPoint ArrowBoxPos { get; protected set; }

        public SuperPoint Barcode3BoxPos { get; protected set; }

        public int BarcodeNumDigits { get; protected set; }
    }

    class PicSureOrderFormLayout_Lordedor : OrderFormLayout
    {
        // constructor...
        //
        public PicSureOrderFormLayout_Lordedor()
        {
            this.PhotoProportion1 = 0.7F;
            this.PhotoCropFactor2 = 0.9F;
            // PhotoProportion2 is still the base default 0.80, so this gives 0.9 × 0.7 / 0.8 =
            // 0.7875. It must follow the two assignments above, or the base values 1.0 and 0.80
            // would be used.
            this.PhotoCropFactor1 = (this.PhotoCropFactor2 *
                this.PhotoProportion1) / this.PhotoProportion2;
            this.PhotoBox1Size = new SuperSize(61.0F, 61.0F);  // 61mm x 61mm
            this.PhotoBox2Size = new SuperSize(61.0F, 61.0F);  // 61mm x 61mm
        }
    }

    class PicSureOrderFormLayout_Square : OrderFormLayout
    {
        // constructor...
        //
        public PicSureOrderFormLayout_Square()
        {
            // Sets the same sizes the base constructor already gave, so this layout keeps every
            // base default.
            this.PhotoBox1Size = new SuperSize(75.0F, 75.0F);  // 75mm x 75mm
            this.PhotoBox2Size = new SuperSize(60.0F, 60.0F);  // 60mm x 60mm
        }
    }
}
