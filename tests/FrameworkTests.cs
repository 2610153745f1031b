using System;
using System.Collections.Generic;
using System.Linq;
using Android.StandIn;
using EvraLio.Core;
using EvraLio.UI.Droid;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.UI;
using MvvmCross.Plugins.Messenger;
using QuasaDex.Notifications.Core;
using QuasaDex.Notifications.Core.LocalNotifications;
using Xunit;

namespace Tests
{
    [Collection("Phone")]
    public class FrameworkTests
    {
        public class PagedViewModel : AnalysisDetailViewModel
        {
            public override void Start()
            {
                EntryCategoryBarViewItems = new[] { "Eins", "Zwei" }.Select(t => new EntryCategoryBarViewItem { Title = t, ImageResource = new ImageResource { ResourceName = "none" }, ColorResource = new MvxColor(0, 0, 0) }).ToList();
                ShowViewModel<PageViewModel>();
                ShowViewModel<PageViewModel>();
            }
        }

        public class PageViewModel : AbstractAnalysisDetailPageViewModel
        {
        }

        public class PageView : AbstractAnalysisDetailPageView
        {
        }

        [Fact]
        public void HostFragment_ShowsThePagesItsViewModelAsksForWhileStarting_AndBackShowsTheScreenBelow()
        {
            var phone = new Phone();
            phone.Start(typeof(Setup).Assembly);
            phone.Command("screen");
            phone.Post(() =>
            {
                Mvx.Resolve<IMvxViewsContainer>().Add(typeof(PagedViewModel), typeof(AnalysisDetailView));
                Mvx.Resolve<IMvxViewsContainer>().Add(typeof(PageViewModel), typeof(PageView));
                Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(new MvxViewModelRequest(typeof(PagedViewModel)));
            });

            var screen = phone.Command("screen");
            Assert.Contains("tab 1*", screen);
            Assert.Contains("detailViewPageTabLayoutItem_titleTextView \"Zwei\"", screen);
            Assert.Contains("viewPager_viewPager page 1/2", screen);
            Assert.Contains("viewPager_viewPager page 2/2", phone.Command("page 2"));

            screen = phone.Command("back");
            Assert.Contains("toolbar \"Auswertung\"", screen);
            Assert.Contains("analysisView_recyclerView", screen);
            Assert.DoesNotContain("viewPager_viewPager", screen);
        }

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
