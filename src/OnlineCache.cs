/*
 * Keeps online-related player values in static fields and loads each from storage on first read.
 * Strings use null as the not-loaded marker and integers use any negative value. Setters update
 * the field and write to storage at once. Country, token, code, endless score and local score go
 * through ConvertPlayerPrefToSaveGame, while the intercept score goes through AntiCheat.
 */
using UnityEngine;

public class OnlineCache
{
    public const string ONLINE_COUNTRY = "online_country";
    public const string ONLINE_INTERCEPT = "online_intercept_dam";
    public const string ONLINE_ASSAULT = "online_assault_wave";
    public const string ONLINE_SCORELOCAL = "online_scorelocal";
    public const string ONLINE_TOKEN = "online_token";
    public const string ONLINE_CODE = "online_code";

    static string _country;
    public static string Country
    {
        get
        {
            // After loading, the field holds at least the empty-string default, so storage is read
            // again only if the setter has assigned null.
            if (_country == null)
            {
                _country = ConvertPlayerPrefToSaveGame.GetString(OnlineCache.ONLINE_COUNTRY, string.Empty);
            }
            return OnlineCache._country;
        }
        set
        {
            _country = value;
            ConvertPlayerPrefToSaveGame.SetString(OnlineCache.ONLINE_COUNTRY, value);
        }
    }

    static string _token;
    public static string Token
    {
        get
        {
            if (_token == null)
            {
                _token = ConvertPlayerPrefToSaveGame.GetString(OnlineCache.ONLINE_TOKEN, string.Empty);
            }
            return OnlineCache._token;
        }
        set
        {
            _token = value;
            ConvertPlayerPrefToSaveGame.SetString(OnlineCache.ONLINE_TOKEN, value);
        }
    }

    static string _code;
    public static string Code
    {
        get
        {
            if (_code == null)
            {
                _code = ConvertPlayerPrefToSaveGame.GetString(OnlineCache.ONLINE_CODE, string.Empty);
            }
            return OnlineCache._code;
        }
        set
        {
            _code = value;
            ConvertPlayerPrefToSaveGame.SetString(OnlineCache.ONLINE_CODE, value);
        }
    }

    /// <summary>
    /// -1 means not loaded yet. Because the check is &lt; 0, a stored negative score is reloaded on
    /// every read.
    /// </summary>
    static int _interceptScore = -1;
    public static int InterceptScore
    {
        get
        {
            if (_interceptScore < 0)
            {
                _interceptScore = AntiCheat.GetInt(OnlineCache.ONLINE_INTERCEPT, 0);
            }
            return _interceptScore;
        }
        set
        {
            // Storage is written only when the value differs from the cached one. Before the first
            // read the cache is -1, so assigning -1 then writes nothing.
            if( _interceptScore != value)
            {
                OnlineCache._interceptScore = value;
                AntiCheat.SetInt(OnlineCache.ONLINE_INTERCEPT, value);
            }
        }
    }

    static int _endlessScore = -1;
    public static int EndlessScore
    {
        get
        {
            if (_endlessScore < 0)
            {
                // The extra true argument is passed on both read and write of this key, as it is
                // for ScoreLocal.
                _endlessScore = ConvertPlayerPrefToSaveGame.GetInt(OnlineCache.ONLINE_ASSAULT, 0,  true);
            }
            return _endlessScore;
        }
        set
        {
            if( _endlessScore != value)
            {
                OnlineCache._endlessScore = value;
                ConvertPlayerPrefToSaveGame.SetInt(OnlineCache.ONLINE_ASSAULT, value, true);
            }
        }
    }

    static int _scoreLocal = -1;
    public static int ScoreLocal
    {
        get
        {
            if (_scoreLocal < 0)
            {
                _scoreLocal = ConvertPlayerPrefToSaveGame.GetInt(OnlineCache.ONLINE_SCORELOCAL, 0, true);
            }
            return _scoreLocal;
        }
        set
        {
            if (_scoreLocal != value)
            {
                OnlineCache._scoreLocal = value;
                ConvertPlayerPrefToSaveGame.SetInt(OnlineCache.ONLINE_SCORELOCAL, value, true);
            }
        }
    }
}
