/*
 * Lays out and draws a printed proof page: two centred crops of one photo, each framed and
 * labelled with a Code128 barcode of the photo number, a PROOF watermark, an optional order-form
 * picture and envelope picture, a return-address block, a third barcode and job text.
 * SetupTopFirst or SetupBottomFirst passes the parameters to a background thread. That thread
 * computes sizes, positions, rotations and transforms into the static fields and pre-scales the
 * bitmaps; the bottom-first variant turns the whole layout half a turn. RenderPage waits for that
 * thread, then draws from those fields onto a Graphics in millimetres. A setup call must therefore
 * come before RenderPage, and a new setup aborts one still running.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using IDAutomation.Windows.Forms.LinearBarCode;

namespace PicSure {
 internal static class OrderForm {
   /// <summary>
   /// Parameter array as passed to setup: [0] layout id, [1] job number, [2] site name, [3] photo
   /// barcode number, [4] the photo, which must be a Bitmap because it is cast for cloning.
   /// </summary>
   private static object[] printParameters;
   private static Printer.LayoutId layoutId;
   private static Image photoImage;
   private static string jobNumber, siteName, photoBarcodeNumber;
   private static OrderFormLayout layout;

   /// <summary>
   /// Written by InvokeSetup and joined by RenderPage. All the static layout fields below are
   /// written on this thread and read by RenderPage only after the join.
   /// </summary>
   private static System.Threading.Thread printSetupThread;

   private static int barWidthPixels;
   /// <summary>
   /// Barcode settings kept as strings in centimetres, copied onto the barcode component in
   /// RenderPage.
   /// </summary>
   private static string barcodeXDimensionCM, barcodeBarHeightCM, barcodeLeftMarginCM, barcodeTopMarginCM;
   /// <summary>
   /// Unit bar size in millimetres: Width is the narrowest bar rounded to whole printer pixels,
   /// Height is the bar height.
   /// </summary>
   private static SuperSize barcodeUnitBarSize;

   private static SuperSize photoBoxSize, cropFactors1, cropFactors2;

   private static SuperRectangle photoCropRect;

   /// <summary>
   /// transformMatrix is a scratch matrix that is reset, built and then cloned, so each stored
   /// transform is independent of later reuse.
   /// </summary>
   private static Matrix transformMatrix, orderFormTransform;

   private static MarginsF barcodeMargins;

   private static SuperSize imageBoxSize;

   private static float scaleFactor;
   private static float watermarkOffsetFactorY, watermarkPositionX, watermarkAngle;

   private static Image orderFormImage;
   /// <summary>
   /// Positions without a Pix suffix are in millimetres relative to the printer margins. The Pix
   /// variants are the same points in printer pixels, which PaintOnGraphics takes.
   /// </summary>
   private static SuperPoint orderFormPos;
   private static SuperSize orderFormSize;

   private static Image photoImage1;
   private static SuperPoint photoImage1Pos;
   private static SuperSize photoImage1Size;
   private static RectangleF photoImage1Crop = RectangleF.Empty;

   private static Image photoImage2;
   private static SuperPoint photoImage2Pos;
   private static SuperSize photoImage2Size;
   private static RectangleF photoImage2Crop = RectangleF.Empty;

   private static SuperPoint barcode1Pos;
   private static Point barcode1PosPix;
   private static Barcode.RotationAngles barcode1Angle;

   private static SuperPoint barcode2Pos;
   private static Point barcode2PosPix;
   private static Barcode.RotationAngles barcode2Angle;

   private static SuperPoint barcode3Pos;
   private static Point barcode3PosPix;
   private static Barcode.RotationAngles barcode3Angle;

   private static string watermarkText;
   private static SuperPoint watermarkPos;
   private static Matrix watermarkTransform;

   private static Matrix jobNumberTransform;
   private static SuperPoint jobNumberPos;

   private static Matrix envelopeTransform;
   private static SuperPoint envelopePos;
   private static SuperSize envelopeSize;

   private static Matrix returnAddressTransform;
   private static SuperPoint returnAddressPos;

   /// <summary>
   /// One barcode instance is shared by all three barcodes. RenderPage changes its text and
   /// rotation before each paint, so the order of those assignments matters.
   /// </summary>
   private static Barcode barcode = new Barcode();
   /// <summary>
   /// Full barcode width in millimetres, quiet zones included, computed in SetupBarcodeDimensions.
   /// </summary>
   private static float barcodeWidth;


   static OrderForm() {
    // Sets Code128 character set C, which encodes digits in pairs, with a check character that is
    // not printed in the text.
    transformMatrix = new Matrix();
    barcode.SymbologyID = Barcode.Symbologies.Code128;
    barcode.Code128Set = Barcode.Code128CharacterSets.Set3oTableC;
    barcode.Resolution = Barcode.Resolutions.Printer;
    barcode.CheckCharacter = true;
    barcode.CheckCharacterInText = false;
    barcode.ShowText = false;
   }

   public static void SetupTopFirst(params object[] printParameters) {
    InvokeSetup(SetupTopFirstThread, printParameters);
   }

   public static void SetupBottomFirst(params object[] printParameters) {
    InvokeSetup(SetupBottomFirstThread, printParameters);
   }

   private static void InvokeSetup(System.Threading.ParameterizedThreadStart setupThreadStart, object[] printParameters) {
    // Aborts and joins a setup thread that is still running before starting a new one, so two
    // setups never write the shared fields at once.
    if (printSetupThread != null && printSetupThread.IsAlive) {
     printSetupThread.Abort();
     try { printSetupThread.Join(); }
     catch (Exception e) { MessageBox.Show("thread join error: " + e.Message + "\nthread state: " + printSetupThread.ThreadState); }
    }
    printSetupThread = new System.Threading.Thread(setupThreadStart);
    printSetupThread.Name = "PicSure.OrderFormPrintSetup";
    // As a background thread it does not keep the process alive. Its lower priority leaves the UI
    // thread responsive while bitmaps are scaled.
    printSetupThread.IsBackground = true;
    printSetupThread.Priority = System.Threading.ThreadPriority.BelowNormal;
    printSetupThread.Start(printParameters);
   }

   private static void SetupTopFirstThread(object printParameterArray) {
    // Unpacks the parameters by position. A wrong type or a short array throws here, on the setup
    // thread.
    printParameters = (object[])printParameterArray;
    layoutId = (Printer.LayoutId)printParameters[0];
    jobNumber = (string)printParameters[1];
    siteName = (string)printParameters[2];
    photoBarcodeNumber = (string)printParameters[3];
    photoImage = (Image)printParameters[4];

    // Only the Square and LordedorDemo layouts are accepted. Any other id throws before any field
    // is computed.
    switch (layoutId) {
     case Printer.LayoutId.Square:
      layout = new PicSureOrderFormLayout_Square();
      break;
     case Printer.LayoutId.LordedorDemo:
      layout = new PicSureOrderFormLayout_Lordedor();
      break;
     default:
      throw new ApplicationException("Invalid print layout setting!");
    }

    cropFactors1 = PicSureUtilities.SetCropFactors(photoImage.Size, layout.PhotoProportion1, layout.PhotoCropFactor1);
    cropFactors2 = PicSureUtilities.SetCropFactors(photoImage.Size, layout.PhotoProportion2, layout.PhotoCropFactor2);

    SetupBarcodeDimensions();

    // The scaled order form is built only while orderFormImage is still null, so the size,
    // position and orientation from the first setup stay in place for later setups of either kind.
    if (PicSureCommon.OrderFormImage != null && orderFormImage == null) {
     float orderFormWidth = 135;
     // Scales the form to 135 millimetres wide. For example, a 2700-pixel-wide source gives a
     // factor of 0.05, and both sides are multiplied by it. The form is placed at the top right
     // inside the margins.
     scaleFactor = orderFormWidth / PicSureCommon.OrderFormImage.Width;
     orderFormSize = SuperSize.From(PicSureCommon.OrderFormImage.Size) * scaleFactor;
     orderFormPos = new SuperPoint(layout.PageSize.Width - Printer.Margins.LeftRight - orderFormSize.Width, 0);
     orderFormImage = new Bitmap(PicSureCommon.OrderFormImage, (orderFormSize * Printer.Resolution.DPMilliXY).Size);
     transformMatrix.Reset();
     orderFormTransform = transformMatrix.Clone();
    }

    // The crop is centred. With a 3000×2000 photo and factors 0.8×1.0 the crop is 2400×2000 at
    // (300, 0).
    photoCropRect.Size = photoImage.Size * cropFactors1;
    photoCropRect.Location = SuperPoint.From(photoImage.Size - photoCropRect.Size) / 2;
    photoImage1 = ((Bitmap)photoImage).Clone(photoCropRect.Rectangle, PixelFormat.Format24bppRgb);

    imageBoxSize = layout.PhotoBox1Size;
    // A portrait photo gets its barcode to the right, so the box loses width. A landscape photo
    // gets it below, so the box loses height. In both cases the loss is the bar height.
    if (photoImage.Width < photoImage.Height)
     imageBoxSize.Width -= barcodeUnitBarSize.Height;
    else
     imageBoxSize.Height -= barcodeUnitBarSize.Height;
    photoImage1Size = PicSureUtilities.ResizeRectangle(photoCropRect.Size, imageBoxSize);

    // The photo sits 1.5 mm inside its layout box. Subtracting the printer's left-top margin turns
    // page coordinates into drawing coordinates.
    photoImage1Pos = layout.PhotoBox1Pos + new SuperPoint(1.5f, 1.5f) - Printer.Margins.LeftTopCorner;

    // Resampled to the printed size in printer pixels, so drawing needs no further scaling.
    photoImage1 = new Bitmap(photoImage1, (photoImage1Size * Printer.Resolution.DPMilliXY).Size);

    photoCropRect.Size = photoImage.Size * cropFactors2;
    photoCropRect.Location = SuperPoint.From(photoImage.Size - photoCropRect.Size) / 2;
    photoImage2 = ((Bitmap)photoImage).Clone(photoCropRect.Rectangle, PixelFormat.Format24bppRgb);

    imageBoxSize = layout.PhotoBox2Size;
    if (photoImage.Width < photoImage.Height)
     imageBoxSize.Width -= barcodeUnitBarSize.Height;
    else
     imageBoxSize.Height -= barcodeUnitBarSize.Height;
    photoImage2Size = PicSureUtilities.ResizeRectangle(photoCropRect.Size, imageBoxSize);

    photoImage2Pos = layout.PhotoBox2Pos + new SuperPoint(1.5f, 1.5f) - Printer.Margins.LeftTopCorner;

    photoImage2 = new Bitmap(photoImage2, (photoImage2Size * Printer.Resolution.DPMilliXY).Size);

    // A portrait image gets its barcode 1.5 mm to the right, centred vertically and rotated 270°.
    // Otherwise the barcode goes 1.5 mm below, centred horizontally. For example, a 60 mm wide
    // image with a 40 mm barcode puts the barcode 10 mm in from the image's left edge.
    if (photoImage1Size.Width < photoImage1Size.Height) {
     barcode1Pos = new SuperPoint(photoImage1Pos.X + photoImage1Size.Width + 1.5f, photoImage1Pos.Y + (photoImage1Size.Height - barcodeWidth) / 2);
    } else {
     barcode1Pos = new SuperPoint(photoImage1Pos.X + (photoImage1Size.Width - barcodeWidth) / 2, photoImage1Pos.Y + photoImage1Size.Height + 1.5f);
    }
    barcode1PosPix = (barcode1Pos * Printer.Resolution.DPMilliXY).Point;
    barcode1Angle = photoImage1.Width < photoImage1.Height ? Barcode.RotationAngles.Rotate270 : Barcode.RotationAngles.Rotate0;

    if (photoImage2Size.Width < photoImage2Size.Height) {
     barcode2Pos = new SuperPoint(photoImage2Pos.X + photoImage2Size.Width + 1.5f, photoImage2Pos.Y + (photoImage2Size.Height - barcodeWidth) / 2);
    } else {
     barcode2Pos = new SuperPoint(photoImage2Pos.X + (photoImage2Size.Width - barcodeWidth) / 2, photoImage2Pos.Y + photoImage2Size.Height + 1.5f);
    }
    barcode2PosPix = (barcode2Pos * Printer.Resolution.DPMilliXY).Point;
    barcode2Angle = photoImage2.Width < photoImage2.Height ? Barcode.RotationAngles.Rotate270 : Barcode.RotationAngles.Rotate0;

    // The watermark anchor is image 2's left edge, 0.83 (portrait) or 0.69 (landscape) of the way
    // down. The text is rotated by -56° or -32° about that anchor, so it slants upward across the
    // photo.
    watermarkText = "PROOF";
    watermarkPositionX = photoImage2Pos.X;
    if (photoImage2.Width < photoImage2.Height) {
     watermarkOffsetFactorY = 0.83f;
     watermarkAngle = -56;
    } else {
     watermarkOffsetFactorY = 0.69f;
     watermarkAngle = -32;
    }
    watermarkPos = new SuperPoint(watermarkPositionX, photoImage2Pos.Y + watermarkOffsetFactorY * photoImage2Size.Height);
    transformMatrix.Reset();
    transformMatrix.RotateAt(watermarkAngle, watermarkPos.PointF, MatrixOrder.Append);
    watermarkTransform = transformMatrix.Clone();

    // The return address starts 10 mm from the left and 2 mm below the top of the envelope strip
    // at the bottom of the page. It is drawn unrotated.
    returnAddressPos = new SuperPoint(10, layout.PageSize.Height - layout.EnvelopeHeight + 2);
    returnAddressPos -= Printer.Margins.LeftTopCorner;
    transformMatrix.Reset();
    returnAddressTransform = transformMatrix.Clone();

    // Barcode 3 is shifted up and left by its margins so that its bars, not its quiet zone, start
    // at the layout box corner.
    barcode3Pos = layout.Barcode3BoxPos - barcodeMargins.LeftTopCorner;
    barcode3Pos -= Printer.Margins.LeftTopCorner;
    barcode3PosPix = (barcode3Pos * Printer.Resolution.DPMilliXY).Point;
    barcode3Angle = Barcode.RotationAngles.Rotate0;

    // The job text sits 1 mm left of the barcode 3 box, below the bars and the bottom margin,
    // which includes the barcode's text margin.
    jobNumberPos = layout.Barcode3BoxPos;
    jobNumberPos.X -= 1;
    jobNumberPos.Y += barcodeUnitBarSize.Height + barcodeMargins.Bottom;
    jobNumberPos -= Printer.Margins.LeftTopCorner;
    transformMatrix.Reset();
    jobNumberTransform = transformMatrix.Clone();

    if (PicSureCommon.PrintEnvelopeBitmap) {
     // The envelope picture fills the bottom strip inside the margins, trimmed by fixed millimetre
     // offsets.
     envelopePos = new SuperPoint(0, layout.PageSize.Height - layout.EnvelopeHeight - Printer.Margins.Top);
     envelopePos.Y += 3;
     envelopeSize = new SuperSize(layout.PageSize.Width - Printer.Margins.LeftRight, layout.EnvelopeHeight - Printer.Margins.Bottom);
     envelopeSize.Width -= 2;
     envelopeSize.Height -= 6.2f;

     transformMatrix.Reset();
     envelopeTransform = transformMatrix.Clone();
    }
   }

   /// <summary>
   /// Bottom-first variant. Every item is placed at its top-first position reflected through the
   /// page centre, and each bitmap or text is turned 180°, so the sheet reads correctly when
   /// rotated.
   /// </summary>
   private static void SetupBottomFirstThread(object printParameterArray) {
    printParameters = (object[])printParameterArray;
    layoutId = (Printer.LayoutId)printParameters[0];
    jobNumber = (string)printParameters[1];
    siteName = (string)printParameters[2];
    photoBarcodeNumber = (string)printParameters[3];
    photoImage = (Image)printParameters[4];

    switch (layoutId) {
     case Printer.LayoutId.Square:
      layout = new PicSureOrderFormLayout_Square();
      break;
     case Printer.LayoutId.LordedorDemo:
      layout = new PicSureOrderFormLayout_Lordedor();
      break;
     default:
      throw new ApplicationException("Invalid print layout setting!");
    }

    cropFactors1 = PicSureUtilities.SetCropFactors(photoImage.Size, layout.PhotoProportion1, layout.PhotoCropFactor1);
    cropFactors2 = PicSureUtilities.SetCropFactors(photoImage.Size, layout.PhotoProportion2, layout.PhotoCropFactor2);

    SetupBarcodeDimensions();

    if (PicSureCommon.OrderFormImage != null && orderFormImage == null) {
     float orderFormWidth = 135;
     scaleFactor = orderFormWidth / PicSureCommon.OrderFormImage.Width;
     orderFormSize = SuperSize.From(PicSureCommon.OrderFormImage.Size) * scaleFactor;
     // Placed at the bottom left, the reflection of the top-first top-right corner, and its bitmap
     // is rotated 180°.
     orderFormPos = new SuperPoint(0, layout.PageSize.Height - Printer.Margins.TopBottom - orderFormSize.Height);
     orderFormImage = new Bitmap(PicSureCommon.OrderFormImage, (orderFormSize * Printer.Resolution.DPMilliXY).Size);
     orderFormImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
     transformMatrix.Reset();
     orderFormTransform = transformMatrix.Clone();
    }

    photoCropRect.Size = photoImage.Size * cropFactors1;
    photoCropRect.Location = SuperPoint.From(photoImage.Size - photoCropRect.Size) / 2;
    photoImage1 = ((Bitmap)photoImage).Clone(photoCropRect.Rectangle, PixelFormat.Format24bppRgb);

    photoBoxSize = layout.PhotoBox1Size;
    if (photoImage.Width < photoImage.Height)
     photoBoxSize.Width -= barcodeUnitBarSize.Height;
    else
     photoBoxSize.Height -= barcodeUnitBarSize.Height;
    photoImage1Size = PicSureUtilities.ResizeRectangle(photoCropRect.Size, photoBoxSize);

    // Reflects the top-first rectangle. For example, with a 210 mm page, a 60 mm wide image and a
    // box X of 20, the left edge is 210 − 60 − 20 − 1.5 = 128.5 before the margin is subtracted.
    photoImage1Pos = SuperPoint.From(layout.PageSize - photoImage1Size - layout.PhotoBox1Pos - new SuperSize(1.5f, 1.5f) - Printer.Margins.LeftTopCorner);

    photoImage1 = new Bitmap(photoImage1, (photoImage1Size * Printer.Resolution.DPMilliXY).Size);
    photoImage1.RotateFlip(RotateFlipType.Rotate180FlipNone);

    photoCropRect.Size = photoImage.Size * cropFactors2;
    photoCropRect.Location = SuperPoint.From(photoImage.Size - photoCropRect.Size) / 2;
    photoImage2 = ((Bitmap)photoImage).Clone(photoCropRect.Rectangle, PixelFormat.Format24bppRgb);

    photoBoxSize = layout.PhotoBox2Size;
    if (photoImage.Width < photoImage.Height)
     photoBoxSize.Width -= barcodeUnitBarSize.Height;
    else
     photoBoxSize.Height -= barcodeUnitBarSize.Height;
    photoImage2Size = PicSureUtilities.ResizeRectangle(photoCropRect.Size, photoBoxSize);

    photoImage2Pos = SuperPoint.From(layout.PageSize - photoImage2Size - layout.PhotoBox2Pos - new SuperSize(1.5f, 1.5f) - Printer.Margins.LeftTopCorner);

    photoImage2 = new Bitmap(photoImage2, (photoImage2Size * Printer.Resolution.DPMilliXY).Size);
    photoImage2.RotateFlip(RotateFlipType.Rotate180FlipNone);

    // The barcode moves to the opposite side (left for portrait, above for landscape). Because of
    // the rotation it is offset by its bar height and margins, then nudged 0.5 mm back toward the
    // photo. Rotate90 or Rotate180 turns it upside down relative to the top-first case.
    if (photoImage1Size.Width < photoImage1Size.Height) {
     barcode1Pos = new SuperPoint(photoImage1Pos.X - barcodeUnitBarSize.Height - 1.5f - barcodeMargins.TopBottom, photoImage1Pos.Y + (photoImage1Size.Height - barcodeWidth) / 2);
     barcode1Pos.X += 0.5f;
     barcode1Angle = Barcode.RotationAngles.Rotate90;
    } else {
     barcode1Pos = new SuperPoint(photoImage1Pos.X + (photoImage1Size.Width - barcodeWidth) / 2, photoImage1Pos.Y - barcodeUnitBarSize.Height - 1.5f - barcodeMargins.TopBottom);
     barcode1Pos.Y += 0.5f;
     barcode1Angle = Barcode.RotationAngles.Rotate180;
    }
    barcode1PosPix = (barcode1Pos * Printer.Resolution.DPMilliXY).Point;

    if (photoImage2Size.Width < photoImage2Size.Height) {
     barcode2Pos = new SuperPoint(photoImage2Pos.X - barcodeUnitBarSize.Height - 1.5f - barcodeMargins.TopBottom, photoImage2Pos.Y + (photoImage2Size.Height - barcodeWidth) / 2);
     barcode2Pos.X += 0.5f;
     barcode2Angle = Barcode.RotationAngles.Rotate90;
    } else {
     barcode2Pos = new SuperPoint(photoImage2Pos.X + (photoImage2Size.Width - barcodeWidth) / 2, photoImage2Pos.Y - barcodeUnitBarSize.Height - 1.5f - barcodeMargins.TopBottom);
     barcode2Pos.Y += 0.5f;
     barcode2Angle = Barcode.RotationAngles.Rotate180;
    }
    barcode2PosPix = (barcode2Pos * Printer.Resolution.DPMilliXY).Point;

    watermarkText = "PROOF";
    // The watermark anchor starts at the image's right edge, and the offset and angle are turned
    // (1 - factor, 180 + angle), matching the top-first watermark turned half a turn.
    watermarkPositionX = photoImage2Pos.X + photoImage2Size.Width;
    if (photoImage2.Width < photoImage2.Height) {
     watermarkOffsetFactorY = 1 - 0.83f;
     watermarkAngle = 180 + (-56);
    } else {
     watermarkOffsetFactorY = 1 - 0.69f;
     watermarkAngle = 180 + (-32);
    }
    watermarkPos = new SuperPoint(watermarkPositionX, photoImage2Pos.Y + watermarkOffsetFactorY * photoImage2Size.Height);
    transformMatrix.Reset();
    transformMatrix.RotateAt(watermarkAngle, watermarkPos.PointF, MatrixOrder.Append);
    watermarkTransform = transformMatrix.Clone();

    // The return-address anchor mirrors the top-first one, and the text is rotated 180° about it,
    // so it runs from right to left upside down.
    returnAddressPos.X = layout.PageSize.Width - 10 - Printer.Margins.Left;
    returnAddressPos.X += 1;
    returnAddressPos.Y = layout.EnvelopeHeight - 2 - Printer.Margins.Top;
    transformMatrix.Reset();
    transformMatrix.RotateAt(180, returnAddressPos.PointF, MatrixOrder.Append);
    returnAddressTransform = transformMatrix.Clone();

    // The far corner of barcode 3's bars is found first and then reflected with PageSize minus the
    // point, which gives the top-left of the rotated barcode.
    barcode3Pos.X = layout.Barcode3BoxPos.X + barcodeWidth - barcodeMargins.Right;
    barcode3Pos.Y = layout.Barcode3BoxPos.Y + barcodeUnitBarSize.Height + barcodeMargins.Top;
    barcode3Pos = SuperPoint.From(layout.PageSize - barcode3Pos);
    barcode3Pos -= Printer.Margins.LeftTopCorner;
    barcode3PosPix = (barcode3Pos * Printer.Resolution.DPMilliXY).Point;
    barcode3Angle = Barcode.RotationAngles.Rotate180;

    jobNumberPos.X = layout.PageSize.Width - layout.Barcode3BoxPos.X;
    jobNumberPos.X -= 1;
    // Moves the job text above barcode 3 by a third of the small font's height in millimetres. For
    // a 9-point font and 25.4 mm per inch that is 9/72 × 25.4 / 3 ≈ 1.06 mm. The text is then
    // rotated 180° about that point.
    jobNumberPos.Y = barcode3Pos.Y - Printer.PrintFontSmall.Size / 72 * Constants.mmPerInch / 3;
    transformMatrix.Reset();
    transformMatrix.RotateAt(180, jobNumberPos.PointF, MatrixOrder.Append);
    jobNumberTransform = transformMatrix.Clone();

    if (PicSureCommon.PrintEnvelopeBitmap) {
     envelopePos = new SuperPoint(0, 0);
     envelopePos.X += 2;
     envelopePos.Y += 2 + 0.5f;
     envelopeSize = new SuperSize(layout.PageSize.Width - Printer.Margins.LeftRight, layout.EnvelopeHeight - Printer.Margins.Top);
     envelopeSize.Width -= 2;
     envelopeSize.Height -= 3;

     transformMatrix.Reset();
     // Rotates the envelope 180° about its own centre, so it stays in the same top strip but is
     // upside down.
     transformMatrix.RotateAt(180, (envelopePos + envelopeSize / 2).PointF, MatrixOrder.Append);
     envelopeTransform = transformMatrix.Clone();
    }
   }

   private static void SetupBarcodeDimensions() {
    // The narrowest bar is rounded up to whole printer pixels, and the millimetre width is
    // recomputed from that pixel count. If DPMilliY were 12, a 0.3 mm bar gives 3.6, rounded up to
    // 4 pixels, or 4/12 ≈ 0.333 mm.
    barWidthPixels = (int)Math.Ceiling(layout.UnitBarSize.Width * Printer.Resolution.DPMilliY);
    barcodeUnitBarSize = new SuperSize(barWidthPixels / Printer.Resolution.DPMilliY, layout.UnitBarSize.Height);
    // Millimetre values are divided by 10 for the barcode's centimetre-based settings.
    barcodeXDimensionCM = Convert.ToString(barcodeUnitBarSize.Width / 10);
    barcodeBarHeightCM = Convert.ToString(barcodeUnitBarSize.Height / 10);
    barcodeLeftMarginCM = Convert.ToString(layout.BarcodeQuietZone / 10);
    barcodeTopMarginCM = "0";
    barcodeMargins = new MarginsF(layout.BarcodeQuietZone, layout.BarcodeQuietZone, layout.BarcodeTopMargin, layout.BarcodeTopMargin + Convert.ToSingle(barcode.TextMarginCM) * 10);
    // Module count for Code128 set C: one 11-module symbol per digit pair, plus start, check and
    // stop symbols, plus 2 more modules for the stop pattern. With 11 digits, (12/2 + 3) × 11 + 2
    // = 101 modules, which is then multiplied by the bar width and has the quiet zones added.
    barcodeWidth = ((layout.BarcodeNumDigits + 1) / 2 + 3) * 11 + 2;
    barcodeWidth = barcodeWidth * barcodeUnitBarSize.Width + barcodeMargins.LeftRight;
   }

   public static bool RenderPage(Graphics page) {
    // Waits until the setup thread has started and then finished. If it has not started yet, Join
    // would throw. RenderPage needs a prior setup call, because printSetupThread is dereferenced
    // here.
    while (printSetupThread.ThreadState == System.Threading.ThreadState.Unstarted)
     System.Threading.Thread.Sleep(5);
    printSetupThread.Join();

    // All page coordinates below are in millimetres. Barcodes are positioned in printer pixels
    // instead.
    page.PageUnit = GraphicsUnit.Millimeter;

    page.CompositingMode = CompositingMode.SourceOver;

    SuperSize barcodeNumberSize = new SuperSize(page.MeasureString(barcode.DataToEncode, Printer.PrintFontSmall));

    barcode.XDimensionCM = barcodeXDimensionCM;
    barcode.BarHeightCM = barcodeBarHeightCM;
    barcode.LeftMarginCM = barcodeLeftMarginCM;
    barcode.TopMarginCM = barcodeTopMarginCM;
    barcode.DataToEncode = photoBarcodeNumber;
    barcode.Resolution = Barcode.Resolutions.CustomDPI;
    barcode.ResolutionCustomDPI = "300";

    if (orderFormImage != null) {
     page.DrawImage(orderFormImage, new RectangleF(orderFormPos.PointF, orderFormSize.SizeF));
    }

    page.DrawImage(photoImage1, new RectangleF(photoImage1Pos.PointF, photoImage1Size.SizeF));
    page.DrawRectangle(Printer.PrintPen, photoImage1Pos.X - 1.25f, photoImage1Pos.Y - 1.25f, photoImage1Size.Width + 2.5f, photoImage1Size.Height + 2.5f);

    if (Printer.LocatorsEnabled)
     page.FillEllipse(Printer.LocatorBrush, photoImage1Pos.X - 2, photoImage1Pos.Y - 2, 4, 4);

    // In flip mode the barcode is shifted back from the setup's position by the height of its
    // text, converted from millimetres to device pixels and rounded.
    Point barcode1At = barcode1PosPix;
    if (Printer.FlipMode) {
     if (photoImage1.Width < photoImage1.Height)
      barcode1At.X -= (int)(barcodeNumberSize.Height * page.DpiX / Constants.mmPerInch + 0.5f);
     else
      barcode1At.Y -= (int)(barcodeNumberSize.Height * page.DpiY / Constants.mmPerInch + 0.5f);
    }
    // Barcodes 1 and 2 print their number as text. ShowText is reset afterwards so that barcode 3
    // prints bars only; its number appears in the job text instead.
    barcode.ShowText = true;
    barcode.RotationAngle = barcode1Angle;
    barcode.PaintOnGraphics(page, barcode1At.X, barcode1At.Y);
    barcode.ShowText = false;

    if (Printer.LocatorsEnabled)
     page.FillEllipse(Printer.LocatorBrush, barcode1Pos.X - 2, barcode1Pos.Y - 2, 4, 4);

    page.DrawImage(photoImage2, new RectangleF(photoImage2Pos.PointF, photoImage2Size.SizeF));
    page.DrawRectangle(Printer.PrintPen, photoImage2Pos.X - 1.25f, photoImage2Pos.Y - 1.25f, photoImage2Size.Width + 2.5f, photoImage2Size.Height + 2.5f);

    if (Printer.LocatorsEnabled)
     page.FillEllipse(Printer.LocatorBrush, photoImage2Pos.X - 2, photoImage2Pos.Y - 2, 4, 4);

    Point barcode2At = barcode2PosPix;
    if (Printer.FlipMode) {
     if (photoImage2.Width < photoImage2.Height)
      barcode2At.X -= (int)(barcodeNumberSize.Height * page.DpiX / Constants.mmPerInch + 0.5f);
     else
      barcode2At.Y -= (int)(barcodeNumberSize.Height * page.DpiY / Constants.mmPerInch + 0.5f);
    }
    barcode.ShowText = true;
    barcode.RotationAngle = barcode2Angle;
    barcode.PaintOnGraphics(page, barcode2At.X, barcode2At.Y);
    barcode.ShowText = false;

    if (Printer.LocatorsEnabled)
     page.FillEllipse(Printer.LocatorBrush, barcode2Pos.X - 2, barcode2Pos.Y - 2, 4, 4);

    // Each later item replaces page.Transform with its own stored matrix.
    page.Transform = watermarkTransform;
    page.DrawString(watermarkText, Printer.PrintFontHuge, Printer.PrintWatermarkBrush, watermarkPos.PointF);
    if (Printer.LocatorsEnabled) {
     page.FillEllipse(Printer.LocatorBrush, watermarkPos.X - 2, watermarkPos.Y - 2, 4, 4);
     SuperSize watermarkSize = new SuperSize(page.MeasureString(watermarkText, Printer.PrintFontHuge));
     page.DrawRectangle(new Pen(Printer.LocatorBrush), watermarkPos.X, watermarkPos.Y, watermarkSize.Width, watermarkSize.Height);
    }

    if (PicSureCommon.PrintEnvelopeBitmap) {
     page.Transform = envelopeTransform;
     page.DrawImage(PicSureCommon.EnvelopeImage, new RectangleF(envelopePos.PointF, envelopeSize.SizeF));
     // Page-corner locators are drawn only when the envelope is printed.
     PrintPageMarginLocators(page);
    }

    // Marks the four envelope corners when locators are on.
    if (Printer.LocatorsEnabled) {
     page.FillEllipse(Printer.LocatorBrush, envelopePos.X - 2, envelopePos.Y - 2, 4, 4);
     page.FillEllipse(Printer.LocatorBrush, envelopePos.X - 2, envelopePos.Y + envelopeSize.Height - 2, 4, 4);
     page.FillEllipse(Printer.LocatorBrush, envelopePos.X + envelopeSize.Width - 2, envelopePos.Y - 2, 4, 4);
     page.FillEllipse(Printer.LocatorBrush, envelopePos.X + envelopeSize.Width - 2, envelopePos.Y + envelopeSize.Height - 2, 4, 4);
    }

    page.Transform = returnAddressTransform;
    page.DrawString("Name _______________________\nAddress _____________________\nCity ________________  State ___\n                                       Zip _______",
     Printer.PrintFontLarge, Printer.PrintBrush, returnAddressPos.PointF);

    if (Printer.LocatorsEnabled) {
     page.FillEllipse(Printer.LocatorBrush, returnAddressPos.X - 2, returnAddressPos.Y - 2, 4, 4);
    }

    barcode.RotationAngle = barcode3Angle;
    barcode.PaintOnGraphics(page, barcode3PosPix.X, barcode3PosPix.Y);

    if (Printer.LocatorsEnabled)
     page.FillEllipse(Printer.LocatorBrush, barcode3Pos.X - 2, barcode3Pos.Y - 2, 4, 4);

    page.Transform = jobNumberTransform;
    page.DrawString(jobNumber + "\n" + siteName + "\n" + barcode.DataToEncode, Printer.PrintFontSmall, Printer.PrintBrush, jobNumberPos.PointF);
    if (Printer.LocatorsEnabled)
     page.FillEllipse(Printer.LocatorBrush, jobNumberPos.X - 2, jobNumberPos.Y - 2, 4, 4);

    // Always returns false.
    return false;
   }

   /// <summary>
   /// Draws coloured circles at the four visible page corners under an identity transform, only
   /// when locators are enabled.
   /// </summary>
   private static void PrintPageMarginLocators(Graphics pageGraphics) {
    if (Printer.LocatorsEnabled) {
     pageGraphics.Transform = new Matrix();
     pageGraphics.FillEllipse(new SolidBrush(Color.Red), -8, -8, 16, 16);
     pageGraphics.FillEllipse(new SolidBrush(Color.Green), pageGraphics.VisibleClipBounds.Width - 5, -5, 10, 10);
     pageGraphics.FillEllipse(new SolidBrush(Color.Coral), -5, pageGraphics.VisibleClipBounds.Height - 5, 10, 10);
     pageGraphics.FillEllipse(new SolidBrush(Color.Violet), pageGraphics.VisibleClipBounds.Width - 5, pageGraphics.VisibleClipBounds.Height - 5, 10, 10);
    }
   }
  }
}
