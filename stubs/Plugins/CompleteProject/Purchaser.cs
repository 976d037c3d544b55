// Stands in for the Unity IAP "complete project" Purchaser as the game changed it: the store answers unpaid, so a pack is bought only when a test's own call reports it paid.
using System.Collections;
using UnityEngine;

namespace CompleteProject
{
    public class Purchaser : MonoBehaviour
    {
        // a test's own call: the store answers the next purchase paid (the host's call reaches no static member)
        public static bool bl_Paid;

        public GameObject go_Loading;

        private WWWHelper wwwHelper;

        public void setWWWHelper(WWWHelper wwwHelper)
        {
            this.wwwHelper = wwwHelper;
        }

        // the exchange's pack buttons (it_DevilGoldIdx, as Params.Exchange): the loading shows until the store answers
        public void BuyConsumable(int it_DevilGoldIdx)
        {
            go_Loading.SetActive(true);
            StartCoroutine(StoreAnswer());
        }

        private IEnumerator StoreAnswer()
        {
            yield return null;
            if (bl_Paid)
            {
                // ProcessPurchase: the game's server checks the receipt (DevilGoldBuy_v2)
                bl_Paid = false;
                PlayerPrefs.SetInt("it_DevilGoldBuying", 1);
                wwwHelper.post("DevilGoldBuy_v2", null, true, null);
            }
            else
            {
                // OnPurchaseFailed
                go_Loading.SetActive(false);
            }
        }
    }
}
