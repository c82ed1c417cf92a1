/*
 * Sets up Unity IAP at startup with two product IDs, exposes itself through a static instance, and
 * turns completed purchases into PlayerPrefs flags. Start registers the products and initializes
 * the store. OnInitialized then stores the controller, which BuyProduct needs before it can start
 * a purchase. ProcessPurchase records the result that IAPSimplifier reads.
 */
using UnityEngine;
using UnityEngine.Purchasing;
public class Purchaser : MonoBehaviour , IStoreListener
{
    public static Purchaser instance;
    IStoreController controller;
    /// <summary>
    /// Order matters: ProcessPurchase matches index 0 to the remove-ads flag and index 1 to the
    /// unlock flags.
    /// </summary>
    string[] Products = { "remove_ads", "unlock_all" };

    public int RemoveAds
    {
        // GetInt returns 0 when the key was never set, so ads count as not removed until a
        // purchase stores 1.
        get{return  PlayerPrefs.GetInt("RemoveAds"); }
        set { PlayerPrefs.SetInt("RemoveAds", value); }
    }
    void Start () {
        instance = this;
        DontDestroyOnLoad(this);
        StandardPurchasingModule module = StandardPurchasingModule.Instance();
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(module); // create the builder  
        foreach (string name in Products)
            builder.AddProduct(name, ProductType.Consumable);// Add the Products
        UnityPurchasing.Initialize(this, builder); // Enter the builder & value into unity Purchasing
    }
    public void BuyProduct(string productId)
    {
        buyProduct(productId);
    }
    void buyProduct(string productId)
    {
        // The controller stays null until OnInitialized runs, so a click before initialization
        // finishes, or after it failed, is only logged.
        if (controller == null)
        {
            Debug.Log(" Product Not Available for purchasing");
            return;
        }
        Product product = controller.products.WithID(productId);// Search with Help of the Id you set in the editor
        Debug.Log(product+ " Buy  ");
        if (product != null && product.availableToPurchase)
        {
            Debug.Log(" Product Purchasing ");
            controller.InitiatePurchase(product); // Purchase the product
        }
        else
        {
            Debug.Log(" Product Not Available for purchasing");
        }
    }
    /// <summary>
    ///  Events Override these
    /// </summary>
    /// <param name="controller"></param>
    /// <param name="provider"></param>
    public void OnInitialized(IStoreController controller, IExtensionProvider provider)
    {
        this.controller = controller;
        Debug.Log(" Initialized Successfully");
    }

    public void OnInitializeFailed(InitializationFailureReason reason)
    {
        Debug.Log(" Initialized Failed " + reason);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (string.Equals(args.purchasedProduct.definition.id, Products[0], System.StringComparison.Ordinal))
        {
            Debug.Log("Remove ads Successfully");
            RemoveAds = 1;
        }
        if (string.Equals(args.purchasedProduct.definition.id, Products[1], System.StringComparison.Ordinal))
        {
            Debug.Log("PurchaseAll ads Successfully");
            PlayerPrefs.SetInt("UnlockAll",1);
            // Writes Weapon0 through Weapon12, thirteen keys in all.
            for (int i = 0; i < 13; i++)
                PlayerPrefs.SetString("Weapon" + i, "Unlock");
        }
        // Complete is returned for every product, including unmatched IDs, so the store treats
        // each purchase as finished.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log(" Purchasing Failed " + reason);
    }
}
