/*
 * Loads the course timetable for a user between two times and fills the shared CourseList.
 * GetCourseList empties CourseList first, then sends one HTTP request with the user ID, a status
 * code derived from the client type and the two times converted to integers, and parses the reply.
 * Students get one course per teacher record. Any other client type gets records grouped by course
 * ID, one course per group, each holding its distinct students. Failures set ErrorMsg and return
 * -1; on success the operation-log server is started.
 */
using System;
using System.Collections.Generic;
using static EduClientEx.libInterfaceClass;

namespace EduClientEx
{
    public class CmdGetCourseList : ICmd
    {
        /// <summary>
        /// beginTime and endTime bound the query window and are converted to integers only when the
        /// request is built.
        /// </summary>
        private DateTime beginTime;

        private DateTime endTime;

        private enuClientType cltType;

        private string userId;

        public CmdGetCourseList(string userId, enuClientType cltType, DateTime beginTime, DateTime endTime)
        {
            this.userId = userId;
            this.cltType = cltType;
            this.beginTime = beginTime;
            this.endTime = endTime;
        }

        public override int ExeCmd()
        {
            return GetCourseList(userId, cltType);
        }

        private int GetCourseList(string userId, enuClientType cltType)
        {
            // The list is emptied before the request, so every failure below leaves CourseList
            // empty rather than holding the old timetable.
            CourseList.RemoveAllCourse();
            string szResp = "";
            string szBuf = "";
            GetCourseListMsg.Req req = new GetCourseListMsg.Req();
            GetCourseListMsg.Resp resp = null;
            req.UserId = userId;
            // Teacher clients send 1, and every other client type sends 2.
            req.Status = ((cltType != enuClientType.Teacher) ? 2 : 1);
            req.BeginTime = PubMethod.ConvertDateTimeInt(beginTime);
            req.EndTime = PubMethod.ConvertDateTimeInt(endTime);
            try
            {
                MsgBodyPackAndParse.PackGetCourseListReqUrl(req, ref szBuf);
                int nRet = HttpProtocol.GetResponse(szBuf, ref szResp, HttpProtocol.Timeout);
                string sErrorMsg = "";
                // Result -1 and result -2 each get their own message; any other nonzero value gets
                // the generic failure text.
                if (nRet != 0)
                {
                    switch (nRet)
                    {
                        case -1:
                            sErrorMsg = "获取课程表URL为空！";
                            break;
                        case -2:
                            sErrorMsg = "获取课程表超时！";
                            break;
                        default:
                            sErrorMsg = "获取课程表失败！";
                            break;
                    }
                    base.ErrorMsg = sErrorMsg;
                    return -1;
                }
                MsgBodyPackAndParse.ParseGetCourseListResp(szResp, ref resp);
                // Status 201 returns success with CourseList left empty and the operation-log
                // server not started.
                if (resp.status == 201)
                {
                    return 0;
                }
                if (resp.status != 200)
                {
                    // Any status other than 200 and 201 takes its text from
                    // HttpProtocol.GetErrorMsg.
                    HttpProtocol.GetErrorMsg(resp.status, ref sErrorMsg);
                    base.ErrorMsg = sErrorMsg;
                    return -1;
                }
            }
            catch (Exception e)
            {
                base.ErrorMsg = e.Message;
                libInterfaceClass.WriteLog(libInterfaceClass.enuLogLevel.enuLogLevelError, "解析课程表数据异常: " + base.ErrorMsg);

                // A parse exception is logged and reported as a failure, with ErrorMsg set.
                return -1;
            }
            // This check runs after the try block, so a null data field is reported as an empty
            // timetable and returns -1 rather than throwing.
            if (resp.data == null)
            {
                base.ErrorMsg = "课程表为空";
                return -1;
            }
            // Students read the Teacher array, producing one CourseInfo per entry with no
            // deduplication.
            if (cltType == enuClientType.Student)
            {
                foreach (GetCourseListMsg.CTeacherInfo item in resp.data.Teacher)
                {
                    CourseInfo courseInfo = new CourseInfo();
                    // Times are cast to int before conversion, and the end time is extended by
                    // ExtraTime seconds; for example, an end of 10:00 with ExtraTime 600 becomes
                    // 10:10.
                    courseInfo.BeginTime = PubMethod.ConvertToDateTime((int)item.BeginTime);
                    courseInfo.EndTime = PubMethod.ConvertToDateTime((int)item.EndTime);
                    courseInfo.EndTime += new TimeSpan(0, 0, item.ExtraTime);
                    courseInfo.CourseId = item.CourseId;
                    courseInfo.CourseName = item.CourseName;
                    courseInfo.CurIndex = item.CurIndex;
                    courseInfo.Status = item.Status;
                    courseInfo.TotalNum = item.TotalNum;
                    courseInfo.Record = item.Record;
                    courseInfo.TeacherName = item.TeacherName;
                    courseInfo.TeacherId = item.TeacherID.ToString();
                    courseInfo.RealStartTime = item.RealStartTime;
                    courseInfo.ViewNum = item.ViewNum;
                    courseInfo.IsLive = item.IsLive;
                    courseInfo.IsTeacher = false;
                    courseInfo.courseType = enuCourseType.courseSmallClass;
                    // DelayLength is clamped: 2400 gives 1800, -5 gives 1800, and 900 stays 900.
                    courseInfo.DelayLength = ((item.DelayLength > 1800 || item.DelayLength < 0) ? 1800 : item.DelayLength);
                    // CourseType codes 1 and 30 map to one-to-one, 8 and 31 to small class, 36 and
                    // 81 to their own types, and every other code to small class; courseType
                    // itself is always small class.
                    if (item.CourseType == 1 || item.CourseType == 30)
                    {
                        courseInfo.courseRealType = enuCourseType.courseOne2One;
                    }
                    else if (item.CourseType == 8 || item.CourseType == 31)
                    {
                        courseInfo.courseRealType = enuCourseType.courseSmallClass;
                    }
                    else if (item.CourseType == 36)
                    {
                        courseInfo.courseRealType = enuCourseType.courseTuoguanban;
                    }
                    else if (item.CourseType == 81)
                    {
                        courseInfo.courseRealType = enuCourseType.courseShuangShi;
                    }
                    else
                    {
                        courseInfo.courseRealType = enuCourseType.courseSmallClass;
                    }
                    CourseList.InputCourse(courseInfo);
                }
            }
            else
            {
                // Groups student records by CourseId and skips a record whose StudentID is already
                // in that course's list. Example: records (c1,s1), (c1,s2), (c1,s1), (c2,s1) give
                // c1 with [s1,s2] and c2 with [s1].
                Dictionary<string, List<GetCourseListMsg.CStudentInfo>> dictCourseStudent = new Dictionary<string, List<GetCourseListMsg.CStudentInfo>>();
                foreach (GetCourseListMsg.CStudentInfo studentRecord in resp.data.Student)
                {
                    if (dictCourseStudent.ContainsKey(studentRecord.CourseId))
                    {
                        // A null result from Find means the student is not yet listed for this
                        // course.
                        if (dictCourseStudent[studentRecord.CourseId].Find((GetCourseListMsg.CStudentInfo studentinfo)=> {
                            return studentinfo.StudentID == studentRecord.StudentID;
                        }
                        ) == null)
                        {
                            dictCourseStudent[studentRecord.CourseId].Add(studentRecord);
                        }
                    }
                    else
                    {
                        List<GetCourseListMsg.CStudentInfo> listStudents = new List<GetCourseListMsg.CStudentInfo>();
                        listStudents.Add(studentRecord);
                        dictCourseStudent.Add(studentRecord.CourseId, listStudents);
                    }
                }
                // Builds one CourseInfo per course ID, in the order the dictionary yields its
                // values.
                foreach (List<GetCourseListMsg.CStudentInfo> courseStudents in dictCourseStudent.Values)
                {
                    CourseInfo teacherCourse = new CourseInfo();
                    teacherCourse.ListStudentInfo = new List<stUserInfo>();
                    foreach (GetCourseListMsg.CStudentInfo record in courseStudents)
                    {
                        // Course fields are overwritten by every record in the group, so the last
                        // record's times, name, status and other values win; only the student list
                        // accumulates.
                        teacherCourse.BeginTime = PubMethod.ConvertToDateTime((int)record.BeginTime);
                        teacherCourse.EndTime = PubMethod.ConvertToDateTime((int)record.EndTime);
                        teacherCourse.EndTime += new TimeSpan(0, 0, record.ExtraTime);
                        teacherCourse.CourseId = record.CourseId;
                        teacherCourse.CourseName = record.CourseName;
                        teacherCourse.CurIndex = record.CurIndex;
                        teacherCourse.Status = record.Status;
                        teacherCourse.TotalNum = record.TotalNum;
                        teacherCourse.Record = record.Record;
                        // Within this branch the flag is true for teachers and false for any other
                        // non-student client type.
                        teacherCourse.IsTeacher = (cltType == enuClientType.Teacher);
                        teacherCourse.RealStartTime = record.RealStartTime;
                        teacherCourse.ViewNum = record.ViewNum;
                        teacherCourse.IsLive = record.IsLive;
                        teacherCourse.courseType = enuCourseType.courseSmallClass;
                        teacherCourse.DelayLength = ((record.DelayLength > 1800 || record.DelayLength < 0) ? 1800 : record.DelayLength);
                        if (record.CourseType == 1 || record.CourseType == 30)
                        {
                            teacherCourse.courseRealType = enuCourseType.courseOne2One;
                        }
                        else if (record.CourseType == 8 || record.CourseType == 31)
                        {
                            teacherCourse.courseRealType = enuCourseType.courseSmallClass;
                        }
                        else if (record.CourseType == 36)
                        {
                            teacherCourse.courseRealType = enuCourseType.courseTuoguanban;
                        }
                        else if (record.CourseType == 81)
                        {
                            teacherCourse.courseRealType = enuCourseType.courseShuangShi;
                        }
                        else
                        {
                            teacherCourse.courseRealType = enuCourseType.courseSmallClass;
                        }
                        // Each kept record adds one student, with its ID as text and its name.
                        stUserInfo student = default;
                        student.userId = record.StudentID.ToString();
                        student.userName = record.StudentName;
                        teacherCourse.ListStudentInfo.Add(student);
                    }
                    CourseList.InputCourse(teacherCourse);
                }
            }
            // Reached only after a 200 reply has been loaded into CourseList.
            OperationLog.GetInstance().StartServer();
            return 0;
        }
    }
}
