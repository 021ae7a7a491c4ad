// Stand-in for the ranking server: FRS_CS_CONNECT, FRS_CS_FRIEND_LIST, FRS_CS_UPDATE_FRIEND_INFO and
// FRS_CS_RANK_FACEBOOK. It keeps each id's friend list and last score (in memory) and ranks a player
// among those of the player's friends that have sent a score, by score (equal scores share a rank).
// The remaining time it reports is the time until the board's weekly turn (Monday 00:00 UTC).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;

namespace Servers
{
	public class RankingServer : LoopbackServer
	{
		private class Player
		{
			public readonly List<long> Friends = new List<long>();
			public int? Score;
		}

		private readonly Dictionary<long, Player> _players = new Dictionary<long, Player>();

		public int Port { get; private set; }

		/// <summary>Listens on 127.0.0.1:port (0 picks a free port); returns the port.</summary>
		public int Start(int port)
		{
			Port = Listen(port);
			return Port;
		}

		/// <summary>The last score the id sent, or null.</summary>
		public int? ScoreOf(long id)
		{
			lock (_players) return _players.ContainsKey(id) ? _players[id].Score : null;
		}

		/// <summary>The friend ids the server keeps for the id.</summary>
		public List<long> FriendsOf(long id)
		{
			lock (_players) return _players.ContainsKey(id) ? new List<long>(_players[id].Friends) : new List<long>();
		}

		private Player Get(long id)
		{
			Player p;
			if (!_players.TryGetValue(id, out p))
				_players[id] = p = new Player();
			return p;
		}

		protected override void Serve(NetworkStream stream, int localPort)
		{
			while (true)
			{
				byte[] payload;
				ushort command = RankingWire.ReadPacket(stream, out payload);
				BinaryReader br = new BinaryReader(new MemoryStream(payload));
				MemoryStream ms = new MemoryStream();
				BinaryWriter bw = new BinaryWriter(ms);
				bw.Write(RankingWire.ACK_OK);

				lock (_players)
				{
					switch (command)
					{
					case RankingWire.FRS_CS_CONNECT:
						WriteLog(string.Format("ranking: CONNECT device={0}", RankingWire.ReadString(br, 56)));
						break;
					case RankingWire.FRS_CS_FRIEND_LIST:
					{
						long id = br.ReadInt64();
						List<long> friends = Get(id).Friends;
						WriteLog(string.Format("ranking: FRIEND_LIST id={0} -> {1} friends", id, friends.Count));
						bw.Write((short)friends.Count);
						foreach (long f in friends) bw.Write(f);
						break;
					}
					case RankingWire.FRS_CS_UPDATE_FRIEND_INFO:
					{
						long id = br.ReadInt64();
						int count = br.ReadByte();
						List<long> friends = Get(id).Friends;
						for (int i = 0; i < count; i++)
						{
							bool remove = br.ReadByte() == 1;
							long f = br.ReadInt64();
							if (remove) friends.Remove(f);
							else if (!friends.Contains(f)) friends.Add(f);
						}
						WriteLog(string.Format("ranking: UPDATE_FRIEND_INFO id={0} count={1} -> {2} friends", id, count, friends.Count));
						break;
					}
					case RankingWire.FRS_CS_RANK_FACEBOOK:
					{
						long id = br.ReadInt64();
						Player me = Get(id);
						me.Score = br.ReadInt32();
						WriteRanking(bw, id, me);
						WriteLog(string.Format("ranking: RANK_FACEBOOK id={0} score={1}", id, me.Score));
						break;
					}
					default:
						WriteLog(string.Format("ranking: command 0x{0:X4} not served", command));
						continue;
					}
				}
				RankingWire.WritePacket(stream, (ushort)(command + 1), ms.ToArray());
			}
		}

		private void WriteRanking(BinaryWriter bw, long id, Player me)
		{
			List<KeyValuePair<long, int>> rows = new List<KeyValuePair<long, int>>();
			rows.Add(new KeyValuePair<long, int>(id, me.Score.Value));
			foreach (long f in me.Friends)
			{
				Player p;
				if (f != id && _players.TryGetValue(f, out p) && p.Score.HasValue)
					rows.Add(new KeyValuePair<long, int>(f, p.Score.Value));
			}
			rows = rows.OrderByDescending(r => r.Value).ToList();

			int myRank = 0;
			MemoryStream rowsMs = new MemoryStream();
			BinaryWriter rowsBw = new BinaryWriter(rowsMs);
			for (int i = 0; i < rows.Count; i++)
			{
				int rank = 1 + rows.Count(r => r.Value > rows[i].Value);
				if (rows[i].Key == id) myRank = rank;
				rowsBw.Write((short)rank);
				rowsBw.Write(rows[i].Key);
				rowsBw.Write(rows[i].Value);
			}

			bw.Write(myRank);
			bw.Write(me.Score.Value);
			bw.Write((short)rows.Count);
			bw.Write(rowsMs.ToArray());

			DateTime now = DateTime.UtcNow;
			int daysToMonday = ((int)DayOfWeek.Monday - (int)now.DayOfWeek + 7) % 7;
			if (daysToMonday == 0) daysToMonday = 7;
			int remain = (int)(now.Date.AddDays(daysToMonday) - now).TotalSeconds;
			bw.Write(remain);
			bw.Write(remain);
			bw.Write(remain);
		}
	}
}
