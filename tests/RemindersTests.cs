using System;
using System.Linq;
using Android.StandIn;
using EvraLio.Core;
using EvraLio.UI.Droid;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using Xunit;

namespace Tests
{
    [Collection("Phone")]
    public class RemindersTests
    {
        static void Start(string data = null)
        {
            new Phone(data).Start(typeof(Setup).Assembly);
            Run("screen");
            Phone.Current.Post(() => Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(new MvxViewModelRequest(typeof(RemindersViewModel))));
            Run("screen");
        }

        static string Run(params string[] commands) => commands.Aggregate("", (_, c) => Phone.Current.Command(c));

        static void DailyOn() => Run("tap reminder_checkbox 1", "tap TimeOfDayValueTextView 1", "time " + Phone.Current.Now.AddMinutes(10).ToString("HH:mm"));

        [Fact]
        public void Reminder_IsDeliveredAndOpened()
        {
            Start();
            DailyOn();
            Assert.Contains("1. Tagebuch führen [Kanal: Erinnerungen (REMINDERS_v0)", Run("clock +11", "notifications"));
            Assert.Contains("toolbar \"Tagebuch\"", Run("open 1"));
            Assert.Contains("1. Tagebuch führen", Run("clock +1440", "notifications"));
        }

        [Fact]
        public void SwitchedOff_OutlivesARestart_AndIsNotDelivered()
        {
            Start();
            DailyOn();
            Start(Phone.Current.DataFolder);
            Assert.Contains("reminder_checkbox [x]", Run("screen"));
            Assert.Contains("Keine Benachrichtigungen", Run("tap reminder_checkbox 1", "clock +1440", "notifications"));
        }

        [Fact]
        public void NextTime_AndTimeLimit()
        {
            Start();
            var day = new DateTime(2030, 1, 2);
            Assert.Equal(day.AddHours(20), RemindersPageViewModel.Reminders[0].NextTime(day.AddHours(19)));
            Assert.Equal(day.AddHours(44), RemindersPageViewModel.Reminders[0].NextTime(day.AddHours(20)));
            Assert.Contains("außerhalb", Run("tap DateTimeDateView", "date " + DateTime.Today.ToString("yyyy-MM-dd"), "tap TimeOfDayValueTextView 2", "time 00:00"));
        }
    }
}
