// Stand-in for Prime31's Google In-App Billing plugin (GoogleIAB, GoogleIABManager's events, GooglePurchase,
// GoogleSkuInfo, Prime31.Utils): a plain billing stand-in, no store is reached. Billing is supported, but it
// answers unpaid: every purchase raises purchaseFailedEvent and the inventory holds no purchases. Only a test's
// own call (GoogleIAB.answerPaid = true) makes a purchase complete and wait for verification. As from the store,
// each answer arrives on a later frame, through the GoogleIABManager object that the first call makes.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Prime31
{
    public class GooglePurchase
    {
        public string productId, orderId, originalJson, signature;
        public override string ToString() { return "<GooglePurchase> productId: " + productId + ", orderId: " + orderId; }
    }

    public class GoogleSkuInfo { }

    public static class Utils
    {
        public static void logObject(object obj) { Debug.Log(JsonConvert.SerializeObject(obj)); }
    }

    public static class GoogleIAB
    {
        /// <summary>Unpaid unless a test sets it: nothing else may.</summary>
        public static bool answerPaid;
        static int orders;

        public static void init(string publicKey) { GoogleIABManager.Later(GoogleIABManager.BillingSupported); }

        public static void queryInventory(string[] skus) { GoogleIABManager.Later(GoogleIABManager.InventoryQueried); }

        public static void purchaseProduct(string sku)
        {
            if (!answerPaid)
            {
                GoogleIABManager.Later(() => GoogleIABManager.PurchaseFailed("Purchase of " + sku + " not completed: billing answers unpaid", 1));
                return;
            }
            var purchase = new GooglePurchase { productId = sku, orderId = "GPA.local-" + (++orders), signature = "local" };
            purchase.originalJson = JsonConvert.SerializeObject(new { purchase.orderId, packageName = Application.identifier, purchase.productId, purchaseState = 0 });
            GoogleIABManager.Later(() => GoogleIABManager.PurchaseCompleted(purchase));
        }

        public static void consumeProduct(string sku)
        {
            if (answerPaid) GoogleIABManager.Later(() => GoogleIABManager.Consumed(new GooglePurchase { productId = sku }));
            else GoogleIABManager.Later(() => GoogleIABManager.ConsumeFailed("Item not owned: " + sku));
        }
    }

    /// <summary>The object that receives the store's answers and raises them as events, one frame later.</summary>
    public class GoogleIABManager : MonoBehaviour
    {
#pragma warning disable CS0067 // never raised here: billing is supported and inventory queries succeed
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent, queryInventoryFailedEvent, consumePurchaseFailedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent, consumePurchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;
#pragma warning restore CS0067

        static GoogleIABManager instance;
        readonly Queue<Action> answers = new Queue<Action>();

        internal static void Later(Action answer)
        {
            if (instance == null)
            {
                instance = new GameObject("GoogleIABManager").AddComponent<GoogleIABManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            instance.answers.Enqueue(answer);
        }

        void Update()
        {
            for (int n = answers.Count; n > 0; n--) answers.Dequeue()();
        }

        internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
        internal static void InventoryQueried() { queryInventorySucceededEvent?.Invoke(new List<GooglePurchase>(), new List<GoogleSkuInfo>()); }
        internal static void PurchaseFailed(string error, int code) { purchaseFailedEvent?.Invoke(error, code); }
        internal static void PurchaseCompleted(GooglePurchase p)
        {
            purchaseCompleteAwaitingVerificationEvent?.Invoke(p.originalJson, p.signature);
            purchaseSucceededEvent?.Invoke(p);
        }
        internal static void Consumed(GooglePurchase p) { consumePurchaseSucceededEvent?.Invoke(p); }
        internal static void ConsumeFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
    }
}
