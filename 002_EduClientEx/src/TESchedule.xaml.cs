/*
 * Shows a one-week timetable as a grid of seven day columns and 24 hour rows, counted from the
 * Monday held in m_FirstWeekDay. Init picks the current week. The month and week buttons move that
 * Monday, then ShowTimeText rewrites the labels, GetCourseList reloads CourseList for the chosen
 * week, and ShowCourse places one pooled EItem per course on gridCourse. After Loaded, a
 * one-second timer calls ShowCourse again until Close stops it. A time pushed in through Time or
 * OnTimeEvt reaches each course item on the next redraw, and UpdateCourseAfterClassOver fills in a
 * course's recording path before redrawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Globalization;

namespace EduClientEx
{
    /// <summary>
    /// TESchedule.xaml 的交互逻辑
    /// </summary>
    public partial class TESchedule : UserControl
    {
        /// <summary>
        /// Used with CalendarWeekRule.FirstDay and Monday as first day, so week 1 runs from 1
        /// January to the first Sunday, however short that is.
        /// </summary>
        private GregorianCalendar gc = new GregorianCalendar();
        /// <summary>
        /// Midnight of the Monday of the shown week; every column, day label and fetch range in
        /// this control is counted from it.
        /// </summary>
        private DateTime m_FirstWeekDay;
        /// <summary>
        /// Init replaces the start values of these three fields in the constructor, before anything
        /// is shown; ShowTimeText later keeps the month equal to the month of m_FirstWeekDay.
        /// </summary>
        private int m_MonthIndex = 1;
        private int m_YearIndex = 2015;
        private int m_WeekIndex = 1;
        /// <summary>
        /// Chinese numerals for 1 to 9 in order, so index n - 1 holds the digit n; GetNumber builds
        /// larger numbers from them.
        /// </summary>
        private string[] m_Number = new string[] { "一", "二", "三", "四", "五", "六", "七", "八", "九" };
        /// <summary>
        /// Pool of course items on gridCourse; ShowCourse only adds to it, so items left over from
        /// a week with more courses stay in the grid, hidden.
        /// </summary>
        List<EItem> m_listEItem = new List<EItem>();
        System.Windows.Threading.DispatcherTimer m_timerRefreshCourse = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// ShowCourse holds this lock for its whole pass, so calls from different threads take
        /// turns over the pool.
        /// </summary>
        private object lockshow = new object();

        DateTime m_time;
        /// <summary>
        /// Write-only; the value is handed to every placed course item on the next ShowCourse, the
        /// same as with OnTimeEvt.
        /// </summary>
        public DateTime Time
        {
            set { m_time = value; }
        }
        /// <summary>
        /// Passed to each new EItem when the pool grows, so a value set later does not reach items
        /// already created.
        /// </summary>
        public EItem.DelegateEnterRoom EventEnterRoom { get; set; }
        public EItem.DelegatePlayBack EventPlayBack { get; set; }

        public TESchedule()
        {
            InitializeComponent();

            // Init runs before Loaded, so the week fields are set when the labels are first drawn.
            this.Init();
        }

        /// <summary>
        /// Grows the pool to the course count, hides every item, then shows one item per course
        /// that falls inside the shown week and the 24 hour rows.
        /// </summary>
        public void ShowCourse()
        {
            lock (lockshow)
            {
                while (CourseList.Course.Count > m_listEItem.Count)
                {
                    EItem item = new EItem(EventEnterRoom, EventPlayBack);
                    m_listEItem.Add(item);
                    this.gridCourse.Children.Add(item);
                }

                foreach (EItem item in m_listEItem)
                {
                    item.Visibility = System.Windows.Visibility.Hidden;
                }

                // iIndex counts only placed courses; a course outside the week still writes Course
                // and Time into the item at iIndex, but that item stays hidden and the next course
                // overwrites it.
                int iIndex = 0;
                foreach (KeyValuePair<string, CourseInfo> pair in CourseList.Course)
                {
                    m_listEItem[iIndex].Course = pair.Value;
                    m_listEItem[iIndex].Time = m_time;
                    // Example: m_FirstWeekDay is Monday 00:00 and a lesson begins Wednesday 09:30,
                    // so TotalDays is 2.4, floored to 2, giving column 3; a lesson before Monday
                    // gives a column below 1.
                    int column = (int)Math.Floor((pair.Value.BeginTime - m_FirstWeekDay).TotalDays) + 1;
                    // Row is the begin hour plus one, so a 00:xx start goes to row 1 and a 23:xx
                    // start to row 24; minutes are dropped.
                    int row = pair.Value.BeginTime.Hour + 1;
                    // Column 0 and row 0 hold the hour labels and the day headers; the row is
                    // never below 1.
                    if (column <= 7 && column >= 1 && row >= 0 && row <= 24)
                    {
                        // Whole hours only: 90 minutes gives 1, and 30 minutes gives 0, which is
                        // raised to 1, so every placed course takes at least one row.
                        int rowSpan = (int)(pair.Value.EndTime - pair.Value.BeginTime).TotalHours;
                        if (rowSpan == 0)
                        {
                            rowSpan = 1;
                        }
                        // The attached Grid properties overwrite whatever place the pooled item
                        // had for an earlier course.
                        m_listEItem[iIndex].SetValue(Grid.RowSpanProperty, rowSpan);
                        m_listEItem[iIndex].SetValue(Grid.ColumnProperty, column);
                        m_listEItem[iIndex].SetValue(Grid.RowProperty, row);
                        m_listEItem[iIndex].Visibility = System.Windows.Visibility.Visible;
                        iIndex++;
                    }
                }
            }
        }

        //初始化当前时间（本周、月）
        private void Init()
        {
            // Time fields are dropped so that m_FirstWeekDay falls on midnight and the day offsets
            // in ShowCourse count from the start of Monday.
            DateTime now = DateTime.Now;
            DateTime nowtime = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);

            //当前是今年第几周
            m_WeekIndex = gc.GetWeekOfYear(nowtime, CalendarWeekRule.FirstDay, DayOfWeek.Monday); //今年的第几周 

            //当前月
            m_MonthIndex = nowtime.Month;

            //计算周一
            int iDayOfWeek = (int)nowtime.DayOfWeek;
            // DayOfWeek counts Sunday as 0, so this turns it into days since Monday: Sunday 0
            // becomes 6, and Thursday 4 becomes 3, stepping back 3 days to that Monday at 00:00.
            iDayOfWeek = iDayOfWeek == 0 ? 6 : iDayOfWeek - 1;
            m_FirstWeekDay = nowtime.AddDays(-iDayOfWeek);

            //当前年
            m_YearIndex = nowtime.Year;
        }

        /// <summary>
        /// 加载课表控件
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Labels are set before courses are drawn; the first ShowCourse uses whatever
            // CourseList already holds, as GetCourseList is not called here.
            this.ShowTimeText();

            this.ShowCourse();

            //启动更新计时器
            m_timerRefreshCourse.Interval = new TimeSpan(0, 0, 1);
            // Loaded comes again on each return to the control, so the handler is taken off before
            // it is added.
            m_timerRefreshCourse.Tick -= new EventHandler(timer_Tick);
            m_timerRefreshCourse.Tick += new EventHandler(timer_Tick);
            // Each tick, one second apart, redraws the courses so the items get the latest time
            // set through Time or OnTimeEvt.
            m_timerRefreshCourse.Start();
        }

        /// <summary>
        /// 控制时间显示文本
        /// </summary>
        private void ShowTimeText()
        {
            //月
            int iMonth = m_FirstWeekDay.Month;
            // The month label follows the Monday of the week, not the month the buttons stepped
            // to, so a week starting late in the previous month shows that earlier month.
            if (iMonth != m_MonthIndex)
            {
                //切换月份
                m_MonthIndex = iMonth;
            }

            this.textBlockMonth.Text = GetNumber(m_MonthIndex) + "月";
            // For week 21 the text is the year, 年, then 第二十一周.
            this.textBlockWeek.Text = m_YearIndex + "年 第" + GetNumber(m_WeekIndex) + "周";

            // Each header is the weekday name and its day of month counted on from the Monday, so
            // the numbers roll into the next month, as in Monday 30 followed by Tuesday 1.
            this.wk1.Text = "星期一 " + m_FirstWeekDay.Day;
            this.wk2.Text = "星期二 " + m_FirstWeekDay.AddDays(1).Day;
            this.wk3.Text = "星期三 " + m_FirstWeekDay.AddDays(2).Day;
            this.wk4.Text = "星期四 " + m_FirstWeekDay.AddDays(3).Day;
            this.wk5.Text = "星期五 " + m_FirstWeekDay.AddDays(4).Day;
            this.wk6.Text = "星期六 " + m_FirstWeekDay.AddDays(5).Day;
            this.wk7.Text = "星期日 " + m_FirstWeekDay.AddDays(6).Day;
        }

        /// <summary>
        /// 要中文汉字的数字
        /// </summary>
        /// <param name="intValue">数字</param>
        /// <returns>中文数字</returns>
        private string GetNumber(int intValue)
        {
            string s = string.Empty;
            // intValue must be 1 to 99, since a 0 digit below 10 or a hundreds digit has no entry
            // in m_Number.
            if (intValue < 10)
                s = m_Number[intValue - 1];
            else
            {
                int iFirst = intValue / 10;
                int iSecond = intValue % 10;
                // A tens digit of 1 is written as 十 alone: 10 gives 十 and 15 gives 十五.
                if (iFirst == 1)
                {
                    s = "十";
                    if (iSecond > 0)
                        s += m_Number[iSecond - 1];
                }
                else if (iSecond > 0)
                {
                    // For 20 to 99 with a units digit, 21 gives 二十一, while 30 goes to the branch
                    // below and gives 三十.
                    s = m_Number[iFirst - 1] + "十" + m_Number[iSecond - 1];
                }
                else
                {
                    s = m_Number[iFirst - 1] + "十";
                }
            }
            return s;
        }

        //具体时间显示处理
        #region 月份选择、年选择、周选择
        /// <summary>
        /// 月选择上一月
        /// </summary>
        private void btnSelMonthLeft_Click(object sender, RoutedEventArgs e)
        {
            // ShowTimeText overwrites this stepped month with the Monday's month.
            m_MonthIndex--;

            if (m_MonthIndex < 1)
            {
                m_MonthIndex = 12;
            }

            // AddMonths keeps the day number, clamping to the month end, so the new date is
            // taken back to the Monday of its week, which can fall in the month and year before.
            m_FirstWeekDay = m_FirstWeekDay.AddMonths(-1);
            // (DayOfWeek + 6) % 7 is days since Monday: Monday 1 gives 0, Sunday 0 gives 6.
            m_FirstWeekDay = m_FirstWeekDay.AddDays(-(((int)m_FirstWeekDay.DayOfWeek + 6) % 7));
            m_WeekIndex = gc.GetWeekOfYear(m_FirstWeekDay, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
            m_YearIndex = m_FirstWeekDay.Year;

            this.ShowTimeText();
            // GetCourseList must run before ShowCourse so the grid draws the new week's courses
            // rather than the old ones.
            GetCourseList();
            this.ShowCourse();
        }

        /// <summary>
        /// 月选择下一月
        /// </summary>
        private void btnSelMonthRight_Click(object sender, RoutedEventArgs e)
        {
            m_MonthIndex++;
            if (m_MonthIndex > 12)
            {
                m_MonthIndex = 1;
            }
            m_FirstWeekDay = m_FirstWeekDay.AddMonths(1);
            m_FirstWeekDay = m_FirstWeekDay.AddDays(-(((int)m_FirstWeekDay.DayOfWeek + 6) % 7));
            m_WeekIndex = gc.GetWeekOfYear(m_FirstWeekDay, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
            m_YearIndex = m_FirstWeekDay.Year;

            this.ShowTimeText();
            GetCourseList();
            this.ShowCourse();
        }

        /// <summary>
        /// 上一周
        /// </summary>
        private void btnSelWeekLeft_Click(object sender, RoutedEventArgs e)
        {
            // Week and year follow the new Monday, as with the month buttons, so a year's week 53
            // or 54 is shown with its own dates.
            m_FirstWeekDay = m_FirstWeekDay.AddDays(-7);
            m_WeekIndex = gc.GetWeekOfYear(m_FirstWeekDay, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
            m_YearIndex = m_FirstWeekDay.Year;

            this.ShowTimeText();
            GetCourseList();
            this.ShowCourse();
        }

        /// <summary>
        /// 下一周
        /// </summary>
        private void btnSelWeekRight_Click(object sender, RoutedEventArgs e)
        {
            m_FirstWeekDay = m_FirstWeekDay.AddDays(7);
            m_WeekIndex = gc.GetWeekOfYear(m_FirstWeekDay, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
            m_YearIndex = m_FirstWeekDay.Year;

            this.ShowTimeText();
            GetCourseList();
            this.ShowCourse();
        }

        /// <summary>
        /// 回到本周
        /// </summary>
        private void btnReturnCurWeek_Click(object sender, RoutedEventArgs e)
        {
            // Init resets Monday, week, month and year to today's week before the same redraw
            // sequence the other buttons use.
            this.Init();
            this.ShowTimeText();
            GetCourseList();
            this.ShowCourse();
        }

        #endregion

        public void OnTimeEvt(DateTime dt)
        {
            // Only stored; it reaches the course items on the next ShowCourse, at the latest one
            // timer tick later while the timer runs.
            m_time = dt;
        }

        /// <summary>
        /// Super users and the two test agent types match the course by the id their generator
        /// returns. The network boot type takes the first entry of CourseList.Course, so it expects
        /// at least one. Any other case reloads the week instead of setting a path.
        /// </summary>
        public void UpdateCourseAfterClassOver()
        {
            //强行更新
            if (GlobalData.superUserData.IsSuperUser(ConfigData.UserName))
            {
                CourseInfo courseinfo = new CourseInfo();
                GlobalData.superUserData.GetCouresInfo(ConfigData.UserName, ref courseinfo);
                foreach (KeyValuePair<string, CourseInfo> pair in CourseList.Course)
                {
                    // Every entry with a matching id is updated, not only the first.
                    if (pair.Value.CourseId == courseinfo.CourseId)
                    {
                        // The path is /edurecord/, the begin day as yyyyMMdd and a slash, then the
                        // course id, begin time and end time as HHmmss joined by underscores, then
                        // .mp4; course 123 from 09:30 to 10:00 ends in 123_093000_100000.mp4.
                        pair.Value.Record = "/edurecord/";
                        pair.Value.Record += pair.Value.BeginTime.ToString("yyyyMMdd");
                        pair.Value.Record += "/";
                        pair.Value.Record += pair.Value.CourseId;
                        pair.Value.Record += "_";
                        pair.Value.Record += pair.Value.BeginTime.ToString("HHmmss");
                        pair.Value.Record += "_";
                        pair.Value.Record += pair.Value.EndTime.ToString("HHmmss");
                        pair.Value.Record += ".mp4";
                    }
                }
            }
            else if (UserInfo.agentType == enuAgentType.TestAgentOne2One || UserInfo.agentType == enuAgentType.TestAgentSmallClass)
            {
                CourseInfo courseinfo = new CourseInfo();
                GlobalData.testUserCourse.GetCourseInfo(ConfigData.UserName, ref courseinfo);
                foreach (KeyValuePair<string, CourseInfo> pair in CourseList.Course)
                {
                    if (pair.Value.CourseId == courseinfo.CourseId)
                    {
                        pair.Value.Record = "/edurecord/";
                        pair.Value.Record += pair.Value.BeginTime.ToString("yyyyMMdd");
                        pair.Value.Record += "/";
                        pair.Value.Record += pair.Value.CourseId;
                        pair.Value.Record += "_";
                        pair.Value.Record += pair.Value.BeginTime.ToString("HHmmss");
                        pair.Value.Record += "_";
                        pair.Value.Record += pair.Value.EndTime.ToString("HHmmss");
                        pair.Value.Record += ".mp4";
                    }
                }
            }
            //网络切换课表
            else if (GlobalData.gblBootType == enuBootType.Net)
            {
                CourseList.Course.First().Value.Record = "/edurecord/";
                CourseList.Course.First().Value.Record += CourseList.Course.First().Value.BeginTime.ToString("yyyyMMdd");
                CourseList.Course.First().Value.Record += "/";
                CourseList.Course.First().Value.Record += CourseList.Course.First().Value.CourseId;
                CourseList.Course.First().Value.Record += "_";
                CourseList.Course.First().Value.Record += CourseList.Course.First().Value.BeginTime.ToString("HHmmss");
                CourseList.Course.First().Value.Record += "_";
                CourseList.Course.First().Value.Record += CourseList.Course.First().Value.EndTime.ToString("HHmmss");
                CourseList.Course.First().Value.Record += ".mp4";
            }
            else
            {
                GetCourseList();
            }
            ShowCourse();
        }

        //更新课表
        private void GetCourseList()
        {
            // In network boot mode the list is left as it is: this method neither clears nor
            // fetches it.
            if (GlobalData.gblBootType == enuBootType.Net)
                return;

            // Cleared before every branch below, so the super-user and test branches leave exactly
            // one generated course.
            CourseList.RemoveAllCourse();

            if (GlobalData.superUserData.IsSuperUser(ConfigData.UserName))
            {
                CourseInfo courseinfo = new CourseInfo();
                GlobalData.superUserData.GetCouresInfo(ConfigData.UserName, ref courseinfo);
                CourseList.InputCourse(courseinfo);
                return;
            }

            if (UserInfo.agentType == enuAgentType.TestAgentOne2One)
            {
                CourseInfo courseinfo = new CourseInfo();
                GlobalData.testUserCourse.GetCourseInfo(ConfigData.UserName, ref courseinfo);
                CourseList.InputCourse(courseinfo);
                return;
            }

            if (UserInfo.agentType == enuAgentType.TestAgentSmallClass)
            {
                CourseInfo courseinfo = new CourseInfo();
                GlobalData.testUserCourse.GetCourseInfo(ConfigData.UserName, ref courseinfo);
                CourseList.InputCourse(courseinfo);
                return;
            }

            // The range runs from the Monday at 00:00 to the Sunday at 23:59:59, built as the
            // Monday's 23:59:59 plus six days.
            DateTime begintime = new DateTime(m_FirstWeekDay.Year, m_FirstWeekDay.Month, m_FirstWeekDay.Day, 0, 0, 0);
            TimeSpan span = new TimeSpan(6, 0, 0, 0);
            DateTime endtime = new DateTime(m_FirstWeekDay.Year, m_FirstWeekDay.Month, m_FirstWeekDay.Day, 23, 59, 59);
            endtime += span;

            CmdGetCourseList cmdcourse = new CmdGetCourseList(ConfigData.UserId, ConfigData.ClientType, begintime, endtime);

            List<ICmd> listCmd = new List<ICmd>();
            listCmd.Add(cmdcourse);
            Loading loading = new Loading();
            // The loading dialog is shown and waited on only when Start returns 1; ExeResult is
            // checked either way.
            if (loading.Start(listCmd, true) == 1)
                loading.ShowDialog();
            if (loading.ExeResult != Loading.Result.success)
            {
                CommMessageBox.Show(loading.ErrorMsg, MsgboxIcon.IconWarning, MsgboxButton.ButtonOK);
                return;
            }
        }
        private void GetCourseListNoLoading()
        {
            // Same week range as GetCourseList, but it runs the command directly, with no dialog,
            // no boot-type or user-type checks and no error message.
            CourseList.RemoveAllCourse();

            DateTime begintime = new DateTime(m_FirstWeekDay.Year, m_FirstWeekDay.Month, m_FirstWeekDay.Day, 0, 0, 0);
            TimeSpan span = new TimeSpan(6, 0, 0, 0);
            DateTime endtime = new DateTime(m_FirstWeekDay.Year, m_FirstWeekDay.Month, m_FirstWeekDay.Day, 23, 59, 59);
            endtime += span;

            CmdGetCourseList cmdcourse = new CmdGetCourseList(ConfigData.UserId, ConfigData.ClientType, begintime, endtime);

            cmdcourse.ExeCmd();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Redraws on every tick; no new items are made unless the course count grew.
            ShowCourse();
        }
        public void Close()
        {
            // Only the timer is stopped; the next Loaded starts it again.
            m_timerRefreshCourse.Stop();
        }
    }
}
