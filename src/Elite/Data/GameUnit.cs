/*
 * Holds seven balances, loaded through AntiCheat in Awake. Add and Minus compute the new total and
 * pass it to the matching Set*After method. That method sets the property, writes the stored value
 * through the static setter, then raises the balance's event. The static setters write only the
 * stored value and leave any live properties untouched.
 */
using System;
using UnityEngine;

namespace Elite.Data
{
    /// <summary>
    /// The wallet. Each balance is kept through AntiCheat under the key that Player reads when no
    /// wallet is up, and each change of a balance raises its event.
    /// </summary>
    public class GameUnit : PersistentSingleton<GameUnit>
    {
        const string KEY_STAR = "Star";
        const string KEY_GEM = "Gem";
        const string KEY_MODULE = "Module";
        const string KEY_MEDAL = "Medal";
        const string KEY_SPIN_TICKET = "SpinTicket";
        const string KEY_NORMAL_BOX = "NormalBoxTicket";
        const string KEY_EPIC_BOX = "EpicBoxTicket";
        /// <summary>
        /// A first run, with no stored star balance, starts with 1000 stars.
        /// </summary>
        const int STARTER_STAR = 1000;

        public static event Action StarUpdateSuccess;
        public static event Action GemUpdateSuccess;
        public static event Action ModuleUpdateSuccess;
        public static event Action SpinTicketUpdateSuccess;
        public static event Action NormalBoxTicketUpdateSuccess;
        public static event Action EpicBoxTicketUpdateSuccess;

        public int StarNumber { get; private set; }
        public int GemNumber { get; private set; }
        public int ModuleNumber { get; private set; }
        public int MedalNumber { get; private set; }
        public int SpinTicketNumber { get; private set; }
        public int NormalBoxTicketNumber { get; private set; }
        public int EpicBoxTicketNumber { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            // Only the star balance gets an explicit default here.
            StarNumber = AntiCheat.GetInt(KEY_STAR, STARTER_STAR);
            GemNumber = AntiCheat.GetInt(KEY_GEM);
            ModuleNumber = AntiCheat.GetInt(KEY_MODULE);
            MedalNumber = AntiCheat.GetInt(KEY_MEDAL);
            SpinTicketNumber = AntiCheat.GetInt(KEY_SPIN_TICKET);
            NormalBoxTicketNumber = AntiCheat.GetInt(KEY_NORMAL_BOX);
            EpicBoxTicketNumber = AntiCheat.GetInt(KEY_EPIC_BOX);
        }

        #region Add and spend

        /// <summary>
        /// Stars use the "Gold" setters. Values are not checked: with 1000 stars, MinusStar(300)
        /// stores 700, and MinusStar(1200) stores -200, so callers must check the balance before
        /// spending.
        /// </summary>
        public void AddStar(int amount) { SetGoldAfter(StarNumber + amount); }
        public void MinusStar(int amount) { SetGoldAfter(StarNumber - amount); }
        public void AddGem(int amount) { SetGemAfter(GemNumber + amount); }
        public void MinusGem(int amount) { SetGemAfter(GemNumber - amount); }
        public void AddModule(int amount) { SetModuleAfter(ModuleNumber + amount); }
        public void MinusModule(int amount) { SetModuleAfter(ModuleNumber - amount); }
        /// <summary>
        /// Tickets and boxes have only Add methods here; lowering them goes through their Set*After
        /// methods.
        /// </summary>
        public void AddSpinTicket(int amount) { SetTicketAfter(SpinTicketNumber + amount); }
        public void AddNormalBox(int amount) { SetNormalBoxAfter(NormalBoxTicketNumber + amount); }
        public void AddEpicBox(int amount) { SetEpicBoxAfter(EpicBoxTicketNumber + amount); }

        #endregion

        #region Set a balance (a restored snapshot)

        /// <summary>
        /// The property is set before the event, so listeners that read StarNumber see the new
        /// value.
        /// </summary>
        public void SetGoldAfter(int value) { StarNumber = value; SetGold(value); StarUpdateSuccess?.Invoke(); }
        public void SetGemAfter(int value) { GemNumber = value; SetGem(value); GemUpdateSuccess?.Invoke(); }
        public void SetModuleAfter(int value) { ModuleNumber = value; SetModule(value); ModuleUpdateSuccess?.Invoke(); }
        /// <summary>
        /// Medals are the one balance that raises no event when changed.
        /// </summary>
        public void SetMedalAfter(int value) { MedalNumber = value; SetMedal(value); }
        public void SetTicketAfter(int value) { SpinTicketNumber = value; SetTicket(value); SpinTicketUpdateSuccess?.Invoke(); }
        public void SetNormalBoxAfter(int value) { NormalBoxTicketNumber = value; SetNormalBox(value); NormalBoxTicketUpdateSuccess?.Invoke(); }
        public void SetEpicBoxAfter(int value) { EpicBoxTicketNumber = value; SetEpicBox(value); EpicBoxTicketUpdateSuccess?.Invoke(); }

        /// <summary>The stored balances alone, for when no wallet is up.</summary>
        public static void SetGold(int value) { AntiCheat.SetInt(KEY_STAR, value); }
        /// <summary>
        /// While a wallet is up, these setters leave its property and events out of step until the
        /// next Awake, so the Set*After methods are the ones to use then.
        /// </summary>
        public static void SetGem(int value) { AntiCheat.SetInt(KEY_GEM, value); }
        public static void SetModule(int value) { AntiCheat.SetInt(KEY_MODULE, value); }
        public static void SetMedal(int value) { AntiCheat.SetInt(KEY_MEDAL, value); }
        public static void SetTicket(int value) { AntiCheat.SetInt(KEY_SPIN_TICKET, value); }
        public static void SetNormalBox(int value) { AntiCheat.SetInt(KEY_NORMAL_BOX, value); }
        public static void SetEpicBox(int value) { AntiCheat.SetInt(KEY_EPIC_BOX, value); }

        #endregion
    }
}
