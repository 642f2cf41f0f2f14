/*
 * Holds the game's settings as public fields set by the host. updateGame hands update_url to the
 * Android installer when enabled, and showTips logs update_detail with a size.
 */
using UnityEngine;

/// <summary>
/// 游戏配置
/// </summary>
public class gameConfig : MonoBehaviour
{
    public serverAddress serverAddress;
    public bool debugMode;
    public string address;
    public string version;
    public string channelPublish;
    public string language;
    public string AES_KEY;
    public string SIGN_KEY;
    public string addressList;
    public string remoteConfig;
    public int update_type;
    public int update_way;
    public string update_url;
    public string update_detail;
    public int chcose;

    public void updateGame(bool enabled)
    {
        if (enabled)
        {
            new andriodPlugin().installUpdate(update_url);
        }
    }

    public void showTips(ulong size)
    {
        // For example, "A new version is ready, size:" and 1024 log "A new version is ready, size:
        // 1024".
        Debug.Log(update_detail + " " + size);
    }
}

public class serverAddress
{
}
