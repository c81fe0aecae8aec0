/*
 * Exposes named settings as static properties, each getter fetching its value from the
 * GoogleTagManagerPlugin singleton under a string key. Nothing is cached here, so every read asks
 * the plugin again and reflects whatever it returns at that moment.
 */
using UnityEngine;

public class Parameters
{
    /// <summary>
    /// The key string is passed as written, so renaming the property does not change the key it
    /// reads.
    /// </summary>
    public static float coinAmmountPerSection {
        get {
            return Singleton<GoogleTagManagerPlugin>.Instance.GetFloat("coinAmmountPerSection");
        }
    }

    public static float interstitialFromInstallTime {
        get {
            return Singleton<GoogleTagManagerPlugin>.Instance.GetFloat("interstitialFromInstallTime");
        }
    }

    public static float interstitialBetweenTime {
        get {
            return Singleton<GoogleTagManagerPlugin>.Instance.GetFloat("interstitialBetweenTime");
        }
    }

    public static float freeGiftMinApplyTime {
        get {
            return Singleton<GoogleTagManagerPlugin>.Instance.GetFloat("freeGiftMinApplyTime");
        }
    }

    public static float freeGiftMaxApplyTime {
        get {
            return Singleton<GoogleTagManagerPlugin>.Instance.GetFloat("freeGiftMaxApplyTime");
        }
    }

    public static float freeGiftMinSkipTime {
        get {
            return Singleton<GoogleTagManagerPlugin>.Instance.GetFloat("freeGiftMinSkipTime");
        }
    }

    public static float freeGiftMaxSkipTime {
        get {
            return Singleton<GoogleTagManagerPlugin>.Instance.GetFloat("freeGiftMaxSkipTime");
        }
    }

    public static float videoGiftMinApplyTime {
        get {
            // Logs the plugin instance's text form at error level on every read, before fetching
            // the value.
            Debug.LogError(" aa " + Singleton<GoogleTagManagerPlugin>.Instance.ToString());
            return Singleton<GoogleTagManagerPlugin>.Instance.GetFloat("videoGiftMinApplyTime");
        }
    }

    public static float videoGiftMaxApplyTime {
        get {
            return Singleton<GoogleTagManagerPlugin>.Instance.GetFloat("videoGiftMaxApplyTime");
        }
    }

    public static float videoGiftMinSkipTime {
        get {
            return Singleton<GoogleTagManagerPlugin>.Instance.GetFloat("videoGiftMinSkipTime");
        }
    }

    public static float videoGiftMaxSkipTime {
        get {
            return Singleton<GoogleTagManagerPlugin>.Instance.GetFloat("videoGiftMaxSkipTime");
        }
    }

    public static string interactiveAdCountries {
        get {
            // The only string-valued setting, read with GetString; its key starts with a capital
            // letter, unlike the property name.
            return Singleton<GoogleTagManagerPlugin>.Instance.GetString("InteractiveAdCountries");
        }
    }

    public static float crossPlatformAdsProbability {
        get {
            // Reads the key CrossPlatformAds, which differs from the property name.
            return Singleton<GoogleTagManagerPlugin>.Instance.GetFloat("CrossPlatformAds");
        }
    }
}
