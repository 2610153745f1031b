/*
 * Covers the screens reached from the more tab. The quick test's result replaces the test on the
 * stack. The imprint web page follows its own asset links and hands mail links to the share
 * chooser. The asset service keeps a path that has no localized copy. The relaxation player can
 * restart after a stop and keeps the screen on only while playing.
 */
using System.Linq;
using Android.StandIn;
using EvraLio.Core;
using MvvmCross.Platform;
using QuasaDex.Misc.Core.App;
using Xunit;
using static Tests.PhoneCommands;

namespace Tests
{
    /// <summary>The more tab's screens on the stand-in phone.</summary>
    [Collection("Phone")]
    public class MoreTests
    {
        /// <summary>
        /// Starts the app on a fresh phone and switches to the more tab.
        /// </summary>
        static Phone Start() => StartApp(null, "nav more");

        [Fact]
        public void QuickTest_ShowsItsResultInPlaceOfTheTest()
        {
            var phone = Start();
            // Answers yes to two questions and confirms three times, which leads to the result
            // screen.
            var screen = Run(phone, "tap list_item_more_title 4", "tap YesNoQuestionItemView_YesRadioButton 1", "tap YesNoQuestionItemView_YesRadioButton 2",
                "tap GeneralFooterView_OkayButton", "tap GeneralFooterView_OkayButton", "tap GeneralFooterView_OkayButton");
            Assert.Contains("toolbar \"Ergebnis\"", screen);
            // Exactly three result rows are shown, and only the first is marked as matching.
            Assert.Equal(new[] { true, false, false }, screen.Split('\n').Where(l => l.Contains("text_row")).Select(l => l.Contains("Passt zu")));
            // Back goes straight to the more list, so the result took the test's place on the
            // stack.
            Assert.Contains("list_item_more_title \"Schnelltest\"", Run(phone, "back"));
        }

        [Fact]
        public void WebPage_FollowsLinksOnTheHostOfItsOwnPageOnly_AndMailLinksToTheChooser()
        {
            var phone = Start();
            // The first more item opens the imprint, and its third link opens the imprint asset
            // page with the app's current version.
            var screen = Run(phone, "tap list_item_more_first", "tap link 3");
            Assert.Contains("WebView file:///android_asset/imprint-de.html", screen);
            Assert.Contains("Version " + Mvx.Resolve<INMAppInfoService>().CurrentVersionString, screen);
            // The first link is a mail link. It opens the share chooser with the rfc822 type and
            // email and subject extras instead of loading in the WebView.
            Assert.Contains("Teilen: kontakt@example.org – message/rfc822\n  EMAIL: kontakt@example.org\n  SUBJECT: Kopfschmerz-Tagebuch", Run(phone, "tap link 1"));
            // After back from the chooser, asset links still open inside the WebView.
            Assert.Contains("WebView file:///android_asset/imprint-de.html", Run(phone, "back", "tap link 3"));
            Assert.Contains("WebView file:///android_asset/privacy-de.html", Run(phone, "tap link 2"));
        }

        [Fact]
        public void AssetService_KeepsThePathOfAnAssetWithNoCopyInThePhonesLanguage()
        {
            Start();
            // With no copy in the phone's language, the path comes back unchanged.
            Assert.Equal("a.wav", Mvx.Resolve<IAssetService>().GetLocalizedAssetPathForAssetAtPath("a.wav"));
        }

        [Fact]
        public void RelaxationExercise_PlaysAgainAfterStop_AndKeepsTheScreenOnOnlyWhileItPlays()
        {
            var phone = Start();
            // Loaded again while it plays: the old player stops and the new one is prepared to start.
            var audio = Mvx.Resolve<INMAudioPlayerService>();
            audio.LoadAudioFile("relaxation_exercise.wav");
            audio.StartPlayback();
            audio.LoadAudioFile("relaxation_exercise.wav");
            // After the second load, nothing is playing until StartPlayback is called again.
            Assert.Null(phone.AudioPlaying);
            audio.StartPlayback();
            audio.StopPlayback();

            // Play, stop and play again: the sound plays and the keep-screen-on flag is set.
            var screen = Run(phone, "tap list_item_more_title 3", "tap relaxation_play", "tap relaxation_stop", "tap relaxation_play");
            Assert.Contains("Ton spielt: relaxation_exercise.wav\n", screen);
            Assert.Contains("Bildschirm bleibt an", screen);
            // Pausing clears the keep-screen-on flag, and play resumes the sound.
            Assert.DoesNotContain("Bildschirm bleibt an", Run(phone, "tap relaxation_pause"));
            Assert.Contains("Ton spielt", Run(phone, "tap relaxation_play"));
        }
    }
}
