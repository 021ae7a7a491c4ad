// Stand-in servers' start: runs the ranking dispatch server, the ranking server and the carrier
// billing server on loopback until stopped (Ctrl+C or a kill), logging each request to standard output.
//   Servers [--ranking-dispatch=PORT] [--ranking=PORT] [--billing=PORT,PORT,...] [--billing-service=PORT]
// Defaults: 28100, 28101, 28022,28024,28026 (NetworkGO's KT, SKT, LGT ports), 28030. Port 0 picks a
// free port; "--billing=" with no ports (or --ranking-dispatch=none) leaves that server out.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Servers
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Dictionary<string, string> opt = new Dictionary<string, string>
			{
				{ "ranking-dispatch", "28100" }, { "ranking", "28101" },
				{ "billing", "28022,28024,28026" }, { "billing-service", "28030" },
			};
			foreach (string arg in args)
			{
				int eq = arg.IndexOf('=');
				string key = eq > 2 && arg.StartsWith("--") ? arg.Substring(2, eq - 2) : null;
				if (key == null || !opt.ContainsKey(key))
				{
					Console.Error.WriteLine("usage: Servers [--ranking-dispatch=PORT] [--ranking=PORT] [--billing=PORT,PORT,...] [--billing-service=PORT]");
					return 2;
				}
				opt[key] = arg.Substring(eq + 1);
			}

			List<LoopbackServer> servers = new List<LoopbackServer>();
			if (opt["ranking"] != "none" && opt["ranking"] != string.Empty)
			{
				RankingServer ranking = new RankingServer { Log = Console.Out };
				ranking.Start(int.Parse(opt["ranking"]));
				servers.Add(ranking);
				Console.WriteLine("ranking server on 127.0.0.1:" + ranking.Port);
				if (opt["ranking-dispatch"] != "none" && opt["ranking-dispatch"] != string.Empty)
				{
					RankingDispatchServer dispatch = new RankingDispatchServer(ranking.Port) { Log = Console.Out };
					dispatch.Start(int.Parse(opt["ranking-dispatch"]));
					servers.Add(dispatch);
					Console.WriteLine("ranking dispatch server on 127.0.0.1:" + dispatch.Port);
				}
			}
			if (opt["billing"] != "none" && opt["billing"] != string.Empty)
			{
				List<int> ports = new List<int>();
				foreach (string p in opt["billing"].Split(','))
					ports.Add(int.Parse(p));
				BillingServer billing = new BillingServer { Log = Console.Out, ServicePort = int.Parse(opt["billing-service"]) };
				billing.Start(ports.ToArray());
				servers.Add(billing);
				Console.WriteLine("billing server (unpaid) on 127.0.0.1:" + opt["billing"] + ", service port " + billing.ServicePort);
			}

			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			stop.WaitOne();
			foreach (LoopbackServer server in servers)
				server.Stop();
			return 0;
		}
	}
}
