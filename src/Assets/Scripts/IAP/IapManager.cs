/*
 * Sells and delivers in-app gem and package products through Unity IAP, with an optional server
 * check of Android receipts before granting rewards. A purchase starts in BuyGem or BuyPakage and
 * goes through BuyProductID into the store controller. The store calls back into ProcessPurchase,
 * which either posts the receipt to a validation endpoint in a coroutine or grants the reward at
 * once. Both routes end in handlePurchaseSuccess, which posts game events for the matched product.
 * The checkReceipt and isBuy flags are set before a purchase or restore and read when the store
 * calls back, so each store callback sees the flags left by the most recent buy or restore call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.Purchasing;
using NorvelixLibrary;

/// <summary>
/// Persistent singleton that is also the IStoreListener passed to UnityPurchasing.Initialize, so
/// the store's initialize, purchase and failure callbacks all land on this object.
/// </summary>
public class IapManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Chooses the route in ProcessPurchase. BuyProductID sets it true, so a bought product is sent
    /// for receipt validation. RestorePurchases and RestoreCheck set it false, so a restored
    /// product is granted directly.
    /// </summary>
    private bool checkReceipt;
    /// <summary>
    /// Read from the same GameObject in Awake, and only on the instance that becomes the singleton.
    /// </summary>
    private Percent.Event.PercentTracker percentTracker;

    /// <summary>
    /// Store product ids for the five gem products, set in the Inspector. BuyGem indexes 0 to 4 map
    /// to these in order, and handlePurchaseSuccess matches incoming ids against them with ordinal
    /// comparison.
    /// </summary>
    public string inapp_gem_0;
    public string inapp_gem_1;
    public string inapp_gem_2;
    public string inapp_gem_3;
    public string inapp_gem_4;
    /// <summary>
    /// Store product ids for the four packages, used the same way by BuyPakage and
    /// handlePurchaseSuccess.
    /// </summary>
    public string inapp_package_0;
    public string inapp_package_1;
    public string inapp_package_2;
    public string inapp_package_3;

    /// <summary>
    /// Static, so the controller and extensions outlive any single IapManager instance.
    /// OnInitialized sets both, and IsInitialized needs both to be non-null.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Holds the first IapManager that ran Awake. The Instance property only reads it.
    /// </summary>
    private static IapManager sInstance;

    public static IapManager Instance
    {
        get { return sInstance; }
        private set { }
    }

    /// <summary>
    /// Optional UI hooks, checked for null before every call. Each path that calls loadingBlockOn
    /// is meant to reach loadingBlockOff through a failure branch, a store failure callback or the
    /// end of handlePurchaseSuccess.
    /// </summary>
    public Action loadingBlockOn;
    public Action loadingBlockOff;

    /// <summary>
    /// Set true only in BuyProductID just before InitiatePurchase, and reset to false at the end of
    /// handlePurchaseSuccess. Purchase tracking in handlePurchaseSuccess runs only while it is
    /// true, so restored products are granted without tracking events.
    /// </summary>
    private bool isBuy = false;

    /// <summary>
    /// receiptUrl is used in release builds and receiptDevUrl when Debug.isDebugBuild is true.
    /// </summary>
    private string receiptUrl = "https://api.receipt-backend.example/v3/receipt/validation";
    private string receiptDevUrl = "https://adev.receipt-backend.example/v3/receipt/validation";
    /// <summary>
    /// Refreshed from Percent.Config and Percent.UUIDLoader before each purchase and each
    /// validation post. uuid keeps its initial value when no UUID is available.
    /// </summary>
    private string gameID = string.Empty;
    private string uuid = "0000";

    /// <summary>
    /// Keeps the first instance alive across scene loads. Any later copy destroys its own
    /// GameObject, so scenes that each contain this component still end up with one manager.
    /// </summary>
    private void Awake()
    {
        if (sInstance == null)
        {
            percentTracker = GetComponent<Percent.Event.PercentTracker>();
            sInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Skips initialization when the static controller already exists, for example when this object
    /// is re-created while the store stays initialized.
    /// </summary>
    private void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Registers all nine configured ids as consumables with matching Google Play ids, then starts
    /// asynchronous initialization. Success arrives later in OnInitialized and failure in
    /// OnInitializeFailed. Until OnInitialized runs, BuyProductID and RestorePurchases take their
    /// not-initialized branches.
    /// </summary>
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            Debug.Log("init return");
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Every product is registered as Consumable, so the store can sell it again after each
        // purchase completes.
        builder.AddProduct(inapp_gem_0, ProductType.Consumable,
            new IDs {{inapp_gem_0, GooglePlay.Name}});
        builder.AddProduct(inapp_gem_1, ProductType.Consumable,
            new IDs {{inapp_gem_1, GooglePlay.Name}});
        builder.AddProduct(inapp_gem_2, ProductType.Consumable,
            new IDs {{inapp_gem_2, GooglePlay.Name}});
        builder.AddProduct(inapp_gem_3, ProductType.Consumable,
            new IDs {{inapp_gem_3, GooglePlay.Name}});
        builder.AddProduct(inapp_gem_4, ProductType.Consumable,
            new IDs {{inapp_gem_4, GooglePlay.Name}});

        builder.AddProduct(inapp_package_0, ProductType.Consumable,
            new IDs {{inapp_package_0, GooglePlay.Name}});
        builder.AddProduct(inapp_package_1, ProductType.Consumable,
            new IDs {{inapp_package_1, GooglePlay.Name}});
        builder.AddProduct(inapp_package_2, ProductType.Consumable,
            new IDs {{inapp_package_2, GooglePlay.Name}});
        builder.AddProduct(inapp_package_3, ProductType.Consumable,
            new IDs {{inapp_package_3, GooglePlay.Name}});

        builder.Configure<IGooglePlayConfiguration>()
            .SetPublicKey(
                "GOOGLE_PLAY_PUBLIC_KEY");
        // Passes this object as the listener, so the store callbacks below run on this singleton.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// True only when both static references are set. Both are set together in OnInitialized and
    /// cleared together in OnApplicationQuit.
    /// </summary>
    private bool IsInitialized()
    {
        Debug.Log("m_StoreExtensionProvider : " + (m_StoreController != null));
        Debug.Log("m_StoreExtensionProvider : " + (m_StoreExtensionProvider != null));
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Maps an index to a gem id. Any value outside 0 to 4 matches no case and does nothing, and
    /// loadingBlockOn is not shown.
    /// </summary>
    public void BuyGem(int num)
    {
        switch (num)
        {
            case 0:
                BuyProductID(inapp_gem_0);
                break;
            case 1:
                BuyProductID(inapp_gem_1);
                break;
            case 2:
                BuyProductID(inapp_gem_2);
                break;
            case 3:
                BuyProductID(inapp_gem_3);
                break;
            case 4:
                BuyProductID(inapp_gem_4);
                break;
        }
    }

    /// <summary>
    /// Maps 0 to 3 to the package ids. Any other value does nothing.
    /// </summary>
    public void BuyPakage(int num)
    {
        switch (num)
        {
            case 0:
                BuyProductID(inapp_package_0);
                break;
            case 1:
                BuyProductID(inapp_package_1);
                break;
            case 2:
                BuyProductID(inapp_package_2);
                break;
            case 3:
                BuyProductID(inapp_package_3);
                break;
        }
    }


    /// <summary>
    /// Shows the loading block, then starts a purchase or hides the block again. On success the
    /// store's later callback (ProcessPurchase or OnPurchaseFailed) is responsible for hiding it.
    /// </summary>
    private void BuyProductID(string productId)
    {
        // Refreshes gameID and uuid here as well as in sendPostReceipt, so both fields hold
        // current values before the purchase starts.
        gameID = Percent.Config.GAME_ID.ToString();
        if (Percent.UUIDLoader.hasUUID())
        {
            uuid = Percent.UUIDLoader.tryGetUUID();
        }

        // Set before InitiatePurchase so that ProcessPurchase, which the store may call while this
        // purchase is in flight, routes it to receipt validation.
        checkReceipt = true;

        if (loadingBlockOn != null)
        {
            loadingBlockOn();
        }

        // Both failure branches below hide the loading block immediately, because no store
        // callback will follow.
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            // WithID finds no product for an unknown id. availableToPurchase is false when the
            // store did not fetch that product, and neither case starts a purchase.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                isBuy = true;
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                if (loadingBlockOff != null)
                {
                    loadingBlockOff();
                }

                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");

            if (loadingBlockOff != null)
            {
                loadingBlockOff();
            }
        }
    }

    /// <summary>
    /// Shows the loading block for one second through RestoreCheck, then clears the store's
    /// transaction log. Any exception from the clear is only logged, so the method never throws.
    /// </summary>
    public void MakeAndroidRestore()
    {
        RestoreCheck();
        try
        {
            UnityPurchasing.ClearTransactionLog();
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
    }

    /// <summary>
    /// Restore works only on iPhone and macOS players through the Apple extension. Every other
    /// platform, and the not-initialized case, hides the loading block immediately.
    /// </summary>
    public void RestorePurchases()
    {
        // Makes any ProcessPurchase calls during the restore grant directly, without a validation
        // post.
        checkReceipt = false;

        if (loadingBlockOn != null)
        {
            loadingBlockOn();
        }

        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            if (loadingBlockOff != null)
            {
                loadingBlockOff();
            }

            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            // RestoreTransactions reports completion asynchronously, and both result branches hide
            // the loading block. Restored products themselves arrive separately through
            // ProcessPurchase.
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result +
                    ". If no further messages, no purchases available to restore.");

                if (result)
                {
                    Debug.Log("****************\t\t\tRestore Successsss\t\t\t****************");

                    if (loadingBlockOff != null)
                    {
                        loadingBlockOff();
                    }
                }
                else
                {
                    Debug.Log("****************\t\t\tRestore Failedddddd\t\t\t****************");

                    if (loadingBlockOff != null)
                    {
                        loadingBlockOff();
                    }
                }
            });
        }
        else
        {
            if (loadingBlockOff != null)
            {
                loadingBlockOff();
            }

            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// Clears checkReceipt and shows the loading block, which the coroutine hides after a fixed
    /// one-second wait. It does not contact the store itself.
    /// </summary>
    public void RestoreCheck()
    {
        checkReceipt = false;

        if (loadingBlockOn != null)
        {
            loadingBlockOn();
        }

        StartCoroutine(RestoreCheckDirection());
    }

    private IEnumerator RestoreCheckDirection()
    {
        yield return new WaitForSeconds(1.0f);

        if (loadingBlockOff != null)
        {
            loadingBlockOff();
        }
    }


    /// <summary>
    /// Stores the controller and extensions in the static fields. After this, IsInitialized returns
    /// true and purchases can start.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    /// <summary>
    /// Hides the loading block and logs the reason. Nothing here retries initialization, so the
    /// next attempt comes from a later InitializePurchasing call or from Start on a new instance.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        if (loadingBlockOff != null)
        {
            loadingBlockOff();
        }

        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Called by the store for each purchased or restored product. The reward is granted either
    /// directly or after the validation coroutine finishes.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (checkReceipt)
        {
            StartCoroutine(sendPostReceipt(args));
        }
        else
        {
            handlePurchaseSuccess(args);
        }

        // Complete is returned right away, before the validation coroutine finishes, so the store
        // considers the transaction consumed whatever the server answers.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Only hides the loading block and logs. isBuy keeps its value until the next
    /// handlePurchaseSuccess.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("OnPurchaseFailed");
        if (loadingBlockOff != null)
        {
            loadingBlockOff();
        }
    }

    /// <summary>
    /// Clears the static store references so IsInitialized returns false after the application
    /// quits.
    /// </summary>
    private void OnApplicationQuit()
    {
        m_StoreController = null;
        m_StoreExtensionProvider = null;
    }

    /// <summary>
    /// Posts the Android receipt payload and waits up to about ten seconds, then grants the reward
    /// unless the server body is exactly "false". Any other body, including an empty or unexpected
    /// one, is treated as success.
    /// </summary>
    private IEnumerator sendPostReceipt(PurchaseEventArgs args)
    {
        Debug.Log("Start receipt validation");

        // os is always "android" here, and the payload comes from the Google Play receipt layout.
        string os = "android";
        string payload = buildAndroidPayload(args);

        Debug.Log("receipt payload : " + payload);

        gameID = Percent.Config.GAME_ID.ToString();

        if (Percent.UUIDLoader.hasUUID())
        {
            uuid = Percent.UUIDLoader.tryGetUUID();
        }

        WWWForm data = new WWWForm();
        data.AddField("os", os);
        data.AddField("gameId", gameID);
        data.AddField("uuid", uuid);
        data.AddField("payload", payload);

        // The debug check runs after the log line, so in debug builds the log shows receiptUrl
        // while the request goes to receiptDevUrl.
        string url = receiptUrl;
        Debug.Log("url : " + url + data.data);
        if (Debug.isDebugBuild)
        {
            url = receiptDevUrl;
        }

        // WWWForm sends the four fields as a form-encoded POST body.
        WWW www = new WWW(url, data);
        float timer = 0f;
        // timer adds Time.deltaTime each frame. For example, at 60 frames per second it passes 10
        // after about 601 frames, and then the reward is granted without a server answer.
        while (!www.isDone)
        {
            if (timer > 10f)
            {
                Debug.Log("Receipt request time expired");
                handlePurchaseSuccess(args);
                www.Dispose();
                break;
            }

            timer += Time.deltaTime;

            yield return null;
        }

        // After the loop, the coroutine waits on the request object and then branches on its text
        // body.
        yield return www;

        // An exact "false" body means the receipt was rejected. Only the loading block is hidden
        // and no reward is given, and isBuy stays set.
        if (www.text.Equals("false"))
        {
            www.Dispose();
            if (loadingBlockOff != null)
            {
                loadingBlockOff();
            }

            yield break;
        }

        // "true" and every other body both lead to handlePurchaseSuccess. The two branches differ
        // only in the log line.
        if (www.text.Equals("true"))
        {
            Debug.Log("Receipt validation SUCCESS. It's valid receipt.");
            handlePurchaseSuccess(args);
        }
        else
        {
            Debug.Log("Receipt validation No Response.");
            handlePurchaseSuccess(args);
        }

        www.Dispose();
        yield break;
    }


    /// <summary>
    /// Builds the JSON string {"packageName":…,"productId":…,"token":…} by hand. The token is cut
    /// from the raw receipt text rather than read from parsed JSON.
    /// </summary>
    private string buildAndroidPayload(PurchaseEventArgs args)
    {
        StringBuilder payloadBuilder = new StringBuilder();

        payloadBuilder.Append("{\"packageName\":\"");
        payloadBuilder.Append(Application.identifier);
        payloadBuilder.Append("\",\"productId\":\"");
        payloadBuilder.Append(args.purchasedProduct.definition.id);
        payloadBuilder.Append("\",\"token\":\"");


        // The Unity IAP receipt is a JSON wrapper whose Payload field holds the Google Play data
        // as an escaped string, which is why the token lookup below works on the text.
        string receipt = args.purchasedProduct.receipt;

        JSONObject receiptJson = JSONObject.Parse(receipt);

        string payload = receiptJson.GetString("Payload");

        Debug.Log("receipt: " + receipt);

        // Removing every backslash turns escaped quotes into plain quotes. After that, a comma
        // split yields fragments such as "purchaseToken":"abc"}".
        string replaceReceipt = receipt.Replace(@"\", string.Empty);
        string[] tReplace = replaceReceipt.Split(',');
        string tContainStr = string.Empty;
        // If more than one fragment contains "purchaseToken", the last one wins. If none does,
        // tContainStr stays empty and the token becomes an empty string.
        for(int i = 0; i < tReplace.Length; i++)
        {
            if(tReplace[i].Contains("purchaseToken"))
            {
                tContainStr = tReplace[i];
            }
        }
        // Strips the key prefix and the closing quote-brace-quote. For example,
        // "purchaseToken":"abc"}" becomes abc. A token fragment that does not end in "}" keeps its
        // trailing characters.
        tContainStr = tContainStr.Replace(@"""purchaseToken"":""", string.Empty);
        string tToken = tContainStr.Replace(@"""}""", string.Empty);
        payloadBuilder.Append(tToken);

        // Closes the token string and the JSON object opened at the start.
        payloadBuilder.Append("\"}");
        Debug.Log("Payload: " + payloadBuilder);

        return payloadBuilder.ToString();
    }

    /// <summary>
    /// Matches the product id against the nine configured ids with ordinal comparison and posts the
    /// matching reward events through M_EventManager. Tracking calls run only when isBuy is true.
    /// Every path, including an unknown id, hides the loading block and resets isBuy at the end.
    /// </summary>
    private void handlePurchaseSuccess(PurchaseEventArgs args)
    {
        bool purchaseValidFlag = true;

        // Each gem branch shows the reward popup and posts GAIN_GEM_UI with VarList.inAppGemAmount
        // at the same index as the product id (gem 0 uses index 0).
        if (string.Equals(args.purchasedProduct.definition.id, inapp_gem_0, StringComparison.Ordinal))
        {
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, false);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this,
                VarList.inAppGemAmount[0]);

            // The price strings passed to the trackers are fixed literals per product, not values
            // read from the store.
            if (isBuy)
            {
                percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id);
                M_AppsFlyer.Instance.TrackRichEvent(args.purchasedProduct.definition.id, "0.99", "Consume");

                GoogleAnalyticsV3.instance.LogEvent("Purchase", "gem0", "0.99", 1);

            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, inapp_gem_1, StringComparison.Ordinal))
        {
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, false);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this,
                VarList.inAppGemAmount[1]);

            if (isBuy)
            {
                percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id);
                M_AppsFlyer.Instance.TrackRichEvent(args.purchasedProduct.definition.id, "2.99", "Consume");

                GoogleAnalyticsV3.instance.LogEvent("Purchase", "gem1", "2.99", 1);

            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, inapp_gem_2, StringComparison.Ordinal))
        {
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, false);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this,
                VarList.inAppGemAmount[2]);

            if (isBuy)
            {
                percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id);
                M_AppsFlyer.Instance.TrackRichEvent(args.purchasedProduct.definition.id, "4.99", "Consume");

                GoogleAnalyticsV3.instance.LogEvent("Purchase", "gem2", "4.99", 1);

            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, inapp_gem_3, StringComparison.Ordinal))
        {
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, false);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this,
                VarList.inAppGemAmount[3]);

            if (isBuy)
            {
                percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id);
                M_AppsFlyer.Instance.TrackRichEvent(args.purchasedProduct.definition.id, "19.99", "Consume");

                GoogleAnalyticsV3.instance.LogEvent("Purchase", "gem3", "19.99", 1);

            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, inapp_gem_4, StringComparison.Ordinal))
        {
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, false);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this,
                VarList.inAppGemAmount[4]);

            if (isBuy)
            {
                percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id);
                M_AppsFlyer.Instance.TrackRichEvent(args.purchasedProduct.definition.id, "29.99", "Consume");

                GoogleAnalyticsV3.instance.LogEvent("Purchase", "gem4", "29.99", 1);

            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, inapp_package_0, StringComparison.Ordinal))
        {
            // Package branches post SHOW_GET_REWARD twice, with false and then true, and send the
            // gem and heart amounts from the package tables at the package index. The heart amount
            // is cast to float for GAIN_COIN_UI.
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, false);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this,
                VarList.inAppPackageGemAmount[0]);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_COIN_UI, this,
                (float)VarList.inAppPackageHeartAmount[0]);

            // Only packages 0 and 1 post BUY_PACKAGE, each with its own index.
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_PACKAGE, this, 0);

            if (isBuy)
            {
                percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id);
                M_AppsFlyer.Instance.TrackRichEvent(args.purchasedProduct.definition.id, "2.99", "Consume");

                GoogleAnalyticsV3.instance.LogEvent("Purchase", "pack0", string.Empty, 1);

            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, inapp_package_1, StringComparison.Ordinal))
        {
            // Spawns one SPECIAL live at the world point for the viewport centre, 5 units in front
            // of the camera. Its first count argument is read from the current nowActiveLive list.
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_ANIMAL, this,
                new CreateLive(LiveType.SPECIAL, M_DataManager.Instance.dbUser.nowActiveLive[LiveType.SPECIAL].Count, 1,
                    Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 5.0f)), true, false));
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, false);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this,
                VarList.inAppPackageGemAmount[1]);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_COIN_UI, this,
                (float)VarList.inAppPackageHeartAmount[1]);

            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_PACKAGE, this, 1);

            if (isBuy)
            {
                percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id);
                M_AppsFlyer.Instance.TrackRichEvent(args.purchasedProduct.definition.id, "4.99", "Consume");

                GoogleAnalyticsV3.instance.LogEvent("Purchase", "pack1", string.Empty, 1);

            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, inapp_package_2, StringComparison.Ordinal))
        {
            // Spawns five EGG lives in a row at x offsets -6, -3, 0, 3 and 6 from the
            // viewport-centre point, with indices 0 to 4. Each CreateLive reads the EGG count
            // again when it is built.
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_ANIMAL, this,
                new CreateLive(LiveType.EGG, M_DataManager.Instance.dbUser.nowActiveLive[LiveType.EGG].Count, 0,
                    Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 5.0f)) + new Vector3(-6.0f, 0.0f, 0.0f),
                    true, false));
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_ANIMAL, this,
                new CreateLive(LiveType.EGG, M_DataManager.Instance.dbUser.nowActiveLive[LiveType.EGG].Count, 1,
                    Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 5.0f)) + new Vector3(-3.0f, 0.0f, 0.0f),
                    true, false));
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_ANIMAL, this,
                new CreateLive(LiveType.EGG, M_DataManager.Instance.dbUser.nowActiveLive[LiveType.EGG].Count, 2,
                    Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 5.0f)) + new Vector3(0.0f, 0.0f, 0.0f),
                    true, false));
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_ANIMAL, this,
                new CreateLive(LiveType.EGG, M_DataManager.Instance.dbUser.nowActiveLive[LiveType.EGG].Count, 3,
                    Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 5.0f)) + new Vector3(3.0f, 0.0f, 0.0f),
                    true, false));
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.CREATE_ANIMAL, this,
                new CreateLive(LiveType.EGG, M_DataManager.Instance.dbUser.nowActiveLive[LiveType.EGG].Count, 4,
                    Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 5.0f)) + new Vector3(6.0f, 0.0f, 0.0f),
                    true, false));
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, false);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this,
                VarList.inAppPackageGemAmount[2]);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_COIN_UI, this,
                (float)VarList.inAppPackageHeartAmount[2]);

            if (isBuy)
            {
                percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id);
                M_AppsFlyer.Instance.TrackRichEvent(args.purchasedProduct.definition.id, "9.99", "Consume");

                GoogleAnalyticsV3.instance.LogEvent("Purchase", "pack2", string.Empty, 1);

            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, inapp_package_3, StringComparison.Ordinal))
        {
            // Package 3 bumps the golden package buy count, then for each object id from 72 to 81
            // raises its count, flags it to be shown as new and posts BUY_OBJECT, in that order
            // per id.
            M_DataManager M_Data = M_DataManager.Instance;
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, false);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.SHOW_GET_REWARD, this, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_GEM_UI, this,
                VarList.inAppPackageGemAmount[3]);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.GAIN_COIN_UI, this,
                (float)VarList.inAppPackageHeartAmount[3]);

            M_Data.OnUpdateGoldenPackageBuyCount();
            M_Data.OnUpdateNowObjectCount(72);
            M_Data.OnUpdateIsShouldShowNewObject(72, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_OBJECT, this, 72);
            M_Data.OnUpdateNowObjectCount(73);
            M_Data.OnUpdateIsShouldShowNewObject(73, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_OBJECT, this, 73);
            M_Data.OnUpdateNowObjectCount(74);
            M_Data.OnUpdateIsShouldShowNewObject(74, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_OBJECT, this, 74);
            M_Data.OnUpdateNowObjectCount(75);
            M_Data.OnUpdateIsShouldShowNewObject(75, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_OBJECT, this, 75);
            M_Data.OnUpdateNowObjectCount(76);
            M_Data.OnUpdateIsShouldShowNewObject(76, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_OBJECT, this, 76);
            M_Data.OnUpdateNowObjectCount(77);
            M_Data.OnUpdateIsShouldShowNewObject(77, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_OBJECT, this, 77);
            M_Data.OnUpdateNowObjectCount(78);
            M_Data.OnUpdateIsShouldShowNewObject(78, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_OBJECT, this, 78);
            M_Data.OnUpdateNowObjectCount(79);
            M_Data.OnUpdateIsShouldShowNewObject(79, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_OBJECT, this, 79);
            M_Data.OnUpdateNowObjectCount(80);
            M_Data.OnUpdateIsShouldShowNewObject(80, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_OBJECT, this, 80);
            M_Data.OnUpdateNowObjectCount(81);
            M_Data.OnUpdateIsShouldShowNewObject(81, true);
            M_EventManager.Instance.PostNotification(EnumList.EVENT_TYPE.BUY_OBJECT, this, 81);

            if (isBuy)
            {
                percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id);
                M_AppsFlyer.Instance.TrackRichEvent(args.purchasedProduct.definition.id, "15.99", "Consume");

                GoogleAnalyticsV3.instance.LogEvent("Purchase", "pack3", string.Empty, 1);

            }
        }
        else
        {
            // An id that matches none of the configured products grants nothing, but the loading
            // block is still hidden and isBuy is still reset below.
            purchaseValidFlag = false;
            Debug.Log("PURCHASE FAILED");
        }

        // Runs after the branch for every product, so both the direct-grant route and the
        // validation route hide the loading block here.
        if (loadingBlockOff != null)
        {
            loadingBlockOff();
        }

        // Runs only for a matched product during a real purchase, and only when the tracker
        // component was found in Awake.
        if (purchaseValidFlag && isBuy && percentTracker != null)
        {
            percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id);
        }

        // Cleared last, so every tracking check above sees the value set by BuyProductID.
        isBuy = false;
    }
}
