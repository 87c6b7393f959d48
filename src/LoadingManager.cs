/*
 * Sets process-wide values in publicvirable at startup: a persisted device ID, a per-version
 * launch count and the platform letter used in asset bundle file names. It also sets the PCamPos
 * angle for the platform. Start stores gyroscope support in the static gyroBool.
 */
using UnityEngine;

public class LoadingManager : MonoBehaviour {

    public int CountShow = 2;
    public GameObject FlashLightButton;
    public GameObject P_CameraButton;
    public Transform PCamPos;
    public static bool gyroBool = false;
    void Awake()
    {
        if (!PlayerPrefs.HasKey("deviceID"))
        {
            // Runs on first launch only and builds a 14-digit yyyyMMddHHmmss local timestamp
            // followed by four random digits. These run from 0000 to 9998 because the integer
            // upper bound is excluded. The stored value is reused afterwards.
            string DEVICE_ID = System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString().PadLeft(2, '0') + System.DateTime.Now.Day.ToString().PadLeft(2, '0') + System.DateTime.Now.Hour.ToString().PadLeft(2, '0') + System.DateTime.Now.Minute.ToString().PadLeft(2, '0') + System.DateTime.Now.Second.ToString().PadLeft(2, '0') + Random.Range(0, 9999).ToString().PadLeft(4, '0');
            PlayerPrefs.SetString("deviceID", DEVICE_ID);
            publicvirable.DeviceId = DEVICE_ID;
        }
        else
        {
            publicvirable.DeviceId = PlayerPrefs.GetString("deviceID");
        }
        // The key includes nowversion, so each version counts its launches from 1; a stored 3
        // becomes 4 and is written back.
        if (PlayerPrefs.HasKey("CountShow" +publicvirable.nowversion))
        {
            publicvirable.OpenCount = (PlayerPrefs.GetInt("CountShow" + publicvirable.nowversion)) + 1;
            PlayerPrefs.SetInt("CountShow" + publicvirable.nowversion, publicvirable.OpenCount);
        }
        else
        {
            publicvirable.OpenCount = 1;
            PlayerPrefs.SetInt("CountShow" + publicvirable.nowversion, 1);
        }

        // Only the iPhone player gets "i". Android and every other platform get "a" and the same
        // camera angle.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            publicvirable.PlatformKind = "i";
            PCamPos.localEulerAngles = new Vector3(90, 270, 0);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            publicvirable.PlatformKind = "a";
            PCamPos.localEulerAngles = new Vector3(90, 180, 0);
        }
        else
        {
            publicvirable.PlatformKind = "a";
            PCamPos.localEulerAngles = new Vector3(90, 180, 0);
        }
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
	void Start () {

        Debug.LogWarning(Application.persistentDataPath);

        gyroBool = SystemInfo.supportsGyroscope;
	}
}
