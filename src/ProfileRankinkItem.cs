/*
 * Fills a profile panel for the leaderboard entry at the static stItem index. On enable it shows
 * that player's name, ID, country flag, avatar, level, medal and the first aircraft's upgrade
 * stats, then sets the plane-list entries. ChangePlane switches the shown aircraft through
 * FillData, which maps each aircraft's damage, fuel and wingman levels to values with
 * UpgradePlayer.GetValueUpgrade. LoadAvatar starts a download, and Update later applies it,
 * through the shared _avatarId field.
 */
using Squadron1943.Network;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfileRankinkItem : MonoBehaviour {

    /// <summary>
    /// Must be set to a valid index into DataLeaderboardSrc.listRank before the panel is enabled,
    /// because the list indexer throws on an out-of-range index.
    /// </summary>
    public static int stItem;
    public Image avatar;
    public Text itemName, itemdmg, itemfuel, itemdrone, txtID;
    public GameObject[] itemplayerCurChoosse, itemlistPlane;
    public Text  txtLevel, txtMedal;
    public Image itemCountry;
    public IDCountryData iDCountryData;
    private int damageIndex;
    private int fuelIndex;
    private int wingmanIndex;
    private int damageValue;
    private int fuelValue;
    private int wingmanValue;
    private RankInfo _cachedPlayer;
    private List<PlayerAircraft> playerAircraftInfos;
    private int _currentChosen;
    private string _avatarId;

    public Sprite GetSpriteCountry(string nameCountry)
    {
        // Returns null when the lowercased country name has no sprite, which leaves the flag image
        // empty.
        iDCountryData.CheckLoad();
        if(iDCountryData.Sprites.ContainsKey(nameCountry))
        {
            return iDCountryData.Sprites[nameCountry];
        }
        return null;
    }

    void OnEnable () {
        // Starts with every plane entry active; LoadListPlayerUse then hides some of them.
        for (int i = 0; i < itemlistPlane.Length; i++)
        {
            itemlistPlane[i].SetActive(true);
        }
        List<RankInfo> list =  DataLeaderboardSrc.listRank;
        _cachedPlayer = list[stItem];
        playerAircraftInfos = _cachedPlayer.ownedAircrafts;
        // Each enable starts over on the first aircraft, whatever was chosen before.
        _currentChosen = 0;
        itemName.text = _cachedPlayer.name;
        txtID.text = "ID: " + _cachedPlayer.code;
        itemCountry.sprite = GetSpriteCountry(_cachedPlayer.country.ToLower());
        LoadAvatar(_cachedPlayer.fbId);
        txtLevel.text = I2.Loc.ScriptLocalization.name_level + ": " + _cachedPlayer.level;
        txtMedal.text = I2.Loc.ScriptLocalization.upgrade_title_medal + ": " + _cachedPlayer.medal;

        // With no aircraft list, or an empty one, only the player header is filled; the stat texts
        // keep their earlier values and every plane entry stays active.
        if (playerAircraftInfos == null || _currentChosen >= playerAircraftInfos.Count)
        {
            return;
        }
        if (playerAircraftInfos[_currentChosen] == null)
        {
            itemdmg.text = I2.Loc.ScriptLocalization.upgrade_title_DMG + ": 0";
            itemfuel.text = I2.Loc.ScriptLocalization.upgrade_title_FUEL + ": 0";
            itemdrone.text = I2.Loc.ScriptLocalization.upgrade_title_DRONE + ": 0";
        }
        else
        {
            int index = _currentChosen;
            if (index >= playerAircraftInfos.Count)
            {
                index = playerAircraftInfos.Count - 1;
            }
            // Levels are stored per aircraft in one flat table: the aircraft's slot times
            // LEVELS_PER_AIRCRAFT plus its level. With a per-aircraft count of 10, say, aircraft 2
            // at damage level 3 reads entry 23.
            damageIndex = index * Elite.Data.UpgradePlayer.LEVELS_PER_AIRCRAFT + playerAircraftInfos[index].damageLv;
            fuelIndex = index * Elite.Data.UpgradePlayer.LEVELS_PER_AIRCRAFT + playerAircraftInfos[index].fuelLv;
            wingmanIndex = index * Elite.Data.UpgradePlayer.LEVELS_PER_AIRCRAFT + playerAircraftInfos[index].wingmanLv;

            damageValue = Elite.Data.UpgradePlayer.GetValueUpgrade(Elite.Data.UpgradeKind.BulletDamage, damageIndex);
            fuelValue = Elite.Data.UpgradePlayer.GetValueUpgrade(Elite.Data.UpgradeKind.Fuel, fuelIndex);
            wingmanValue = Elite.Data.UpgradePlayer.GetValueUpgrade(Elite.Data.UpgradeKind.Wingman, wingmanIndex);

            itemdmg.text = I2.Loc.ScriptLocalization.upgrade_title_DMG + ": " + damageValue.ToString();
            itemfuel.text = I2.Loc.ScriptLocalization.upgrade_title_FUEL + ": " + fuelValue.ToString();
            itemdrone.text = I2.Loc.ScriptLocalization.upgrade_title_DRONE + ": " + wingmanValue.ToString();
        }


        // Activates only the marker whose position equals currentACCraft of the first aircraft; a
        // null entry gives null, which matches no position, so all markers go off.
        for (int j = 0; j < itemplayerCurChoosse.Length; j++)
        {
            itemplayerCurChoosse[j].SetActive(j == playerAircraftInfos[_currentChosen]?.currentACCraft);
        }
        LoadListPlayerUse(playerAircraftInfos);

    }

    /// <summary>
    /// Moves the marker to the given slot, then recomputes and shows the three stats for that
    /// aircraft with the same flat-index lookup used in OnEnable.
    /// </summary>
    private void FillData(int index)
    {
        for (int j = 0; j < itemplayerCurChoosse.Length; j++)
        {
            itemplayerCurChoosse[j].SetActive(j == index);
        }
        if (index >= playerAircraftInfos.Count)
        {
            index = playerAircraftInfos.Count - 1;
        }
        damageIndex = index * Elite.Data.UpgradePlayer.LEVELS_PER_AIRCRAFT + playerAircraftInfos[index].damageLv;
        fuelIndex = index * Elite.Data.UpgradePlayer.LEVELS_PER_AIRCRAFT + playerAircraftInfos[index].fuelLv;
        wingmanIndex = index * Elite.Data.UpgradePlayer.LEVELS_PER_AIRCRAFT + playerAircraftInfos[index].wingmanLv;

        damageValue = Elite.Data.UpgradePlayer.GetValueUpgrade(Elite.Data.UpgradeKind.BulletDamage, damageIndex);
        fuelValue = Elite.Data.UpgradePlayer.GetValueUpgrade(Elite.Data.UpgradeKind.Fuel, fuelIndex);
        wingmanValue = Elite.Data.UpgradePlayer.GetValueUpgrade(Elite.Data.UpgradeKind.Wingman, wingmanIndex);

        itemdmg.text = I2.Loc.ScriptLocalization.upgrade_title_DMG + ": " + damageValue.ToString();
        itemfuel.text = I2.Loc.ScriptLocalization.upgrade_title_FUEL + ": " + fuelValue.ToString();
        itemdrone.text = I2.Loc.ScriptLocalization.upgrade_title_DRONE + ": " + wingmanValue.ToString();
    }

    /// <summary>
    /// Plays the click sound when a SoundBase instance exists. Reselecting the current slot, a slot
    /// beyond the list and a locked aircraft all leave the display unchanged.
    /// </summary>
    public void ChangePlane(int index)
    {
        SoundBase.instance?.ClickActionSound();
        if (index == _currentChosen)
        {
            return;
        }
        if (index >= playerAircraftInfos.Count)
        {
            return;
        }
        if (!playerAircraftInfos[index].isUnlockAircraft)
        {
            return;
        }
        _currentChosen = index;
        FillData(index);
    }

    /// <summary>
    /// Applies the downloaded avatar once it is cached, then stops polling.
    /// </summary>
    void Update()
    {
        if (_avatarId != null && CacheAvatarManager.Instance.dictImageDownloaded.ContainsKey(_avatarId))
        {
            avatar.sprite = CacheAvatarManager.Instance.dictImageDownloaded[_avatarId];
            _avatarId = null;
        }
    }

    /// <summary>
    /// A cached sprite is applied at once; otherwise the default shows while a download starts,
    /// and Update applies the sprite once it is cached.
    /// </summary>
    private void LoadAvatar(string ID) {
        // Clearing the pending ID first means a download still pending for an earlier player is
        // never applied to this panel.
        _avatarId = null;
        if (!string.IsNullOrEmpty(ID))
        {
            if (CacheAvatarManager.Instance.dictImageDownloaded.ContainsKey(ID))
                avatar.sprite = CacheAvatarManager.Instance.dictImageDownloaded[ID];
            else
            {
                avatar.sprite = CacheAvatarManager.Instance.defaultAvatar;
                _avatarId = ID;
                // The download is keyed by the player's ID, the same key Update looks for in
                // dictImageDownloaded.
                CacheAvatarManager.Instance.DownloadImageFormUrl("https://graph.facebook.com/" + ID + "/picture?type=small&width=135&height=135", ID);
            }
        }
        else
        {
            avatar.sprite = CacheAvatarManager.Instance.defaultAvatar;
        }
    }

    /// <summary>
    /// Entry 0 is always hidden; any later entry is hidden when its aircraft is unlocked. Entries
    /// for locked aircraft stay active from OnEnable.
    /// </summary>
    void LoadListPlayerUse(List<PlayerAircraft> listPlayerAircraft)
    {
        itemlistPlane[0].SetActive(false);
        int count = listPlayerAircraft.Count;
        if (count != itemlistPlane.Length)
        {
            War.Logger.LogWarning("Item holder's size is not the same the list");
            // Uses the shorter length so neither the aircraft list nor the entry array is read
            // past its end.
            count = Mathf.Min(count, itemlistPlane.Length);
        }
        for (int i = 1; i < count; i++)
        {
            var aircraft = listPlayerAircraft[i];
            if (aircraft.isUnlockAircraft)
            {
                itemlistPlane[i].SetActive(false);
            }
        }
    }
}
