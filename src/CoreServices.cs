using UnityEngine;
using Soomla.Store;

public class CoreServices : MonoBehaviour {

    #region Unity lifecycle
    
    public static CoreServices Instance;
    
    public bool OpenStoreOnStartMainMenu;

	// Use this for initialization
	void Awake() {
        if (Instance == null)
        {
            Instance = this;
            Debug.Log("CORE SERVICES INITIALIZED");
        }

        DontDestroyOnLoad(this);
    }

    void Start() {
        SoomlaStore.Initialize(new PDStoreAsset());
#if !UNITY_IOS
        Tenjin.getInstance(PixelDodgeManager.TENJIN_API_KEY).Connect();
        #endif
        PDSaveManager.dateLastSessionStart = UnbiasedTime.Instance.Now();
    }


    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
        }
        else
        {
#if !UNITY_IOS
            Tenjin.getInstance(PixelDodgeManager.TENJIN_API_KEY).Connect();
#endif
        }
    }

    #endregion

    #region Util

    #endregion
}
