/*
 * Holds built-in demo accounts and courses in memory and answers account lookups against them.
 * Each SuperUserBase subclass fills its teacher list, student list and course table once, from its
 * constructor, through InitSuperData. The base class then searches students before teachers by
 * exact account string. SuperUserDataTables owns one instance per course kind. Its IsSuperUser
 * finds the first table holding the account and records that table's course type, and every later
 * lookup goes only to the table of the recorded type, so IsSuperUser (or the
 * CourseTypeCurUserBelongs setter) must run first.
 */
using System;
using System.Collections.Generic;
using static EduClientEx.libInterfaceClass;



namespace EduClientEx
{
    // 超级账号类型
    public class SuperUserCourseSamllClass : SuperUserBase
    {
        // 小班课数据表
        public string[] arrayCourseName = new string[] { "示例小班教学" };

        /// <summary>
        /// Course ids are this prefix plus the course's index in arrayCourseName, so the one course
        /// here gets the prefix followed by 0.
        /// </summary>
        public static string PrefixSmallClassCouresId = "melledex_smallclass_";

        /// <summary>
        /// All data is built when the base constructor calls InitSuperData. arrayCourseName is
        /// already set by then, because C# runs a derived class's field initializers before the
        /// base constructor.
        /// </summary>
        public SuperUserCourseSamllClass(DateTime nowtime):base(nowtime) 
        {
        }

        /// <summary>
        /// Fills one teacher, twenty students and one course per entry of arrayCourseName. Every
        /// course is timed from timenow and holds all the students.
        /// </summary>
        protected override void InitSuperData(DateTime timenow)
        {
            // 初始化老师数据
            listSuperTeacher.Add(new InnerUserInfo("20160606000", "1606060", "王老师", enuClientType.Teacher));

            // 初始化学员数据
            string[] surnames = {
                                "赵", "钱", "孙", "李", "周", "吴", "郑", "王", "冯", "陈", 
                                "楮", "卫", "蒋", "沈", "韩", "杨", "朱", "秦", "尤", "许",
                             };

            // The account and id suffixes come from i+1, padded to three and two digits. For
            // example, i=0 gives account 20160606001, id 16060601 and name 赵同学, and i=19 gives
            // 20160606020 and 16060620.
            for (int i = 0; i < surnames.Length; i++)
            {
                string accountSuffix = string.Format("{0:D3}", i+1);
                string idSuffix = string.Format("{0:D2}", i+1);
                listSuperStudent.Add(new InnerUserInfo("20160606" + accountSuffix, "160606"+idSuffix, surnames[i] + "同学", enuClientType.Student));
            }


            // 初始化课程数据
            for (int i = 0; i < arrayCourseName.Length; i++)
            {
                // The course starts 5 minutes after timenow and ends 2 hours 5 minutes after it,
                // so it lasts two hours. Course i takes listSuperTeacher[i], so there must be at
                // least as many teachers as course names.
                InnerCourseInfo courseInfo = new InnerCourseInfo
                {
                    CurIndex = 1,
                    TotalNum = 1,
                    Record = "",
                    Status = 2,
                    BeginTime = timenow + new TimeSpan(0, 5, 0),
                    EndTime = timenow + new TimeSpan(2, 5, 0),
                    CourseName = arrayCourseName[i],
                    CourseId = PrefixSmallClassCouresId + i,
                    teacher = listSuperTeacher[i],
                    listStudents = new List<InnerUserInfo>()
                };
                // Each course holds the same InnerUserInfo objects as listSuperStudent, so a
                // change to a student shows in both.
                for (int j = 0; j < listSuperStudent.Count; j++)
                {
                    courseInfo.listStudents.Add(listSuperStudent[j]);
                }

                // Dictionary.Add throws on a repeated key; the ids stay distinct because each
                // carries its loop index.
                tableSuperCourse.Add(courseInfo.CourseId, courseInfo);
            }
        }
    }

    // 内部课程表
    public class InnerCourseInfo
    {
        public string CourseId { get; set; } // 课程id
        public string CourseName { get; set; } // 课程名称
        public DateTime BeginTime { get; set; } // 课程开始时间
        public DateTime EndTime { get; set; } // 课程结束时间
        public Int32 Status { get; set; }     // 课程状态
        public int CurIndex { get; set; }          // 第几课次
        public int TotalNum { get; set; }          // 总课次
        public string Record { get; set; }         // 课程录音

        /// <summary>
        /// GetCouresInfo reads this to match the account and to fill the teacher name and id, so it
        /// must not be null for any course in a table.
        /// </summary>
        public InnerUserInfo teacher;

        public List<InnerUserInfo> listStudents;
    }

    /// <summary>
    /// Plain record of one account. Note that the constructor takes the account before the id, the
    /// reverse of the field order.
    /// </summary>
    public class InnerUserInfo
    {
        public InnerUserInfo(string account,string id, string name, enuClientType clientype)
        {
            UserId = id;
            UserAccount = account;
            UserName = name;
            UserType = clientype;
        }

        public string UserAccount;
        public string UserId;
        public string UserName;
        public enuClientType UserType;
    };

    // 超级账号基类
    public abstract class SuperUserBase
    {
        // 初始化数据
        protected abstract void InitSuperData(DateTime nowtime);

        /// <summary>
        /// Filled by InitSuperData. Lookups scan these lists linearly and take the first match,
        /// students before teachers, so an account in both lists is reported as a student.
        /// </summary>
        public List<InnerUserInfo> listSuperTeacher = new List<InnerUserInfo>();

        public List<InnerUserInfo> listSuperStudent = new List<InnerUserInfo>();

        /// <summary>
        /// Keyed by CourseId. GetCouresInfo walks it and returns the first course found whose
        /// teacher or one of whose students has the account.
        /// </summary>
        public Dictionary<string, InnerCourseInfo> tableSuperCourse = new Dictionary<string, InnerCourseInfo>();


        public SuperUserBase(DateTime nowtime)
        {
            InitSuperData(nowtime);
        }

        /// <summary>
        /// Uses exact, case-sensitive string comparison; an unknown account gives false.
        /// </summary>
        public bool IsSuperUser(string userAccount)
        {
            foreach (var user in listSuperStudent)
            {
                if (user.UserAccount == userAccount)
                {
                    return true;
                }
            }

            foreach (var user in listSuperTeacher)
            {
                if (user.UserAccount == userAccount)
                {
                    return true;
                }
            }

            return false;
        }

        // 获取用户类型
        public bool GetUserType(string userAccount, ref enuClientType clientype)
        {
            foreach (var user in listSuperStudent)
            {
                if (user.UserAccount == userAccount)
                {
                    clientype = enuClientType.Student;
                    return true;
                }
            }

            foreach (var user in listSuperTeacher)
            {
                if (user.UserAccount == userAccount)
                {
                    clientype = enuClientType.Teacher;
                    return true;
                }
            }

            return false;
        }

        // 获取用户账户ID
        public string GetUserID(string userAccount)
        {
            foreach (var user in listSuperStudent)
            {
                if (user.UserAccount == userAccount)
                {
                    return user.UserId;
                }
            }

            foreach (var user in listSuperTeacher)
            {
                if (user.UserAccount == userAccount)
                {
                    return user.UserId;
                }
            }
            return "";
        }

        // 获取用户用户姓名
        public string GetUserName(string userAccount)
        {
            foreach (var user in listSuperStudent)
            {
                if (user.UserAccount == userAccount)
                {
                    return user.UserName;
                }
            }

            foreach (var user in listSuperTeacher)
            {
                if (user.UserAccount == userAccount)
                {
                    return user.UserName;
                }
            }

            return "";
        }

        public bool GetCouresInfo(string userAccount, ref CourseInfo couresinfo)
        {

            // Teacher is the default here, so an account that GetUserType cannot find is reported
            // with IsTeacher true.
            enuClientType userType = enuClientType.Teacher;
            GetUserType(userAccount, ref userType);

            // 获取课程信息
            foreach (var course in tableSuperCourse)
            {
                // A course is skipped only when the account is neither its teacher nor one of its
                // students.
                if (course.Value.teacher.UserAccount != userAccount)
                {
                    if (course.Value.listStudents.Find(user => user.UserAccount == userAccount) == null) 
                    {
                        continue;
                    }
                }

                couresinfo.CourseId = course.Value.CourseId;
                couresinfo.CourseName = course.Value.CourseName;
                couresinfo.BeginTime = course.Value.BeginTime;
                couresinfo.EndTime = course.Value.EndTime;
                couresinfo.CurIndex = course.Value.CurIndex;
                couresinfo.TotalNum = course.Value.TotalNum;
                couresinfo.Record = course.Value.Record;
                couresinfo.Status = course.Value.Status;
                couresinfo.TeacherName = course.Value.teacher.UserName;
                couresinfo.TeacherId = course.Value.teacher.UserId;
                // The list is replaced rather than appended to, so calling this again on the same
                // couresinfo doesn't duplicate students.
                couresinfo.ListStudentInfo = new List<stUserInfo>();
                couresinfo.IsTeacher = userType == enuClientType.Teacher;
                // Always marked small class here, whichever subclass holds the data.
                couresinfo.courseRealType = enuCourseType.courseSmallClass;

                foreach (var user in course.Value.listStudents)
                {
                    // Only the id and name are copied; the other stUserInfo fields keep their
                    // default values.
                    stUserInfo student = default;
                    student.userId = user.UserId;
                    student.userName = user.UserName;
                    couresinfo.ListStudentInfo.Add(student);
                }

                return true;
            }

            return false;
        }

    }

    //////////////////////  对外接口 ////////////////////////

    /// <summary>
    /// 超级账号类型集合
    /// </summary>
    public class SuperUserDataTables
    {
        // 超级账号类型集合
        public List<SuperUserBase> superUserDataTable = new List<SuperUserBase>();

        private enuCourseType courseType;
        public enuCourseType CourseTypeCurUserBelongs 
        {
            get { return courseType; }
            set { courseType = value; }
        }

        /// <summary>
        /// Small class is added before one-to-one, so IsSuperUser checks it first and an account
        /// present in both is attributed to small class.
        /// </summary>
        public SuperUserDataTables(DateTime nowtime)
        {
            superUserDataTable.Add(new SuperUserCourseSamllClass(nowtime));
            superUserDataTable.Add(new SuperUserCourseOne2One(nowtime));
        }

        /// <summary>
        /// Besides answering, this remembers the course type of the first matching table; a miss
        /// leaves the previous value in place.
        /// </summary>
        public bool IsSuperUser(string userAccount)
        {
            foreach (var datatable in superUserDataTable)
            {
                if (datatable.IsSuperUser(userAccount))
                {
                    courseType = GetCourseTypeBelongs(datatable);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Maps a table to its course type by its runtime class; any other subclass falls back to
        /// one-to-one.
        /// </summary>
        private enuCourseType GetCourseTypeBelongs(SuperUserBase superUserData)
        {
            if (superUserData is SuperUserCourseOne2One)
            {
                return enuCourseType.courseOne2One;
            }

            if (superUserData is SuperUserCourseSamllClass)
            {
                return enuCourseType.courseSmallClass;
            }

            return enuCourseType.courseOne2One;
        }

        // 获取用户类型
        public bool GetUserType(string userAccount, ref enuClientType clientype)
        {
            // Only the table whose type equals the remembered courseType is asked; the account is
            // not looked up in the others.
            foreach (var datatable in superUserDataTable)
            {
                if (courseType == GetCourseTypeBelongs(datatable))
                {
                    return datatable.GetUserType(userAccount, ref clientype);
                }
            }

            return false;
        }

        // 获取用户账户ID
        public string GetUserID(string userAccount)
        {
            foreach (var datatable in superUserDataTable)
            {
                if (courseType == GetCourseTypeBelongs(datatable))
                {
                    return datatable.GetUserID(userAccount);
                }
            }

            return "";
        }

        // 获取用户用户姓名
        public string GetUserName(string userAccount)
        {
            foreach (var datatable in superUserDataTable)
            {
                if (courseType == GetCourseTypeBelongs(datatable))
                {
                    return datatable.GetUserName(userAccount);
                }
            }

            return "";
        }

        // 获取课程信息
        public bool GetCouresInfo(string userAccount, ref CourseInfo couresinfo)
        {
            foreach (var datatable in superUserDataTable)
            {
                if (courseType == GetCourseTypeBelongs(datatable))
                {
                    // courseType is written into couresinfo before the lookup, so it is set even
                    // when no course is found.
                    couresinfo.courseType = courseType;
                    return datatable.GetCouresInfo(userAccount, ref couresinfo);
                }
            }

            return false;
        }

    }
}
