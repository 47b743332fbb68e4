/*
 * Checks scrap, purchase, sale and quota achievements through terminal, desk, round and
 * time-of-day calls. Order puts a one-item catalogue in the terminal, and Buy orders from it as
 * the local player at the terminal. LeaveShip and World.BackInShip move the player out of the ship
 * and back in around pickups. Counters are read as baselines first, because earlier tests have
 * already added to them.
 */
using GameNetcodeStuff;
using UnityEngine;
using Xunit;
using static LethalLegends.Tests.World;

namespace LethalLegends.Tests
{
    public class ScrapTests
    {
        private static Terminal Terminal => Game.Host.Terminal;

        private static TerminalNode Order(string itemName, int cost)
        {
            // The catalogue is replaced by a single item, so buyItemIndex 0 points at it.
            Terminal.buyableItemsList = new[] { new Item { itemName = itemName, name = itemName } };
            return new TerminalNode { buyItemIndex = 0, itemCost = cost };
        }

        /// <summary>The local player at the terminal orders the node's item, the given number of times.</summary>
        private static void Buy(TerminalNode node, int amount = 1)
        {
            // The order is placed with the player in the terminal menu. orderAmount goes back to 1
            // afterwards, so later orders default to a single item.
            Local.inTerminalMenu = true;
            Terminal.orderAmount = amount;
            Terminal.LoadNewNodeIfAffordable(node);
            Terminal.orderAmount = 1;
            Local.inTerminalMenu = false;
        }

        private static void LeaveShip()
        {
            Local.isInHangarShipRoom = Local.isInElevator = false;
            Local.isInsideFactory = true;
        }

        [Fact]
        public void A_pickup_and_a_purchase_unlock_scrap_achievements_and_count()
        {
            Revive(Local);
            BeginDay("8 Titan");
            LeaveShip();
            long picked = Counter("scrap.total_picked_up");
            // A gold bar worth 120, picked up outside the ship, unlocks three achievements and
            // adds one pickup.
            Scrap("Gold bar", 120, "GoldBar").GrabItemOnClient();
            Assert.True(Unlocked("scrap_debutant"));
            Assert.True(Unlocked("scrap_bonne_pioche"));
            Assert.True(Unlocked("scrap_gold_digger"));
            Assert.Equal(picked + 1, Counter("scrap.total_picked_up"));
            Local.DropAllHeldItemsAndSync();
            BackInShip();
            EndDay();

            // The terminal starts with 400 credits and 2 items already in the dropship. Ten
            // shovels at 30 cost 300, leaving 100 credits and 12 items, and the spent counter
            // rises by 300.
            Terminal.SyncGroupCreditsClientRpc(400, 2);
            long spent = Counter("scrap.total_credits_spent");
            Buy(Order("Shovel", 30), 10);
            Assert.Equal((100, 12), (Terminal.groupCredits, Terminal.numberOfItemsInDropship));
            Assert.True(Unlocked("scrap_premier_achat"));
            Assert.True(Unlocked("scrap_yorrick"));
            Assert.True(Unlocked("scrap_amazon_prime"));
            Assert.Equal(spent + 300, Counter("scrap.total_credits_spent"));
        }

        [Fact]
        public void A_route_and_a_decoration_set_the_credits_that_the_wealth_awards_read()
        {
            Assert.False(Unlocked("scrap_nouveau_riche"));
            // Routing with 1500 credits unlocks scrap_nouveau_riche, and a decoration that leaves
            // 7 credits unlocks scrap_rsa. Both read the credits these calls set.
            Game.Host.Round.ChangeLevelClientRpc(0, 1500);
            Assert.True(Unlocked("scrap_nouveau_riche"));
            Assert.False(Unlocked("scrap_rsa"));
            Game.Host.Round.BuyShipUnlockableClientRpc(0, 7);
            Assert.True(Unlocked("scrap_rsa"));
        }

        [Fact]
        public void An_order_the_credits_do_not_cover_buys_and_records_nothing()
        {
            // With 250 credits, the same 300-credit order buys nothing: credits and dropship stay
            // at (250, 0), and no spending is recorded.
            Terminal.SyncGroupCreditsClientRpc(250, 0);
            long spent = Counter("scrap.total_credits_spent");
            Buy(Order("Shovel", 30), 10);
            Assert.Equal((250, 0), (Terminal.groupCredits, Terminal.numberOfItemsInDropship));
            Assert.Equal(spent, Counter("scrap.total_credits_spent"));
        }

        [Fact]
        public void Scrap_counts_once_a_day_and_scrap_kept_from_earlier_rounds_not_at_all()
        {
            Revive(Local);
            BeginDay("56 Vow");
            LeaveShip();
            long picked = Counter("scrap.total_picked_up");
            // The bell grabbed twice counts once, and the toy robot kept from earlier rounds
            // counts not at all, so pickups rise by exactly 1.
            GrabbableObject bell = Scrap("Brass bell", 40);
            bell.GrabItemOnClient();
            Local.DropAllHeldItemsAndSync();
            bell.GrabItemOnClient();
            Local.DropAllHeldItemsAndSync();
            GrabbableObject kept = Scrap("Toy robot", 60);
            kept.scrapPersistedThroughRounds = true;
            kept.GrabItemOnClient();
            Local.DropAllHeldItemsAndSync();
            Assert.Equal(picked + 1, Counter("scrap.total_picked_up"));
            BackInShip();
            EndDay();
        }

        [Fact]
        public void The_desk_sells_only_what_the_local_player_deposited_and_judges_the_dealer_on_the_payout()
        {
            Revive(Local);
            BeginDay("71 Gordion");
            DepositItemsDesk desk = Spawn<DepositItemsDesk>();
            desk.deskObjectsContainer = new GameObject("DeskObjects");
            PlayerControllerB teammate = Game.Host.Round.allPlayerScripts[2];
            teammate.isPlayerControlled = true;
            long sold = Counter("scrap.total_sold");

            // The teammate's cash register goes on the counter too. The 720 payout is 0.8 of both
            // items' 900, yet the local player gets one sale, which unlocks scrap_smicard but not
            // scrap_dealer.
            GrabbableObject theirs = Scrap("Cash register", 300);
            teammate.ItemSlots[0] = teammate.currentlyHeldObjectServer = theirs;
            desk.PlaceItemOnCounter(teammate);
            Scrap("Painting", 600).GrabItemOnClient();
            desk.PlaceItemOnCounter(Local);
            Assert.Null(Local.currentlyHeldObjectServer);
            Game.Host.Round.companyBuyingRate = 0.8f;
            desk.SellAndDisplayItemProfits(720, Terminal.groupCredits + 720);

            Assert.Equal(sold + 1, Counter("scrap.total_sold"));
            Assert.True(Unlocked("scrap_smicard"));
            Assert.False(Unlocked("scrap_dealer"));

            // The second painting's payout of 520 is 0.8 of its 650 and unlocks scrap_dealer. The
            // buying rate and the teammate are put back afterwards.
            Scrap("Painting", 650).GrabItemOnClient();
            desk.PlaceItemOnCounter(Local);
            desk.SellAndDisplayItemProfits(520, Terminal.groupCredits + 520);
            Assert.True(Unlocked("scrap_dealer"));
            Game.Host.Round.companyBuyingRate = 1f;
            teammate.isPlayerControlled = false;
            EndDay();
        }

        [Fact]
        public void Completed_quotas_count_and_build_the_no_death_streak_that_a_death_resets()
        {
            Revive(Local);
            TimeOfDay time = Game.Host.TimeOfDay;
            // The baselines are read after a first SetNewProfitQuota. The two quotas after it add
            // 2 to both counters.
            time.SetNewProfitQuota();
            long quotas = Counter("scrap.total_completed_quotas");
            long streak = Counter("scrap.quotas_without_death");
            time.SetNewProfitQuota();
            time.SetNewProfitQuota();
            Assert.Equal(quotas + 2, Counter("scrap.total_completed_quotas"));
            Assert.Equal(streak + 2, Counter("scrap.quotas_without_death"));
            Assert.True(Unlocked("scrap_stagiaire"));

            // A death sets the quotas-without-death streak back to 0.
            Local.KillPlayer(Vector3.zero, true, CauseOfDeath.Mauling);
            Assert.Equal(0, Counter("scrap.quotas_without_death"));
            Revive(Local);
        }

        [Fact]
        public void Scrap_delivered_to_the_ship_adds_its_value_when_the_day_is_committed()
        {
            Revive(Local);
            BeginDay("21 Offense");
            LeaveShip();
            GrabbableObject vase = Scrap("Fancy lamp", 150);
            vase.GrabItemOnClient();
            BackInShip();
            // The lamp worth 150 is delivered to the ship. EndOfGame leaves scrap.total_value as
            // it was, and SetShipReadyToLand then adds the 150.
            Local.SetItemInElevator(true, true, vase);
            Local.DiscardHeldObject();
            long total = Counter("scrap.total_value");

            Game.Host.Round.ShipLeave();
            Game.Host.Round.StartCoroutine(Game.Host.Round.EndOfGame());
            Game.Host.RunFrame();
            Assert.Equal(total, Counter("scrap.total_value"));
            Game.Host.Round.SetShipReadyToLand();
            Assert.Equal(total + 150, Counter("scrap.total_value"));
        }
    }
}
