// Stands in for the Unity IAP "complete project" Purchaser as the game changed it: the store answers every purchase unpaid.
using UnityEngine;

namespace CompleteProject
{
    public class Purchaser : MonoBehaviour
    {
        // A test's own switch: the next purchase is paid with this receipt (used once).
        public static string st_TestReceipt;

        public GameObject go_Loading;

        private WWWHelper wwwHelper;

        public void setWWWHelper(WWWHelper wwwHelper)
        {
            this.wwwHelper = wwwHelper;
        }

        public void BuyProductID(string productId)
        {
            go_Loading.SetActive(true);
            PlayerPrefs.SetInt("it_DevilGoldBuying", 1);

            string st_Receipt = st_TestReceipt;
            st_TestReceipt = null;
            if (st_Receipt == null)
            {
                OnPurchaseFailed(productId, "PaymentDeclined");
                return;
            }

            // 영수증 검증은 서버에서 (DevilGoldBuy_v2)
            WWWForm form = new WWWForm();
            form.AddField("st_ProductId", productId);
            form.AddField("st_Receipt", st_Receipt);
            wwwHelper.post("DevilGoldBuy_v2", null, true, form);
        }

        void OnPurchaseFailed(string productId, string failureReason)
        {
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", productId, failureReason));
            PlayerPrefs.DeleteKey("it_DevilGoldBuying");
            go_Loading.SetActive(false);
        }
    }
}
