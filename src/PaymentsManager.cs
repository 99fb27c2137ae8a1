/*
 * Sells consumable ruby packs through OpenIAB on the Google store and credits them to the rubies
 * counter. Start registers the store callbacks and initialises OpenIAB unless the manager is
 * disabled or MonetizationController has made purchases free. Billing support then triggers an
 * inventory query, and its results fill a map of SKU details used for display prices and
 * transaction analytics. StartPurchase either goes to the store or, when disabled or free, credits
 * immediately, and a successful store purchase is consumed and credited through the same
 * ApplyPurchase.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using OnePF;
using UnityEngine.Analytics;

/// <summary>
/// Payments Manager coordinates payments in the game, including in-app purchases.
/// </summary>
public class PaymentsManager : MonoBehaviour {
    public static PaymentsManager Instance { get; private set; }
    private static Action<string> _logFunction;
    /// <summary>
    /// Assigning this flushes any messages queued before a log function existed, followed by a
    /// confirmation line.
    /// </summary>
    public static Action<string> LogFunction {
        get {
            return _logFunction;
        }
        set {
            _logFunction = value;
            //  Export backlogged logs
            Log("Log method set");
        }
    }

    /// <summary>
    /// Holds messages logged while LogFunction is null; it is static, so messages from before any
    /// instance exists are kept.
    /// </summary>
    private static Queue<string> QueuedLogs = new Queue<string>();

    /// <summary>
    /// Cleared on a duplicate instance, and set by MonetizationController.Awake to false when
    /// purchases are turned off or free.
    /// </summary>
    public bool Enabled = true;
    /// <summary>
    /// Keyed by the SKU string the store reports, which for the queried products includes the
    /// bundle identifier prefix.
    /// </summary>
    private readonly Dictionary<string, SkuDetails> _skuDetailsMap = new Dictionary<string, SkuDetails>();

    public string[] InAppPurchaseSkuSuffixes = {
        "rubies1",
        "rubies2",
        "rubies3"
    };

    void Awake() {
        //  If we're already started, destroy this object
        if (Instance != null) {
            // A second manager clears Enabled and removes itself, leaving Instance pointing at the
            // first.
            Enabled = false;
            Destroy(this.gameObject);
            return;
        }

        //  Register this instance
        Instance = this;
    }

    void Start() {
        if (!Enabled || MonetizationController.IapFree) return;

        OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupportedEvent;

        OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailedEvent;

        OpenIABEventManager.queryInventorySucceededEvent += OnInventoryAvailableEvent;

        OpenIABEventManager.billingSupportedEvent += OnBillingSupportedEvent;
        // This handler and OnInventoryAvailableEvent are both subscribed to the same success
        // event; each writes the same entries into the map by SKU key, so the map ends up as it
        // would with one.
        OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailedEvent;

        OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent += OnConsumePurchaseFailedEvent;
        var options = new Options {
            checkInventory = true,
            prefferedStoreNames = new[] { OpenIAB_Android.STORE_GOOGLE },
            availableStoreNames = new[] { OpenIAB_Android.STORE_GOOGLE },
            verifyMode = OptionsVerifyMode.VERIFY_SKIP,
            storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT,
            storeKeys = new System.Collections.Generic.Dictionary<string, string>
            {{OpenIAB_Android.STORE_GOOGLE, "YOUR_GOOGLE_PLAY_PUBLIC_KEY"}}
        };
        OpenIAB.init(options);
        Log("Initialize OpenIAB");
    }

    public void StartPurchase(string sku) {
        // Without a store the SKU is credited at once, and no Analytics transaction is recorded on
        // this path.
        if (!Enabled || MonetizationController.IapFree) {
            ApplyPurchase(sku);
            return;
        }
        //  Make a SKU purchase
        OpenIAB.purchaseProduct(sku, string.Empty);
    }

    /// <summary>
    /// Once a log function is attached, each call first drains the queue in arrival order, so
    /// messages reach the log in the order they were written.
    /// </summary>
    private static void Log(string text) {
        if (LogFunction == null) {
            //  Queue log messages until the log is attached
            QueuedLogs.Enqueue(text);
            return;
        }

        while (QueuedLogs.Count > 0) {
            LogFunction(QueuedLogs.Dequeue());
        }

        LogFunction(text);
    }

    /// <summary>
    /// Retrieves the displayed price for a SKU.
    /// </summary>
    public string GetDisplayPrice(string sku, string defaultPrice) {
        // Lookup tries the SKU as given, then the bundle identifier, a dot and the SKU. For
        // rubies1 it tries rubies1 and then the prefixed name queried in OnBillingSupportedEvent,
        // and it returns defaultPrice until the inventory query has filled the map.
        if (!Enabled || MonetizationController.IapFree) return "Free";

        if (_skuDetailsMap.ContainsKey(sku)) return _skuDetailsMap[sku].Price;
        if (_skuDetailsMap.ContainsKey(Application.bundleIdentifier + "." + sku)) return _skuDetailsMap[Application.bundleIdentifier + "." + sku].Price;
        return defaultPrice;
    }

    #region Store callback methods

    #region Query inventory callbacks

    private void OnInventoryAvailableEvent(Inventory obj) {
        Log("Inventory available with " + obj.GetAllAvailableSkus().Count + " skus");
        var skuDetailsList = obj.GetAllAvailableSkus();
        foreach (var skuDetails in skuDetailsList) {
            Log("> " + skuDetails.Sku + ": " + skuDetails.Price);
            _skuDetailsMap[skuDetails.Sku] = skuDetails;
        }
    }
    #endregion

    private void OnPurchaseFailedEvent(int arg1, string arg2) {
        //  Analytics of purchase fail
        Log("Purchase failed event with args " + arg1 + ", " + arg2);
        Analytics.CustomEvent(
            "PurchaseFailed",
            new Dictionary<string, object>() {
                { "param1", arg1 },
                { "param2", arg2 },
            }
        );
    }

    private void ApplyPurchase(string sku) {
        var currency = PointController.GetInstance("rubies");

        //  Add currency to this consumable
        if (sku.Contains("rubies1")) {
            Log("(20 rubies being redeemed)");
            currency.Add(20);
        }
        else if (sku.Contains("rubies2")) {
            Log("(100 rubies being redeemed)");
            currency.Add(100);
        }
        else if (sku.Contains("rubies3")) {
            Log("(1000 rubies being redeemed)");
            currency.Add(1000);
        }
        else {
            Log("(unknown purchase, default 1000)");
            Analytics.CustomEvent(
                "UnknownPurchase",
                new Dictionary<string, object>() {
                    { "sku", sku },
                }
            );
            currency.Add(1000);
        }
    }

    public void OnPurchaseSucceededEvent(Purchase obj) {
        Log("Purchase success event with SKU " + obj.Sku);
        // Consumption is requested before crediting, and its outcome only reaches the consume
        // callbacks, which just log, so the currency is credited whatever that outcome is.
        OpenIAB.consumeProduct(obj);
        ApplyPurchase(obj.Sku);

        if (_skuDetailsMap.ContainsKey(obj.Sku)) {
            Log("SKU details exist for " + obj.Sku);
            var skuDetails = _skuDetailsMap[obj.Sku];
            Log("Pricevalue was " + skuDetails.PriceValue);
            Log("Currency code was " + skuDetails.CurrencyCode);

            // PriceValue is parsed as a decimal; if parsing or the transaction call throws, the
            // exception is discarded and only the transaction record is lost.
            try {
                Analytics.Transaction(
                    skuDetails.Sku,
                    decimal.Parse(skuDetails.PriceValue),
                    skuDetails.CurrencyCode);
            }
            catch (Exception) { }
        }
        else {
            Log("SKU details were not present for " + obj.Sku);
            Analytics.CustomEvent(
                "PurchaseNotInInventory",
                new Dictionary<string, object>() {
                    { "sku", obj.Sku },
                }
            );
        }
    }

    private void OnBillingNotSupportedEvent(string reason) {
        Log("Billing not supported with reason: " + reason);
        Analytics.CustomEvent(
            "BillingUnsupported",
            new Dictionary<string, object>() {
                { "reason", reason },
            }
        );
    }

    private void OnConsumePurchaseFailedEvent(string obj) {
        Log("Consume purchase failed with: " + obj);
    }

    private void OnConsumePurchaseSucceededEvent(Purchase obj) {
        Log("Consume purchase success of " + obj.Sku);
    }

    #region Inventory query callbacks

    private void OnQueryInventoryFailedEvent(string obj) {
        Log("Inventory query failed");
    }

    private void OnQueryInventorySucceededEvent(Inventory obj) {
        Log("Inventory query success with " + obj.GetAllAvailableSkus().Count + " skus");
        var skuDetailsList = obj.GetAllAvailableSkus();
        foreach (var skuDetails in skuDetailsList) {
            Log("> " + skuDetails.Sku + ": " + skuDetails.Price);
            _skuDetailsMap[skuDetails.Sku] = skuDetails;
        }
    }

    private void OnBillingSupportedEvent() {
        Log("Billing is supported, querying inventory");
        // Queries the three ruby products by their bundle-prefixed SKUs; the results arrive
        // through the inventory success handlers, which fill the SKU map.
        OpenIAB.queryInventory(new[] { Application.bundleIdentifier + ".rubies1", Application.bundleIdentifier + ".rubies2", Application.bundleIdentifier + ".rubies3" });
    }

    #endregion

    #endregion
}
