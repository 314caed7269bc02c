/*
 * Database access for the app through sqlite-net, opening a new SQLiteConnection in each method
 * and disposing it before returning. SetupDB copies the bundled ServicePELBERA.db3 asset to
 * external storage and stores that path under the OnDBPath preference, which GetDataJava reads.
 * The question, navigation and aptitude-result methods read the path stored under DBPath instead,
 * with "no" as the fallback. GetQuestionAns and GetAptiQuestionAns return a status string and
 * leave their results in public fields, so callers should read those fields only after "Success".
 * The AptiResult methods insert, update, look up, count and clear answer rows for scoring.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Util;
using SQLite;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Preferences;
using static Android.Support.V7.Widget.RecyclerView;
using System;
using Android.Widget;

namespace OnlineServices.ORM
{
    public class  DBRepository
    {
        public string AppId, loginNm, Mobile, EmpId, mPIN;
        /// <summary>
        /// Filled by GetQuestionAns on success; a failed lookup leaves the earlier values in place.
        /// </summary>
        public string QuestionData, AnswerData;

        /// <summary>
        /// Filled together by GetAptiQuestionAns; on failure they keep the previous question's
        /// values.
        /// </summary>
        public int AptiQueNo;
        public string AptiQues;
        public int AptiCorrAns;
        public string AptiAns1Data;
        public string AptiAns2Data;
        public string AptiAns3Data;
        public string AptiAns4Data;
       
        /// <summary>
        /// Opening the connection creates Renlatec.db3 in the app's personal folder if it does not
        /// exist. The using declaration closes the connection when the method ends.
        /// </summary>
        public void CreateDb()
        {

            var folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal); // Documents folder

            var dbpath = Path.Combine(folder, "Renlatec.db3");

            //creating DB

            using var db = new SQLiteConnection(dbpath);
        }
        /// <summary>
        /// Returns the string "True" or "False" rather than a bool. The preference is written
        /// before the copy is attempted, so OnDBPath holds the path even when the copy fails.
        /// </summary>
        public string SetupDB()
        {
            string status = "";

            string fname = "ServicePELBERA.db3";
            string destinationFile = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.ToString(), fname);

            ISharedPreferencesEditor editor = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).Edit();
            // Remove and PutString go through the same editor, so the applied result is the new
            // path.
            editor.Remove("OnDBPath");
            editor.PutString("OnDBPath", destinationFile);
            editor.Apply();
            try
            {
                // Any earlier copy is deleted so the asset replaces it completely, and the thread
                // then sleeps two seconds. The call therefore blocks at least that long whenever a
                // copy already exists.
                if (File.Exists(destinationFile))
                {
                    File.Delete(destinationFile);
                    System.Threading.Thread.Sleep(2000);
                }
                using (var sourceStream = new BinaryReader(Android.App.Application.Context.Assets.Open(fname)))
                {
                    using (var destinationStream = new BinaryWriter(new FileStream(destinationFile, System.IO.FileMode.Create)))
                    {
                        // Copies in 2048-byte chunks until Read returns 0. A 5000-byte asset is
                        // written as 2048, 2048 and 904 bytes.
                        byte[] buffer = new byte[2048];
                        int bytesRead = 0;
                        while ((bytesRead = sourceStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            destinationStream.Write(buffer, 0, bytesRead);
                        }
                    }
                }
                status = "True";
            }
            catch
            {
                // Any exception from deleting, opening or copying is reported only as "False".
                status = "False";
            }
            return status;
        }

        public void Createtable()
        {
            try
            {
                string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal); // Documents folder
                var dbpath = Path.Combine(folder, "Renlatec.db3");
                using var db = new SQLiteConnection(dbpath);
                // Creates the SysConf table from CreatTbls if it is missing; sqlite-net's
                // CreateTable also adds columns that an existing table lacks. Exceptions are
                // swallowed.
                db.CreateTable<CreatTbls>();
            }
            catch
            {

            }
                
        }
        public string GetQuestionAns(int SubjectId,int QuestionNo)
        {
            string DbPath = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString("DBPath", "no");
            string status = "Fail";           
            try
            {
                using (var conn1 = new SQLiteConnection(DbPath))
                {
                
                    // The arguments fill the ? placeholders in order. FirstOrDefault gives null
                    // when no row matches, so the property read below throws and the catch returns
                    // "Fail".
                    var QueAns = conn1.Query<QuestionAns>("select * from QuesAns where subid= ? and QNo= ? ", SubjectId,QuestionNo).FirstOrDefault();
                    QuestionData = QueAns.Ques;
                    AnswerData = QueAns.Ans;
                    status = "Success";
                }
            }
            catch (Exception ex)
            {
                status = "Fail";
            }
            return status;
        }
        public string GetAptiQuestionAns(int QuestionNo)
        {
            string DbPath = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString("DBPath", "no");
            string status = "Fail";
            try
            {
                using (var conn1 = new SQLiteConnection(DbPath))
                {
                    // Same pattern as GetQuestionAns, keyed only by question number in AptiQues.
                    var QueAns = conn1.Query<AptiQuesAns>("select * from AptiQues where Queno= ? ", QuestionNo).FirstOrDefault();                     
                    AptiQueNo = QueAns.QueNo;
                    AptiQues = QueAns.Ques;
                    AptiCorrAns = QueAns.CorrAns;
                    AptiAns1Data = QueAns.ans1data;
                    AptiAns2Data = QueAns.ans2data;
                    AptiAns3Data = QueAns.ans3data;
                    AptiAns4Data = QueAns.ans4data;
                    status = "Success";
                }
            }
            catch (Exception ex)
            {
                status = "Fail";
            }
            return status;
        }
        public int GetNextQuestion(int SubjectId,int QuestionNo)
        {
            string DbPath = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString("DBPath", "no");
            int NextNo = QuestionNo;
            try
            {
                using (var conn1 = new SQLiteConnection(DbPath))
                {
                    // Takes the smallest QNo above the current one in the same subject, and ifnull
                    // turns "none" into 0. With QNo 1, 2 and 5, current 2 gives 5 and current 5
                    // gives 0. An exception returns the input unchanged.
                    NextNo = conn1.Query<GetNextQuesNo>("select ifnull(min(QNo),0) NextQues from QuesAns where subid= ? and QNo> ? ",SubjectId, QuestionNo).FirstOrDefault().NextQues;
                }
            }
            catch (Exception ex)
            {
                NextNo = QuestionNo;
            }
            return NextNo;
        }
        public int GetPreviousQuestion(int SubjectId, int QuestionNo)
        {
            string DbPath = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString("DBPath", "no");
            int PrevNo = QuestionNo;
            try
            {
                using (var conn1 = new SQLiteConnection(DbPath))
                {
                    // Takes the largest QNo below the current one. With QNo 1, 2 and 5, current 5
                    // gives 2 and current 1 gives 0.
                    PrevNo = conn1.Query<GetPrevQuesNo>("select ifnull(max(QNo),0) PrevQues from QuesAns where subid= ? and QNo< ? ", SubjectId, QuestionNo).FirstOrDefault().PrevQues;
                }
            }
            catch (Exception ex)
            {
                PrevNo = QuestionNo;
            }
            return PrevNo;
        }
        public List<TopicDataStruct> GetDataJava(int TopicNo)
        {
            // Reads OnDBPath, the path SetupDB records, and has no try block, so failures
            // propagate to the caller.
            string DbPath = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString("OnDBPath", "no");
            using SQLiteConnection conn1 = new SQLiteConnection(DbPath);
            List<TopicDataStruct> adapterlist = new List<TopicDataStruct>();
            // sqlite-net turns the Where into a SQL filter on TopicId. Only the title, long
            // description and URL are copied, and a topic with no rows yields an empty list.
            foreach (var item in conn1.Table<Subtopicstbl>().Where(v => v.TopicId == TopicNo))
            {              
                   // Add new item to list adapter
                adapterlist.Add(new TopicDataStruct() { TopicTitledata = item.SubTopicTitle
                       , TopicLongDesc = item.SubTopicDesc, TopicUrlData = item.SubTopicURL });               

            }
            return adapterlist;
        }
        public string InsertAptiAnswer(int QuestionNo, int SubmittedAnswer, int iscorrect)
        {
            string status = "";
            string DbPath = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString("DBPath", "no");
            try
            {
                using var conn1 = new SQLiteConnection(DbPath);
                AptiResultData item = new AptiResultData();
                item.QueNo = QuestionNo;
                item.GivenAnsNo = SubmittedAnswer;
                item.IsCorrect = iscorrect;
                // Adds a row without checking for an existing one for the same question;
                // IsFoundQuestion reports whether one exists.
                conn1.Insert(item);
                status = "Success";
            }
            catch (Exception ex)
            {
                status = "Fail";
            }

            return status;
        }
        public string UpdateAptiAnswer(int QueNoToUpdate, int AnswertoUpdate, int Iscorrect)
        {
            string status = "";
            
            string DbPath = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString("DBPath", "no");
            using SQLiteConnection conn1 = new SQLiteConnection(DbPath);
            try
            {
                // Updates every row with that QueNo. Matching no rows does not throw, so the
                // result is still "Updated".
                conn1.Execute("update AptiResult  set GivenAnsNo = ?, IsCorrect= ? where QueNo= ? "
                    , AnswertoUpdate, Iscorrect, QueNoToUpdate);
                status = "Updated";
            }
            catch (Exception ex)
            {
                status = "Fail";
            }
            return status;

        }

        public int IsFoundQuestion(int QuestionNo)
        {
            string DbPath = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString("DBPath", "no");
            int CountDat = 0;
            using SQLiteConnection conn1 = new SQLiteConnection(DbPath);
            try
            {


                 // Returns the number of rows for the question, or 0 if the query fails.
                 CountDat = conn1.ExecuteScalar<int>("select count(*) from AptiResult where QueNo= ? ", QuestionNo);
            }
            catch
            {
                CountDat = 0;
            }
            return CountDat;
        }

        public int GetSolvedQuestion(int QuestionNo)
        {
            string DbPath = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString("DBPath", "no");
            int CountDat = 0;
            using SQLiteConnection conn1 = new SQLiteConnection(DbPath);
            // Returns GivenAnsNo from the last matching row enumerated, or 0 when the question has
            // no row.
            foreach (var item in conn1.Table<AptiResultData>().Where(v => v.QueNo == QuestionNo))
            {
                if (item.QueNo == QuestionNo)
                {
                    CountDat = item.GivenAnsNo;
                }
                else
                {
                    CountDat = 0;
                }

            }
            return CountDat;
        }
        public void refreshAptiData()
        {
            string DbPath = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString("DBPath", "no");
            using SQLiteConnection conn1 = new SQLiteConnection(DbPath);
            // Removes every AptiResult row. There is no try block, so errors reach the caller.
            conn1.DeleteAll<AptiResultData>();
        }
        //Calculating marks
        public int ObtainMarks(int correctedAns)
        {
            string DbPath = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString("DBPath", "no");
            int CountDat = 0;
            using SQLiteConnection conn1 = new SQLiteConnection(DbPath);
            try
            {


                // Counts answered rows (GivenAnsNo not 0) whose IsCorrect equals the argument. For
                // rows (QueNo, GivenAnsNo, IsCorrect) of (1,2,1), (2,0,0) and (3,4,0), an argument
                // of 1 gives 1.
                CountDat = conn1.ExecuteScalar<int>("select count(*) from AptiResult where GivenAnsNo<>0 and IsCorrect = ? ", correctedAns);
            }
            catch
            {
                CountDat = 0;
            }
            return CountDat;
        }
        //Calculating marks
        public int WrongAnswers(int WrongAnsId)
        {
            string DbPath = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString("DBPath", "no");
            int CountDat = 0;
            using SQLiteConnection conn1 = new SQLiteConnection(DbPath);
            try
            {


                // Uses the same query shape as ObtainMarks, so the argument chooses which
                // IsCorrect value is counted. On the rows above, passing 0 counts only question 3
                // and gives 1.
                CountDat = conn1.ExecuteScalar<int>("select count(*) from AptiResult where GivenAnsNo<>0 and IsCorrect = ? ", WrongAnsId);
            }
            catch
            {
                CountDat = 0;
            }
            return CountDat;
        }
        public int NotAnswered(int NotAnsweredId)
        {
            string DbPath = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context).GetString("DBPath", "no");
            int CountDat = 0;
            using SQLiteConnection conn1 = new SQLiteConnection(DbPath);
            try
            {


                // Counts rows with no given answer; on the rows above, passing 0 counts question 2
                // and gives 1.
                CountDat = conn1.ExecuteScalar<int>("select count(*) from AptiResult where  GivenAnsNo=0 and IsCorrect = ? ", NotAnsweredId);
            }
            catch
            {
                CountDat = 0;
            }
            return CountDat;
        }
    }
}
