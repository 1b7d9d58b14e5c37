/*
 * Keeps game settings, records and flags in Unity PlayerPrefs, one string key per value. Each
 * getter returns the stored value when its key exists and otherwise a default field. Booleans are
 * stored as the ints 1 and 0 and read back as true only when the stored int is above zero. Awake
 * keeps only the component that equals SingletonMonoBehaviour<SaveManager>.Instance and keeps its
 * GameObject across scene loads.
 */
using UnityEngine;

/// <summary>
/// データの保存・取得を担うクラス
/// </summary>
public class SaveManager : SingletonMonoBehaviour<SaveManager>
{
    /// <summary>
    /// Each key names one PlayerPrefs entry. Renaming a key makes values already saved under the
    /// old name unreachable, so its getter falls back to the default.
    /// </summary>
    private string KEY_REC_BEST = "Record_BestDistance";
    private string KEY_CONF_BGMVOL = "Config_BgmVol";
    private string KEY_CONF_SEVOL = "Config_SeVol";
    private string KEY_INFO_BOOTCOUNT = "Info_BootCount";
    private string KEY_INFO_TUTOENDED = "Info_TutoEnded";
    private const string KEY_PURCHASE_REMOVE_AD = "Purchased_RemoveAd";

    /// <summary>
    /// Defaults are returned only while the matching key is absent. No getter writes them, so
    /// HasKey stays false until a setter runs.
    /// </summary>
    private int def_rec_best = 0;
    private float def_conf_bgmvol = 1;
    private float def_conf_sevol = 1;
    private int def_info_bootcount = 0;
    private bool def_info_tutoended = false;
    private bool def_purchase_remove_ad = false;

    public void Awake()
    {
        // A duplicate destroys only this component, not its GameObject, and returns before
        // DontDestroyOnLoad.
        if (this != SingletonMonoBehaviour<SaveManager>.Instance)
        {
            Destroy(this);
            return;
        }

        // DontDestroyOnLoad applies to the whole GameObject, so its other components persist
        // across scene loads as well.
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {

    }

    public bool Purchase_IsRemoveAd
    {
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt(KEY_PURCHASE_REMOVE_AD, 1);
            }
            else
            {
                PlayerPrefs.SetInt(KEY_PURCHASE_REMOVE_AD, 0);
            }
        }
        get
        {
            if (PlayerPrefs.HasKey(KEY_PURCHASE_REMOVE_AD))
            {
                // Any stored int of zero or less reads as false. For example, 1 gives true, while
                // 0 or -3 give false.
                if (PlayerPrefs.GetInt(KEY_PURCHASE_REMOVE_AD) <= 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return def_purchase_remove_ad;
            }
        }
    }

    /// <summary>
    /// BGM音量の保存・取得 0.0f～1.0f
    /// </summary>
    public float Config_BgmVol
    {
        set
        {
            // The value is stored as given, with no clamping to the 0 to 1 range in the summary.
            PlayerPrefs.SetFloat(KEY_CONF_BGMVOL, value);
        }
        get
        {
            if (PlayerPrefs.HasKey(KEY_CONF_BGMVOL))
            {
                return PlayerPrefs.GetFloat(KEY_CONF_BGMVOL);
            }
            else
            {
                return def_conf_bgmvol;
            }
        }
    }//BGM音量bgmvol

    /// <summary>
    /// SE音量の保存・取得 0.0f～1.0f
    /// </summary>
    public float Config_SeVol
    {
        set
        {
            PlayerPrefs.SetFloat(KEY_CONF_SEVOL, value);
        }
        get
        {
            if (PlayerPrefs.HasKey(KEY_CONF_SEVOL))
            {
                return PlayerPrefs.GetFloat(KEY_CONF_SEVOL);
            }
            else
            {
                return def_conf_sevol;
            }
        }
    }//SE音量sevol

    /// <summary>
    /// 最高到達地点の保存・取得
    /// </summary>
    public int Rec_Best
    {
        set
        {
            // This overwrites whatever is stored, even with a smaller distance. Any comparison
            // with the current best must happen before assigning.
            PlayerPrefs.SetInt(KEY_REC_BEST, value);
        }
        get
        {
            if (PlayerPrefs.HasKey(KEY_REC_BEST))
            {
                return PlayerPrefs.GetInt(KEY_REC_BEST);
            }
            else
            {
                return def_rec_best;
            }
        }
    }//最高到達地点recbest

    /// <summary>
    /// アプリを起動した数の保存・取得
    /// </summary>
    public int Info_BootCount
    {
        set
        {
            // The count is stored exactly as passed. To increment it, read the getter, add one and
            // assign the result back.
            PlayerPrefs.SetInt(KEY_INFO_BOOTCOUNT, value);
        }
        get
        {
            if (PlayerPrefs.HasKey(KEY_INFO_BOOTCOUNT))
            {
                return PlayerPrefs.GetInt(KEY_INFO_BOOTCOUNT);
            }
            else
            {
                return def_info_bootcount;
            }
        }
    }//起動数bootcount
    /// <summary>
    /// チュートリアルの除外フラグの保存・取得
    /// </summary>
    public bool Info_TutoEnded
    {
        set
        {
            // This uses the same 1/0 encoding as Purchase_IsRemoveAd, and the getter treats zero
            // or less as false.
            if (value)
            {
                PlayerPrefs.SetInt(KEY_INFO_TUTOENDED, 1);
            }
            else
            {
                PlayerPrefs.SetInt(KEY_INFO_TUTOENDED, 0);
            }
        }
        get
        {
            if (PlayerPrefs.HasKey(KEY_INFO_TUTOENDED))
            {
                if (PlayerPrefs.GetInt(KEY_INFO_TUTOENDED) <= 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return def_info_tutoended;
            }
        }
    }
}
