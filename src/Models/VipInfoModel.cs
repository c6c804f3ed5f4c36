/*
 * Holds one membership product for display. It has a position index, title, product id, list and
 * promotion prices, quantity, text size and product type, all strings except index and isChecked.
 */
namespace tts.Models
{
    /// <summary>
    /// 会员商品；isChecked 为默认选中的那一个
    /// </summary>
    public class VipInfoModel
    {
        public int index { get; set; }
        public string title { get; set; }
        public string productId { get; set; }
        public string price { get; set; }
        public string promotionPrice { get; set; }
        public string quantity { get; set; }
        public string textsize { get; set; }
        public string productType { get; set; }
        public bool isChecked { get; set; }

        /// <summary>
        /// isChecked defaults to false, so only items built with true start selected.
        /// </summary>
        public VipInfoModel(int index, string title, string productId, string price, string promotionPrice, string quantity, string textsize, string productType, bool isChecked = false)
        {
            this.index = index;
            this.title = title;
            this.productId = productId;
            this.price = price;
            this.promotionPrice = promotionPrice;
            this.quantity = quantity;
            this.textsize = textsize;
            this.productType = productType;
            this.isChecked = isChecked;
        }
    }
}
