using System.Collections.Generic;
using System.Linq;

namespace Elite.Data
{
    /// <summary>
    /// One plane upgrade kind. Each aircraft has its own level in each kind, kept through
    /// AntiCheat; the kind's sheet holds LEVELS_PER_AIRCRAFT rows an aircraft, id = aircraft *
    /// LEVELS_PER_AIRCRAFT + level.
    /// </summary>
    public class UpgradePlayer
    {
        public const int LEVELS_PER_AIRCRAFT = 36;
        private const string KEY_UPGRADE = "Upgrade{0}_{1}";

        private UpgradeKind kind;

        /// <summary>
        /// The kind's levels an aircraft; the top level is MaxUpgrade - 1.
        /// </summary>
        public int MaxUpgrade { get; private set; }

        public UpgradePlayer(UpgradeKind kind)
        {
            this.kind = kind;
            MaxUpgrade = RowPlanes(kind).Count(plane => plane == 0);
        }

        private static IEnumerable<int> RowPlanes(UpgradeKind kind)
        {
            switch (kind)
            {
                case UpgradeKind.BulletDamage:
                    return UpgradeBulletDamageSheet.GetDictionary().Values.Select(row => row.id_plane);
                case UpgradeKind.Fuel:
                    return UpgradeFuelSheet.GetDictionary().Values.Select(row => row.id_plane);
                default:
                    return UpgradeWingManSheet.GetDictionary().Values.Select(row => row.id_plane);
            }
        }

        public static void SaveUpgrade(int aircraft, UpgradeKind kind, int level)
        {
            AntiCheat.SetInt(string.Format(KEY_UPGRADE, kind, aircraft), level);
        }

        public static int GetLevelUpgradeKindWithAircraft(AirCraftKind aircraft, UpgradeKind kind)
        {
            return AntiCheat.GetInt(string.Format(KEY_UPGRADE, kind, (int)aircraft), 0);
        }

        /// <summary>
        /// The level of the aircraft chosen now.
        /// </summary>
        public static int GetLevelOfUpgrade(UpgradeKind kind)
        {
            return GetLevelUpgradeKindWithAircraft(AirCraftHandler.GetChoosingAirCraftOnGamePlay(), kind);
        }

        /// <summary>
        /// The sheet row of the chosen aircraft's level.
        /// </summary>
        public static int GetIndexLevelOfUpgrade(UpgradeKind kind)
        {
            return (int)AirCraftHandler.GetChoosingAirCraftOnGamePlay() * LEVELS_PER_AIRCRAFT + GetLevelOfUpgrade(kind);
        }

        public static int GetValueUpgrade(UpgradeKind kind, int rowId)
        {
            switch (kind)
            {
                case UpgradeKind.BulletDamage:
                    return UpgradeBulletDamageSheet.Get(rowId).dps;
                case UpgradeKind.Fuel:
                    return UpgradeFuelSheet.Get(rowId).Hp;
                default:
                    return UpgradeWingManSheet.Get(rowId).dps;
            }
        }
    }
}
