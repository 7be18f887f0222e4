/*
 * Layout variant restating the base photo box sizes, 75 and 60.
 */
namespace ZenriLor
{
  class VelsaViaOrderFormLayout_Square : OrderFormLayout
  {
    public VelsaViaOrderFormLayout_Square()
    {
      PhotoBox1Size = new SuperSize(75f, 75f);
      PhotoBox2Size = new SuperSize(60f, 60f);
    }

  }

}
