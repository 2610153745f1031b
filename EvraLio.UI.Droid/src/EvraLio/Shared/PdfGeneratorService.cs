/*
 * Builds a PDF report of headache and medication entries and writes it to the app's file store.
 * GeneratePdf does the work on a background task. It first draws one page holding a headache
 * table, where a totals row follows each entry that closes a 30-day range. It then draws
 * medication tables of 26 rows per page. Every row is a PdfRow of PdfColumns. An enum answer
 * becomes one column per enum member, with "X" in the chosen member's cell, so data rows must keep
 * the column order of the header rows built in Constants. CreateDocumentTitle draws each page
 * title and returns the y position at which that page's table starts.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xfinium.Pdf;
using Xfinium.Pdf.Graphics;
using Xfinium.Pdf.Graphics.Text;
using EvraLio.Core;
using QuasaDex.Resources.Core;
using MvvmCross.Platform;
using MvvmCross.Plugins.File;
using System.Collections.Generic;
using System.Resources;

namespace EvraLio.Shared
{
    public class PdfGeneratorService : IPdfGeneratorService
    {
        /// <summary>
        /// Length in days of each range that a summary row totals. Ranges are counted in whole days
        /// from the date of the last headache entry.
        /// </summary>
        private const int NumberOfDaysToAddHeadacheSummary = 30;

        /// <summary>
        /// Number of data rows put into each medication table; the two header rows are extra.
        /// </summary>
        private const int MedicationEntryRowsPerPage = 26;

        private const double PageMargin = 36.000054999999996; // 0.5 Inch

        /// <summary>
        /// Used both as the x offset of titles and as the title font size in points.
        /// </summary>
        private const double DefaultMargin = 10;

        /// <summary>
        /// Points per millimetre (72 / 25.4).
        /// </summary>
        private const double MMtoPT = 2.83465;

        /// <summary>
        /// Names of the "no answer" enum members. MapEnumToColumn skips any member whose name is in
        /// this list, so those members get no column.
        /// </summary>
        private readonly IList<string> DefaultIgnoredValues;

        public PdfGeneratorService()
        {
            DefaultIgnoredValues = new List<string> { HeadacheLevel.Undefined.ToString(), HeadachePainArea.None.ToString(), HeadachePainDescription.None.ToString(), YesNoUndefined.Undefined.ToString(), YesNoUnsureUndefined.Undefined.ToString() };
        }

        /// <summary>
        /// Returns the native path of the written file. The headache page is always created first,
        /// followed by the medication pages, even when both lists are empty.
        /// </summary>
        public Task<string> GeneratePdf(string filename, string title, IList<HeadacheEntry> headacheEntries, IList<MedicationEntry> medicationEntries)
        {
            return Task.Run(() =>
            {
                var document = new PdfFixedDocument();

                CreateDocumentPageForHeadacheEntries(document, title, headacheEntries, medicationEntries);

                CreateDocumentPageForMedicationEntries(document, title, medicationEntries);

                var fileStore = Mvx.Resolve<IMvxFileStore>();
                // WriteFile hands its stream to document.Save, so the PDF is written straight into
                // the file named by filename.
                fileStore.WriteFile(filename, document.Save);

                return fileStore.NativePath(filename);
            });
        }

        /// <summary>
        /// Draws the single headache page. Each entry row is followed by a totals row whenever the
        /// entry is the last one in its 30-day range.
        /// </summary>
        private void CreateDocumentPageForHeadacheEntries(PdfFixedDocument document, string pageTitle, IList<HeadacheEntry> headacheEntries, IList<MedicationEntry> medicationEntries)
        {
            var page = AddPage(document);

            var topMargin = CreateDocumentTitle(page, pageTitle, PageMargin);

            // An empty list gets a message one page margin below the title instead of a table.
            if (headacheEntries.Count == 0)
            {
                CreateDocumentTitle(page, NMResources.GetString("PdfGeneratorServiceEmptyHeadacheList"), topMargin + PageMargin);
            }
            else
            {
                // The last element's date is the base for all range offsets. Ranges are only
                // contiguous in the table when the list is ordered by date.
                var earliestEntryDate = headacheEntries[headacheEntries.Count - 1].Date;

                var headacheEntryRows = new List<PdfRow>();

                for (int index = 0; index < headacheEntries.Count; index++)
                {
                    var headacheEntry = headacheEntries[index];
                    headacheEntryRows.Add(MapHeadacheEntryToRow(headacheEntry, medicationEntries));

                    // TimeSpan.Days drops partial days. For example, an entry 45.5 days after the
                    // base has offset 45 and range 45 / 30 = 1.
                    var daysOffset = (headacheEntry.Date - earliestEntryDate).Days;
                    var numberOfRangesPassed = daysOffset / NumberOfDaysToAddHeadacheSummary;

                    // True when this entry is the last one, or when the next entry falls into a
                    // different range. For example, offsets 65, 40, 35, 10, 0 give ranges 2, 1, 1,
                    // 0, 0, so totals rows follow the entries at indexes 0, 2 and 4.
                    var notInDateRange =
                        index == headacheEntries.Count - 1 ||
                        (headacheEntries[index + 1].Date - earliestEntryDate).Days / NumberOfDaysToAddHeadacheSummary != numberOfRangesPassed;
                    if (notInDateRange)
                    {
                        // Scans the whole list again, so the totals count every entry in the
                        // range, not only the adjacent rows just written.
                        var headaches = headacheEntries.Where(item =>
                        {
                            // With range 1, this keeps entries from 30 days after the earliest
                            // entry up to, not including, 60 days after it: the entries whose
                            // whole-day offset above is 30..59, so no entry falls into two ranges.
                            var passesThreshold = item.Date >= earliestEntryDate.AddDays(NumberOfDaysToAddHeadacheSummary * numberOfRangesPassed);
                            var notIsNext = item.Date < earliestEntryDate.AddDays(NumberOfDaysToAddHeadacheSummary * (numberOfRangesPassed + 1));
                            return passesThreshold && notIsNext;
                        }).ToList();

                        var totalsRow = CreateSummaryRow(headaches, medicationEntries);
                        headacheEntryRows.Add(totalsRow);
                    }
                }

                // All entry rows and totals rows go into one table on this page, starting just
                // below the title.
                var table = new PdfTable(page, Constants.HeadacheEntryHeaderRows, headacheEntryRows, new Position(PageMargin, topMargin));

                table.Draw();
            }
        }

        /// <summary>
        /// One answer-width cell holding a count, with the same wheat background as the rest of the
        /// summary row.
        /// </summary>
        private PdfColumn MapTitleToTotalColumn(string content)
        {
            return new PdfColumn
            {
                Content = content,
                Width = Constants.DefaultAnswerCellWidth,
                Height = Constants.DefaultAnswerCellHeight,
                TextAlignment = TextAlignment.Center,
                TopLineColor = PdfRgbColor.Black,
                BottomLineColor = PdfRgbColor.Black,
                Background = PdfRgbColor.Wheat
            };
        }

        /// <summary>
        /// Splits the medication rows into tables of MedicationEntryRowsPerPage rows. Each table
        /// gets a new page with the title repeated.
        /// </summary>
        private void CreateDocumentPageForMedicationEntries(PdfFixedDocument document, string pageTitle, IList<MedicationEntry> medicationEntries)
        {
            var page = AddPage(document);

            var topMargin = CreateDocumentTitle(page, pageTitle, PageMargin);

            // Each entry expands to one row per medication. An entry with a null MedicationsList
            // adds no rows.
            var medicationEntryRows = medicationEntries.SelectMany(medicationEntry =>
            {
                return MapMedicationEntryToRows(medicationEntry);
            }).ToList();

            // The check is on rows rather than entries, so a list whose entries have no
            // medications also shows the empty message.
            if (medicationEntryRows.Count == 0)
            {
                CreateDocumentTitle(page, NMResources.GetString("PdfGeneratorServiceEmptyMedicationsList"), topMargin + PageMargin);
            }
            else
            {
                // For example, 60 rows give tables starting at indexes 0, 26 and 52, holding 26,
                // 26 and 8 rows.
                for (int index = 0; index < medicationEntryRows.Count; index += MedicationEntryRowsPerPage)
                {
                    // The first table reuses the page created above; each later table gets its own
                    // page.
                    if (index > 0)
                    {
                        page = AddPage(document);
                        topMargin = CreateDocumentTitle(page, pageTitle, PageMargin);
                    }

                    // Math.Min trims the final range to the rows that remain, which keeps GetRange
                    // in bounds.
                    var medicationEntriesForPage = medicationEntryRows.GetRange(index, Math.Min(medicationEntryRows.Count - index, MedicationEntryRowsPerPage));

                    var table = new PdfTable(page, Constants.MedicationEntryHeaderRows, medicationEntriesForPage, new Position(PageMargin, topMargin));

                    table.Draw();
                }
            }
        }

        /// <summary>
        /// Draws the title centred in a box that starts at x = 10 and is as wide as the page. It
        /// returns the y position below the wrapped text.
        /// </summary>
        private double CreateDocumentTitle(
        PdfPage page, string title, double topMargin = PageMargin)
        {
            double yPosition = topMargin;

            PdfStringAppearanceOptions stringAppearanceOption = new PdfStringAppearanceOptions();
            stringAppearanceOption.Brush = new PdfBrush();
            // The font size is DefaultMargin, which is 10 points.
            stringAppearanceOption.Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, DefaultMargin);

            PdfStringLayoutOptions layoutOption = new PdfStringLayoutOptions();
            layoutOption.HorizontalAlign = PdfStringHorizontalAlign.Center;
            layoutOption.X = DefaultMargin;
            layoutOption.Y = yPosition;
            layoutOption.Width = page.Width;

            page.Graphics.DrawString(
                title, stringAppearanceOption, layoutOption);

            // Adds the height of the wrapped title plus a 0.18 inch gap of 12.96 points. For
            // example, a start of 36 with one line of height h returns 36 + h + 12.96.
            yPosition += PdfTextEngine.GetStringHeight(title, stringAppearanceOption.Font, layoutOption.Width) + 0.18.InchesToPoints();

            return yPosition;
        }

        /// <summary>
        /// The column order here must match HeadacheEntryHeaderRows: date, time, level, area,
        /// description, five answer groups, then medication.
        /// </summary>
        private PdfRow MapHeadacheEntryToRow(HeadacheEntry headacheEntry, IList<MedicationEntry> medicationEntries)
        {
            var headacheEntryRow = new PdfRow
            {
                Columns = new List<PdfColumn>()
            };
            // Shows the From and Until dates on two lines, formatted with resource strings and the
            // current UI culture.
            var dateColumn = new PdfColumn
            {
                Content = (headacheEntry.From.ToString(NMResources.GetString("PdfGeneratorServiceColumnFormatDateTimeDate"), System.Threading.Thread.CurrentThread.CurrentUICulture) + "-\n" + headacheEntry.Until.ToString(NMResources.GetString("PdfGeneratorServiceColumnFormatDateTimeDate"), System.Threading.Thread.CurrentThread.CurrentUICulture)),
                Width = Constants.DateColumnSize.Width,
                Height = Constants.DateColumnSize.Height
            };
            var timeOfDayColumn = new PdfColumn
            {
                Content = (headacheEntry.From.ToString(NMResources.GetString("PdfGeneratorServiceColumnFormatTimeOfDay"), System.Threading.Thread.CurrentThread.CurrentUICulture) + "-" + headacheEntry.Until.ToString(NMResources.GetString("PdfGeneratorServiceColumnFormatTimeOfDay"), System.Threading.Thread.CurrentThread.CurrentUICulture)),
                Width = Constants.DateColumnSize.Width * 1.25,
                Height = Constants.DateColumnSize.Height,
                TextAlignment = TextAlignment.Center
            };
            headacheEntryRow.Columns.Add(dateColumn);
            headacheEntryRow.Columns.Add(timeOfDayColumn);

            var columns = headacheEntryRow.Columns as List<PdfColumn>;
            // DefaultIgnoredValues also holds the string "None", which comes from the other enums.
            // Passing only Undefined keeps a column for HeadacheLevel.None, under the header
            // option "keine".
            columns.AddRange(MapEnumToColumn(headacheEntry.Level, new List<string> { HeadacheLevel.Undefined.ToString() }));
            columns.AddRange(MapEnumToColumn(headacheEntry.Area));
            columns.AddRange(MapEnumToColumn(headacheEntry.PainDescription));
            columns.AddRange(MapEnumToColumn(headacheEntry.DidActivityWorsenTheHeadache));
            columns.AddRange(MapEnumToColumn(headacheEntry.DidNauseaOrVomitingOccur));
            columns.AddRange(MapEnumToColumn(headacheEntry.DidHeadacheAccompaniedByPhotoSensitivity));
            columns.AddRange(MapEnumToColumn(headacheEntry.DidHeadacheAccompaniedByNoiseSensitivity));
            columns.AddRange(MapEnumToColumn(headacheEntry.DidAuraSymptomsOccur));
            // This answer is not stored on the entry; it is derived from the medication entries.
            columns.AddRange(MapEnumToColumn(DoesHeadacheTimeFrameIncludeMedicationEntry(headacheEntry, medicationEntries)));

            return headacheEntryRow;
        }

        /// <summary>
        /// Gives one row per medication. The entry's date appears only on the first row, and black
        /// lines bound the group at the top of the first row and the bottom of the last row, while
        /// lines inside the group are light grey.
        /// </summary>
        private IList<PdfRow> MapMedicationEntryToRows(MedicationEntry medicationEntry)
        {
            var medicationEntryRows = new List<PdfRow>();
            
            if (medicationEntry.MedicationsList != null)
            {
                // Create a table row for each medication as it might have different names
                var medicationsCount = medicationEntry.MedicationsList.Count;

                for (int medicationIndex = 0; medicationIndex < medicationsCount; medicationIndex++)
                {
                    var medication = medicationEntry.MedicationsList[medicationIndex];

                    var medicationEntryRow = new PdfRow
                    {
                        Columns = new List<PdfColumn>()
                    };
                    var lastEntry = medicationIndex == medicationsCount - 1;
                    var dateColumn = new PdfColumn
                    {
                        Content = medicationIndex == 0 ? (medicationEntry.Date.ToString(NMResources.GetString("PdfGeneratorServiceColumnFormatDateTimeDate"), System.Threading.Thread.CurrentThread.CurrentUICulture) ?? "") : string.Empty,
                        Width = Constants.DateColumnSize.Width,
                        Height = Constants.DateColumnSize.Height,
                        ShouldDrawTopLine = medicationIndex == 0,
                        ShouldDrawBottomLine = lastEntry,
                    };
                    medicationEntryRow.Columns.Add(dateColumn);

                    PdfColor topLineColor = PdfRgbColor.Black;
                    if (medicationIndex > 0)
                    {
                        topLineColor = PdfRgbColor.LightGray;
                    }

                    PdfColor bottomLineColor = PdfRgbColor.Black;
                    if (!lastEntry)
                    {
                        bottomLineColor = PdfRgbColor.LightGray;
                    }

                    var columns = medicationEntryRow.Columns as List<PdfColumn>;
                    // Widths of 2, 4 and 10 answer cells match the "Uhrzeit", "Medikament" and
                    // "Bemerkungen" header widths.
                    columns.Add(CreateColumn(medication.MedicationTimeOfDay.ToString(NMResources.GetString("PdfGeneratorServiceColumnFormatTimeOfDay")), 2, topLineColor, bottomLineColor));
                    columns.Add(CreateColumn(medication.Name, 4, topLineColor, bottomLineColor));
                    // The header offers three relief options, so columns line up only if exactly
                    // three PainReliefLevel members remain after the ignored names are removed.
                    columns.AddRange(MapEnumToColumn(medication.PainReliefLevel, DefaultIgnoredValues, topLineColor, bottomLineColor));
                    columns.Add(CreateColumn(medication.Comments ?? "", 10, topLineColor, bottomLineColor));

                    medicationEntryRows.Add(medicationEntryRow);
                }
            }

            return medicationEntryRows;
        }

        /// <summary>
        /// Uses DefaultIgnoredValues and leaves both line colours null.
        /// </summary>
        private List<PdfColumn> MapEnumToColumn<T>(T enumValue)
        where T : struct, IConvertible
        {
            return MapEnumToColumn(enumValue, DefaultIgnoredValues);
        }

        /// <summary>
        /// Emits one cell per enum member in Enum.GetValues order, skipping ignored names, and
        /// marks "X" where the member equals enumValue. For example, with two remaining members and
        /// a value equal to the second, it yields "" then "X".
        /// </summary>
        private List<PdfColumn> MapEnumToColumn<T>(
            T enumValue,
            IList<string> ignoreValues = null,
            PdfColor topLineColor = null,
            PdfColor bottomLineColor = null)
                            where T : struct, IConvertible
        {
            var pdfColumns = new List<PdfColumn>();
            // The struct/IConvertible constraint also admits types such as int, so this runtime
            // check returns no columns for any non-enum type.
            if (!typeof(T).IsEnum)
            {
                return pdfColumns;
            }
            foreach (var type in Enum.GetValues(typeof(T)).Cast<T>())
            {
                // Matching is by member name, so a name listed from one enum also hides a member
                // with the same name in another enum.
                if (ignoreValues != null && ignoreValues.Contains(type.ToString()))
                {
                    continue;
                }
                var content = type.Equals(enumValue) ? "X" : "";
                var pdfColumn = new PdfColumn
                {
                    Content = content,
                    Width = Constants.DefaultAnswerCellWidth,
                    Height = Constants.DefaultAnswerCellHeight,
                    TextAlignment = TextAlignment.Center,
                    TopLineColor = topLineColor,
                    BottomLineColor = bottomLineColor
                };
                pdfColumns.Add(pdfColumn);
            }

            return pdfColumns;
        }

        /// <summary>
        /// Every page gets the size from Constants, 595 × 842 points, which is A4.
        /// </summary>
        private PdfPage AddPage(PdfFixedDocument document)
        {
            var page = document.Pages.Add();

            page.Width = Constants.DefaultPageWidth;
            page.Height = Constants.DefaultPageHeight;

            return page;
        }

        /// <summary>
        /// The width is a whole multiple of the answer cell width, and null line colours become
        /// black.
        /// </summary>
        private PdfColumn CreateColumn(string content, int defaultAnswerCellWidthMultiple = 1, PdfColor topLineColor = null, PdfColor bottomLineColor = null)
        {
            if (topLineColor == null)
            {
                topLineColor = PdfRgbColor.Black;
            }

            if (bottomLineColor == null)
            {
                bottomLineColor = PdfRgbColor.Black;
            }

            return new PdfColumn
            {
                Content = content,
                Width = defaultAnswerCellWidthMultiple * Constants.DefaultAnswerCellWidth,
                Height = Constants.DefaultAnswerCellHeight,
                TextAlignment = TextAlignment.Center,
                TopLineColor = topLineColor,
                BottomLineColor = bottomLineColor
            };
        }

        /// <summary>
        /// Yes when any medication entry with at least one medication falls on a calendar day from
        /// the headache's From day to its Until day, inclusive; times are ignored. For example, a
        /// headache from 22:00 on the 3rd to 02:00 on the 4th matches a medication at 09:00 on the
        /// 4th.
        /// </summary>
        private static YesNoUndefined DoesHeadacheTimeFrameIncludeMedicationEntry(HeadacheEntry headacheEntry, IList<MedicationEntry> medicationEntries)
        {
            return medicationEntries.Any(medicationEntry =>
            {
                // A null MedicationsList makes ?.Any() return null, which is not equal to true, so
                // that entry does not count.
                return headacheEntry.From.Date <= medicationEntry.Date.Date && medicationEntry.Date.Date <= headacheEntry.Until.Date && (medicationEntry.MedicationsList?.Any() == true);
            }) ? YesNoUndefined.Yes : YesNoUndefined.No;
        }

        /// <summary>
        /// Counts each answer over the given entries. The cells follow the same column order as
        /// MapHeadacheEntryToRow, so each total sits under its answer column.
        /// </summary>
        private PdfRow CreateSummaryRow(IList<HeadacheEntry> headacheEntries, IList<MedicationEntry> medicationEntries)
        {
			var totalCountRepresentingColumn = new PdfColumn
			{
				Content = "Total",
				Width = Constants.DateColumnSize.Width,
				Height = Constants.DateColumnSize.Height,
				Background = PdfRgbColor.Wheat,
			};

            // The singular or plural label is fixed text and does not come from resources.
            var headachesCountString = headacheEntries.Count == 1 ? $"{headacheEntries.Count} x Kopfschmerz" : $"{headacheEntries.Count} x Kopfschmerzen";

            var headachesCountColumn = new PdfColumn
            {
                Content = headachesCountString,
                Width = Constants.DateColumnSize.Width * 1.25,
                Height = Constants.DateColumnSize.Height,
				Background = PdfRgbColor.Wheat,
				TextAlignment = TextAlignment.Center
            };

            // Counters
            var headacheLevelNoneCount = 0;
            var headacheLevelLowCount = 0;
            var headacheLevelMediumCount = 0;
            var headacheLevelHighCount = 0;

            var headachePainAreaUnilateralCount = 0;
            var headachePainAreaBilateralCount = 0;

            var headachePainDescriptionStabbingCount = 0;
            var headachePainDescriptionHurtingCount = 0;

            var didActivityWorsenTheHeadacheYesCount = 0;
            var didActivityWorsenTheHeadacheNoCount = 0;

            var didNauseaOrVomitingOccurYesCount = 0;
            var didNauseaOrVomitingOccurNoCount = 0;

            var didHeadacheAccompaniedByPhotoSensitivityYesCount = 0;
            var didHeadacheAccompaniedByPhotoSensitivityNoCount = 0;

            var didHeadacheAccompaniedByNoiseSensitivityYesCount = 0;
            var didHeadacheAccompaniedByNoiseSensitivityNoCount = 0;

            var didAuraSymptomsOccurYesCount = 0;
            var didAuraSymptomsOccurNoCount = 0;
            var didAuraSymptomsOccurUnsureCount = 0;

            var doesHeadacheTimeFrameIncludeMedicationEntryYesCount = 0;
            var doesHeadacheTimeFrameIncludeMedicationEntryNoCount = 0;

            foreach (var item in headacheEntries)
            {
                // Values with no case, such as Undefined or None for area and description, are
                // counted nowhere, matching the columns that the data rows leave out.
                switch (item.Level)
                {
                    case HeadacheLevel.None:
                        headacheLevelNoneCount++;
                        break;
                    case HeadacheLevel.Low:
                        headacheLevelLowCount++;
                        break;
                    case HeadacheLevel.Medium:
                        headacheLevelMediumCount++;
                        break;
                    case HeadacheLevel.High:
                        headacheLevelHighCount++;
                        break;
                }
                switch (item.Area)
                {
                    case HeadachePainArea.Unilateral:
                        headachePainAreaUnilateralCount++;
                        break;
                    case HeadachePainArea.Bilateral:
                        headachePainAreaBilateralCount++;
                        break;
                }

                switch (item.PainDescription)
                {
                    case HeadachePainDescription.Stabbing:
                        headachePainDescriptionStabbingCount++;
                        break;
                    case HeadachePainDescription.Hurting:
                        headachePainDescriptionHurtingCount++;
                        break;
                }

                switch (item.DidActivityWorsenTheHeadache)
                {
                    case YesNoUndefined.Yes:
                        didActivityWorsenTheHeadacheYesCount++;
                        break;
                    case YesNoUndefined.No:
                        didActivityWorsenTheHeadacheNoCount++;
                        break;
                }

                switch (item.DidNauseaOrVomitingOccur)
                {
                    case YesNoUndefined.Yes:
                        didNauseaOrVomitingOccurYesCount++;
                        break;
                    case YesNoUndefined.No:
                        didNauseaOrVomitingOccurNoCount++;
                        break;
                }
                switch (item.DidHeadacheAccompaniedByPhotoSensitivity)
                {
                    case YesNoUndefined.Yes:
                        didHeadacheAccompaniedByPhotoSensitivityYesCount++;
                        break;
                    case YesNoUndefined.No:
                        didHeadacheAccompaniedByPhotoSensitivityNoCount++;
                        break;
                }

                switch (item.DidHeadacheAccompaniedByNoiseSensitivity)
                {
                    case YesNoUndefined.Yes:
                        didHeadacheAccompaniedByNoiseSensitivityYesCount++;
                        break;
                    case YesNoUndefined.No:
                        didHeadacheAccompaniedByNoiseSensitivityNoCount++;
                        break;
                }
                switch (item.DidAuraSymptomsOccur)
                {
                    case YesNoUnsureUndefined.Yes:
                        didAuraSymptomsOccurYesCount++;
                        break;
                    case YesNoUnsureUndefined.No:
                        didAuraSymptomsOccurNoCount++;
                        break;
                    case YesNoUnsureUndefined.Unsure:
                        didAuraSymptomsOccurUnsureCount++;
                        break;
                }
                // Recomputed for each entry, with the same rule that fills the data row's
                // medication column.
                switch (DoesHeadacheTimeFrameIncludeMedicationEntry(item, medicationEntries))
                {
                    case YesNoUndefined.Yes:
                        doesHeadacheTimeFrameIncludeMedicationEntryYesCount++;
                        break;
                    case YesNoUndefined.No:
                        doesHeadacheTimeFrameIncludeMedicationEntryNoCount++;
                        break;
                }
            }

            var summaryRow = new PdfRow
            {
                Columns = new List<PdfColumn>()
            };
            var columns = summaryRow.Columns as List<PdfColumn>;
            columns.Add(totalCountRepresentingColumn);
            columns.Add(headachesCountColumn);
            // The order of these cells must stay in step with the header options and with
            // MapHeadacheEntryToRow.
            columns.Add(MapTitleToTotalColumn(headacheLevelNoneCount.ToString()));
            columns.Add(MapTitleToTotalColumn(headacheLevelLowCount.ToString()));
            columns.Add(MapTitleToTotalColumn(headacheLevelMediumCount.ToString()));
            columns.Add(MapTitleToTotalColumn(headacheLevelHighCount.ToString()));
            columns.Add(MapTitleToTotalColumn(headachePainAreaUnilateralCount.ToString()));
            columns.Add(MapTitleToTotalColumn(headachePainAreaBilateralCount.ToString()));
            columns.Add(MapTitleToTotalColumn(headachePainDescriptionStabbingCount.ToString()));
            columns.Add(MapTitleToTotalColumn(headachePainDescriptionHurtingCount.ToString()));
            columns.Add(MapTitleToTotalColumn(didActivityWorsenTheHeadacheYesCount.ToString()));
            columns.Add(MapTitleToTotalColumn(didActivityWorsenTheHeadacheNoCount.ToString()));
            columns.Add(MapTitleToTotalColumn(didNauseaOrVomitingOccurYesCount.ToString()));
            columns.Add(MapTitleToTotalColumn(didNauseaOrVomitingOccurNoCount.ToString()));
            columns.Add(MapTitleToTotalColumn(didHeadacheAccompaniedByPhotoSensitivityYesCount.ToString()));
            columns.Add(MapTitleToTotalColumn(didHeadacheAccompaniedByPhotoSensitivityNoCount.ToString()));
            columns.Add(MapTitleToTotalColumn(didHeadacheAccompaniedByNoiseSensitivityYesCount.ToString()));
            columns.Add(MapTitleToTotalColumn(didHeadacheAccompaniedByNoiseSensitivityNoCount.ToString()));
            columns.Add(MapTitleToTotalColumn(didAuraSymptomsOccurYesCount.ToString()));
            columns.Add(MapTitleToTotalColumn(didAuraSymptomsOccurNoCount.ToString()));
            columns.Add(MapTitleToTotalColumn(didAuraSymptomsOccurUnsureCount.ToString()));
            columns.Add(MapTitleToTotalColumn(doesHeadacheTimeFrameIncludeMedicationEntryYesCount.ToString()));
            columns.Add(MapTitleToTotalColumn(doesHeadacheTimeFrameIncludeMedicationEntryNoCount.ToString()));

            return summaryRow;
        }
    }

    /// <summary>
    /// Conversion at 72 points per inch; for example, 0.18 gives 12.96.
    /// </summary>
    static class UnitExtensionMethods
    {
        internal static double InchesToPoints(
            this
            double inches)
        {
            return inches * 72.0;
        }
    }

    /// <summary>
    /// Page and cell sizes, plus the two-row table headers for the headache and medication tables.
    /// </summary>
    public static class Constants
    {
        public static readonly double DefaultPageWidth = 595;

        public static readonly double DefaultPageHeight = 842;

        public static readonly double DefaultAnswerCellWidth = 19;

        public static readonly double DefaultAnswerCellHeight = 20;

        public static readonly double DefaultQuestionCellHeight = 30;

        /// <summary>
        /// Equal to the answer cell width, so each header option sits directly above its answer
        /// cells.
        /// </summary>
        public static readonly double DefaultOptionCellWidth = DefaultAnswerCellWidth;

        /// <summary>
        /// Tall enough for option labels, which are drawn vertically.
        /// </summary>
        public static readonly double DefaultOptionCellHeight = 50;

        public static readonly Size DateColumnSize = new Size(48, 20);

        private static readonly PdfRgbColor _defaultHeaderCellBackground = PdfRgbColor.LightGray;

        /// <summary>
        /// _none marks a free-text column that has no options.
        /// </summary>
        private static readonly string[] _none = { }, _yesNo = { "ja", "nein" };

        /// <summary>
        /// Each tuple holds a question, the width used when it has no options (0 otherwise), and
        /// its options. Static fields initialise in textual order, so the fields read here must
        /// stay declared above this line.
        /// </summary>
        private static IList<PdfRow> _headacheEntryHeaderRows = CreateHeaderRows(("Datum", DateColumnSize.Width, _none), ("Uhrzeit", DateColumnSize.Width * 1.25, _none),
            ("Stärke", 0, new[] { "keine", "leicht", "mittel", "stark" }), ("Ort", 0, new[] { "einseitig", "beidseitig" }), ("Art", 0, new[] { "stechend", "drückend" }),
            ("Schlim- mer bei Aktivität", 0, _yesNo), ("Übelkeit, Erbrechen", 0, _yesNo), ("Licht- empfind- lich", 0, _yesNo), ("Lärm- empfind- lich", 0, _yesNo),
            ("Aura", 0, new[] { "ja", "nein", "unsicher" }), ("Medika- mente", 0, _yesNo));
        /// <summary>
        /// Returns the rows built once into the field, so every table shares the same header row
        /// objects.
        /// </summary>
        public static IList<PdfRow> HeadacheEntryHeaderRows
        {
            get;
            private set;
        } = _headacheEntryHeaderRows;

        private static IList<PdfRow> _medicationEntryHeaderRows = CreateHeaderRows(("Datum", DateColumnSize.Width, _none), ("Uhrzeit", DefaultAnswerCellWidth * 2, _none),
            ("Medikament", DefaultAnswerCellWidth * 4, _none), ("Linderung", 0, new[] { "wenig", "mittel", "gut" }), ("Bemerkungen", DefaultAnswerCellWidth * 10, _none));

        public static IList<PdfRow> MedicationEntryHeaderRows
        {
            get;
            private set;
        } = _medicationEntryHeaderRows;

        // A question row over an option row; a question spans its options, which stand upright.
        private static IList<PdfRow> CreateHeaderRows(params (string Question, double Width, string[] Options)[] questions)
        {
            var rows = new[] { new PdfRow { Columns = new List<PdfColumn>() }, new PdfRow { Columns = new List<PdfColumn>() } };
            foreach (var (question, width, options) in questions)
            {
                // The question cell spans its options. For example, "Stärke" gets 0 + 4 × 19 = 76,
                // and "Datum" gets 48.
                rows[0].Columns.Add(new PdfColumn { Content = question, Width = width + options.Length * DefaultOptionCellWidth, Height = DefaultQuestionCellHeight, TextAlignment = TextAlignment.Center, Background = _defaultHeaderCellBackground });
                // A question without options gets one blank option cell of its own width, which
                // keeps both header rows the same total width.
                foreach (var option in options.Length == 0 ? new[] { "" } : options)
                    rows[1].Columns.Add(new PdfColumn { Content = option, Width = options.Length == 0 ? width : DefaultOptionCellWidth, Height = DefaultOptionCellHeight, Orientation = TextCellOrientation.Vertical, Background = _defaultHeaderCellBackground });
            }
            return rows;
        }
    }
}
