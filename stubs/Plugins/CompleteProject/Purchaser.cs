// Stands in for the Unity IAP "complete project" Purchaser as the game changed it: the store answers unpaid, so a pack is bought only when a test's own call reports it paid.
using UnityEngine;

namespace CompleteProject
{
    public class Purchaser : MonoBehaviour
    {
        public GameObject go_Loading;

        private WWWHelper wwwHelper;

        public void setWWWHelper(WWWHelper wwwHelper)
        {
            this.wwwHelper = wwwHelper;
        }

        // a test's own call: the store reports a pack paid; the game's server checks the receipt (DevilGoldBuy_v2)
        public void Paid()
        {
            go_Loading.SetActive(true);
            PlayerPrefs.SetInt("it_DevilGoldBuying", 1);
            wwwHelper.post("DevilGoldBuy_v2", null, true, null);
        }
    }
}
