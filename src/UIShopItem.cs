/*
 * Renders one shop entry from a Shop record: its name, frame and icon textures, a max-level combat
 * label for types 1 and 2, and its buy or owned state. Awake finds the child widgets by path and
 * overwrites the public fields, so values set in the Inspector are replaced. UpdateItem looks up
 * the Goods row named by goodsId. When canBuy and havePrice are both true, it shows two prices
 * with the price/Sprite line; with canBuy alone, it shows only the goods price. The currency icon
 * comes from the goods unit code.
 */
using UnityEngine;

public class UIShopItem : MonoBehaviour
{
    public UIToggle tglSelf;
    public UITexture txtSelf;
    public UITexture txtIcon;
    public UIButton btnBuy;
    public Transform btnHad;
    public UILabel lblName;
    public Transform trDiscount;
    public Transform trDiamond;
    public UILabel lblDiscountPrice;
    public UILabel lblDiamondPrice;
    public UILabel lblMaxComBat;
    public UISprite redLine;
    public Shop Data;
    void Awake()
    {
        tglSelf = GetComponent<UIToggle>();
        txtSelf = GetComponent<UITexture>();
        btnBuy = transform.Find("btn_dress").GetComponent<UIButton>();
        // The owned marker is kept as a plain Transform and is only shown or hidden.
        btnHad = transform.Find("btn_undress"); ;
        lblName = transform.Find("lbl_name").GetComponent<UILabel>();
        trDiscount = transform.Find("spr_discount");
        trDiamond = transform.Find("price");
        lblDiscountPrice = trDiscount.Find("lbl_num").GetComponent<UILabel>();
        lblDiamondPrice = trDiamond.Find("lbl_num").GetComponent<UILabel>();
        // This sprite is a child of the "price" node, so it is hidden whenever that whole node is
        // hidden.
        redLine = transform.Find("price/Sprite").GetComponent<UISprite>();
        txtIcon = transform.Find("spr_icon").GetComponent<UITexture>();
        lblMaxComBat = transform.Find("lblMaxComBat").GetComponent<UILabel>();

    }

    public void UpdateItem(Shop shopData, bool canBuy, bool havePrice)
    {
        Data = shopData;
        Goods goodsLable = null;
        // 折扣价格图片
        trDiamond.Find("spr_RMB").gameObject.SetActive(false);
        trDiamond.Find("spr_gold").gameObject.SetActive(false);
        trDiamond.Find("spr_diamond").gameObject.SetActive(false);
        // The GameObject is renamed to the shop id, e.g. id 12 gives "12".
        gameObject.name = shopData.id.ToString();
        lblName.text = shopData.name;
        ShowTexture(txtSelf, shopData.objectFrame);
        ShowTexture(txtIcon, shopData.pic);
        if (shopData.type == 2 || shopData.type == 1)
        {
            lblMaxComBat.text = "满级战力:" + shopData.maxFighting;
        }
        else
        {
            lblMaxComBat.text = string.Empty; 
        }

        // When notsaleIcon is 1, the item always shows as owned with no prices, whatever canBuy
        // says.
        if (shopData.notsaleIcon != 1)
        {
            btnBuy.gameObject.SetActive(canBuy);
            btnHad.gameObject.SetActive(!canBuy);
            // If no Goods row is found, the final else hides both price groups, while the buttons
            // still follow canBuy.
            goodsLable = ConfigDataHelper.GetConfigDataById<Goods>(Goods.tableName, shopData.goodsId);
            // Discount layout: the goods price goes to the discount label and the shop price to
            // the other label. For example, goods price 60 and shop price 100 show 60 and 100 with
            // the line visible.
            if (goodsLable != null && canBuy == true && havePrice == true)
            {
                trDiscount.gameObject.SetActive(true);
                trDiamond.gameObject.SetActive(true);
                lblDiscountPrice.text = goodsLable.price.ToString();
                // Unit 8, 2 and 1 each enable one currency icon; any other unit logs a message and
                // shows no icon.
                if (goodsLable.unit == 8)
                {
                    trDiamond.Find("spr_RMB").gameObject.SetActive(true);
                }
                else if (goodsLable.unit == 2)
                {
                    trDiamond.Find("spr_gold").gameObject.SetActive(true);
                }
                else if (goodsLable.unit == 1)
                {
                    trDiamond.Find("spr_diamond").gameObject.SetActive(true);
                }
                else
                {
                    LuaInterface.Debugger.Log("Please enter the true kind of price!");
                }
                lblDiamondPrice.text = shopData.price.ToString();
                redLine.gameObject.SetActive(true);
            }
            else if (goodsLable != null && canBuy == true && havePrice != true)
            {
                trDiamond.gameObject.SetActive(true);
                trDiscount.gameObject.SetActive(false);
                redLine.gameObject.SetActive(false);
                if (goodsLable.unit == 8)
                {
                    trDiamond.Find("spr_RMB").gameObject.SetActive(true);
                }
                else if (goodsLable.unit == 2)
                {
                    trDiamond.Find("spr_gold").gameObject.SetActive(true);
                }
                else if (goodsLable.unit == 1)
                {
                    trDiamond.Find("spr_diamond").gameObject.SetActive(true);
                }
                else
                {
                    LuaInterface.Debugger.Log("Please enter the true kind of price!");
                }
                lblDiamondPrice.text = goodsLable.price.ToString();
            }
            else
            {
                trDiscount.gameObject.SetActive(false);
                trDiamond.gameObject.SetActive(false);
            }
        }
        else
        {
            btnBuy.gameObject.SetActive(false);
            btnHad.gameObject.SetActive(true);
            trDiscount.gameObject.SetActive(false);
            trDiamond.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Used for both the frame and the icon. Textures below 410 wide or 150 high stay
    /// pixel-perfect; others, or a null texture, become 240x96.
    /// </summary>
    private void ShowTexture(UITexture ret, string name)
    {
        System.Action<Texture> iconCallBack = (Texture txt) =>
        {
            ret.mainTexture = txt;
            if (txt != null)
            {
                if (txt.width < 410 || txt.height < 150)
                {
                    ret.MakePixelPerfect();
                    return;
                }
            }
            ret.SetDimensions(240, 96);
        };
        UIHelper.LoadTexture(name, iconCallBack);
    }

}
