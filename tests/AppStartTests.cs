/*
 * Covers app start and top-level navigation. A Phone is driven by text commands, and each Command
 * returns a text dump of the screen whose first line names the top view in brackets. Start first
 * shows the splash screen, and the next command shows the root view on the first tab. The tests
 * then check that tab switching, up and back change the view stack as expected, and that
 * IAppLaunchService reopens a closed app. All these test classes share the "Phone" xUnit
 * collection, so they run one at a time against the static Mvx container.
 */
using Android.StandIn;
using EvraLio.Core;
using EvraLio.UI.Droid;
using MvvmCross.Platform;
using Xunit;
using static Tests.PhoneCommands;

namespace Tests
{
    [Collection("Phone")]
    public class AppStartTests
    {
        /// <summary>
        /// Text the screen dump contains only while the toolbar shows an up arrow; its absence
        /// marks a tab's root screen.
        /// </summary>
        const string UpArrow = "← nach oben";

        /// <summary>
        /// An empty dump yields "", since Split always returns at least one element.
        /// </summary>
        static string FirstLine(string screen) => screen.Split('\n')[0];

        [Fact]
        public void Start_ShowsTheSplashScreen_ThenTheRootScreenOnTheFirstTab()
        {
            var phone = new Phone();
            phone.Start(typeof(Setup).Assembly);
            // Right after Start the splash view is on top; the root view appears only after one
            // more command.
            Assert.Equal("[SplashScreenView]", FirstLine(phone.Screen()));

            var screen = phone.Command("screen");
            Assert.Equal("[RootView]", FirstLine(screen));
            Assert.Contains("toolbar \"Auswertung\"", screen);
            Assert.Contains("analysisView_recyclerView", screen);
            // The asterisk after "home" marks the selected tab among the five.
            Assert.Contains("bottom_navigation home* \"Auswertung\" | diary \"Tagebuch\" | headache \"Kopfschmerz\" | sport \"Erfolge\" | more \"Mehr\"", screen);
            Assert.DoesNotContain(UpArrow, screen);
        }

        [Fact]
        public void Tabs_ShowTheirRootWithItsTitle_ClearTheStack_AndTheSameTabTwicePushesNothing()
        {
            var phone = StartApp();
            // Opening the info screen from the more tab pushes a screen with an up arrow, so the
            // loop starts with a non-empty stack.
            Assert.Contains(UpArrow, Run(phone, "nav more", "menu InfoMenu_InfoButton"));

            // Each tab must show its own root with its title, a selected marker and no up arrow,
            // which proves that switching tabs dropped the pushed info screen.
            foreach (var (item, title) in new[] { ("diary", "Tagebuch"), ("headache", "Kopfschmerz"), ("sport", "Erfolge"), ("more", "Mehr"), ("home", "Auswertung") })
            {
                var screen = phone.Command("nav " + item);
                Assert.Contains("toolbar \"" + title + "\"", screen);
                Assert.Contains(item + "* \"" + title + "\"", screen);
                Assert.DoesNotContain(UpArrow, screen);
            }

            // Selecting the diary tab twice must push nothing: the screen stays the diary root,
            // and a single back then closes the app.
            phone.Command("nav diary");
            Assert.Contains("toolbar \"Tagebuch\"", phone.Command("nav diary"));
            Assert.Equal("Die App ist geschlossen.", FirstLine(phone.Command("back")));
        }

        [Fact]
        public void UpAndBack_PopTheStack_AndBackAtTheRootLeavesTheApp()
        {
            var phone = StartApp();
            Assert.Contains("infoRecyclerView", Run(phone, "nav more", "menu InfoMenu_InfoButton"));

            var screen = phone.Command("up");
            Assert.Contains("toolbar \"Mehr\"", screen);
            Assert.DoesNotContain("infoRecyclerView", screen);
            // At a root, "up" does not change the screen; the command answers with this message as
            // its first line.
            Assert.Equal("Kein Pfeil nach oben", FirstLine(phone.Command("up")));

            // Back pops the pushed info screen just as up does.
            screen = Run(phone, "menu InfoMenu_InfoButton", "back");
            Assert.Contains("toolbar \"Mehr\"", screen);
            Assert.DoesNotContain("infoRecyclerView", screen);

            Assert.Equal("Die App ist geschlossen.", FirstLine(phone.Command("back")));
            Assert.True(phone.AppClosed);
        }

        [Fact]
        public void AppLaunchService_StartsTheMainLauncherActivity()
        {
            var phone = StartApp();
            phone.Command("back");
            Assert.True(phone.AppClosed);

            // The launch runs only after the app has closed. The next screen shows the splash
            // view, the one after that shows the root, and exactly one activity is left.
            phone.Post(() => Mvx.Resolve<IAppLaunchService>().LaunchApp());
            Assert.Equal("[SplashScreenView]", FirstLine(phone.Command("screen")));
            var screen = phone.Command("screen");

            Assert.Equal("[RootView]", FirstLine(screen));
            Assert.Contains("toolbar \"Auswertung\"", screen);
            Assert.Single(phone.Activities);
        }
    }
}
