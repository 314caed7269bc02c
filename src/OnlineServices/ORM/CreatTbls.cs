/*
 * Row shapes that sqlite-net maps to tables by name, with columns taken from property names.
 * DBRepository reads and writes through them, and some classes hold just one property to receive
 * the aliased result of a scalar query. A query's column names or aliases must match property
 * names for values to be filled in, so NextQues and PrevQues line up with the aliases in
 * DBRepository's min and max queries.
 */
namespace OnlineServices.ORM
{
    [SQLite.Table("SysConf")]      
    public class CreatTbls
    {
       /// <summary>
       /// The stored column is _SrNo while the property is Srno. SQLite assigns the key on insert,
       /// and sqlite-net writes the new value back into Srno.
       /// </summary>
       [SQLite.PrimaryKey, SQLite.AutoIncrement, SQLite.Column("_SrNo")]
        public int Srno { get; set; }
        /// <summary>
        /// MaxLength sets the declared column size when CreateTable builds the table, for example a
        /// varchar of 15 here.
        /// </summary>
        [SQLite.MaxLength(15)]
        public string AppId { get; set; }
        [SQLite.MaxLength(60)]
        public string LoginNm { get; set; }
        [SQLite.MaxLength(10)]
        public string Mobile { get; set; }
        [SQLite.MaxLength(6)]
        public string EId { get; set; }
        [SQLite.MaxLength(6)]
        public string mPIN { get; set; }
    }
    /// <summary>
    /// Has no primary key attribute; rows are picked by the SubId and QNo pair.
    /// </summary>
    [SQLite.Table("QuesAns")]
    public class QuestionAns
    {
        
        public int SubId { get; set; }
        [SQLite.MaxLength(4)]
        public int QNo { get; set; }
        [SQLite.MaxLength(4)]
        public string Ques { get; set; }
        public string Ans { get; set; }
        /// <summary>
        /// The setter is internal, so only code in this assembly can assign it.
        /// </summary>
        public object AllQueAns1 { get; internal set; }
    }
    [SQLite.Table("SubTopics")]
    public class Subtopicstbl
    {

        public int TopicId { get; set; }
        [SQLite.MaxLength(3)]
        public int SubTopicId { get; set; }
        [SQLite.MaxLength(3)]
        public string SubTopicTitle { get; set; }
        public string SubTopicShrtDesc { get; set; }
        public string SubTopicDesc { get; set; }
        public string SubTopicURL { get; set; }
        public string SubTopicTitleM { get; set; }
        public string SubTopicDescM { get; set; }
    }
    /// <summary>
    /// Shares the QuesAns table name but only receives the NextQues alias from GetNextQuestion's
    /// min(QNo) query.
    /// </summary>
    [SQLite.Table("QuesAns")]
    public class GetNextQuesNo
    {
        public int NextQues { get; set; }
    }
    /// <summary>
    /// Receives the PrevQues alias from GetPreviousQuestion's max(QNo) query.
    /// </summary>
    [SQLite.Table("QuesAns")]
    public class GetPrevQuesNo
    {
        public int PrevQues { get; set; }
    }
    [SQLite.Table("AptiQues")]
    
    public class AptiQuesAns
    {
        public int QueNo { get; set; }
        [SQLite.MaxLength(4)]
        public string Ques { get; set; }
        public int CorrAns { get; set; }
        public string ans1data { get; set; }
        public string ans2data { get; set; }
        public string ans3data { get; set; }
        public string ans4data { get; set; }
    }

    /// <summary>
    /// One row per stored answer; IsCorrect is kept as an int and is counted by the marking
    /// queries.
    /// </summary>
    [SQLite.Table("AptiResult")]

    public class AptiResultData
    {
        public int QueNo { get; set; }
        public int GivenAnsNo { get; set; }
        public int IsCorrect { get; set; }
    }

    [SQLite.Table("AptiResult")]

    public class IsSolvedQuestion
    {
        public int CountData { get; set; }
    }
}
