/*
 * View models of the More tab and the screens it opens. MoreViewModel builds a fixed list of rows,
 * and each row's command shows another view model. The quick test passes its result to
 * InfoViewModel as a string of fitting type indexes. InfoViewModel turns either a fixed text array
 * or that result into header-and-text sections.
 */
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Core.ViewModels;
using QuasaDex.Core.Core;

namespace EvraLio.Core
{
    #region MoreViewModel
    /// <summary>
    /// Root of the last tab: the list that leads to the other screens; the debug screen only in a
    /// debug build.
    /// </summary>
    public class MoreViewModel : BaseViewModel
    {
        public MoreViewModel(IConfigurationService configurationService, IAssetService assetService)
        {
            Title = "Mehr";
            // The App topic (1) selects the second array of InfoViewModel.Texts.
            ShowInfoTextCommand = Show<InfoViewModel>(new { topic = InfoTopic.App });
            Items = new List<BaseViewItem>
            {
                new MoreViewItem("Info zu Kopfschmerzen", Show<InfoViewModel>()),
                new MoreViewItem("Erinnerungen", Show<RemindersViewModel>()),
                new MoreViewItem("Entspannungsübung", Show<RelaxationExerciseViewModel>()),
                new MoreViewItem("Schnelltest", Show<QuickTestViewModel>()),
                new MoreViewItem("Arztbericht", Show<DoctorsReportViewModel>()),
                new MoreViewItem("Datenexport", Show<DatabaseExportViewModel>()),
                new MoreViewItem("Medizinischer Hinweis", Show<MedicalDisclaimerViewModel>()),
                new MoreTwoOptionsViewItem { First = Page("Impressum", "imprint.html"), Second = Page("Datenschutz", "privacy.html") }
            };
            // BuildConfig is read once here, so the Debug row, when present, is always last.
            if (configurationService.BuildConfig == AppBuildConfig.Debug)
                Items.Add(new MoreViewItem("Debug", Show<DebugViewModel>()));

            // Local function used above its declaration, which C# allows. The asset URL is
            // resolved when the row is tapped, not when the list is built, and goes with the title
            // to WebViewViewModel.Init.
            MoreViewItem Page(string title, string assetPath) => new MoreViewItem(title,
                new MvxCommand(() => ShowViewModel<WebViewViewModel>(new { url = assetService.GetFileUrlForAssetAtPath(assetPath), title })));
        }

        public override IMvxCommand ShowInfoTextCommand { get; }

        public IList<BaseViewItem> Items { get; }

        /// <summary>
        /// parameters is an anonymous object whose property names MvvmCross matches to the target's
        /// Init parameters, for example topic for InfoViewModel.
        /// </summary>
        private IMvxCommand Show<TViewModel>(object parameters = null) where TViewModel : IMvxViewModel => new MvxCommand(() => ShowViewModel<TViewModel>(parameters));
    }

    public class MoreViewItem : BaseViewItem
    {
        public MoreViewItem(string title, IMvxCommand command)
        {
            Title = title;
            Command = command;
        }

        public string Title { get; }
        public IMvxCommand Command { get; }
    }

    public class MoreTwoOptionsViewItem : BaseViewItem
    {
        public MoreViewItem First { get; set; }
        public MoreViewItem Second { get; set; }
    }
    #endregion

    #region InfoViewModel
    /// <summary>
    /// The numeric value indexes InfoViewModel.Texts: Headache 0, App 1, MedicalDisclaimer 2.
    /// QuickTestResult (3) has no array there and so takes the built result.
    /// </summary>
    public enum InfoTopic
    {
        Headache,
        App,
        MedicalDisclaimer,
        QuickTestResult
    }

    /// <summary>
    /// Info texts: sections of a header and a text with bold and link parts; for the quick test's
    /// result, whether the answers fit each question type (indexes in fittingTypes).
    /// </summary>
    public class InfoViewModel : BaseViewModel
    {
        /// <summary>
        /// Each array is a title followed by header/text pairs. The [b] and [link] tags stay in the
        /// strings as they are.
        /// </summary>
        private static readonly string[][] Texts =
        {
            new[] { "Kopfschmerzen", "Migräne", "Oft einseitig und pochend, mit [b]Übelkeit[/b].",
                "Spannungskopfschmerz", "Beidseitig und drückend." },
            new[] { "Über die App", "Tagebuch", "Die [b]Auswertung[/b] zeigt Ihren Verlauf.",
                "Ihre Daten", "Siehe [link=file:///android_asset/privacy-de.html]Datenschutz[/link]." },
            new[] { "Medizinischer Hinweis", "Keine Diagnose", "Die App ersetzt keine ärztliche Beratung." }
        };

        private IMvxCommand _showInfoTextCommand;

        public override IMvxCommand ShowInfoTextCommand => _showInfoTextCommand;

        public IList<NMListSectionViewItem<BaseViewItem, HeaderViewItem>> Sections { get; private set; }

        public virtual void Init(InfoTopic topic, string fittingTypes)
        {
            // ElementAtOrDefault yields null past the end, which is how QuickTestResult (3)
            // reaches the built result.
            var texts = Texts.ElementAtOrDefault((int)topic);
            if (texts == null)
            {
                // Built in the same layout as a Texts entry. With fittingTypes "02", Migräne fits,
                // Spannungskopfschmerz does not, and the painkiller type fits, giving seven
                // strings including "Ergebnis".
                texts = QuickTestViewModel.Types.SelectMany((type, i) => new[] { type.Title, fittingTypes.Contains(i.ToString()) ? "Passt zu Ihren Antworten." : "Eher nicht." }).Prepend("Ergebnis").ToArray();
                _showInfoTextCommand = new MvxCommand(() => ShowViewModel<MedicalDisclaimerViewModel>());
            }
            Title = texts[0];
            // Pairs start after the title: section i takes header texts[2i+1] and text
            // texts[2i+2]. Five strings give 2 sections, three give 1, and the result's seven give
            // 3.
            Sections = Enumerable.Range(0, texts.Length / 2).Select(i => new NMListSectionViewItem<BaseViewItem, HeaderViewItem>(new[] { new TextViewItem { Text = texts[2 * i + 2] } })
            {
                Header = new TitleTextIconHeaderViewItem { Title = texts[2 * i + 1] }
            }).ToList();
        }
    }

    public class MedicalDisclaimerViewModel : InfoViewModel
    {
        /// <summary>
        /// Whatever is passed in is ignored. Topic 2 has its own array, so the null fittingTypes is
        /// never read.
        /// </summary>
        public override void Init(InfoTopic topic, string fittingTypes) => base.Init(InfoTopic.MedicalDisclaimer, null);
    }
    #endregion

    #region QuickTestViewModel
    /// <summary>
    /// Yes/no questions, one question type after the other; a type fits when most of its questions
    /// are answered yes. The result is shown as an info text in place of the test.
    /// </summary>
    public class QuickTestViewModel : BaseViewModel
    {
        /// <summary>
        /// The order fixes both the test's parts and the digits in fittingTypes.
        /// </summary>
        public static readonly (string Title, string[] Questions)[] Types =
        {
            ("Migräne", new[] { "Oft einseitig?", "Pochend?", "Mit Übelkeit?" }),
            ("Spannungskopfschmerz", new[] { "Beidseitig?", "Drückend?" }),
            ("Kopfschmerz durch Schmerzmittel", new[] { "Schmerzmittel an mehr als 10 Tagen im Monat?" })
        };

        private readonly IList<NMListSectionViewItem<BaseViewItem, HeaderViewItem, BaseViewItem>> _sections;

        public QuickTestViewModel()
        {
            Title = "Schnelltest";
            ShowInfoTextCommand = new MvxCommand(() => ShowViewModel<MedicalDisclaimerViewModel>());
            // The questions get no answer action, and the result counts their SelectedAnswer
            // instead. The footer of part i sets i+1; on the last part that equals Types.Length,
            // which triggers the result.
            _sections = Types.Select((type, i) => new NMListSectionViewItem<BaseViewItem, HeaderViewItem, BaseViewItem>(type.Questions.Select(q => new YesNoQuestionViewItem(q, null)))
            {
                Header = new TitleTextIconHeaderViewItem { Title = type.Title, Text = $"Teil {i + 1} von {Types.Length}" },
                Footer = new OkayButtonViewItem { Title = i < Types.Length - 1 ? "Weiter" : "Auswerten", Command = new MvxCommand(() => SelectedQuestionType = i + 1) }
            }).ToList();
        }

        public override IMvxCommand ShowInfoTextCommand { get; }

        private int _selectedQuestionType;
        public int SelectedQuestionType
        {
            get { return _selectedQuestionType; }
            private set
            {
                // Reaching Types.Length shows the result instead of storing the index, so the last
                // part stays selected. A type's digit is added when its yes answers exceed half of
                // section.Count. With a Count of 3, two yes answers give 4 > 3 and fit, while one
                // gives 2 and does not. A tie never fits.
                if (value == Types.Length)
                    ShowViewModel<InfoViewModel>(new { topic = InfoTopic.QuickTestResult, fittingTypes = string.Concat(_sections.Select((section, i) =>
                        2 * section.OfType<YesNoQuestionViewItem>().Count(q => q.SelectedAnswer == YesNoUndefined.Yes) > section.Count ? i.ToString() : "")) });
                else if (SetProperty(ref _selectedQuestionType, value))
                    RaisePropertyChanged(nameof(Sections));
            }
        }

        /// <summary>
        /// A new one-element array holding the current part on every read. The setter's change
        /// notice makes the view read it again.
        /// </summary>
        public IList<NMListSectionViewItem<BaseViewItem, HeaderViewItem, BaseViewItem>> Sections => new[] { _sections[SelectedQuestionType] };
    }
    #endregion

    #region RelaxationExerciseViewModel
    /// <summary>
    /// The exercise's audio; the screen stays on only while it plays. Leaving the screen stops it.
    /// </summary>
    public class RelaxationExerciseViewModel : BaseViewModel
    {
        private readonly INMAudioPlayerService _audioPlayer;
        private readonly INMDeviceScreenAutoLockService _autoLockService;
        /// <summary>
        /// Together with IsPlaying, this tells paused apart from stopped for State.
        /// </summary>
        private bool _isStarted;

        public RelaxationExerciseViewModel(INMAudioPlayerService audioPlayer, INMDeviceScreenAutoLockService autoLockService)
        {
            _audioPlayer = audioPlayer;
            _autoLockService = autoLockService;
            Title = "Entspannungsübung";
            audioPlayer.LoadAudioFile("relaxation_exercise.wav");
            // Play acts only while nothing plays. Pause acts only while playing and keeps the
            // started flag, so pausing a stopped exercise leaves it stopped.
            PlayCommand = new MvxCommand(() => Update(!audioPlayer.IsPlaying, audioPlayer.StartPlayback, true));
            PauseCommand = new MvxCommand(() => Update(audioPlayer.IsPlaying, audioPlayer.PausePlayback, _isStarted));
            StopCommand = new MvxCommand(Stop);
        }

        public IMvxCommand PlayCommand { get; }
        public IMvxCommand PauseCommand { get; }
        public IMvxCommand StopCommand { get; }

        public string State => _audioPlayer.IsPlaying ? "Läuft" : _isStarted ? "Pausiert" : "Gestoppt";

        public override void OnViewModelWillDisappear() => Stop();

        private void Stop() => Update(_isStarted, _audioPlayer.StopPlayback, false);

        /// <summary>
        /// Shared by all three commands: run the action if the condition holds, set the flag, then
        /// set auto lock from the player's actual IsPlaying and announce State.
        /// </summary>
        private void Update(bool condition, System.Action action, bool isStarted)
        {
            if (condition)
                action();
            _isStarted = isStarted;
            if (_audioPlayer.IsPlaying)
                _autoLockService.DisableAutoLock();
            else
                _autoLockService.EnableAutoLock();
            RaisePropertyChanged(nameof(State));
        }
    }
    #endregion

    #region WebViewViewModel
    /// <summary>
    /// A web page of the app's assets, shown with its title.
    /// </summary>
    public class WebViewViewModel : BaseViewModel
    {
        public WebViewViewModel()
        {
            CloseCommand = new MvxCommand(() => Close(this));
        }

        public void Init(string url, string title)
        {
            Url = url;
            Title = title;
        }

        public string Url { get; private set; }

        public IMvxCommand CloseCommand { get; }
    }
    #endregion
}
