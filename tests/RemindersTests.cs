/*
 * Covers the daily reminder from the more tab: delivery after the set time and on the next day,
 * opening it into the diary, and its state after a restart.
 */
using Android.StandIn;
using Xunit;
using static Tests.PhoneCommands;

namespace Tests
{
    [Collection("Phone")]
    public class RemindersTests
    {
        static Phone Start(string data = null) => StartApp(data, "nav more", "tap list_item_more_title 2");

        /// <summary>
        /// Switches the reminder on for ten minutes from the phone's clock, so it falls due after
        /// "clock +11".
        /// </summary>
        static void DailyOn(Phone phone) => Run(phone, "tap reminder_checkbox 1", "tap TimeOfDayValueTextView 1", "time " + phone.Now.AddMinutes(10).ToString("HH:mm"));

        [Fact]
        public void Reminder_IsDeliveredAndOpened()
        {
            var phone = Start();
            DailyOn(phone);
            Assert.Contains("1. Tagebuch führen [Kanal: Erinnerungen (REMINDERS_v0)", Run(phone, "clock +11", "notifications"));
            Assert.Contains("toolbar \"Tagebuch\"", Run(phone, "open 1"));
            // 1440 minutes later, one day on, the reminder is delivered again.
            Assert.Contains("1. Tagebuch führen", Run(phone, "clock +1440", "notifications"));
        }

        [Fact]
        public void SwitchedOff_OutlivesARestart_AndIsNotDelivered()
        {
            var phone = Start();
            DailyOn(phone);
            // Restarts on the same data folder; the checkbox is still on, and switching it off
            // stops delivery.
            phone = Start(phone.DataFolder);
            Assert.Contains("reminder_checkbox [x]", Run(phone, "screen"));
            Assert.Contains("Keine Benachrichtigungen", Run(phone, "tap reminder_checkbox 1", "clock +1440", "notifications"));
        }
    }
}
