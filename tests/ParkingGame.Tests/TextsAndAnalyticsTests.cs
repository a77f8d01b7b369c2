/*
 * Checks the Exponea analytics wrapper and one popup text. The provider component records each
 * call, each event's properties and each parameter in static collections. The tests clear these,
 * run wrapper calls and compare what was recorded: every parameter update is expected right after
 * an AnyParametersWasSet entry.
 */
using System.Collections.Generic;
using BRANODEX;
using IAP;
using Xunit;

namespace ParkingGame.Tests
{
    public class TextsAndAnalyticsTests : SceneTest
    {
        [Fact]
        public void ExponeaForwardsToTheProviderAndFlagsParametersFirst()
        {
            // The recordings are static and outlive each test, so they are cleared; with no
            // provider yet the base cost is expected to be empty.
            ExponeaProvider.instance = null;
            ExponeaProvider.calls.Clear();
            Assert.Equal(string.Empty, Exponea.GetBaseCost("MB_GKlasse"));
            Scenes.Add<ExponeaProvider>("Exponea");
            ExponeaProvider.baseCosts["MB_GKlasse"] = "4.99";
            var properties = new Dictionary<string, object> { { "level", 3 } };

            Exponea.TrackEvent("level_start");
            Exponea.TrackEvent("level_end", properties);
            Exponea.Identify("player-7");
            Exponea.UpdateExponeaParemeter("coins", 120);
            Exponea.UpdateExponeaParemeters(new Dictionary<string, object> { { "vehicle", "BMWi8" } });

            Assert.Equal(new[] { "TrackEvent level_start", "TrackEvent level_end", "Identify player-7", "AnyParametersWasSet",
                "UpdateExponeaParemeter coins", "AnyParametersWasSet", "UpdateExponeaParemeters" }, ExponeaProvider.calls);
            // The same dictionary instance is expected at the provider, not a copy.
            Assert.Same(properties, ExponeaProvider.eventProperties[ExponeaProvider.eventProperties.Count - 1]);
            Assert.Equal(new object[] { 120, "BMWi8" }, new[] { ExponeaProvider.parameters["coins"], ExponeaProvider.parameters["vehicle"] });
            Assert.Equal("4.99", Exponea.GetBaseCost("MB_GKlasse"));
            Assert.Equal(1, Exponea.GetSessionNumber());
        }

        [Fact]
        public void ExponeaRaisersReachEverySubscriberAndNeedNone()
        {
            // Raising with no subscriber must not throw, or the test fails here.
            new Exponea().OnExponeaReady();
            var heard = new List<string>();
            PMAction ready = () => heard.Add("ready");
            PMAction update = () => heard.Add("update");
            PMAction<string, string, string, string> purchase = (key, price, currency, cost) => heard.Add(key + " " + price + " " + currency + " " + cost);
            Exponea.ExponeaReadyEvent += ready;
            Exponea.UpdateExponeaParametersEvent += update;
            Exponea.PurchaseSuccsefullEvent += purchase;

            // Each raiser is called once while its handler is attached. The handlers are removed
            // afterwards because the static events would otherwise keep them for later tests.
            new Exponea().OnExponeaReady();
            new Exponea().OnUpdateExponeaParameters();
            new Exponea().OnPurchaseSuccesfull("MB_GKlasse", "4.99", "EUR", "3.50");
            Exponea.ExponeaReadyEvent -= ready;
            Exponea.UpdateExponeaParametersEvent -= update;
            Exponea.PurchaseSuccsefullEvent -= purchase;

            Assert.Equal(new[] { "ready", "update", "MB_GKlasse 4.99 EUR 3.50" }, heard);
        }

        [Fact]
        public void PopupMessagePutsTheItemNameInPlace()
        {
            // The item name is expected in the middle of the message template.
            Assert.Equal("You have already purchased Ferrari. Thank you!", PopupContent.contentPurchuaseAlreadyDone.GetPopupMessage("Ferrari"));
        }
    }
}
