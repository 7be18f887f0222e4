/*
 * Layout variant with two equal 61 by 61 photo boxes.
 */
namespace ZenriLor
{
  class VelsaViaOrderFormLayout_Lordedor : OrderFormLayout
  {
    public VelsaViaOrderFormLayout_Lordedor()
    {

      PhotoProportion1 = 0.7f;
      PhotoCropFactor2 = 0.9f;
      // Relies on the assignments above: 0.9 * 0.7 / 0.8 = 0.7875.
      PhotoCropFactor1 = PhotoCropFactor2 * PhotoProportion1 / PhotoProportion2;

      PhotoBox1Size = new SuperSize(61f, 61f);
      PhotoBox2Size = new SuperSize(61f, 61f);

    }

  }

}
