/*
 * Checks the GameUnit wallet through its single instance. Each currency's add must raise its
 * update event once and still read back after Restart. Spending must lower the kept balances, the
 * static setters must change what the instance reports, and a second GameUnit added to the scene
 * must be gone after one engine step.
 */
using System;
using System.Collections.Generic;
using Elite.Data;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class WalletTests : GameTest
    {
        static GameUnit Wallet => GameUnit.Instance;

        /// <summary>
        /// Each row gives key name, expected starting balance, add call, balance read and event
        /// name; only Star expects to start at 1000.
        /// </summary>
        public static IEnumerable<object[]> Currencies => new[]
        {
            new object[] { "Star", 1000, (Action<int>)(n => Wallet.AddStar(n)), (Func<int>)(() => Wallet.StarNumber), "StarUpdateSuccess" },
            new object[] { "Gem", 0, (Action<int>)(n => Wallet.AddGem(n)), (Func<int>)(() => Wallet.GemNumber), "GemUpdateSuccess" },
            new object[] { "Module", 0, (Action<int>)(n => Wallet.AddModule(n)), (Func<int>)(() => Wallet.ModuleNumber), "ModuleUpdateSuccess" },
            new object[] { "SpinTicket", 0, (Action<int>)(n => Wallet.AddSpinTicket(n)), (Func<int>)(() => Wallet.SpinTicketNumber), "SpinTicketUpdateSuccess" },
            new object[] { "NormalBoxTicket", 0, (Action<int>)(n => Wallet.AddNormalBox(n)), (Func<int>)(() => Wallet.NormalBoxTicketNumber), "NormalBoxTicketUpdateSuccess" },
            new object[] { "EpicBoxTicket", 0, (Action<int>)(n => Wallet.AddEpicBox(n)), (Func<int>)(() => Wallet.EpicBoxTicketNumber), "EpicBoxTicketUpdateSuccess" },
        };

        [Theory]
        [MemberData(nameof(Currencies))]
        public void AddingRaisesTheEventAndSurvivesARestart(string key, int start, Action<int> add, Func<int> balance, string eventName)
        {
            var raised = Listen(typeof(GameUnit), eventName);

            Assert.Equal(start, balance());
            add(25);
            // Adding 25 gives Star 1000 + 25 = 1025, and each other currency 0 + 25 = 25.
            Assert.Equal(start + 25, balance());
            Assert.Single(raised);

            Restart();
            Assert.Equal(start + 25, balance());
            // The row's key must also read back the same total from AntiCheat.
            Assert.Equal(start + 25, AntiCheat.GetInt(key));
        }

        [Fact]
        public void SpendingLowersTheStoredBalances()
        {
            Wallet.AddGem(100);
            Wallet.AddModule(40);

            Wallet.MinusStar(300);
            Wallet.MinusGem(60);
            Wallet.MinusModule(15);

            Restart();
            // Star starts at 1000 as in its Currencies row, so 1000 − 300 = 700; gems 100 − 60 =
            // 40; modules 40 − 15 = 25.
            Assert.Equal(new[] { 700, 40, 25 }, new[] { Wallet.StarNumber, Wallet.GemNumber, Wallet.ModuleNumber });
        }

        [Fact]
        public void ASnapshotWithoutAWalletGoesToTheStoredKeys()
        {
            GameUnit.SetGem(7);
            GameUnit.SetMedal(3);

            Assert.Equal(7, Wallet.GemNumber);
            Assert.Equal(3, Wallet.MedalNumber);
        }

        [Fact]
        public void ASecondWalletInTheSceneIsDestroyed()
        {
            GameUnit first = Wallet;
            var second = new GameObject("Copy").AddComponent<GameUnit>();

            Engine.Step();

            // Uses == null because Unity reports a destroyed object as equal to null.
            Assert.True(second == null);
            Assert.Same(first, GameUnit.Instance);
        }
    }
}
