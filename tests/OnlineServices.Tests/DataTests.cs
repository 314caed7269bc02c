/*
 * Tests DBRepository against real SQLite files in a temporary folder. Each test first points the
 * "DBPath" preference, or the EXTERNAL_STORAGE or HOME environment variables, at files it has just
 * made. It then calls the repository and checks the strings, numbers and fields it gives back.
 * Preferences and environment variables are shared by the whole process and outlive a test, so
 * each test sets itself everything the repository will read.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Preferences;
using OnlineServices.ORM;
using SQLite;
using Xunit;

// Default preferences and the main thread are one per process, as on a device.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OnlineServices.Tests
{
    public class DataTests
    {
        readonly DBRepository dbr = new DBRepository();
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own empty folder.
        /// </summary>
        readonly string folder = Directory.CreateTempSubdirectory().FullName;

        /// <summary>
        /// This is the same in-memory store the repository reads, so a value set here is what the
        /// repository's next call sees.
        /// </summary>
        internal static ISharedPreferences Preferences => PreferenceManager.GetDefaultSharedPreferences(Application.Context);

        internal static void SetPreference(string key, string value)
        {
            ISharedPreferencesEditor editor = Preferences.Edit();
            editor.PutString(key, value);
            editor.Apply();
        }

        /// <summary>
        /// Points "DBPath" at a question database built from the app's own row classes.
        /// </summary>
        SQLiteConnection QuestionDb()
        {
            string path = Path.Combine(folder, "questions.db3");
            SQLiteConnection conn = new SQLiteConnection(path);
            conn.CreateTable<QuestionAns>();
            conn.CreateTable<AptiQuesAns>();
            conn.CreateTable<AptiResultData>();
            // Subject 1 holds questions 3, 5 and 8, with gaps, so stepping to the next or previous
            // question has to skip numbers. Subject 2's question 4 lies between them and must not
            // be picked up.
            foreach (int no in new[] { 3, 5, 8 })
                conn.Insert(new QuestionAns { SubId = 1, QNo = no, Ques = "Q" + no, Ans = "A" + no });
            conn.Insert(new QuestionAns { SubId = 2, QNo = 4, Ques = "Other", Ans = "Other" });
            conn.Insert(new AptiQuesAns { QueNo = 7, Ques = "2+2?", CorrAns = 2, ans1data = "3", ans2data = "4", ans3data = "5", ans4data = "6" });
            // The connection is returned still open, so Scores can add result rows through it; the
            // other tests dispose it at once.
            SetPreference("DBPath", path);
            return conn;
        }

        [Fact]
        public void SetupDB_CopiesAssetAndRecordsPath()
        {
            Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", folder);
            // The test expects SetupDB to copy the Assets database into the EXTERNAL_STORAGE
            // folder, answer "True" and record the copy's path under "OnDBPath".
            Assert.Equal("True", dbr.SetupDB());
            string copy = Path.Combine(folder, "ServicePELBERA.db3");
            Assert.Equal(copy, Preferences.GetString("OnDBPath", null));
            Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Assets", "ServicePELBERA.db3")), File.ReadAllBytes(copy));

            string missing = Path.Combine(folder, "missing");
            Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", missing);
            // The folder is never created, so the test expects "False", yet the path is still
            // stored under "OnDBPath".
            Assert.Equal("False", dbr.SetupDB());
            Assert.Equal(Path.Combine(missing, "ServicePELBERA.db3"), Preferences.GetString("OnDBPath", null));
            // Cleared so that later tests fall back to the temporary "sdcard" folder.
            Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", null);
        }

        [Fact]
        public void CreateDbAndCreatetable_MakeSysConfInDocumentsFolder()
        {
            string home = Environment.GetEnvironmentVariable("HOME");
            Environment.SetEnvironmentVariable("HOME", folder);
            // .NET on Linux keeps the personal folder at $HOME/Documents.
            string personal = Directory.CreateDirectory(Path.Combine(folder, "Documents")).FullName;
            dbr.CreateDb();
            dbr.Createtable();
            // HOME is restored before the assertion, so a failing check does not leave HOME
            // pointing into the temporary folder.
            Environment.SetEnvironmentVariable("HOME", home);
            using (SQLiteConnection conn = new SQLiteConnection(Path.Combine(personal, "Renlatec.db3")))
                Assert.Contains("_SrNo", conn.GetTableInfo("SysConf").Select(c => c.Name));
        }

        [Fact]
        public void GetQuestionAns_FillsFieldsOrFailsLeavingThem()
        {
            QuestionDb().Dispose();
            Assert.Equal("Success", dbr.GetQuestionAns(1, 5));
            Assert.Equal(("Q5", "A5"), (dbr.QuestionData, dbr.AnswerData));
            // Subject 2 has no question 5, so the test expects "Fail", and the fields keep Q5/A5
            // from the call before.
            Assert.Equal("Fail", dbr.GetQuestionAns(2, 5));
            Assert.Equal(("Q5", "A5"), (dbr.QuestionData, dbr.AnswerData));
        }

        [Fact]
        public void NextAndPreviousQuestion_StayInSubjectWithZeroAtEnds()
        {
            QuestionDb().Dispose();
            // Traced: after 3 in subject 1 comes 5, and subject 2's 4 is skipped. After 8 nothing
            // follows, so the result is 0; likewise before 3.
            Assert.Equal(5, dbr.GetNextQuestion(1, 3));
            Assert.Equal(0, dbr.GetNextQuestion(1, 8));
            Assert.Equal(3, dbr.GetPreviousQuestion(1, 5));
            Assert.Equal(0, dbr.GetPreviousQuestion(1, 3));

            // The file has no tables. Both calls are expected to hand back the number they were
            // given, 5, rather than 0.
            SetPreference("DBPath", Path.Combine(folder, "empty.db3"));
            Assert.Equal(5, dbr.GetNextQuestion(1, 5));
            Assert.Equal(5, dbr.GetPreviousQuestion(1, 5));
        }

        [Fact]
        public void GetAptiQuestionAns_FillsQuestionAndAnswers()
        {
            QuestionDb().Dispose();
            Assert.Equal("Success", dbr.GetAptiQuestionAns(7));
            Assert.Equal((7, "2+2?", 2), (dbr.AptiQueNo, dbr.AptiQues, dbr.AptiCorrAns));
            Assert.Equal(new[] { "3", "4", "5", "6" }, new[] { dbr.AptiAns1Data, dbr.AptiAns2Data, dbr.AptiAns3Data, dbr.AptiAns4Data });
        }

        [Fact]
        public void AptiAnswers_AreRecordedUpdatedReadAndCleared()
        {
            QuestionDb().Dispose();
            Assert.Equal(0, dbr.IsFoundQuestion(7));
            Assert.Equal("Success", dbr.InsertAptiAnswer(7, 3, 0));
            Assert.Equal(1, dbr.IsFoundQuestion(7));
            Assert.Equal(3, dbr.GetSolvedQuestion(7));
            // The answer recorded as 3 is replaced by 2. Question 8 was never answered, so it
            // reads as 0.
            Assert.Equal("Updated", dbr.UpdateAptiAnswer(7, 2, 1));
            Assert.Equal(2, dbr.GetSolvedQuestion(7));
            Assert.Equal(0, dbr.GetSolvedQuestion(8));
            // After the refresh, question 7 is counted as not found again.
            dbr.refreshAptiData();
            Assert.Equal(0, dbr.IsFoundQuestion(7));
        }

        [Fact]
        public void Scores_CountCorrectWrongAndUnanswered()
        {
            using (SQLiteConnection conn = QuestionDb())
            {
                conn.Insert(new AptiResultData { QueNo = 1, GivenAnsNo = 2, IsCorrect = 1 });
                conn.Insert(new AptiResultData { QueNo = 2, GivenAnsNo = 4, IsCorrect = 1 });
                conn.Insert(new AptiResultData { QueNo = 3, GivenAnsNo = 3, IsCorrect = 0 });
                // In total there are two correct rows, one wrong answer (given 3) and one
                // unanswered row (given 0). So the expected counts are 2 marks, 1 wrong and 1 not
                // answered.
                conn.Insert(new AptiResultData { QueNo = 4, GivenAnsNo = 0, IsCorrect = 0 });
            }
            Assert.Equal(2, dbr.ObtainMarks(1));
            Assert.Equal(1, dbr.WrongAnswers(0));
            Assert.Equal(1, dbr.NotAnswered(0));
        }
    }
}
