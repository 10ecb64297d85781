using System;
using System.IO;
using System.ServiceModel;
using System.Threading;
using Aloha.Platform.Serialization;
using GuestManagerCommon;
using Melbevia.Platform.Logging;
using Melbevia.Platform.WcfTransport;
using Melbevia.Platform.WcfTransport.Client;
using Melbevia.Platform.WcfTransport.Server;
using Xunit;

namespace GuestManagerCommon.Tests
{
	// The guest manager server is not in the tree: this one only subscribes the caller, under the
	// client id its call carries.
	public class SubscriptionService : IGuestManagerSubscription
	{
		public void Subscribe()
		{
			SubscriptionManager.Instance.AddClient(ServerTransportOperations.CurrentClientId, typeof(IGuestManagerCallback),
				OperationContext.Current.GetCallbackChannel<IGuestManagerCallback>());
		}
	}

	public class GuestManagerCommonTests
	{
		// The subscription contract hosted on 127.0.0.1 and subscribed to as the guest manager
		// handler does; a table event the server publishes reaches the client's callback object.
		[Fact]
		public void SubscribedClientReceivesTableEvents()
		{
			LoggingFactory.InitializeLogging("MelbeviaPlatformLogging", "Melbevia.Platform.Logging.DotNetLoggingProvider");
			using (WcfServiceRegistry server = new WcfServiceRegistry("net.tcp", "127.0.0.1", 22779))
			{
				server.RegisterService(typeof(SubscriptionService));

				WcfClientRegistry client = WcfClientRegistry.Instance;
				client.BaseAddress = UriResolver.ResolveUri("net.tcp", "127.0.0.1", 22779);
				client.RegisterService("GuestManagerCommon", "GuestManagerCommon.IGuestManagerSubscription");
				client.RegisterService("GuestManagerCommon", "GuestManagerCommon.IGuestManagerCallback");

				GenericDuplexActivator<IGuestManagerSubscription, GuestManagerCallback> activator =
					client.GetActivator<IGuestManagerSubscription, GuestManagerCallback>();
				Assert.Same(activator, client.GetActivator<IGuestManagerSubscription>());
				TableEventArgs received = null;
				ManualResetEvent arrived = new ManualResetEvent(false);
				activator.CallbackObject.TableEventReceived += (s, e) => { received = e; arrived.Set(); };
				activator.Proxy.Subscribe();

				Table table = new Table { Id = 12, Number = 7, Status = TableStatus.Seated };
				new CallbackWrapper<IGuestManagerCallback>(cb => cb.OnTableEventReceived(new TableEventArgs(TableEventArgs.TableEventId.StatusUpdate, table))).InvokeClient(client.ClientId);

				Assert.True(arrived.WaitOne(10000));
				Assert.Equal(TableEventArgs.TableEventId.StatusUpdate, received.EventId);
				Assert.Equal(7, received.Table.Number);
				Assert.Equal(TableStatus.Seated, received.Table.Status);
				activator.Dispose();
			}
		}

		[Fact]
		public void TableSurvivesAlohaSerialization()
		{
			Table table = new Table { Id = 12, Number = 7, Description = "Patio 7", Status = TableStatus.Seated, CheckTime = new DateTime(2020, 5, 1, 19, 30, 0), ServerId = 40 };
			MemoryStream stream = new MemoryStream();
			new AlohaSerializer(false).SerializeWithLengthPrefix(stream, table);
			stream.Position = 0;
			Table read = new AlohaSerializer(false).DeserializeWithLengthPrefix<Table>(stream);

			Assert.Equal("Patio 7", read.Description);
			Assert.Equal(TableStatus.Seated, read.Status);
			Assert.Equal(table.CheckTime, read.CheckTime);
			Assert.Equal(40L, read.ServerId);
		}

		// The size limit is in the elements the first channel is built from, not only in later ones.
		[Fact]
		public void FirstBindingElementsCarryTheSizeLimit()
		{
			var transport = new MyNetTcpBinding().CreateBindingElements().Find<System.ServiceModel.Channels.TransportBindingElement>();
			Assert.Equal(1048576L, transport.MaxReceivedMessageSize);
		}

		// An update of another party's attribute of the same type leaves this party's row in place.
		[Fact]
		public void AttributeUpdateOfAnotherPartyKeepsThisPartysRow()
		{
			PartyAttribute mine = new PartyAttribute { PartyAttributeId = 1, PartyId = 10, AttributeId = 5 };
			PartyAttribute theirs = new PartyAttribute { PartyAttributeId = 2, PartyId = 20, AttributeId = 5 };
			PartyAttributeEventArgs args = new PartyAttributeEventArgs { EventType = PartyAttributeEventType.AddUpdateListed, PartyAttributeList = new System.Collections.Generic.List<PartyAttribute> { theirs } };

			Assert.Equal(new[] { mine, theirs }, args.PerformListModification(new System.Collections.Generic.List<PartyAttribute> { mine }));
		}

		// A guest sent again with the same zip code, padded with spaces, is not an update.
		[Fact]
		public void RepeatedUpdateWithAPaddedZipCodeChangesNothing()
		{
			Guest stored = new Guest();
			Guest incoming = new Guest { LastName = "Moss", ZipCode = "30303  " };

			Assert.True(stored.UpdateGuestInfo(incoming));
			DateTime updated = stored.LastUpdateTime;
			Assert.False(stored.UpdateGuestInfo(incoming));
			Assert.Equal(updated, stored.LastUpdateTime);
			Assert.Equal("30303", stored.ZipCode);
		}
	}
}
