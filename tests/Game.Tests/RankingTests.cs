/*
 * Tests the ranking screen against a local `RankingServer` reached through a dispatch server that
 * points clients at it. It also covers a `ScriptedServer` that sends chosen raw bytes, closes the
 * connection, or is absent. Dispatch replies are built as length-prefixed packets by `Packet` and
 * `ServerInfo`. Replies arrive on network threads, so each test polls the current panel name in
 * wall time before dumping the screen. Settings carry the dispatch port, the signed-in user and
 * friends, and a last blitz score seeded in prefs.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Host;
using Servers;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RankingTests
	{
		/// <summary>
		/// Returns an empty string when no panel is current, so the wait conditions can compare
		/// names without a null check.
		/// </summary>
		static string PanelName() { return UIPanelManager.instance.CurrentPanel == null ? "" : UIPanelManager.instance.CurrentPanel.name; }

		/// <summary>Main menu, ranking button, until the loading panel has gone (or 3 s of wall time).</summary>
		static string OpenRanking(Settings settings)
		{
			// Taps the ranking button; passing settings reloads the scene as the given user.
			ScriptRunner.Run("tap 378 220", settings);
			// Waits in wall time because the loading panel only goes once replies from the servers
			// have been handled.
			TestUtil.WaitReal(() => PanelName() != "LoadingPanel");
			return ScriptRunner.Run("wait 0.1\nscreen\nstate");
		}

		static Settings Player(int port, string me, string friends, int lastScore)
		{
			// Each call makes fresh prefs holding only the last blitz score, so every opening
			// reports that score as that user.
			return new Settings { RankingPort = port, FbUser = me, FbFriends = friends, Prefs = TestUtil.Prefs("BlitzMode/LastScore", lastScore) };
		}

		[Fact]
		public void Job13_RankingShowsFriendsRankedByTheServerAndBackReturns()
		{
			RankingServer ranking = new RankingServer();
			// The dispatch server is given the ranking server's port, so it can tell clients where
			// to connect.
			RankingDispatchServer dispatch = new RankingDispatchServer(ranking.Start(0));
			try
			{
				// Port 0 lets the system choose a free port, which `Start` returns.
				int port = dispatch.Start(0);
				// A friend reports 700 first; then the player, with 500, sees both, ranked by the server.
				OpenRanking(Player(port, "1002", "1001", 700));
				string output = OpenRanking(Player(port, "1001", "1002,1003", 500));
				Assert.Contains("panel: RankingPanel", output);
				// Keeps only the quoted part of each text line, so positions on screen do not
				// affect the comparison.
				string[] texts = output.Split('\n').Where(l => l.StartsWith("Text ")).Select(l => l.Substring(l.IndexOf('"'))).ToArray();
				// The time-left text changes with the clock, so it is filtered out here and
				// matched by pattern below.
				Assert.Equal(new[] { "\"500\"", "\"1\"", "\"Loading...\"", "\"700\"", "\"2\"", "\"Loading...\"", "\"500\"" },
					texts.Where(t => !t.Contains("D / ")).ToArray());
				Assert.Matches("\"[0-6]D / [0-9]+H / [0-9]+M\"", output);
				// Exactly one row carries the marker for the signed-in player.
				Assert.Single(output.Split('\n'), l => l.StartsWith("Sprite") && l.Contains(" Me"));
				Assert.Contains("Button RankingPanel/RefreshButton", output);
				Assert.Contains("Button RankingPanel/ChallengeButton", output);
				// The server stored the friends list sent at sign-in, and the score the player
				// reported.
				Assert.Equal(new long[] { 1002, 1003 }, ranking.FriendsOf(1001));
				Assert.Equal(500, ranking.ScoreOf(1001));

				output = ScriptRunner.Run("press BackButton\nwait 0.5\nstate");
				Assert.Contains("menu: MainMenuGUI", output);
				Assert.Contains("overlay: OVS_MainMenu shown", output);
			}
			finally { dispatch.Stop(); ranking.Stop(); }
		}

		static byte[] Packet(ushort command, byte[] payload)
		{
			// Prepends a two-byte length counting the whole packet, including the four header
			// bytes, then the two-byte command; `BitConverter` writes both in the machine's byte
			// order. For example, a 21-byte payload gives a length of 25.
			return BitConverter.GetBytes((ushort)(payload.Length + 4)).Concat(BitConverter.GetBytes(command)).Concat(payload).ToArray();
		}

		static byte[] ServerInfo(int rankingPort)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			// The payload is one signed byte, a 16-byte ASCII address padded with zeros, and a
			// 4-byte port: 21 bytes, 25 with the header.
			w.Write((sbyte)1);
			byte[] ip = new byte[16];
			Encoding.ASCII.GetBytes("127.0.0.1").CopyTo(ip, 0);
			w.Write(ip);
			w.Write(rankingPort);
			return Packet(0x0101, ms.ToArray());
		}

		[Theory]
		[InlineData("split", "RankingPanel")]
		[InlineData("unknown command first", "RankingPanel")]
		[InlineData("length below header", "ErrorMessagePanel")]
		[InlineData("closed unanswered", "ErrorMessagePanel")]
		[InlineData("sign-in fails", "ErrorMessagePanel")]
		public void DispatchRepliesAndFailuresEndOnTheirPanel(string reply, string panel)
		{
			RankingServer ranking = new RankingServer();
			byte[] info = ServerInfo(ranking.Start(0));
			// `split` cuts after 6 bytes, the header plus two payload bytes, so the client must
			// join two reads. The second row puts an unknown 7-byte packet before the real one.
			// The third claims a length of 2, below the 4-byte header. A null list leaves the
			// server with nothing to send.
			byte[][] chunks = reply == "split" ? new[] { info.Take(6).ToArray(), info.Skip(6).ToArray() }
				: reply == "unknown command first" ? new[] { Packet(0x0777, new byte[3]).Concat(info).ToArray() }
				: reply == "length below header" ? new[] { new byte[] { 2, 0, 1, 1 } }
				: null;
			ScriptedServer dispatch = new ScriptedServer(0, chunks);
			try
			{
				Settings settings = new Settings { RankingPort = dispatch.Port };
				// The scene is loaded before the failure switch is set, then the tap runs without
				// settings so the scene is not reloaded and the switch still holds.
				if (reply == "sign-in fails")
				{
					Scene.Load(settings);
					FacebookAndroid.FailSignInForTest = true;
					settings = null;
				}
				string output = settings == null ? ScriptRunner.Run("tap 378 220") : ScriptRunner.Run("tap 378 220", settings);
				// Each row must settle on its own panel within the wall-time wait.
				Assert.True(TestUtil.WaitReal(() => PanelName() == panel));
				output = ScriptRunner.Run("screen");
				if (panel == "ErrorMessagePanel") Assert.Contains("\"Failed to connect.\"", output);
				// Back returns to the main menu from both the ranking and the error panel.
				output = ScriptRunner.Run("press BackButton\nwait 0.5\nstate");
				Assert.Contains("menu: MainMenuGUI", output);
			}
			finally { dispatch.Dispose(); ranking.Stop(); }
		}

		/// <summary>A ranking socket whose connect handler gives up at once.</summary>
		class ClosingOnConnect : RankingSocket
		{
			/// <summary>
			/// An empty string is passed to the base constructor, which is enough for this socket.
			/// </summary>
			public ClosingOnConnect() : base(string.Empty) { }
			/// <summary>
			/// Closes the socket from inside its own connect handler, which `Update` invokes.
			/// </summary>
			protected override void onConnected(Exception e) { Close(); }
		}

		[Fact]
		public void AHandlerMayCloseTheSocketWhileUpdateRunsItsEvents()
		{
			using (ScriptedServer server = new ScriptedServer(0))
			{
				ClosingOnConnect closing = new ClosingOnConnect();
				closing.Connect("127.0.0.1", server.Port);
				// Polls for up to about 2 seconds of wall time until the connection is up.
				for (int i = 0; i < 100 && !closing.Connected; i++) System.Threading.Thread.Sleep(20);
				System.Threading.Thread.Sleep(100);   // the connect callback queues its event just after
				Assert.True(closing.Connected);
				// `Update` runs the queued connect event, whose handler closes the socket during
				// that loop; the test passes if this throws nothing and leaves the socket closed.
				closing.Update();
				Assert.False(closing.Connected);
			}
		}

		[Fact]
		public void NoDispatchServerKeepsLoadingUntilBack()
		{
			// A port nothing listens on: the connect fails quietly and the loading panel stays until Back.
			ScriptedServer closed = new ScriptedServer(0);
			int port = closed.Port;
			closed.Dispose();
			ScriptRunner.Run("tap 378 220", new Settings { RankingPort = port });
			// The real-time sleep between the two game-time waits lets the failed connect come
			// back before the second wait handles it.
			ScriptRunner.Run("wait 0.5");
			System.Threading.Thread.Sleep(200);
			ScriptRunner.Run("wait 0.5");
			// A failed connect leaves the loading panel in place rather than showing an error.
			Assert.Equal("LoadingPanel", PanelName());
			string output = ScriptRunner.Run("screen\npress BackButton\nwait 0.5\nstate");
			Assert.Contains("Button LoadingPanel/BackButton", output);
			Assert.Contains("menu: MainMenuGUI", output);
		}

		[Fact]
		public void ChallengeGoesToBlitzSlotsAndRefreshRanksAgain()
		{
			RankingServer ranking = new RankingServer();
			RankingDispatchServer dispatch = new RankingDispatchServer(ranking.Start(0));
			try
			{
				// With no friends the ranking still opens, holding only the player's own score.
				OpenRanking(Player(dispatch.Start(0), "2001", "", 100));
				ScriptRunner.Run("press RefreshButton");
				// Right after Refresh the loading panel is back, and it must give way to the
				// ranking again.
				Assert.Equal("LoadingPanel", PanelName());
				Assert.True(TestUtil.WaitReal(() => PanelName() == "RankingPanel"));
				string output = ScriptRunner.Run("press ChallengeButton\nwait 0.5\nstate");
				Assert.Contains("menu: SaveSlotGUI", output);
				Assert.Contains("overlay: OVS_SaveSlot shown", output);
				// Challenge leads to the save slot screen with the UI manager's mode id set to 1.
				Assert.Equal(1, Scene.UIManager.GameModeID);
			}
			finally { dispatch.Stop(); ranking.Stop(); }
		}
	}
}
