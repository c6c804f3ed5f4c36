/*
 * Fills the product lists offered for purchase from two server calls started by the constructor:
 * queryProductInfo for VIP and SVIP cards, and queryTextPackage for character packs. Both loops
 * walk the returned product arrays from last to first, so display order is the reverse of server
 * order. Each product becomes a VipInfoModel built from its index, title, product id, original
 * price prefixed with "原价", promotion price, quantity, text size, type and, where given, a boolean
 * set for the first item of a list. Neither call is awaited by the constructor, so the collections
 * fill in later.
 */
using Newtonsoft.Json.Linq;

using System;
using System.Collections.ObjectModel;


using tts.Api;
using tts.Models;

namespace tts.Common
{
    #region 视图模型
    public class VipViewModel
    {
        /// <summary>
        /// 广告卡数据
        /// </summary>
        public ObservableCollection<VipInfoModel> VipInfoModels { get; set; } = new ObservableCollection<VipInfoModel>();
        /// <summary>
        /// SVIP小版卡数据
        /// </summary>
        public ObservableCollection<VipInfoModel> SVipInfoModels { get; set; } = new ObservableCollection<VipInfoModel>();
        /// <summary>
        /// SVIP大版卡数据
        /// </summary>
        public ObservableCollection<VipInfoModel> SVipInfoModels_ { get; set; } = new ObservableCollection<VipInfoModel>();
        /// <summary>
        /// 官方定制卡数据
        /// </summary>
        public ObservableCollection<VipInfoModel> CharacterInfoModels { get; set; } = new ObservableCollection<VipInfoModel>();
        public VipViewModel()
        {
            initVipDatas();
            initCharacterPackDatas();
        }
        /// <summary>
        /// 请求和展示官方定制服务卡包
        /// </summary>
        private async void initCharacterPackDatas()
        {
            JObject response__CharacterPack = await RequestApi.queryTextPackage(null);
            JArray response_Array_CharacterPack = (JArray)response__CharacterPack["product"];
            int i = 0;
            // Indices count up from 0 while the array is read backwards, so the last product in
            // server order gets index 0 and is the only one passed true.
            for (int count = response_Array_CharacterPack.Count - 1; count >= 0; count--)
            {
                JObject item = (JObject)response_Array_CharacterPack[count];
                int index = i++;
                CharacterInfoModels.Add(new VipInfoModel(index, item["title"].ToString(), item["productId"].ToString(), "原价" + item["price"].ToString(), item["promotionPrice"].ToString(), item["quantity"].ToString(), item["textsize"].ToString(), item["productType"].ToString(), index == 0));

            }
        }

        /// <summary>
        /// 请求和展示vip数据
        /// </summary>
        private async void initVipDatas()
        {
            JObject response = await RequestApi.queryProductInfo(null);
            JArray response_Array = (JArray)response["product"];
            int vip_id = 0;
            int svip_id = 0;
            // svip_id_ starts at 1, leaving index 0 for the type "4" product that is inserted at
            // the front of SVipInfoModels_.
            int svip_id_ = 1;
            int recommend = 0;
            for (int count = response_Array.Count - 1; count >= 0; count--)
            {
                JObject item = (JObject)response_Array[count];
                if (item["productType"].ToString().Equals("2"))
                {
                    // Type "2" products go to VipInfoModels; only the first one met, which is the
                    // last in server order, is passed true, after which recommend stays 1.
                    if (recommend == 0)
                    {
                        VipInfoModels.Add(new VipInfoModel((vip_id++), item["title"].ToString(), item["productId"].ToString(), "原价" + item["price"].ToString(), item["promotionPrice"].ToString(), item["quantity"].ToString(), item["textsize"].ToString(), item["productType"].ToString(), true));
                        recommend = 1;
                    }
                    else
                    {
                        VipInfoModels.Add(new VipInfoModel((vip_id++), item["title"].ToString(), item["productId"].ToString(), "原价" + item["price"].ToString(), item["promotionPrice"].ToString(), item["quantity"].ToString(), item["textsize"].ToString(), item["productType"].ToString()));
                    }

                }
                else if (item["productType"].ToString().Equals("3"))
                {
                    // Each type "3" product is added to both SVIP lists: in SVipInfoModels it is
                    // indexed from 0 with the first one passed true, and in SVipInfoModels_ it is
                    // indexed from 1 with no flag.
                    int svipIndex = svip_id++;
                    SVipInfoModels.Add(new VipInfoModel(svipIndex, item["title"].ToString(), item["productId"].ToString(), "原价" + item["price"].ToString(), item["promotionPrice"].ToString(), item["quantity"].ToString(), item["textsize"].ToString(), item["productType"].ToString(), svipIndex == 0));
                    SVipInfoModels_.Add(new VipInfoModel((svip_id_++), item["title"].ToString(), item["productId"].ToString(), "原价" + item["price"].ToString(), item["promotionPrice"].ToString(), item["quantity"].ToString(), item["textsize"].ToString(), item["productType"].ToString()));
                }
                else if (item["productType"].ToString().Equals("4"))
                {
                    // A type "4" product goes to position 0 of SVipInfoModels_ with index 0 and
                    // true; if there are several, each later one is inserted ahead of the earlier
                    // ones, and all share index 0. Products of any other type are skipped.
                    SVipInfoModels_.Insert(0, new VipInfoModel(0, item["title"].ToString(), item["productId"].ToString(), "原价" + item["price"].ToString(), item["promotionPrice"].ToString(), item["quantity"].ToString(), item["textsize"].ToString(), item["productType"].ToString(), true));
                }
            }
        }
    }
    #endregion 视图模型
}
