using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The avatars downloaded this session, by player id.
/// </summary>
public class CacheAvatarManager : PersistentSingleton<CacheAvatarManager>
{
    public Dictionary<string, Sprite> dictImageDownloaded = new Dictionary<string, Sprite>();

    public Sprite defaultAvatar;

    public void DownloadImageFormUrl(string url, string id)
    {
        Debug.Log("Avatar download of " + id + " is not available yet");
    }
}
