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
        private readonly IAssetService _assetService;

        public MoreViewModel(IConfigurationService configurationService, IAssetService assetService)
        {
            _assetService = assetService;
            Title = "Mehr";
            ShowInfoTextCommand = Show<InfoViewModel>(new { topic = InfoTopic.App });
            Items = new List<BaseViewItem>
            {
                new MoreViewItem("Info zu Kopfschmerzen", Show<InfoViewModel>(new { topic = InfoTopic.Headache })),
                new MoreViewItem("Erinnerungen", Show<RemindersViewModel>()),
                new MoreViewItem("Entspannungsübung", Show<RelaxationExerciseViewModel>()),
                new MoreViewItem("Schnelltest", Show<QuickTestViewModel>()),
                new MoreViewItem("Arztbericht", Show<DoctorsReportViewModel>()),
                new MoreViewItem("Datenexport", Show<DatabaseExportViewModel>()),
                new MoreViewItem("Medizinischer Hinweis", Show<MedicalDisclaimerViewModel>()),
                new MoreTwoOptionsViewItem { First = ShowPage("imprint.html", "Impressum"), Second = ShowPage("privacy.html", "Datenschutz") }
            };
            if (configurationService.BuildConfig == AppBuildConfig.Debug)
            {
                Items.Add(new MoreViewItem("Debug", Show<DebugViewModel>()));
            }
        }

        public override IMvxCommand ShowInfoTextCommand { get; }

        public IList<BaseViewItem> Items { get; }

        private IMvxCommand Show<TViewModel>(object parameters = null) where TViewModel : IMvxViewModel
        {
            return new MvxCommand(() => ShowViewModel<TViewModel>(parameters));
        }

        private MoreViewItem ShowPage(string assetPath, string title)
        {
            return new MoreViewItem(title, new MvxCommand(() => ShowViewModel<WebViewViewModel>(new { url = _assetService.GetFileUrlForAssetAtPath(assetPath), title })));
        }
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
    public enum InfoTopic
    {
        Headache,
        App,
        MedicalDisclaimer,
        QuickTestResult
    }

    /// <summary>
    /// Sections of information texts on a topic, each a header and a text with bold and link parts;
    /// for the quick test's result, which question types the answers fit.
    /// </summary>
    public class InfoViewModel : BaseViewModel
    {
        private static readonly Dictionary<InfoTopic, string[]> Texts = new Dictionary<InfoTopic, string[]>
        {
            [InfoTopic.Headache] = new[] { "Kopfschmerzen",
                "Migräne", "Anfallsartig, oft einseitig und pochend, 4 bis 72 Stunden lang, häufig mit [b]Übelkeit[/b] und Licht- oder Lärmempfindlichkeit.",
                "Spannungskopfschmerz", "Beidseitig und drückend, leicht bis mittelstark; Bewegung macht ihn nicht schlimmer.",
                "Zu viele Schmerzmittel", "Wer an mehr als 10 Tagen im Monat Schmerzmittel nimmt, kann davon selbst Kopfschmerzen bekommen." },
            [InfoTopic.App] = new[] { "Über die App",
                "Tagebuch", "Tragen Sie Kopfschmerzen und Medikamente ein; die [b]Auswertung[/b] zeigt den Verlauf.",
                "Ihre Daten", "Ihre Einträge bleiben auf Ihrem Gerät, siehe [link=file:///android_asset/privacy-de.html]Datenschutz[/link]." },
            [InfoTopic.MedicalDisclaimer] = new[] { "Medizinischer Hinweis",
                "Keine Diagnose", "Die App ersetzt keine ärztliche Beratung. Bei neuen, sehr starken oder veränderten Kopfschmerzen fragen Sie bitte Ihre Ärztin oder Ihren Arzt." }
        };

        public IList<NMListSectionViewItem<BaseViewItem, HeaderViewItem>> Sections { get; private set; }

        public override IMvxCommand ShowInfoTextCommand => _showInfoTextCommand;
        private IMvxCommand _showInfoTextCommand;

        /// <summary>
        /// fittingTypes: the quick test's question types the answers fit, comma separated.
        /// </summary>
        public virtual void Init(InfoTopic topic, string fittingTypes)
        {
            var texts = topic != InfoTopic.QuickTestResult ? Texts[topic]
                : new[] { "Ergebnis" }.Concat(QuickTestViewModel.Types.SelectMany((type, i) => new[] { type.Title,
                    (fittingTypes ?? "").Split(',').Contains(((QuickTestQuestionType)i).ToString())
                        ? "Ihre Antworten passen dazu. Sprechen Sie mit Ihrer Ärztin oder Ihrem Arzt darüber."
                        : "Ihre Antworten sprechen eher nicht dafür." })).ToArray();
            if (topic == InfoTopic.QuickTestResult)
            {
                _showInfoTextCommand = new MvxCommand(() => ShowViewModel<MedicalDisclaimerViewModel>());
            }

            Title = texts[0];
            Sections = Enumerable.Range(0, texts.Length / 2).Select(i => new NMListSectionViewItem<BaseViewItem, HeaderViewItem>(new[] { new TextViewItem { Text = texts[2 * i + 2] } })
            {
                Header = new TitleTextIconHeaderViewItem { Title = texts[2 * i + 1] }
            }).ToList();
        }
    }

    /// <summary>
    /// The medical disclaimer, shown as an info text.
    /// </summary>
    public class MedicalDisclaimerViewModel : InfoViewModel
    {
        public override void Init(InfoTopic topic, string fittingTypes)
        {
            base.Init(InfoTopic.MedicalDisclaimer, null);
        }
    }
    #endregion

    #region RelaxationExerciseViewModel
    /// <summary>
    /// Plays, pauses and stops the exercise's audio; the screen stays on while it plays, and
    /// leaving the screen stops it.
    /// </summary>
    public class RelaxationExerciseViewModel : BaseViewModel
    {
        private const string AudioFile = "relaxation_exercise.wav";
        private readonly INMAudioPlayerService _audioPlayer;
        private readonly INMDeviceScreenAutoLockService _autoLockService;
        private bool _isLoaded;
        private bool _isStarted;

        public RelaxationExerciseViewModel(INMAudioPlayerService audioPlayer, INMDeviceScreenAutoLockService autoLockService)
        {
            _audioPlayer = audioPlayer;
            _autoLockService = autoLockService;
            Title = "Entspannungsübung";
            PlayCommand = new MvxCommand(Play);
            PauseCommand = new MvxCommand(() =>
            {
                if (_audioPlayer.IsPlaying)
                    _audioPlayer.PausePlayback();
                Update();
            });
            StopCommand = new MvxCommand(Stop);
        }

        public IMvxCommand PlayCommand { get; }
        public IMvxCommand PauseCommand { get; }
        public IMvxCommand StopCommand { get; }

        public string State => _audioPlayer.IsPlaying ? "Läuft" : _isStarted ? "Pausiert" : "Gestoppt";

        public override void OnViewModelWillDisappear()
        {
            base.OnViewModelWillDisappear();
            Stop();
        }

        private void Play()
        {
            if (!_isLoaded)
            {
                _audioPlayer.LoadAudioFile(AudioFile);
                _isLoaded = true;
            }
            if (!_audioPlayer.IsPlaying)
                _audioPlayer.StartPlayback();
            _isStarted = true;
            Update();
        }

        private void Stop()
        {
            if (_isStarted)
                _audioPlayer.StopPlayback();
            _isStarted = false;
            Update();
        }

        private void Update()
        {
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
