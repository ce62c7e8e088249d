/*
 * Enumerations and delegate types shared across the client: user role, organisation kind, boot
 * mode, course and class states, and the operations that room panels report. Some enums have
 * values pinned to match server or streaming-library numbers. The rest number from 0 in
 * declaration order, so reordering their members changes the numbers.
 */
namespace EduClientEx
{
    //客户端类型: 教师0, 学生1 (服务器上为1/2)
    public enum enuClientType
    {
        Teacher = 0,
        Student = 1,
        /// <summary>
        /// Used for a role that is neither teacher nor student.
        /// </summary>
        InvalidClientType = 2,
    }

    //机构类型: 服务器AgentType 1, 21, 22
    public enum enuAgentType
    {
        CooperationAgent,
        TestAgentOne2One,
        TestAgentSmallClass,
    }

    //启动方式: 账号登录或网页链接
    public enum enuBootType
    {
        Local,
        Net,
    }

    //取值为流媒体stuCourseInfo.nRoomType: 1对1为1, 小班课为2
    public enum enuCourseType
    {
        courseOne2One = 1,
        courseSmallClass = 2,
        /// <summary>
        /// Numbering continues from 2, so this is 3 and courseShuangShi is 4.
        /// </summary>
        courseTuoguanban,
        courseShuangShi,
    }

    //课堂状态, 与libInterfaceClass.enuCourseState取值相同
    public enum enuClassState
    {
        BeforeClass = 0,
        InClass = 1,
        AfterClass = 2,
        Rest = 3,
    }

    //课程服务器返回状态
    public enum enuCourseStatus
    {
        /// <summary>
        /// course_OutDate follows as 201.
        /// </summary>
        result_OK = 200,
        course_OutDate,
    }

    public enum enumClassPlayingContent
    {
        PlayingRealVideo,
        PlayingDocument,
    }

    public enum enumCourseOperation
    {
        enuCourseBegin,
        enuCourseEnd,
        enuCourseContinue,
        enuCourseRest,
        enuCourseSnapImage,
    }

    public enum enumDocPlayOperation
    {
        enuDocPlayStart,
        enuDocPlayRefresh,
        enuDocPlayStop,
        enuDocScreenCapStart,
        enuDocScreenCapStop,
        enuDocPageChange,
    }

    public enum enumInsertMediaOperation
    {
        enuInsertMediaPlayCloudStart,
        enuInsertMediaPlayCloudStop,
        enuInsertMediaPlayLocalStart,
        enuInsertMediaPlayLocalStop,
    }

    //直播状态, 作为IsOpen上报
    public enum enuBroadcastStat
    {
        /// <summary>
        /// Idle is 0, Running 1, Pause 2 and Stop 3; this number is the one sent as IsOpen.
        /// </summary>
        liveBroadcastStatIdle,
        liveBroadcastStatRunning,
        liveBroadcastStatPause,
        liveBroadcastStatStop,
    }

    public enum enumColorType
    {
        /// <summary>
        /// Ten colours numbered 0 to 9 in this order.
        /// </summary>
        enumColorBlack,
        enumColorWhite,
        enumColorGray,
        enumColorOrange,
        enumColorYellow,
        enumColorGreen,
        enumColorBlue,
        enumColorPurple,
        enumColorPink,
        enumColorRed,
    }

    public enum RecordCourseState
    {
        /// <summary>
        /// Stop is 0, so a default RecordCourseState means stopped.
        /// </summary>
        RecordCourseStateStop,
        RecordCourseStateRecording,
        RecordCourseStatePause,
    }

    /// <summary>
    /// Callbacks for a class operation, a hand-raise answer state, a document operation with its
    /// document id and page index, and a media operation with its media id and URL.
    /// </summary>
    public delegate void DelegateClassOpt(enumCourseOperation opt);
    public delegate void DelegateHandOpt(libInterfaceClass.enumAnswerState answerOpt);
    public delegate void DelegateDocPlayOpt(enumDocPlayOperation opt, string docId, int pageIndex);
    public delegate void DelegateMediaPlayOpt(enumInsertMediaOperation opt, string mediaId, string url);
}
