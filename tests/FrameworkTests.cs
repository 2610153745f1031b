using System;
using System.Collections.Generic;
using Android.StandIn;
using EvraLio.UI.Droid;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using QuasaDex.Notifications.Core;
using QuasaDex.Notifications.Core.LocalNotifications;
using Xunit;

namespace Tests
{
    [Collection("Phone")]
    public class FrameworkTests
    {
        [Fact]
        public void NotificationTap_OpensTheAppThroughItsSplashScreen_AndPublishesTheTappedMessage()
        {
            var phone = new Phone();
            phone.Start(typeof(Setup).Assembly);
            phone.Command("screen");
            var messages = new List<NMNotificationMessage>();
            MvxSubscriptionToken token = null;
            phone.Post(() =>
            {
                token = Mvx.Resolve<IMvxMessenger>().Subscribe<NMNotificationMessage>(messages.Add);
                Mvx.Resolve<INMLocalNotificationService>().ScheduleActionableLocalNotification(phone.Now.AddMinutes(1), "Erinnerung", "REMINDERS", new Dictionary<string, string> { ["id"] = "7" });
            });
            phone.Command("screen");
            phone.Command("clock +2");
            phone.Command("back");
            Assert.Contains("Erinnerung", phone.Command("notifications"));

            Assert.Equal("[SplashScreenView]", phone.Command("open 1").Split('\n')[0]);
            Assert.Contains("toolbar \"Auswertung\"", phone.Command("screen"));
            var message = Assert.Single(messages);
            Assert.True(message.IsOpenedByTap);
            Assert.Equal(("Erinnerung", "7"), (message.Title, message.UserInfo["id"]));
            GC.KeepAlive(token);
        }
    }
}
