using System.Linq;
using System.Text;
using Host;
using Servers;
using UnityEngine;
using Xunit;
using Vendor = NetworkGO.Vendor;

namespace Game.Tests
{
	public class BillingTests
	{
		static bool _done;

		/// <summary>Runs one NetworkGO call on a fresh scene's instance until its callback comes.</summary>
		static NetworkGO Call(System.Action<NetworkGO, NetworkGO.CloseDele> call)
		{
			NetworkGO go = NetworkGO.instance;
			_done = false;
			call(go, () => _done = true);
			Assert.True(TestUtil.WaitReal(() => _done));
			return go;
		}

		[Fact]
		public void Job16_NetworkGOCallsGoThroughServerInfoHopToTheBillingServer()
		{
			BillingServer billing = new BillingServer { Paid = true };
			billing.Start(28022, 28024);
			try
			{
				Scene.Load(new Settings());
				// KT gift check: server-info hop on KT's port, then the check on the second connection, both Base64.
				NetworkGO go = Call((g, cb) => g.CheckGift(false, Vendor.KT, 10, 0, "APP", cb));
				Assert.Equal("요청하신 데이터가 없습니다.", go.retMessage);
				Assert.Equal(0, go.retGiftValue);
				billing.GiftValue = 700;
				Call((g, cb) => g.CheckGift(false, Vendor.KT, 10, 0, "APP", cb));
				Assert.Null(go.retMessage);
				Assert.Equal(700, go.retGiftValue);
				// SKT purchase request (raw), then the T store success keeps the buy sequence, then the result report.
				Call((g, cb) => g.BuyItemRequest(false, Vendor.SKT, 10, 2110005, 0, 0, "APP", cb));
				Assert.Null(go.retMessage);
				Assert.Equal(1, go.retBuySeq);
				Assert.Equal("PAY1", go.retPayCode);
				go.TStoreSucceeded();
				Assert.Equal(1, PlayerPrefs.GetInt("RBS"));
				Call((g, cb) => g.BuyItemResult(false, Vendor.SKT, 10, 1, 0, 0, cb));
				Assert.Null(go.retMessage);
				string[] seen;
				lock (billing.Requests)
					seen = billing.Requests.Select(r => r.Name + (r.LocalPort == billing.ServicePort ? "@service" : "@" + r.LocalPort) + (r.Base64 ? " b64" : "")).ToArray();
				Assert.Equal(new[] { "CSGetServerInfo@28022 b64", "CSCheckGift@service b64", "CSCheckGift@service b64",
					"CSBuyItemTStoreRequest@service", "CSBuyItemTStoreResult@service" }, seen);
				BillingRequest result = billing.Requests.Last();
				Assert.Equal(1, result.BuySeq);
				Assert.Equal(1, result.Result);
			}
			finally { billing.Stop(); }
		}

		[Fact]
		public void BuyItemResultIsReportedOnlyForSkt()
		{
			BillingServer billing = new BillingServer();
			billing.Start(28022);
			try
			{
				Scene.Load(new Settings());
				_done = false;
				NetworkGO.instance.BuyItemResult(false, Vendor.KT, 10, 0, 1, 0, () => _done = true);
				Assert.True(_done);
				ScriptRunner.Run("wait 0.5");
				Assert.Empty(billing.Requests);
			}
			finally { billing.Stop(); }
		}

		static byte[] Gift(int value) { return ScriptedServer.Billing(769, 1, System.BitConverter.GetBytes(value)); }

		public static TheoryData<Vendor, byte[][], string, int> Replies()
		{
			byte[] gift = Gift(300);
			byte[] unknownAck = ScriptedServer.Billing(769, -5, new byte[0]);
			return new TheoryData<Vendor, byte[][], string, int>
			{
				// A reply split across two reads is put back together.
				{ Vendor.SKT, new[] { gift.Take(3).ToArray(), gift.Skip(3).ToArray() }, null, 300 },
				// A header whose length is not positive, or a read longer than its header says: dropped.
				{ Vendor.SKT, new[] { new byte[] { 0, 0, 1, 3, 1, 0, 0, 0, 0 } }, "네트워크 에러", 0 },
				{ Vendor.KT, new[] { gift.Concat(gift).ToArray() }, "네트워크 에러", 0 },
				// Acks the vendor's table knows, and one it does not (the server then sends the message).
				{ Vendor.SKT, new[] { ScriptedServer.Billing(769, -6, new byte[0]) }, "고객님은 월 구매한도로 인해 현재 사용이 불가하니, 다음달에 다시 이용하시기 바랍니다.", 0 },
				{ Vendor.LGU, new[] { ScriptedServer.Billing(769, -8, new byte[0]) }, "LGT임직원은 사용이 불가함을 양해바랍니다.문의처 contact@billing.example", 0 },
				{ Vendor.KT, new[] { unknownAck }, "서버의 안내", 0 },
			};
		}

		[Theory]
		[MemberData(nameof(Replies))]
		public void GiftCheckReplyParsingAndErrorStrings(Vendor vendor, byte[][] reply, string message, int gift)
		{
			int port = vendor == Vendor.KT ? 28022 : vendor == Vendor.SKT ? 28024 : 28026;
			using (ScriptedServer fake = new ScriptedServer(port, new[] { ScriptedServer.ServerInfo(port) }, reply,
				new[] { ScriptedServer.Billing(261, 1, Encoding.UTF8.GetBytes("서버의 안내")) }))
			{
				Scene.Load(new Settings());
				NetworkGO go = Call((g, cb) => g.CheckGift(false, vendor, 10, 0, "APP", cb));
				Assert.Equal(message, go.retMessage);
				Assert.Equal(gift, go.retGiftValue);
			}
		}
	}
}
