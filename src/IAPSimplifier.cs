/*
 * Turns a UI button into a purchase trigger: a click asks the Purchaser singleton to buy inAppKey,
 * and each frame the button hides itself once the PlayerPrefs flag for its inAppItemName is set.
 */
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(Button))]
public class IAPSimplifier : MonoBehaviour
{
    public string inAppItemName = string.Empty, inAppKey= string.Empty;
    void Start () {
        // Purchaser.instance is only assigned in Purchaser.Start.
        GetComponent<Button>().onClick.AddListener(() => { Debug.Log(" UHD Trying to purchase " + inAppItemName); Purchaser.instance.BuyProduct(inAppKey); });

    }

    private void Update()
    {
        if (!enabled)
            return;
        if (inAppItemName == "RemoveAds" && Purchaser.instance.RemoveAds == 1)
            gameObject.SetActive(false);
        else if (inAppItemName == "UnlockAll" && PlayerPrefs.GetInt("UnlockAll") == 1)
            gameObject.SetActive(false);
    }
}
