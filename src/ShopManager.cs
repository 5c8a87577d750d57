/// <summary>
/// Runs the shop UI as a scene singleton: it finds its child panels, hides them at start, and hands
/// purchase and restore work to IAPManager while listening for the results. Each purchase, restore,
/// spend or campaign flow stores the caller's callback on a static event and then shows a panel.
/// Each Send...CompleteCB method later invokes and removes only the most recently added handler, so
/// callbacks behave as a stack: if two flows of one kind are started before either finishes, the
/// later caller hears back first. Static members keep callbacks and the background image across
/// instances.
/// </summary>
public class ShopManager : UnityEngine.MonoBehaviour, IIAPPurchaseCallback {
    /// <summary>
    /// Set in Awake, so static entry points only reach panels once a ShopManager has woken.
    /// </summary>
    protected static ShopManager m_Instance = null;
    
    protected ShopMainPanel m_MainPanel;
    protected ShopIAPProgressPanel m_IAPProgressPanel;
    protected ShopOutOfBucksPanel m_OutOfBucksPanel;
    protected ShopBuyCampaignPanel m_BuyCampaignPanel;
    protected ShopConfirmationPanel m_ConfirmationPanel;

    /// <summary>
    /// Static, so ShopOpen and ShopClose can toggle it without checking the instance.
    /// </summary>
    protected static UnityEngine.UI.Image m_BackgroundBG;

    public delegate void OnShopIAPPurchaseFlowFinished(string productName, bool bSuccess);
    /// <summary>
    /// Holds pending purchase callbacks, newest last; see SendIAPFlowCompleteCB.
    /// </summary>
    private static event OnShopIAPPurchaseFlowFinished m_IAPFinishedCB;

    public delegate void OnShopIAPRestoreFlowFinished(bool bSuccess);
    private static event OnShopIAPRestoreFlowFinished m_RestoreFinishedCB;

    public delegate void OnShopBucksPurchaseFlowFinished(bool bSuccess);
    private static event OnShopBucksPurchaseFlowFinished m_BucksFinishedCB;

    public delegate void OnShopCampaignPurchaseFlowFinished(bool bSuccess);
    private static event OnShopCampaignPurchaseFlowFinished m_CampaignFinishedCB;

    private void Awake() {
        m_Instance = this;

        m_MainPanel = GetComponentInChildren<ShopMainPanel>();
        m_IAPProgressPanel = GetComponentInChildren<ShopIAPProgressPanel>();
        m_OutOfBucksPanel = GetComponentInChildren<ShopOutOfBucksPanel>();
        m_BuyCampaignPanel = GetComponentInChildren<ShopBuyCampaignPanel>();
        m_ConfirmationPanel = GetComponentInChildren<ShopConfirmationPanel>();

        m_BackgroundBG = this.transform.Find("ShopCanvas/backgroundBG").GetComponent<UnityEngine.UI.Image>();
    }

    private void Start() {
        // Every panel and the background start hidden, so the shop stays closed until ShopOpen or
        // a flow shows a panel.
        m_MainPanel.gameObject.SetActive(false);
        m_IAPProgressPanel.gameObject.SetActive(false);
        m_OutOfBucksPanel.gameObject.SetActive(false);
        m_BuyCampaignPanel.gameObject.SetActive(false);
        m_ConfirmationPanel.gameObject.SetActive(false);
        if (m_BackgroundBG) {
            m_BackgroundBG.gameObject.SetActive(false);
        }

        // IAPManager is initialised before this object is registered to receive its results.
        IAPManager.Init();
        IAPManager.SetCallbackObject(this);
    }

    private void OnDestroy() {
        // Unregisters, so IAPManager holds no reference to a destroyed shop.
        IAPManager.SetCallbackObject(null);
    }

    public void BackButtonPressed() {
        if (m_Instance && m_Instance.m_MainPanel) {
            m_Instance.m_MainPanel.gameObject.SetActive(false);
        }
        if (m_BackgroundBG) {
            m_BackgroundBG.gameObject.SetActive(false);
        }

        // Refreshes the level select screen once the shop has closed.
        LevelSelectCanvas.Refresh();
    }

    public static void ShopOpen() {
        if (m_Instance && m_Instance.m_MainPanel) {
            m_Instance.m_MainPanel.gameObject.SetActive(true);
        }
        if (m_BackgroundBG) {
            m_BackgroundBG.gameObject.SetActive(true);
        }
    }
    public static void ShopClose() {
        if (m_Instance && m_Instance.m_MainPanel) {
            m_Instance.m_MainPanel.gameObject.SetActive(false);
        }
        if (m_BackgroundBG) {
            m_BackgroundBG.gameObject.SetActive(false);
        }
    }

    public static void StartIAPPurchaseFlow(string productName, OnShopIAPPurchaseFlowFinished callback) {
        // The callback is registered even when no instance exists, in which case no purchase
        // starts and it stays queued.
        m_IAPFinishedCB += callback;

        if (m_Instance) {
            m_Instance.m_IAPProgressPanel.gameObject.SetActive(true);
            m_Instance.m_IAPProgressPanel.SetText("Purchase In Progress", false);
            m_Instance.m_IAPProgressPanel.SetProductName(productName);
            m_Instance.m_IAPProgressPanel.SetRestoreMode(false);

            // The result comes back through IAPPurchaseFinished, not through the stored callback.
            IAPManager.PurchaseProduct(productName);
        }
    }

    public static void StartIAPRestoreFlow(OnShopIAPRestoreFlowFinished callback) {
        m_RestoreFinishedCB += callback;

        if (m_Instance) {
            m_Instance.m_IAPProgressPanel.gameObject.SetActive(true);
            m_Instance.m_IAPProgressPanel.SetText("Restore In Progress", false);
            m_Instance.m_IAPProgressPanel.SetRestoreMode(true);

            IAPManager.RestorePurchases();
        }
    }
    
    public static void StartBucksSpendFlow(int bucksAmount, OnShopBucksPurchaseFlowFinished callback) {
        m_BucksFinishedCB += callback;

        PersistentData dataSet = PersistentDataManager.GetData();

        // Example: cost 80 with 30 bucks held shows the out-of-bucks panel asking for 50 more;
        // with 80 or more held, the confirmation panel shows instead.
        if (dataSet.SpaceBucksGet() < bucksAmount) {
            m_Instance.m_OutOfBucksPanel.gameObject.SetActive(true);
            m_Instance.m_OutOfBucksPanel.SetRequiredBucksAmount(bucksAmount - dataSet.SpaceBucksGet());
        }
        else {
            m_Instance.m_ConfirmationPanel.gameObject.SetActive(true);
            m_Instance.m_ConfirmationPanel.SetBucks(bucksAmount);
        }
    }

    public static void StartBuyCampaignFlow(OnShopCampaignPurchaseFlowFinished callback) {
        m_CampaignFinishedCB += callback;

        if (m_Instance && m_Instance.m_BuyCampaignPanel) {
            m_Instance.m_BuyCampaignPanel.gameObject.SetActive(true);
        }
    }

    public static void SendIAPFlowCompleteCB(string productName, bool bSuccess) {
        if (m_IAPFinishedCB != null) {
            var invocationList = m_IAPFinishedCB.GetInvocationList();

            // Picks the last-added handler only; earlier handlers wait for later calls.
            var handler = (OnShopIAPPurchaseFlowFinished)invocationList[invocationList.Length - 1];
            handler(productName, bSuccess);

            // Removing it makes the next earlier handler the target of the following call.
            m_IAPFinishedCB -= handler;
        }
    }

    public static void SendIAPRestoreFlowCompleteCB(bool bSuccess) {
        if (m_RestoreFinishedCB != null) {
            var invocationList = m_RestoreFinishedCB.GetInvocationList();

            var handler = (OnShopIAPRestoreFlowFinished)invocationList[invocationList.Length - 1];
            handler(bSuccess);

            m_RestoreFinishedCB -= handler;
        }
    }

    public static void SendBucksSpendFlowCompleteCB(bool bSuccess) {
        if (m_BucksFinishedCB != null) {
            var invocationList = m_BucksFinishedCB.GetInvocationList();

            var handler = (OnShopBucksPurchaseFlowFinished)invocationList[invocationList.Length - 1];
            handler(bSuccess);

            m_BucksFinishedCB -= handler;
        }
    }

    public static void SendCampaignFlowCompleteCB(bool bSuccess) {
        if (m_CampaignFinishedCB != null) {
            var invocationList = m_CampaignFinishedCB.GetInvocationList();

            var handler = (OnShopCampaignPurchaseFlowFinished)invocationList[invocationList.Length - 1];
            handler(bSuccess);

            m_CampaignFinishedCB -= handler;
        }
    }

    /// <summary>
    /// Called through IIAPPurchaseCallback once this object is registered with IAPManager; it only
    /// updates the progress panel, while the stored callback fires only through
    /// SendIAPFlowCompleteCB.
    /// </summary>
    public void IAPPurchaseFinished(string productName, bool bSuccess) {
        if (bSuccess) {
            m_IAPProgressPanel.SetText("<color=#AAFF88FF><b>Purchase Successful!</b></color>", true);
        }
        else {
            m_IAPProgressPanel.SetText("<color=#FF0000FF><b>Purchase Failed</b></color>", true);
        }
        m_IAPProgressPanel.SetSuccess(bSuccess);

        // Refreshes the navigation canvas so it reflects the purchase result.
        NavigationCanvas.Refresh();
    }

    public void IAPRestoreFinished(bool bSuccess) {
        if (bSuccess) {
            m_IAPProgressPanel.SetText("<color=#AAFF88FF><b>Restore Successful!</b></color>", true);
        }
        else {
            m_IAPProgressPanel.SetText("<color=#FF0000FF><b>Restore Failed</b></color>", true);
        }
        m_IAPProgressPanel.SetSuccess(bSuccess);

        NavigationCanvas.Refresh();
    }
}
