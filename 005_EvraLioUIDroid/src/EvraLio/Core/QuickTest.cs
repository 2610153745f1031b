using System.Collections.Generic;
using System.Linq;
using MvvmCross.Core.ViewModels;
using QuasaDex.Core.Core;

namespace EvraLio.Core
{
    public enum QuickTestQuestionType
    {
        Migraine,
        TensionHeadache,
        MedicationOveruse
    }

    #region QuickTestViewModel
    /// <summary>
    /// Yes/no questions, one question type after the other; a type fits when most of its questions
    /// are answered yes. The result is shown as an info text.
    /// </summary>
    public class QuickTestViewModel : BaseViewModel
    {
        public static readonly (string Title, string[] Questions)[] Types =
        {
            ("Migräne", new[] { "Sind Ihre Kopfschmerzen oft einseitig?", "Ist der Schmerz pochend?", "Wird er bei Bewegung schlimmer?", "Ist Ihnen dabei übel?" }),
            ("Spannungskopfschmerz", new[] { "Sind Ihre Kopfschmerzen beidseitig?", "Ist der Schmerz drückend?", "Können Sie dabei Ihren Alltag meist weiterführen?" }),
            ("Kopfschmerz durch Schmerzmittel", new[] { "Nehmen Sie an mehr als 10 Tagen im Monat Schmerzmittel?", "Haben Ihre Kopfschmerztage zugenommen?" })
        };

        private readonly YesNoUndefined[][] _answers = Types.Select(type => new YesNoUndefined[type.Questions.Length]).ToArray();

        public QuickTestViewModel()
        {
            Title = "Schnelltest";
            ShowInfoTextCommand = new MvxCommand(() => ShowViewModel<MedicalDisclaimerViewModel>());
            ShowQuestions(QuickTestQuestionType.Migraine);
        }

        public override IMvxCommand ShowInfoTextCommand { get; }

        private QuickTestQuestionType _selectedQuestionType;
        public QuickTestQuestionType SelectedQuestionType
        {
            get { return _selectedQuestionType; }
            private set { SetProperty(ref _selectedQuestionType, value); }
        }

        private IList<NMListSectionViewItem<BaseViewItem, HeaderViewItem, BaseViewItem>> _sections;
        public IList<NMListSectionViewItem<BaseViewItem, HeaderViewItem, BaseViewItem>> Sections
        {
            get { return _sections; }
            private set { SetProperty(ref _sections, value); }
        }

        private void ShowQuestions(QuickTestQuestionType type)
        {
            var index = (int)type;
            var isLast = index == Types.Length - 1;
            var answers = _answers[index];
            Sections = new[]
            {
                new NMListSectionViewItem<BaseViewItem, HeaderViewItem, BaseViewItem>(Types[index].Questions.Select((question, i) => new YesNoQuestionViewItem(question, answer => answers[i] = answer)))
                {
                    Header = new TitleTextIconHeaderViewItem { Title = Types[index].Title, Text = $"Teil {index + 1} von {Types.Length}" },
                    Footer = new OkayButtonViewItem
                    {
                        Title = isLast ? "Auswerten" : "Weiter",
                        Command = new MvxCommand(() =>
                        {
                            if (isLast)
                                ShowResult();
                            else
                                ShowQuestions(type + 1);
                        })
                    }
                }
            };
            SelectedQuestionType = type;
        }

        private void ShowResult()
        {
            var fittingTypes = Enumerable.Range(0, Types.Length).Where(i => 2 * _answers[i].Count(a => a == YesNoUndefined.Yes) > _answers[i].Length);
            ShowViewModel<InfoViewModel>(new { topic = InfoTopic.QuickTestResult, fittingTypes = string.Join(",", fittingTypes.Select(i => (QuickTestQuestionType)i)) });
        }
    }
    #endregion
}
