/*
 * Tests how titles are equipped, stored, synced and shown, driving a simulated host through the
 * Game harness. Messages are fed to the server with Deliver, and what the server sends is read
 * back from the Outbox. Payload and ReadUpdate build and parse message bodies: a client id as
 * ulong, then the title string. JoinPlayer makes a player slot live and connects a client whose id
 * equals the slot index. As a result, player ids in the asserts match slot numbers. Tests share
 * one running game, so several undo their own state before they finish.
 */
using System.Linq;
using GameNetcodeStuff;
using LethalLegends.Achievements;
using LethalLegends.Titles;
using Unity.Collections;
using Unity.Netcode;
using UnityEngine;
using Xunit;

namespace LethalLegends.Tests
{
    public class TitleTests
    {
        private static NetworkManager Network => Game.Host.Network;
        private static CustomMessagingManager Messages => Network.CustomMessagingManager;

        /// <summary>
        /// The floating title label is the first TextMesh among the player's children.
        /// </summary>
        private static TextMesh TitleText(PlayerControllerB player) => player.GetComponentInChildren<TextMesh>();

        /// <summary>
        /// Each value must be a string or a boxed ulong (write 3UL, not 3). Any other type fails
        /// the unboxing cast below. Values are written in argument order, so Payload(3UL, "Faux")
        /// matches the id-then-title order that ReadUpdate expects.
        /// </summary>
        private static byte[] Payload(params object[] values)
        {
            using var writer = new FastBufferWriter(2048, Allocator.Temp);
            foreach (object value in values)
            {
                if (value is string s) writer.WriteValueSafe(s);
                else writer.WriteValueSafe((ulong)value);
            }
            // The bytes are copied out before the using statement disposes the temporary buffer.
            return writer.ToArray();
        }

        private static (ulong id, string title) ReadUpdate(SentMessage message)
        {
            using FastBufferReader reader = message.Reader();
            // The read order must match the write order: the id first, then the title.
            reader.ReadValueSafe(out ulong id);
            reader.ReadValueSafe(out string title);
            return (id, title);
        }

        private static PlayerControllerB JoinPlayer(int slot)
        {
            PlayerControllerB player = Game.Host.Round.allPlayerScripts[slot];
            player.isPlayerControlled = true;
            Network.ConnectClient((ulong)slot);
            // Lets 1.1 s of game time pass after the connect, before the caller starts asserting.
            Game.Seconds(1.1f);
            return player;
        }

        [Fact]
        public void Equip_in_the_titles_tab_saves_syncs_and_shows_the_title_above_the_player()
        {
            var host = Game.Host;
            // Client 1 is the recipient whose update message is checked below.
            JoinPlayer(1);
            AchievementManager.Unlock("death_ramasseur_de_savonnette");
            Game.Settle();
            // Clearing the outbox leaves only messages caused by the equip, so Assert.Single can
            // count them.
            Messages.Outbox.Clear();
            host.PressKey("k");
            host.RunFrame();
            try
            {
                Game.Click("TITLES");
                GUIDrawn label = GUI.Drawn.First(d => d.Text == "Don't Drop the Soap");
                // Picks the EQUIP button on the same row as the label: its center must be within
                // 20 px vertically. For a label centered at y 300, a button at 310 matches and one
                // at 330 does not.
                GUIDrawn equip = GUI.Drawn.First(d => d.Text == "EQUIP" && System.Math.Abs(d.ScreenRect.center.y - label.ScreenRect.center.y) < 20f);
                host.Click(equip.ScreenRect.center.x, equip.ScreenRect.center.y);
                Game.Seconds(0.3f);

                // The saved and synced value is the stored title id, while the screen and the
                // label show its English name.
                Assert.Equal("Ramasseur de savonnette", TitleManager.GetSelectedTitle());
                Assert.True(Game.OnScreen("CURRENT TITLE: Don't Drop the Soap"));
                Assert.Equal("Ramasseur de savonnette", TitleNetworkManager.GetPlayerTitle(0));
                SentMessage update = Assert.Single(Messages.Outbox, m => m.Name == "LL_TitleUpdate" && m.ToClientId == 1);
                Assert.Equal((0UL, "Ramasseur de savonnette"), ReadUpdate(update));
                TextMesh text = TitleText(host.LocalPlayer);
                Assert.Equal("Don't Drop the Soap", text.text);
                Assert.Equal(Color.white, text.color);
                Assert.True(text.GetComponent<MeshRenderer>().enabled);

                Assert.True(host.ClickText("UNEQUIP TITLE"));
                Game.Seconds(0.3f);
                Assert.Equal("", TitleManager.GetSelectedTitle());
                Assert.Equal("", TitleNetworkManager.GetPlayerTitle(0));
                Assert.False(text.gameObject.activeSelf);
                // Returns the menu to the achievements tab before it closes.
                Game.Click("ACHIEVEMENTS");
            }
            finally
            {
                // Pressing k again closes the menu even when an assert failed, so later tests do
                // not start with it open.
                host.PressKey("k");
                host.RunFrame();
            }
        }

        [Fact]
        public void Server_stores_and_broadcasts_a_submitted_title_and_drops_long_ones_and_client_updates()
        {
            PlayerControllerB player = JoinPlayer(2);
            Messages.Outbox.Clear();

            // The client submits its own title. The server stores it under that client's id and
            // sends an update back to the sender too.
            Messages.Deliver("LL_TitleSubmit", 2, Payload("Briseur de nuques"));
            Assert.Equal("Briseur de nuques", TitleNetworkManager.GetPlayerTitle(2));
            Assert.Contains(Messages.Outbox, m => m.Name == "LL_TitleUpdate" && m.ToClientId == 2 && ReadUpdate(m) == (2UL, "Briseur de nuques"));
            Game.Seconds(0.3f);
            Assert.Equal("Neck Breaker", TitleText(player).text);
            // 85/255 is about 0.333, so the label is green with a little blue.
            Assert.Equal(new Color(0f, 1f, 85f / 255f), TitleText(player).color);

            // A 129-character title is dropped and the earlier title stays in place.
            Messages.Deliver("LL_TitleSubmit", 2, Payload(new string('x', 129)));
            Assert.Equal("Briseur de nuques", TitleNetworkManager.GetPlayerTitle(2));

            // A client sending the server-to-client update message changes nothing: slot 3 stays
            // empty.
            Messages.Deliver("LL_TitleUpdate", 2, Payload(3UL, "Faux"));
            Assert.Equal("", TitleNetworkManager.GetPlayerTitle(3));
        }

        [Fact]
        public void A_joining_client_gets_every_known_title_and_a_leaving_one_loses_its_own()
        {
            Messages.Deliver("LL_TitleSubmit", 1, Payload("YIPEE"));
            Messages.Outbox.Clear();

            Network.ConnectClient(3);
            // Only updates addressed to the newly connected client 3 are collected.
            var sent = Messages.Outbox.Where(m => m.ToClientId == 3 && m.Name == "LL_TitleUpdate").Select(ReadUpdate).ToList();
            Assert.Contains((1UL, "YIPEE"), sent);
            // One update per stored title, so the joiner receives the whole table.
            Assert.Equal(TitleNetworkManager.GetAllPlayerTitles().Count, sent.Count);

            Network.DisconnectClient(1);
            Assert.DoesNotContain(1UL, TitleNetworkManager.GetAllPlayerTitles().Keys);
        }

        [Fact]
        public void A_title_that_no_unlocked_achievement_carries_cannot_be_equipped()
        {
            // EquipTitle returns false when no unlocked achievement carries the title, and the
            // selection is left as it was.
            Assert.False(TitleManager.EquipTitle("Dieu du jeu"));
            Assert.False(TitleManager.EquipTitle("Usain Bolt"));
            Assert.NotEqual("Usain Bolt", TitleManager.GetSelectedTitle());
        }

        [Fact]
        public void A_title_beyond_15_m_from_the_camera_is_hidden()
        {
            PlayerControllerB player = JoinPlayer(1);
            Messages.Deliver("LL_TitleSubmit", 1, Payload("YIPEE"));
            // At a distance of 10 along z the label is drawn. At 16 it is hidden, and the wait
            // lets the check run again.
            player.transform.position = new Vector3(0f, 0f, 10f);
            Game.Seconds(0.5f);
            MeshRenderer renderer = TitleText(player).GetComponent<MeshRenderer>();
            Assert.True(renderer.enabled);

            player.transform.position = new Vector3(0f, 0f, 16f);
            Game.Seconds(0.5f);
            Assert.False(renderer.enabled);
            // Puts the player back at the origin so later tests start from the same spot.
            player.transform.position = Vector3.zero;
        }

        [Fact]
        public void The_session_ending_clears_the_titles_and_a_new_one_syncs_again()
        {
            Messages.Deliver("LL_TitleSubmit", 2, Payload("YIPEE"));
            Network.Shutdown();
            Game.Host.RunFrame();
            // Shutting down the network empties the title table once a frame has run.
            Assert.Empty(TitleNetworkManager.GetAllPlayerTitles());

            Network.StartHost();
            Game.Host.RunFrame();
            // After a new host starts, the message handlers are registered again. This includes
            // the combat submit handler as well as the title one.
            Assert.True(Messages.HasHandler("LL_TitleSubmit"));
            Assert.True(Messages.HasHandler("LL_CombatSubmit"));
        }
    }
}
