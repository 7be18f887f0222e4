/*
 * Holds the page geometry for an order form: page size, sizes and positions of two photo boxes, an
 * arrow box and a third barcode box, plus photo proportions, crop factors and barcode settings.
 * The base constructor fills in defaults, and a derived layout's constructor runs after it and
 * overwrites only what differs. Most values can be set only by derived classes, while PageSize and
 * UnitBarSize stay publicly settable.
 */
using System.CodeDom;
using System.Windows.Forms;

namespace ZenriLor
{
  abstract class OrderFormLayout
  {
    public OrderFormLayout()
    {
      PhotoProportion1 = 0.8f;
      PhotoProportion2 = 0.8f;
      PhotoCropFactor1 = 1f;
      PhotoCropFactor2 = 1f;

      EnvelopeHeight = 99f;

      PageSize = new SuperSize(214f, 357f);
      PhotoBox1Size = new SuperSize(75f, 75f);
      PhotoBox2Size = new SuperSize(60f, 60f);
      ArrowBoxSize = new SuperSize(22.9f, 27.9f);
      UnitBarSize = new SuperSize(.3f, 4f);

      PhotoBox1Pos = new SuperPoint(8f, 8f);
      PhotoBox2Pos = new SuperPoint(8f, 97.5f);
      Barcode3BoxPos = new SuperPoint(10f, 302f);
      ArrowBoxPos = new SuperPoint(33.5f, 122f);
      BarcodeTopMargin = 0f;

      BarcodeNumDigits = 11;
    }

    public float PhotoProportion1 { get; protected set; }
    public float PhotoProportion2 { get; protected set; }
    public float PhotoCropFactor1 { get; protected set; }
    public float PhotoCropFactor2 { get; protected set; }
    /// <summary>
    /// Recomputed on each read as ten unit-bar widths, so the default width of 0.3 gives 3.
    /// </summary>
    public float BarcodeQuietZone { get { return UnitBarSize.Width * 10; } }
    public float BarcodeTopMargin { get; protected set; }
    public float EnvelopeHeight { get; protected set; } 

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

}
