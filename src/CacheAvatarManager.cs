/*
 * Downloads an avatar texture over HTTP on a coroutine and stores it as a sprite under the player
 * id, where callers look for it later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The avatars downloaded this session, by player id. Callers poll the dictionary.
/// </summary>
public class CacheAvatarManager : PersistentSingleton<CacheAvatarManager>
{
    public Dictionary<string, Sprite> dictImageDownloaded = new Dictionary<string, Sprite>();

    public Sprite defaultAvatar;

    public void DownloadImageFormUrl(string url, string id)
    {
        StartCoroutine(DownloadImage(url, id));
    }

    private IEnumerator DownloadImage(string url, string id)
    {
        using (UnityWebRequest request = UnityWebRequestTexture.GetTexture(url))
        {
            yield return request.SendWebRequest();
            // A failed request adds nothing, so the id stays missing. A later success for the same
            // id overwrites the earlier sprite.
            if (string.IsNullOrEmpty(request.error))
            {
                Texture2D texture = DownloadHandlerTexture.GetContent(request);
                // The rect covers the whole texture, and the 0.5, 0.5 pivot centres the sprite.
                dictImageDownloaded[id] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
        }
    }
}
