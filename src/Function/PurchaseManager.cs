/*
 * Sells the rows of the Products config table through Unity IAP. Awake loads the table, registers
 * each row's id and product type with a ConfigurationBuilder and starts initialization.
 * OnInitialized later stores the controller and extension provider; until then, purchase and
 * restore requests do nothing. OnPurchaseClicked sets buying and asks the controller to buy, and
 * ProcessPurchase or OnPurchaseFailed clears it, so a second click waits for the first purchase to
 * end. Only the TGRemoveads row has an effect: it sets REMOVE_ADS, saves the game data, refreshes
 * the settings view and reports the price.
 */
using System.Collections.Generic;
using LFramework;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Function
{
    /// <summary>
    /// 内购（Unity IAP）：商品是 Products 表的各行
    /// </summary>
    public class PurchaseManager : MonoBehaviour, IStoreListener
    {
        private static PurchaseManager _instance;
        public static PurchaseManager Instance { get { return _instance; } }

        /// <summary> 购买中（支付界面会让游戏失去焦点） </summary>
        public bool buying;

        private List<Products> _products;
        private IStoreController _controller;
        private IExtensionProvider _extensions;

        void Awake()
        {
            _instance = this;
            _products = ConfigLoadManager.Load<Products>();
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            for (int i = 0; i < _products.Count; i++)
            {
                // productType is read from the table as a number and cast straight to Unity's
                // ProductType enum, so the column must hold that enum's numeric value.
                builder.AddProduct(_products[i].id, (ProductType)_products[i].productType);
            }
            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary> 购买表中第 p_index 行的商品 </summary>
        public void OnPurchaseClicked(int p_index)
        {
            // _controller stays null until OnInitialized, so clicks before initialization or
            // during a purchase are dropped; p_index must be a row index of the Products table.
            if (_controller == null || buying)
            {
                return;
            }
            buying = true;
            _controller.InitiatePurchase(_products[p_index].id);
        }

        /// <summary> 恢复购买 </summary>
        public void RestorePurchases()
        {
            if (_extensions == null)
            {
                return;
            }
            // Only the Apple extension is asked to restore, and the result is just logged;
            // restored products arrive through ProcessPurchase like new ones.
            _extensions.GetExtension<IAppleExtensions>().RestoreTransactions(result => Debug.Log("RestorePurchases: " + result));
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _controller = controller;
            _extensions = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.LogError("IAP initialize failed: " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            buying = false;
            // The bought product is matched by id against the row at index TGRemoveads (row 0);
            // any other product is completed with no effect.
            if (e.purchasedProduct.definition.id == _products[(int)PurchaseIDType.TGRemoveads].id)
            {
                GameDataManager.Instance.gameData.REMOVE_ADS = 1;
                GameDataManager.Instance.Save();
                if (View_set.Instance)
                {
                    View_set.Instance.RefreshAdsShow();
                }
                GameSdksManager.SendPurchaseEvent(e.purchasedProduct.metadata.localizedPriceString);
            }
            // Complete tells Unity IAP the purchase has been handled, so it is not delivered
            // again.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            buying = false;
            Debug.LogError("Purchase failed: " + product.definition.id + " " + reason);
        }
    }
}
