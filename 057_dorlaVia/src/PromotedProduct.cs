/*
 * Holds a product number paired with a sequence number, both set by the constructor and settable
 * afterwards.
 */
namespace dorlaVia
{
    public class PromotedProduct
    {
        public long ProductNo { set; get; }
        public int ProductSeqNo { set; get; }

        public PromotedProduct(long _productNo, int  _productSeqNo)
        {
            this.ProductNo = _productNo;
            this.ProductSeqNo = _productSeqNo;
        }
    }
}
