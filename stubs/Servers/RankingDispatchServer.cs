// Stand-in for the ranking dispatch server: answers FRS_CS_GET_SERVER_INFO (game id, device id) with
// ack, the ranking server's loopback address (16-byte string) and its port.
using System.IO;
using System.Net.Sockets;

namespace Servers
{
	public class RankingDispatchServer : LoopbackServer
	{
		private const string RankingHost = "127.0.0.1";
		private readonly int _rankingPort;

		public int Port { get; private set; }

		public RankingDispatchServer(int rankingPort)
		{
			_rankingPort = rankingPort;
		}

		/// <summary>Listens on 127.0.0.1:port (0 picks a free port); returns the port.</summary>
		public int Start(int port)
		{
			Port = Listen(port);
			return Port;
		}

		protected override void Serve(NetworkStream stream, int localPort)
		{
			while (true)
			{
				byte[] payload;
				ushort command = RankingWire.ReadPacket(stream, out payload);
				if (command != RankingWire.FRS_CS_GET_SERVER_INFO)
					continue;

				BinaryReader br = new BinaryReader(new MemoryStream(payload));
				int gameId = br.ReadInt32();
				string deviceId = RankingWire.ReadString(br, 56);
				WriteLog(string.Format("dispatch: GET_SERVER_INFO game={0} device={1} -> {2}:{3}", gameId, deviceId, RankingHost, _rankingPort));

				MemoryStream ms = new MemoryStream();
				BinaryWriter bw = new BinaryWriter(ms);
				bw.Write(RankingWire.ACK_OK);
				RankingWire.WriteString(bw, RankingHost, 16);
				bw.Write(_rankingPort);
				RankingWire.WritePacket(stream, (ushort)(command + 1), ms.ToArray());
			}
		}
	}
}
