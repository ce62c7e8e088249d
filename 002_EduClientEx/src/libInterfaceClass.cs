/*
 * Declares the managed side of a native classroom library: sequential ANSI structs that copy the
 * native record layouts byte for byte, enums whose numbers must match the native constants,
 * callback delegate types, and static extern entry points that all load libInterfaceClass.dll with
 * the Cdecl convention. Control goes both ways. Managed code calls the entry points directly, and
 * the native side reports events by calling a CallbackInterfaceClassMsg registered through Init.
 * Each event carries an enuInterfaceClassMsg type, an enuInterfaceClassResult and an untyped pData
 * pointer that has to be read through the struct matching that event. Many entry points come in
 * start/stop or init/uninit pairs (Init/UnInit, OpenMedia/CloseMedia,
 * RecordClassInit/RecordClassUnInit, GetRecordResource/ReleaseRecordResource).
 */
using System;
using System.Runtime.InteropServices;

namespace EduClientEx
{
    /// <summary>
    /// Holds only nested types, a constant and static extern declarations, with no instance state,
    /// so callers use it without creating an instance.
    /// </summary>
    public class libInterfaceClass
    {
        /// <summary>
        /// Mirrors a native user record field by field. Sequential layout keeps declaration order,
        /// and the three strings are inline byte buffers, so the size is 12 bytes of integers plus
        /// 32 + 32 + 128, which is 204 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct stUserInfo
        {
            public int answerState; //答题状态,对应enumAnswerState
            public int role;        //1 老师 2 学生
            public uint answerOptTime;    //抢答 操作时间
            /// <summary>
            /// ByValTStr reserves a fixed inline buffer of SizeConst characters. The marshaler cuts
            /// longer text so that one slot stays free for the terminating null, which leaves room
            /// for 31 characters here and in every other 32-slot field.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string userId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string userName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string headUrl;
        }

        //接口参数定义
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct stuUserInfo
        {
            /// <summary>
            /// Login identity record: five inline strings and two ints, with no pointers, so its
            /// layout is the same in 32-bit and 64-bit processes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szIp;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szUserId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szUserName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szPwd;
            public int userType; //1 讲师 2 助教 3 学生
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szHeadUrl;//头部Url
            /// <summary>
            /// An enum field marshals as its underlying int, so role takes four bytes after the
            /// 128-byte szHeadUrl. Its numbers follow UserRole (0–2), not the 1/2/3 scheme of
            /// userType.
            /// </summary>
            public UserRole role;//枚举角色
        }

        /// <summary>
        /// Course and encoding settings: one 32-slot room ID followed by eleven ints, so the native
        /// side sees 32 + 44 = 76 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct stuCourseInfo
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szRoomId;
            public int nRoomType;            //1：1对1类型; 2：小班课类型
            public int bTuoGuanBanRecord;    //0:不录制 1:白板无互动课件录制
            public int IsLive;
            public int encoderWidth;
            public int encoderHeight;
            public int cropX;
            public int cropY;
            public int cropWidth;
            public int cropHeight;
            public int screenBitrate;
            public int viewNum; //view id至少要从1-256排列就行(client自己作标识)
        }

        //视频参数
        [StructLayout(LayoutKind.Sequential)]
        public struct stuVideoParam
        {
            /// <summary>
            /// No CharSet is given because there are no strings. Mixing 2-byte and 4-byte fields
            /// makes default alignment insert padding: gop is at offset 0, bitRate at 4, frameRate
            /// at 8, uWidth at 12, uHeight at 16 and pixFmt at 20. That is 24 bytes, not 20, and
            /// the native struct must match it.
            /// </summary>
            public ushort gop;          //默认5秒一个关键帧
            public uint bitRate;        //1400*1000 //1400k
            public ushort frameRate;    //25
            public uint uWidth;
            public uint uHeight;
            public enuPixFmt pixFmt; //参考：enuPixFmt  enuPixFmtYuv420p  enuPixFmtYuy2
        }

        /// <summary>
        /// Four-byte record holding one private uint. Code outside the struct cannot read or set
        /// kickTime directly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct kickOffReq
        {
            uint kickTime;
        }

        /// <summary>
        /// List header: pInfo addresses count stUserInfo records laid end to end. At 204 bytes
        /// each, entry i starts at pInfo + i * 204, so entry 2 starts 408 bytes in.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct studentListReq
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string userId;   //学生
            public int online;
            public int count;   //总量
            /// <summary>
            /// IntPtr is 4 bytes in a 32-bit process and 8 in a 64-bit one, so the size of any
            /// struct that holds one depends on process bitness, which must match the bitness of
            /// the loaded DLL.
            /// </summary>
            public IntPtr pInfo;  //List<stUserInfo>
        }

        /// <summary>
        /// BeginClass takes a main video ID and a channel as separate mainvideo and mainchannel
        /// arguments rather than through this record.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct mainVideoReq
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string videoId;
            public int nchannel;
        }

        /// <summary>
        /// Online state of one peer: two 32-slot strings then an int flag, 68 bytes in all.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct peerOnline
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string peerId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string peerName;
            public int online;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct courseStateReq
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string courseid;
            public int nstate;
        }

        /// <summary>
        /// answerOptTime is a uint here and in stUserInfo, while AnswerApply passes its operation
        /// time as a signed int.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct AnswerReq
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string userId;
            public uint answerOptTime;
            public int shapeIndex;
        };

        /// <summary>
        /// result comes first, ahead of the same userId and answerOptTime that AnswerReq carries.
        /// Because of that, the two layouts cannot be read as each other even though they share two
        /// fields.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct AnswerResp
        {
            public int result;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string userId;
            public uint answerOptTime;
        };


        //小班课课程登录响应
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct loginSmallClassResp
        {
            /// <summary>
            /// Small-class login reply. The roster is reached through count and pInfo in the same
            /// way as studentListReq, and the shared document state through pDocState, which
            /// addresses a single DocStateInfo.
            /// </summary>
            public int result;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string counselId;  //会话ID, 直接显示在文件命名中，格式:yyyyMMddHHmmss_counselId_userId(用户ID，可通过GetUserId重新获取)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string mainVideoId;//主视频ID
            public int channel;       //视频频道号
            public int answerState;   //自己的答题状态enumAnswerState
            /// <summary>
            /// Holds enuCourseState numbers. enumClassState names only two of them, 1 and 3.
            /// </summary>
            public int classState;    //课程状态，对应enuCourseState
            public int insertState;   //插播状态
            public int count;
            public IntPtr pInfo;      //List<stUserInfo>
            public IntPtr pDocState;  //DocStateInfo DocStateInfo
        }


        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct loginOne2OneClassResp
        {
            /// <summary>
            /// The one-to-one reply has no roster pointer, and its field order differs from
            /// loginSmallClassResp (courseState before mainVideoId, insertState before channel).
            /// Neither reply can be read with the other's layout.
            /// </summary>
            public int result;
            //自己的属性
            public int userType;      //用户类型  1讲师; 2助教(值班老师)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string courseId;   //会话ID 直接显示在文件命名中，格式:yyyyMMddHHmmss_counselId_userId

            //会话属性
            public int courseState;   //课程状态 enuCourseState
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string mainVideoId;//主视频ID
            public int insertState;   //插播状态
            public int channel;       //视频频道号
            public IntPtr pDocState;  //DocStateInfo DocStateInfo
        }

        /// <summary>
        /// Start-of-playback event. DocStateInfo begins with the same four strings and pageCount,
        /// so both share their first 32 + 32 + 64 + 128 + 4 = 260 bytes. DocPlayStart sends the
        /// same values except H5State.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct MsgDocPlayStart
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string docId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string H5State;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string docName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string pageAddr;
            public int pageCount;
            public int pageIndex; //当前页
            public int clickIndex; //当前页点击动画数
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct MsgDocPlayStop
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string docId;
        }

        /// <summary>
        /// Page-turn event. DocPageTurn takes the same values but passes H5State last, whereas this
        /// struct puts it second.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct MsgPageTurn
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string docId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string H5State;
            public int pageAction;
            public int pageIndex;
            public int clickIndex; //当前页点击动画数
        }

        /// <summary>
        /// Two 4-byte floats, 8 bytes per point. This is the element size of the array behind
        /// ShapeParamEx.pListPoints.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct ShapePointF
        {
            public float fX;
            public float fY;
        }

        /// <summary>
        /// Geometry given by begin and end coordinates plus a line width: four floats and an int,
        /// 20 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct ShapeParam
        {
            public float fBeginX;
            public float fBeginY;
            public float fEndX;
            public float fEndY;
            public int lineWidth;
        }

        /// <summary>
        /// text comes first, so the coordinates start at offset 128, and the struct is 128 + 16 + 4
        /// = 148 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct ShapeTextParam
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string text;
            public float fBeginX;
            public float fBeginY;
            public float fEndX;
            public float fEndY;
            public int fontSize;
        }

        /// <summary>
        /// pListPoints must address countPoints ShapePointF values in a row, so 3 points need 24
        /// bytes. That memory has to stay allocated until the native call that receives it returns.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct ShapeParamEx
        {
            public int lineWidth;
            public int countPoints;
            public IntPtr pListPoints;  //list<ShapePointF>
        }

        /// <summary>
        /// pShapeInfo has no type of its own. The reader has to pick ShapeParam, ShapeTextParam or
        /// ShapeParamEx from context such as shapeType before reading it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct MsgShapeInfo
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string docId;
            public int pageIndex;
            public int shapeId;
            public int shapeType;	/*draw_path ,line,ellipse,ray,triangle,quadrangle,arrow,text*/
            public int shapeColor;
            public IntPtr pShapeInfo; //传入ShapeParam/ShapeTextParam/ShapeParamEx
        }

        /// <summary>
        /// Names one shape by document, page and shapeId, the same three values DocShapeErase takes
        /// as arguments.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct MsgShapeErase
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string docId;
            public int pageIndex;
            public int shapeId;
        }

        /// <summary>
        /// Drops shapeId, so it addresses a whole page, the same two values DocShapeClear takes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct MsgShapeClear
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string docId;
            public int pageIndex;
        }

        /// <summary>
        /// Same document, page and x/y values that DocLaserMove passes as separate arguments.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct MsgLaserMove
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string docId;
            public int pageIndex;
            public float fLocationX;
            public float fLocationY;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct MsgDocDownloadNotify
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string docId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string docName;
        }

        /// <summary>
        /// Puts userId before docId, while DocDownloadStatus takes szDocId before szUserId. Mapping
        /// between the two must swap them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct MsgDocDownloadStatus
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string userId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string docId;
            public int status;
            /*
            *0. doc map relative to ID,server notice all clients
            *1. received docId map name
            *2. delete docId map name
            */
        }

        /// <summary>
        /// Document snapshot reached through pDocState in both login replies. After the 260 bytes
        /// shared with MsgDocPlayStart, playState sits where MsgDocPlayStart has clickIndex.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct DocStateInfo
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string docId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string H5State;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string docName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string pageAddr;
            public int pageCount;
            public int curPageIndex;
            /// <summary>
            /// Takes the enumDocPlayState numbers 0, 1 or 2.
            /// </summary>
            public int playState; //对应 enumDocPlayState
            public int clickIndex; //当前页点击动画数
            //ID = position + 1
            public int shapeIndexTeacher; //teacher最近一次的操作ID
            public int shapeIndexStudent; //student最近一次的操作ID
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct MsgGetDevIDResp
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string devId;
        }

        /// <summary>
        /// delayTime precedes courseId here, while DelayClass takes courseId first and delayTime
        /// second.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct MsgDelayTime
        {
            public int delayTime;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string courseId;
        }

        /// <summary>
        /// url has 256 slots, room for 255 characters, the widest inline string in these records.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct MsgInsertMedia
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string url;
            public int status;       //状态(0:播放中  1:停止播放)

        }

        /// <summary>
        /// Carries the same two ints as the OCVideo call, channel first and flag second.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct MsgOCVideo
        {
            public int channelId;
            public int flag;		//0:显示, 1:隐藏
        }

        /// <summary>
        /// Three explicit states 0, 1 and 2. enumUpdateStuListState and enuStuDoubleState follow
        /// the same idle, in-progress, finished shape.
        /// </summary>
        public enum enuMoveCenterState
        {
            enuMoveStateIdel = 0,  //空闲
            enuMoveStateOperating = 1,	//操作中 执行移除计时器
            enuMoveStateOperated = 2  //执行移除 收到起始 移除计时器
        };

        public enum enumUpdateStuListState
        {
            enuUpdateIdel = 0,  //空闲
            enuUpdateStart = 1,	//更新开始 执行移除计时器
            enuUpdateFinish = 2  //更新结束 收到起始 移除计时器
        }

        public enum enuStuDoubleState
        {
            enuStateIdel = 0,		//空闲
            enuStateOperating = 1,	//操作中
            enuStateOperated = 2    //操作完成
        }

        /// <summary>
        /// Passed to SetRole and stored in stuUserInfo.role. Like every enum here it crosses the
        /// boundary as a 4-byte int.
        /// </summary>
        public enum UserRole
        {
            enumRoleTea = 0,
            enumRoleLineMic = 1, //安卓版公开课中的连麦类型
	        enumRoleAudience = 2 //观众
        }
        //答题状态
        public enum enumAnswerState
        {
	        /// <summary>
	        /// Only the first two values are explicit and the rest count on from there, so Apply is
	        /// 2, UnApply 3, ShowLine 4, ShowUnLine 5, ShowState 6, Switch 7 and OnlySee 8.
	        /// Inserting a member would shift every later number away from the native ones.
	        /// </summary>
	        enuAnswerStop = 0,
	        enuAnswerStart = 1,
	        enuAnswerApply,
	        enuAnswerUnApply,
	        enuAnswerShowLine,
	        enuAnswerShowUnLine,
	        enuAnswerShowState,
	        enuAnswerSwitch,
	        enuAnswerOnlySee
        }

        public enum enumDocPlayState
        {
	        /// <summary>
	        /// The unnumbered members follow on, so enuDocPlayStarted is 1 and enuMediaPlayStarted
	        /// is 2, the values stored in DocStateInfo.playState.
	        /// </summary>
	        enuDocPlayStoped =0,
	        enuDocPlayStarted,
	        enuMediaPlayStarted
        }

        //插播媒体类型
        public enum enumInsertMediaType
        {
	        /// <summary>
	        /// Second argument of the four local and cloud insert-media start/stop calls, marshaled
	        /// as an int.
	        /// </summary>
	        None = 0,
	        MP3   = 1,
	        MP4	  = 2
        }

        //课程状态
        public enum enuCourseState
        {
            /// <summary>
            /// Numbers used by loginSmallClassResp.classState and
            /// loginOne2OneClassResp.courseState.
            /// </summary>
            enuCourseBefore = 0,
            enuCourseIn = 1,
            enuCourseEnd = 2,
            enuCourseRest = 3
        }

        //登录响应中的课程状态, 取值同enuCourseState
        public enum enumClassState
        {
            /// <summary>
            /// Casting 0 or 2 to this enum gives a value with no name, since only 1 and 3 are
            /// defined.
            /// </summary>
            enuClassOpen = 1,
            enuClassRest = 3
        }

        //视频通道: 本端0-2, 对端3-5 (OCVideo)
        public enum enumMemberPannelType
        {
            /// <summary>
            /// OpenMedia takes local and remote windows in board, head, wide order, whereas this
            /// enum orders them head, board, wide. PannelSingleVoice (6) falls outside both the 0–2
            /// and 3–5 groups.
            /// </summary>
            PannelTeacherHead = 0,
            PannelTeacherBorad = 1,
            PannelTeacherWide = 2,
            PannelStudentHead = 3,
            PannelStudentBorad = 4,
            PannelStudentWide = 5,
            PannelSingleVoice = 6
        }

        //开关: 视频 0显示 1隐藏 (MsgOCVideo.flag)
        public enum enumSwitchType
        {
            /// <summary>
            /// VoiceON and VoiceOFF continue the count as 2 and 3. Only the first two fit
            /// MsgOCVideo.flag.
            /// </summary>
            VideoON = 0,
            VideoOFF = 1,
            VoiceON,
            VoiceOFF
        }

        public enum enumVoiceChangeType
        {
            enuStuSetMicSelf = 0
        }

        public enum enuInterfaceClassResult
        {
            /// <summary>
            /// Arrives as the result argument of CallbackInterfaceClassMsg. Any value other than 0
            /// names the stage that failed.
            /// </summary>
            enuInterfaceClassResultSuccess = 0,
            enuInterfaceClassResultError = 1,
            enuInterfaceClassResultGetStreamerAddrFail = 2,
            enuInterfaceClassResultLoginStreamerForConsultFail = 3,
            enuInterfaceClassResultConnectSvrFail = 4,
        }

        //动态库路径  
        private const string cstLibInterfaceClassDLL = "libInterfaceClass.dll";

        //日志
        public enum enuLogLevel
        {
            /// <summary>
            /// Severity rises from Trace (0) to Report (6). WriteLog takes one of these as its
            /// level.
            /// </summary>
            enuLogLevelTrace = 0,
            enuLogLevelDebug = 1,
            enuLogLevelInfo = 2,
            enuLogLevelWarning = 3,
            enuLogLevelError = 4,
            enuLogLevelFatal = 5,
            enuLogLevelReport = 6,
        }

        /// <summary>
        /// Strings pass as ANSI char* because DllImport defaults to CharSet.Ansi. Characters that
        /// the current code page cannot represent may not survive the conversion.
        /// </summary>
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_WriteLog")]
        internal static extern int WriteLog(libInterfaceClass.enuLogLevel level, string szLog);

        public enum enuInterfaceClassMsg
        {
            /// <summary>
            /// Members count on from 0 without explicit values, so OnAndOffline is 1, KickOff 10,
            /// LoginOne2OneResp 17, OCVideo 25 and MediaOnline 26. Adding a member in the middle
            /// shifts every later number.
            /// </summary>
            enuInterfaceClassMsgLoginSmallClass = 0,		//登录响应
            enuInterfaceClassMsgOnAndOffline,				//在线状态
            enuInterfaceClassMsgAnswerStart,				//开始答题
            enuInterfaceClassMsgAnswerStartResp,			//开始答题响应
            enuInterfaceClassMsgAnswerStop,					//停止答题
            enuInterfaceClassMsgAnswerStopResp,				//停止答题响应
            enuInterfaceClassMsgAnswerApply,				//答题申请
            enuInterfaceClassMsgAnswerApplyResp,			//申请答题响应
            enuInterfaceClassMsgAnswerUnApply,				//取消申请
            enuInterfaceClassMsgAnswerUnApplyResp,			//取消申请响应
            enuInterfaceClassMsgKickOff,					//踢出用户，用户被弹下线
            enuInterfaceClassMsgUpdateStudentList,			//更新学生/
            enuInterfaceClassMsgTSMainVideo,				//通知学生主视频事件  废弃
            enuInterfaceClassMsgBeginClass,					//开始上课事件
            enuInterfaceClassMsgEndClass,					//结束上课事件
            enuInterfaceClassMsgTSCourseState,				//小班课同步课程状态
            enuInterfaceClassMsgGetDevIdResp,				//获取重连ID
            enuInterfaceClassMsgLoginOne2OneResp,			//登录响应
            enuInterfaceClassMsgDelayClass,					//课程延迟
            enuInterfaceClassMsgInsertMediaStart,			//插播开始
            enuInterfaceClassMsgInsertMediaStop,    		//插播停止
            enuInterfaceClassMsgMicClose,					//通知对端关闭MIC
            enuInterfaceClassMsgMicOpen,					//通知对端打开MIC
            enuInterfaceClassMsgSpkClose,					//通知对端关闭SPK
            enuInterfaceClassMsgSpkOpen,					//通知对端打开SPK
	        enuInterfaceClassMsgOCVideo,					//隐藏、显示视频
            enuInterfaceClassMsgMediaOnline,				//通知媒体在线
            /// <summary>
            /// The document group restarts at 1001, so DocPageTurn is 1003, DocShapeClear 1007,
            /// DocDownloadStatus 1013 and DocRecordNotifyResp 1016.
            /// </summary>
            enuInterfaceClassMsgDocPlayStart = 1001,				//播放开始
            enuInterfaceClassMsgDocPlayStop,						//播放停止
            enuInterfaceClassMsgDocPageTurn,						//APP主动翻页
            enuInterfaceClassMsgDocShapeDraw,						//绘制形状
            enuInterfaceClassMsgDocShapeErase,						//删除形状
            enuInterfaceClassMsgDocShapeMove,						//移动形状
            enuInterfaceClassMsgDocShapeClear,						//清除形状
            enuInterfaceClassMsgDocLaserMove,						//激光笔
            enuInterfaceClassMsgDocShapeDrawEx,						//绘制形状%
            enuInterfaceClassMsgDocShapeMoveEx,						//移动形状%
            enuInterfaceClassMsgDocDownloadNotify,
            enuInterfaceClassMsgDocDownloadNotifyResp,
            enuInterfaceClassMsgDocDownloadStatus,
            enuInterfaceClassMsgDocDownloadStatusResp,
            enuInterfaceClassMsgDocRecordNotify,					// 通知录制课件图层
            enuInterfaceClassMsgDocRecordNotifyResp
        };

        public enum enuPixFmt
        {
            /// <summary>
            /// Stored as a 4-byte int in stuVideoParam.pixFmt, so the explicit numbers must equal
            /// the native ones.
            /// </summary>
            enuPixFmtYuv420p = 0,
            enuPixFmtYv12 = 1,
            enuPixFmtRgb24 = 2,
            enuPixFmtYuy2 = 3,
            enuPixFmtRgb32 = 4,	//从DX设备上获取的RGB数据颜色正确,从非DX设备获取的RGB颜色反转
        }

        //回调函数定义
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int CallbackInterfaceClassMsg(enuInterfaceClassMsg type, enuInterfaceClassResult result, IntPtr pData, long userData);

        /// <summary>
        /// The callback delegate becomes a native function pointer that the runtime does not track.
        /// The managed delegate must stay referenced, for example in a static field, until UnInit;
        /// otherwise the garbage collector may reclaim it and a later event would call freed code.
        /// pUserInfo is an untyped pointer, so the caller writes the record into unmanaged memory
        /// first.
        /// </summary>
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_Init")]
        internal static extern int Init(CallbackInterfaceClassMsg callbackInterfaceClassMsg, IntPtr pUserInfo, int userData);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_UnInit")]
        internal static extern void UnInit();

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_SetRole")]
        internal static extern void SetRole(UserRole role);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_InitAudioRender")]
        internal static extern int InitAudioRender(string devId, int handle, int nChannels, int nSampleRate, int nBitPerSample);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_UnInitAudioRender")]
        internal static extern void UnInitAudioRender();

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_InitAECAudioCaptor")]
        internal static extern int InitAECAudioCaptor(string devId, int nChannels, int nSampleRate, int nBitPerSample);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_UnInitAECAudioCaptor")]
        internal static extern void UnInitAECAudioCaptor();

        /// <summary>
        /// pCourseInfo is a raw pointer, so the caller places the record in unmanaged memory. The
        /// six window handles are local board, head and wide, then remote board, head and wide,
        /// with hInsertWnd last.
        /// </summary>
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_OpenMedia")]
        internal static extern int OpenMedia(IntPtr pCourseInfo, int streamType, IntPtr hBoardWndLocal, IntPtr hHeadWndLocal, IntPtr hWideWndLocal, IntPtr hBoardWnd, IntPtr hHeadWnd, IntPtr hWideWnd, IntPtr hInsertWnd);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_CloseMedia")]
        internal static extern void CloseMedia();

        /// <summary>
        /// The EntryPoint text, not the managed name, selects the export, so EnableSendChannel
        /// binds InterfaceClass_StartSendChannel and DisableSendChannel binds
        /// InterfaceClass_StopSendChannel.
        /// </summary>
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_StartSendChannel")]
        internal static extern int EnableSendChannel();

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_StopSendChannel")]
        internal static extern void DisableSendChannel();

        /// <summary>
        /// Times are passed as 32-bit ints, and the main video ID and channel travel as separate
        /// arguments.
        /// </summary>
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_BeginClass")]
        internal static extern int BeginClass(int cliboottype, string agentID, string mainvideo, int mainchannel, string courseid, int begintime, int endtime);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_EndClass")]
        internal static extern int EndClass(string courseid);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_PauseClass")]
        internal static extern int PauseClass(string courseid, int opt);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_DelayClass")]
        internal static extern int DelayClass(string courseId, int delayTime);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_NotifyMainVideo")]
        internal static extern int NotifyMainVideo(string courseid, string userid, int channel);

        /// <summary>
        /// optTime is a signed int here, while the answer records store answerOptTime as uint.
        /// </summary>
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_AnswerApply")]
        internal static extern int AnswerApply(string szUserId, int optTime);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_AnswerUnApply")]
        internal static extern int AnswerUnApply(string szUserId);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_AnswerStart")]
        internal static extern int AnswerStart(string szUserId, int shapeIndex);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_AnswerStop")]
        internal static extern int AnswerStop(string szUserId);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_StartAudioDevAdjust")]
        internal static extern int StartAudioDevAdjust();

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_StopAudioDevAdjust")]
        internal static extern void StopAudioDevAdjust();

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_GetAudioRenderVol")]
        internal static extern int GetAudioRenderVol(string szDevId);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_SetAudioRenderVol")]
        internal static extern int SetAudioRenderVol(string szDevId, int nVal);

        /// <summary>
        /// The export is bound by the exact EntryPoint text, so both this name and the export name
        /// have to stay spelled as they are.
        /// </summary>
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_GetAudioCaptorrVol")]
        internal static extern int GetAudioCaptorrVol(string szDevId);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_SetAudioCaptorVol")]
        internal static extern int SetAudioCaptorVol(string szDevId, int nVal);

        /// <summary>
        /// Both ref ints pass the address of the caller's variables, so the native side can write
        /// the minimum and maximum back into them.
        /// </summary>
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_GetAudioCaptorBoostLevelRange")]
        internal static extern int GetAudioCaptorBoostLevelRange(string szDevId,ref int minLevel, ref int maxLevel);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_GetAudioCaptorBoostLevel")]
        internal static extern int GetAudioCaptorBoostLevel(string szDevId, ref int nLevel);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_SetAudioCaptorBoostLevel")]
        internal static extern int SetAudioCaptorBoostLevel(string szDevId, int nLevel);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_StartHeadCameraAdjust")]
        internal static extern int StartHeadCameraAdjust(IntPtr hHeadWndLocal);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_StopHeadCameraAdjust")]
        internal static extern void StopHeadCameraAdjust();

        /// <summary>
        /// Takes the same streamType argument as OpenMedia, but only a local board window.
        /// </summary>
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_StartBoardCameraAdjust")]
        internal static extern int StartBoardCameraAdjust(int streamType, IntPtr hBoardWndLocal);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_StopBoardCameraAdjust")]
        internal static extern void StopBoardCameraAdjust();

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_RecordClassInit")]
        internal static extern int RecordClassInit();

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_RecordClassUnInit")]
        internal static extern void RecordClassUnInit();

        /// <summary>
        /// host, userId and pwd all pass as ANSI char*.
        /// </summary>
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_GetRecordResource")]
        internal static extern int GetRecordResource(string host, string userId, string pwd);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_ReleaseRecordResource")]
        internal static extern void ReleaseRecordResource();

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_StartRecord")]
        internal static extern int StartRecord(string szUserId, uint freetime, IntPtr hBoardWnd, IntPtr hHeadWnd);

        /// <summary>
        /// Times are unsigned 32-bit values. saveFlag is a plain int rather than a bool.
        /// </summary>
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_StopRecord")]
        internal static extern int StopRecord(string szCourseName, uint recordTime, uint freeTime, int saveFlag);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_PauseRecord")]
        internal static extern int PauseRecord(int pauseFlag);

        /// <summary>
        /// The optional status is filled in by the C# compiler at each call site, so callers that
        /// omit it always send 0.
        /// </summary>
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_StartInsertMediaLocal")]
        internal static extern int StartInsertMediaLocal(string url, enumInsertMediaType type, int status = 0);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_StopInsertMediaLocal")]
        internal static extern int StopInsertMediaLocal(string url, enumInsertMediaType type);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_StartInsertMediaCloud")]
        internal static extern int StartInsertMediaCloud(string url, enumInsertMediaType type);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_StopInsertMediaCloud")]
        internal static extern int StopInsertMediaCloud(string url, enumInsertMediaType type);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_SetMicStatus")]
        internal static extern void SetMicStatus(int status);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_VoiceStatusNotify")]
        internal static extern void VoiceStatusNotify(int micStatus, int spkStatus);

        /// <summary>
        /// Without a MarshalAs attribute, a bool parameter marshals as a 4-byte Win32 BOOL, so
        /// false is 0 and true is 1.
        /// </summary>
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_MuteToStudent")]
        internal static extern void MuteToStudent(bool stumute);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_MuteToTeacher")]
        internal static extern void MuteToTeacher(bool teamute);

        //CallbackStreamFlowEx
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int CallbackStreamFlowEx(
           string strLiveId,
           UInt32 nFlow
            );

        /// <summary>
        /// Like Init, the delegate handed over here must be kept referenced for as long as the
        /// native side may call it. strLiveId is copied from a native ANSI string into a new
        /// managed string on each call.
        /// </summary>
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_SetCallbackStreamFlowEx")]
        internal static extern void SetCallbackStreamFlowEx(CallbackStreamFlowEx callback);

        //OCVideo隐藏、显示视频
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_OCVideo")]
        internal static extern void OCVideo(int channelid, int flag);

        /// <summary>
        /// Sends the MsgDocPlayStart values except H5State.
        /// </summary>
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_DocPlayStart")]
        internal static extern int DocPlayStart(string docId, string docName, string pageAddr, int pageCount, int pageIndex, int clickIndex);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_DocPlayStop")]
        internal static extern int DocPlayStop(string docId);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_DocPageTurn")]
        internal static extern int DocPageTurn(string docId, int pageAction, int pageIndex, int clickIndex, string H5State);

        /// <summary>
        /// DocShapeDraw and DocShapeMove share one signature. pShapeInfo must point to unmanaged
        /// memory holding ShapeParam, ShapeTextParam or ShapeParamEx, valid until the call returns.
        /// </summary>
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_DocShapeDraw")]
        internal static extern int DocShapeDraw(string docId, int pageIndex, int shapeId, int shapeType, int shapeColor, IntPtr pShapeInfo);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_DocShapeMove")]
        internal static extern int DocShapeMove(string docId, int pageIndex, int shapeId, int shapeType, int shapeColor, IntPtr pShapeInfo);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_DocShapeErase")]
        internal static extern int DocShapeErase(string docId, int pageIndex, int shapeId);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_DocShapeClear")]
        internal static extern int DocShapeClear(string docId, int pageIndex);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_DocLaserMove")]
        internal static extern int DocLaserMove(string docId, int pageIndex, float ptLocationX, float ptLocationY);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_DocDownloadNotify")]
        internal static extern int DocDownloadNotify(string docId, string docName);

        /// <summary>
        /// Takes document before user, the reverse of the field order in MsgDocDownloadStatus.
        /// </summary>
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_DocDownloadStatus")]
        internal static extern int DocDownloadStatus(string szDocId, string szUserId, int status);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_DocScreenCapStart")]
        internal static extern int DocScreenCapStart();

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_DocScreenCapStop")]
        internal static extern int DocScreenCapStop();

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_DocRecordNotify")]
        internal static extern int DocRecordNotify(string szCourseId);

        //本地插播: 打开文件返回时长, 拖动到进度(0-1)
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_OpenMediaFile")]
        internal static extern int OpenMediaFile(string url);

        /// <summary>
        /// pos is a fraction, so 0.5 asks for the middle of the file opened by OpenMediaFile.
        /// </summary>
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_SetPlayerDrag")]
        internal static extern void SetPlayerDrag(double pos);

        //调试控制台
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int CallbackConsole(IntPtr content, Int64 askSeq);

        /// <summary>
        /// The console delegate must stay referenced while the native side may call it. content
        /// arrives as a raw pointer that the callback reads itself.
        /// </summary>
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_ConsoleInit")]
        internal static extern int ConsoleInit(CallbackConsole callback);

        /// <summary>
        /// buffer is passed by reference, so the native side can write a 64-bit value back into the
        /// caller's variable.
        /// </summary>
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_ConsoleCommand")]
        internal static extern int ConsoleCommand(string command, ref UInt64 buffer);

        /// <summary>
        /// Takes a 64-bit value by value, the same width as the one ConsoleCommand writes back
        /// through buffer.
        /// </summary>
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_ConsoleFree")]
        internal static extern int ConsoleFree(UInt64 buffer);

        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_SaveDumpFile")]
        internal static extern int SaveDumpFile(int type);

        //网络加载窗口关闭回调
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int CallbackCloseDlg();

        /// <summary>
        /// The close callback is marshaled like the other delegates and must remain referenced
        /// until it can no longer be called.
        /// </summary>
        [DllImport(cstLibInterfaceClassDLL, CallingConvention = CallingConvention.Cdecl, EntryPoint = "InterfaceClass_CloseLoadNet")]
        internal static extern void CloseLoadNet(CallbackCloseDlg callback);

    };
}
