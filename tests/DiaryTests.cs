/*
 * Covers the diary tab's six-page pager for one date. Entries are entered through screen commands
 * and then read back from IDiaryRepository, including after restarts that reuse the same data
 * folder. Other tests check that back leaves entry mode before the pager, that a reused text row
 * runs only its current item's done command, and that the tab strip and the pager stay in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.StandIn;
using Android.Views.InputMethods;
using Android.Widget;
using EvraLio.Core;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Xunit;
using static Tests.PhoneCommands;

namespace Tests
{
    [Collection("Phone")]
    public class DiaryTests
    {
        /// <summary>
        /// Opens the diary tab and taps the first date header. Passing the same data folder lets
        /// later starts see what earlier ones saved.
        /// </summary>
        static Phone Today(string data = null) => StartApp(data, "nav diary", "tap list_item_category_date_header_date 1");

        [Fact]
        public void MedicationNoteAndWhatAPageShows_AreKept_ButNothingEnteredOrEmptiedIsNot()
        {
            // A new temporary folder, so the three starts below share only their own stored diary.
            var data = Directory.CreateTempSubdirectory().FullName;
            // Tab 3 is okayed and then left with back. A medication is entered on today's page but
            // dated yesterday at 8:15, and it then appears on the page of the second date header.
            Assert.Contains("\"08:15 Ibuprofen, Linderung: gar nicht\"", Run(Today(data), "tab 3", "tap list_item_okay_button", "back", "tab 5", "tap list_item_okay_button", "tab 2", "tap list_item_okay_button",
                "tap list_item_okay_button", "tap list_item_okay_button", "type list_item_text_and_date_picker_entry_text Ibuprofen", "type list_item_text_entry nach dem Essen",
                "tap DateTimeDateView", $"date {DateTime.Today.AddDays(-1):yyyy-MM-dd}", "tap TimeOfDayValueTextView", "time 8:15", "tap list_item_okay_button", "back", "back",
                "tap list_item_category_date_header_date 2", "tab 2"));
            // The note is kept only through the done action on the text field.
            Run(Today(data), "tab 6", "type list_item_text_entry Viel Wasser", "done list_item_text_entry");

            var diary = Mvx.Resolve<IDiaryRepository>();
            var entry = Assert.Single(diary.GetMedicationEntries());
            // The stored date is yesterday at midnight, with the comment on the single medication.
            Assert.Equal((DateTime.Today.AddDays(-1), "nach dem Essen"), (entry.Date, Assert.Single(entry.MedicationsList).Comments));
            // The answers are ordered by category. The first is a span stored as two tick counts
            // joined by "|", running from 22:00 yesterday (today minus 2 h) to 06:00 today.
            Assert.Equal(new[] { $"{DateTime.Today.AddHours(-2).Ticks}|{DateTime.Today.AddHours(6).Ticks}", "0", "Viel Wasser" }, diary.GetCategoryEntries().OrderBy(e => e.Category).Select(e => e.Answer));
            // Emptying the note and pressing done must delete its entry. After the restart only
            // categories 2 and 4 remain.
            Run(Today(data), "tab 6", "type list_item_text_entry", "done list_item_text_entry");
            Today(data);
            Assert.Equal(new[] { 2, 4 }, Mvx.Resolve<IDiaryRepository>().GetCategoryEntries().Select(e => e.Category).Order());
        }

        [Fact]
        public void TextRowBoundToAnotherItem_RunsOnlyThatItemsDoneCommand()
        {
            StartApp();
            var done = new List<string>();
            // Inflates a bare text-entry row outside any screen, so only the binding is exercised.
            var context = new MvxAndroidBindingContext(Application.Context, null);
            var text = (EditText)context.BindingInflate(EvraLio.UI.Resource.Layout.list_item_text_entry, null);
            // The same row is rebound from the "alt" item to the "neu" item. Done must then run
            // only the newer item's command, not both.
            foreach (var note in new[] { "alt", "neu" })
                context.DataContext = new TextEntryViewItem { DoneCommand = new MvxCommand(() => done.Add(note)) };
            text.OnEditorAction(ImeAction.Done);
            Assert.Equal(new[] { "neu" }, done);
        }

        [Fact]
        public void Back_LeavesTheEntryModeFirst_ThenThePager()
        {
            var phone = Today();
            // Okay on tab 2 enters entry mode. The first back returns to page 2 of 6 with its add
            // button, and the second back leaves the pager for the diary list.
            var screen = Run(phone, "tab 2", "tap list_item_okay_button", "back");
            Assert.Contains("page 2/6", screen);
            Assert.Contains("\"Medikament hinzufügen\"", screen);
            Assert.Contains("toolbar \"Tagebuch\"", phone.Command("back"));
        }

        [Fact]
        public void Tab_MovesThePager_AndThePagerTheTab()
        {
            var phone = Today();
            // Selecting a tab moves the pager, and moving the pager marks the matching tab with an
            // asterisk.
            Assert.Contains("page 3/6", phone.Command("tab 3"));
            Assert.Contains("tab 5*", phone.Command("page 5"));
        }
    }
}
