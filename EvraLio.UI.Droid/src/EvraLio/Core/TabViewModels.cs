/*
 * The headache tab's questionnaire. CreateSections builds one section whose questions write their
 * answers straight into a new HeadacheEntry through closures. The okay button copies the time span
 * from the picker, saves the entry and calls CreateSections again. That replaces Sections, giving
 * the next headache a fresh entry and an empty form.
 */
using System;
using System.Collections.Generic;
using MvvmCross.Core.ViewModels;
using QuasaDex.Core.Core;
using QuasaDex.Misc.Core.TimeOfDay;

namespace EvraLio.Core
{
    #region HeadacheViewModel
    /// <summary>
    /// Root of the headache tab: the questionnaire that records a headache; its okay button saves
    /// the entry in the diary and starts the next one.
    /// </summary>
    public class HeadacheViewModel : BaseViewModel
    {
        private readonly IDiaryRepository _diaryRepository;

        public HeadacheViewModel(IDiaryRepository diaryRepository)
        {
            _diaryRepository = diaryRepository;
            Title = "Kopfschmerz";
            CreateSections();
        }

        /// <summary>
        /// Replaced as a whole and never edited. The setter's change notice is what resets the
        /// screen.
        /// </summary>
        private IList<NMSectionViewItem<BaseViewItem, CategoryDateHeaderViewItem, OkayButtonViewItem>> _sections;
        public IList<NMSectionViewItem<BaseViewItem, CategoryDateHeaderViewItem, OkayButtonViewItem>> Sections
        {
            get { return _sections; }
            private set { SetProperty(ref _sections, value); }
        }

        /// <summary>
        /// Every scale value and answer index is one below the enum value it stands for, as
        /// Undefined and None come first.
        /// </summary>
        private void CreateSections()
        {
            var now = DateTime.Now;
            // Level starts at None because the scale starts at 0, shown as "keine". The slider
            // reports an answer only when a value is selected, so the entry must already match
            // what is shown.
            var entry = new HeadacheEntry { Level = HeadacheLevel.None };
            // From is built from the current hour and minute. Until starts equal to it, a span of
            // zero length until the user changes it.
            var fromTo = new FromToDatePickerViewItem { From = now.ChangeTime(now.Hour, now.Minute) };
            fromTo.Until = fromTo.From;
            // Answer indexes map by adding 1: "beidseitig" (1) gives Bilateral and "Unsicher" (2)
            // gives Unsure. Unanswered questions keep their value 0.
            var section = new NMSectionViewItem<BaseViewItem, CategoryDateHeaderViewItem, OkayButtonViewItem>
            {
                Header = new CategoryDateHeaderViewItem { Title = "Wann hatten Sie Kopfschmerzen?" },
                Items =
                {
                    fromTo,
                    new RangeQuestionViewItem("Wie stark waren sie?", new[] { "keine", "leicht", "mittel", "stark" }, v => entry.Level = (HeadacheLevel)(v + 1)),
                    new SingleChoiceQuestionViewItem("Wo traten sie auf?", new[] { "einseitig", "beidseitig" }, i => entry.Area = (HeadachePainArea)(i + 1)),
                    new SingleChoiceQuestionViewItem("Wie fühlten sie sich an?", new[] { "stechend", "drückend" }, i => entry.PainDescription = (HeadachePainDescription)(i + 1)),
                    new YesNoQuestionViewItem("Wurden sie durch körperliche Aktivität schlimmer?", a => entry.DidActivityWorsenTheHeadache = a),
                    new YesNoQuestionViewItem("Traten Übelkeit oder Erbrechen auf?", a => entry.DidNauseaOrVomitingOccur = a),
                    new YesNoQuestionViewItem("Waren Sie lichtempfindlich?", a => entry.DidHeadacheAccompaniedByPhotoSensitivity = a),
                    new YesNoQuestionViewItem("Waren Sie lärmempfindlich?", a => entry.DidHeadacheAccompaniedByNoiseSensitivity = a),
                    new SingleChoiceQuestionViewItem("Hatten Sie eine Aura?", new[] { "Ja", "Nein", "Unsicher" }, i => entry.DidAuraSymptomsOccur = (YesNoUnsureUndefined)(i + 1))
                },
                Footer = new OkayButtonViewItem
                {
                    Title = "Speichern",
                    Command = new MvxCommand(() =>
                    {
                        // Date is the day the headache began, even if Until falls on a later day.
                        entry.Date = fromTo.From.Date;
                        entry.From = fromTo.From;
                        entry.Until = fromTo.Until;
                        _diaryRepository.SaveHeadacheEntry(entry);
                        // Rebuilding creates a new entry, so the saved object is no longer written
                        // to by the form.
                        CreateSections();
                    })
                }
            };
            Sections = new[] { section };
        }
    }
    #endregion
}
