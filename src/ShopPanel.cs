/*
 * Fills the shop's price labels from the product list held by IAPMgr. UpdateData runs once in
 * Awake and again on every EventID.UpdateCoin event. When IAPMgr returns no product list, every
 * assigned label shows the same fixed free-offer text; otherwise each product's localized price is
 * written to the label whose GameConfig id it matches.
 */
using GameTool;
using UnityEngine.Purchasing;
using UnityEngine;
using UnityEngine.UI;

public class ShopPanel : MonoBehaviour
{

    /// <summary>
    /// Labels for the two pack products, matched against GameConfig.IAPACK entries 0 and 1.
    /// </summary>
    [SerializeField] private Text packIPrice;
    [SerializeField] private Text packFPrice;

    /// <summary>
    /// Gold product labels, matched in order to GameConfig.IAPGOLD entries 0 to 3.
    /// </summary>
    [SerializeField] private Text gold1Price;
    [SerializeField] private Text gold2Price;
    [SerializeField] private Text gold3Price;
    [SerializeField] private Text gold4Price;

    [SerializeField] private Text infiniteStamina;

    void Awake()
    {
        UpdateData();
        this.RegisterListener(EventID.UpdateCoin, (sender, param) =>
        {
            UpdateData();
        });
    }

    void Destroy()
    {
        this.RemoveListener(EventID.UpdateCoin, (sender, param) =>
        {
            UpdateData();
        });
    }

    void UpdateData()
    {

        // With no product list, every label gets the free-offer text. Each label is null-checked
        // first, because any of them may be left unassigned in the Inspector.
        if (IAPMgr.Instance.GetProducts()== null)
        {
            if (packIPrice != null)
            {
                packIPrice.text = "免费获取";
            }
            if (packFPrice != null)
            {
                packFPrice.text = "免费获取";
            }

            if (gold1Price != null)
            {
                gold1Price.text = "免费获取"; 
            }
            if (gold2Price != null)
            {
                gold2Price.text = "免费获取";
            }
            if (gold3Price != null)
            {
                gold3Price.text = "免费获取";
            }
            if (gold4Price != null)
            {
                gold4Price.text = "免费获取";
            }
            if (infiniteStamina != null)
            {
                infiniteStamina.text = "免费获取";
            }
        }
        else
        {
            // Ids are compared ordinally and case-sensitively. A label whose id is missing from
            // the list keeps its previous text, and if two products share an id the later one
            // wins.
            foreach (var product in IAPMgr.Instance.GetProducts())
            {
                if (string.Equals(product.definition.id, GameConfig.IAPACK[0], System.StringComparison.Ordinal))
                {
                    packIPrice.text = product.metadata.localizedPriceString;
                }

                if (string.Equals(product.definition.id, GameConfig.IAPACK[1], System.StringComparison.Ordinal))
                {
                    packFPrice.text = product.metadata.localizedPriceString;
                }

                if (string.Equals(product.definition.id, GameConfig.IAPGOLD[0], System.StringComparison.Ordinal))
                {
                    gold1Price.text = product.metadata.localizedPriceString;
                }

                if (string.Equals(product.definition.id, GameConfig.IAPGOLD[1], System.StringComparison.Ordinal))
                {
                    gold2Price.text = product.metadata.localizedPriceString;
                }

                if (string.Equals(product.definition.id, GameConfig.IAPGOLD[2], System.StringComparison.Ordinal))
                {
                    gold3Price.text = product.metadata.localizedPriceString;
                }

                if (string.Equals(product.definition.id, GameConfig.IAPGOLD[3], System.StringComparison.Ordinal))
                {
                    gold4Price.text = product.metadata.localizedPriceString;
                }

                if (string.Equals(product.definition.id, GameConfig.InfiniteStamina, System.StringComparison.Ordinal))
                {
                    infiniteStamina.text = product.metadata.localizedPriceString;
                }
            }
        }
        

    }
}
