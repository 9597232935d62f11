using Squadron1943.Network;
using UnityEngine;

/// <summary>
/// The player's online account: the name chosen here, the code the server issued and the id of a
/// linked social account (none: sign-in never logs in).
/// </summary>
public class AccountManager : PersistentSingleton<AccountManager>
{
    private const string KEY_NAME = "account_name";

    private string _name;

    public string Name
    {
        get
        {
            if (_name == null)
            {
                _name = ConvertPlayerPrefToSaveGame.GetString(KEY_NAME, string.Empty);
            }
            return _name;
        }
        set
        {
            _name = value;
            ConvertPlayerPrefToSaveGame.SetString(KEY_NAME, value);
        }
    }

    public string Code
    {
        get { return OnlineCache.Code; }
    }

    public string FbId
    {
        get { return string.Empty; }
    }

    /// <summary>
    /// Sends the player to the server; the name itself stays local.
    /// </summary>
    public void UpdateToServer(string reason)
    {
        Debug.Log("Update player to server: " + reason);
        new CSUpdatePlayer(Player.GetCurPlayer()).Send();
    }
}
