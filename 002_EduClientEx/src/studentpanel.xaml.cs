/*
 * WPF panel that shows the class timers, a course-state image and a hand-raise button, and keeps
 * the class state for IClassState. Each ChangeTo method ignores a repeat of the current state,
 * records the new state and, except for AfterClass, updates the labels synchronously through the
 * dispatcher. SetTime acts only while InClass: it refreshes the elapsed and remaining labels, and
 * once the real end time passes it moves to AfterClass and raises EventClassOpt with enuCourseEnd.
 * The remaining time turns red under ten minutes, with the prior brush held in oldBrush until it
 * is restored. Hand-raise clicks raise EventHandOpt; the button text and answerState change only
 * when ChangeAnswerState is called.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using static EduClientEx.libInterfaceClass;
using System.Collections.Generic;
using System.Windows.Media;

namespace EduClientEx
{
    public partial class StudentPanel : UserControl, IClassState
    {
        private string docName = "";
        public string DocName
        {
            get { return docName; }
            // The label is updated directly, with no dispatcher, so the setter must run on the UI
            // thread.
            set { docName = value; labelDocName.Content = "课件： " + docName; }
        }

        /// <summary>
        /// Starts as BeforeClass, so an early ChangeToBeforeClassState returns at once; the
        /// constructor has already applied that layout.
        /// </summary>
        private enuClassState classState = enuClassState.BeforeClass;
        List<libInterfaceClass.stUserInfo> listStudentInfo = new List<libInterfaceClass.stUserInfo>();

        /// <summary>
        /// Starting at Stop makes the first hand click request Apply.
        /// </summary>
        private enumAnswerState answerState = enumAnswerState.enuAnswerStop;
        /// <summary>
        /// Non-null exactly while the countdown is red. It holds the brush the label had before
        /// turning red.
        /// </summary>
        private SolidColorBrush oldBrush = null;

        /// <summary>
        /// 课堂控制事件
        /// </summary>
        public DelegateClassOpt EventClassOpt { get; set; }

        /// <summary>
        /// 解答申请事件
        /// </summary>
        public DelegateHandOpt EventHandOpt;

        public StudentPanel()
        {
            InitializeComponent();
            InitPlatform();

            // Any exception while building the image is swallowed, leaving the image unset.
            try
            {
                imageDocState.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(AppDomain.CurrentDomain.BaseDirectory + "imgs/classdocplaying.png", UriKind.Absolute));
            }
            catch (System.Exception)
            {
            }    
        }

        /// <summary>
        /// Resets the labels to the before-class layout. It runs from the constructor and from
        /// ChangeToBeforeClassState.
        /// </summary>
        public void InitPlatform()
        {
            labelAfterBegin.Visibility = System.Windows.Visibility.Hidden;
            labelTimeAfterBegin.Visibility = System.Windows.Visibility.Hidden;
            labelBefore.Visibility = System.Windows.Visibility.Visible;
            labelTimeBefore.Visibility = System.Windows.Visibility.Visible;

            labelBefore.Content = "距上课：";
            labelTimeBefore.Content = "00:00:00";
            // A countdown left red by the last class gets its saved brush back.
            if (oldBrush != null)
            {
                labelTimeBefore.SetValue(Control.ForegroundProperty, oldBrush);
                oldBrush = null;
            }

            SetCurPlayContent(enumClassPlayingContent.PlayingRealVideo);

            try
            {
                System.Uri uri = new Uri(AppDomain.CurrentDomain.BaseDirectory + "imgs/classprepare.png", UriKind.RelativeOrAbsolute);
                imageCourseState.Source = new System.Windows.Media.Imaging.BitmapImage(uri);
            }
            catch (System.Exception)
            { 
            }
        }

        public void ChangeToBeforeClassState()
        {
            if (enuClassState.BeforeClass == classState)
            {
                return;
            }

            // The state is recorded before the UI work. Invoke is synchronous, so the labels are
            // reset by the time the method returns.
            classState = enuClassState.BeforeClass;

            this.Dispatcher.Invoke(new Action(() =>
            {
                InitPlatform();
            }));
        }

        public void ChangeToInClassState()
        {
            if (enuClassState.InClass == classState)
            {
                return;
            }

            classState = enuClassState.InClass;

            this.Dispatcher.Invoke(new Action(() =>
            {
                labelAfterBegin.Visibility = System.Windows.Visibility.Visible;
                labelTimeAfterBegin.Visibility = System.Windows.Visibility.Visible;
                labelBefore.Visibility = System.Windows.Visibility.Visible;
                labelTimeBefore.Visibility = System.Windows.Visibility.Visible;

                labelAfterBegin.Content = "已上课";
                labelBefore.Content = "距下课：";
                
                // Not wrapped in a try block, so an exception here comes back out of Invoke to the
                // caller.
                Uri uri = new Uri(AppDomain.CurrentDomain.BaseDirectory + "imgs/classbegining.png");
                imageCourseState.Source = new System.Windows.Media.Imaging.BitmapImage(uri);
            }));

            // Started only on entry to InClass, after the label update has completed.
            netinfo.NetTimer.Start();
        }
        public void ChangeToRestState()
        {
            if (enuClassState.Rest == classState)
            {
                return;
            }

            classState = enuClassState.Rest;

            this.Dispatcher.Invoke(new Action(() =>
            {
                labelAfterBegin.Visibility = System.Windows.Visibility.Visible;
                labelTimeAfterBegin.Visibility = System.Windows.Visibility.Visible;
                labelBefore.Visibility = System.Windows.Visibility.Visible;
                labelTimeBefore.Visibility = System.Windows.Visibility.Visible;

                labelAfterBegin.Content = "已休息";
                labelBefore.Content = "距下课";

                Uri uri = new Uri(AppDomain.CurrentDomain.BaseDirectory + "imgs/classresting.png", UriKind.Absolute);
                imageCourseState.Source = new System.Windows.Media.Imaging.BitmapImage(uri);
            }));
        }
        public void ChangeToAfterClassState()
        {
            if (enuClassState.AfterClass == classState)
            {
                return;
            }

            // Only the state changes; the labels and image keep their InClass look.
            classState = enuClassState.AfterClass;
        }

        public enuClassState GetClassState()
        {
            return classState;
        }

        public void SetTimeToBegin(string time)
        {
            // Writes the label directly, so the caller must be on the UI thread.
            labelTimeBefore.Content = time;
        }

        public void SetTimeToEnd(string time)
        {
            // The string must match hh:mm:ss with hours 00 to 23, or ParseExact throws. Example:
            // "00:09:59" is about 9.98 minutes and turns the label red; "00:10:00" is 10 minutes
            // and restores the brush. The oldBrush check saves the original brush only once, so
            // the red brush is never stored as the old one. The cast requires the label's
            // foreground to be a SolidColorBrush.
            if (TimeSpan.ParseExact(time, @"hh\:mm\:ss", null).TotalMinutes < 10)
            {
                if (oldBrush == null)
                {
                    oldBrush = (SolidColorBrush)labelTimeBefore.GetValue(Control.ForegroundProperty);
                    labelTimeBefore.SetValue(Control.ForegroundProperty, new SolidColorBrush(Color.FromRgb(200, 0, 0)));
                }
            }
            else
            {
                if (oldBrush != null)
                {
                    labelTimeBefore.SetValue(Control.ForegroundProperty, oldBrush);
                    oldBrush = null;
                }
            }
            labelTimeBefore.Content = time;
        }

        public void SetTimePasted(string time)
        {
            labelTimeAfterBegin.Content = time;
        }

        public void SetTimeRested(string time)
        {
            labelTimeAfterBegin.Content = time;
        }

        public void SetTime(DateTime curTime,DateTime beginTime, DateTime endTime,
            DateTime beginRealTime, DateTime endRealTime,
            DateTime pauseBeginTime, DateTime pauseEndTime)
        {
            // Example: with the real start at 10:00, the current time 10:20 and the real end
            // 10:45, the elapsed span is 20 minutes and the remaining span 25 minutes. Once the
            // end is reached, the state becomes AfterClass, so later calls do nothing and the end
            // event is raised once per class. EventClassOpt must be set.
            if (enuClassState.InClass == classState)
            {
                SetTimePasted(PubMethod.GetShowTimeBySpan(curTime - beginRealTime));
                if (endRealTime > curTime)
                {
                    SetTimeToEnd(PubMethod.GetShowTimeBySpan(endRealTime - curTime));
                }
                else
                {
                    ChangeToAfterClassState();
                    EventClassOpt(enumCourseOperation.enuCourseEnd);
                }
            }
        }

        public void SetListStudent(List<stUserInfo> listInfo)
        {
            int iMe = 0;

            // The caller's list is stored as given, without a copy.
            listStudentInfo = listInfo;

            libInterfaceClass.WriteLog(enuLogLevel.enuLogLevelDebug, "重新排序后队列：");
            // Logs ids in order up to and including the current user's, then stops.
            foreach (stUserInfo user in this.listStudentInfo)
            {
                libInterfaceClass.WriteLog(enuLogLevel.enuLogLevelDebug, user.userId);
                if (user.userId == UserInfo.userId)
                {
                    break;
                }
                iMe++;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public void BeginTime() 
        {
            // Shows all four timer labels without touching classState; StopTime hides the same
            // four.
            this.Dispatcher.Invoke(new Action(() =>
            {
                labelAfterBegin.Visibility = Visibility.Visible;
                labelTimeAfterBegin.Visibility = Visibility.Visible;
                labelBefore.Visibility = Visibility.Visible;
                labelTimeBefore.Visibility = Visibility.Visible;
            }));
        }
        public void StopTime()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                labelAfterBegin.Visibility = Visibility.Hidden;
                labelTimeAfterBegin.Visibility = Visibility.Hidden;
                labelBefore.Visibility = Visibility.Hidden;
                labelTimeBefore.Visibility = Visibility.Hidden;
            }));
        }

        private void btnHandOpt_Clicked(object sender, RoutedEventArgs e)
        {
            if(EventHandOpt != null)
            {
                // Asks for Apply from Stop or UnApply, and for UnApply from Apply. answerState is
                // not changed here, so repeated clicks before ChangeAnswerState runs send the same
                // request again. In the Start state nothing is sent.
                switch (answerState)
                {
                    case enumAnswerState.enuAnswerStop:
                    case enumAnswerState.enuAnswerUnApply:
                        {
                            EventHandOpt(enumAnswerState.enuAnswerApply);
                        }
                        break;

                    case enumAnswerState.enuAnswerApply:
                        {
                            EventHandOpt(enumAnswerState.enuAnswerUnApply);
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        public void ChangeAnswerState(enumAnswerState state)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                // Start disables the button while answering; the other three handled states
                // re-enable it. Unlisted states change nothing.
                switch (state)
                {
                    case enumAnswerState.enuAnswerStart:
                        {
                            btnHandOpt.Content = "解答中";
                            btnHandOpt.IsEnabled = false;
                            answerState = enumAnswerState.enuAnswerStart;
                        }
                        break;

                    case enumAnswerState.enuAnswerStop:
                        {
                            btnHandOpt.Content = "举手";
                            btnHandOpt.IsEnabled = true;
                            answerState = enumAnswerState.enuAnswerStop;
                        }
                        break;

                    case enumAnswerState.enuAnswerUnApply:
                        {
                            btnHandOpt.Content = "举手";
                            btnHandOpt.IsEnabled = true;
                            answerState = enumAnswerState.enuAnswerUnApply;
                        }
                        break;

                    case enumAnswerState.enuAnswerApply:
                        {
                            btnHandOpt.Content = "放手";
                            btnHandOpt.IsEnabled = true;
                            answerState = enumAnswerState.enuAnswerApply;
                        }
                        break;

                    default:
                        break;
                }
            }));
        }

        /// <summary>
        /// 设置面板
        /// </summary>
        public void SetPannelStyle(enuCourseType courseType)
        {
            // One-to-one courses hide the hand button, with Hidden keeping its layout space. Small
            // classes show it, and other course types leave it unchanged.
            switch (courseType)
            {
                case enuCourseType.courseOne2One:
                    {
                        btnHandOpt.Visibility = System.Windows.Visibility.Hidden;
                    }
                    break;

                case enuCourseType.courseSmallClass:
                    {
                        btnHandOpt.Visibility = System.Windows.Visibility.Visible;
                    }
                    break;

                default:
                    break;
            }
        }

        //播放课件内容
        private enumClassPlayingContent playContent;
        public void SetCurPlayContent(enumClassPlayingContent type)
        {
            playContent = type;
        }

        public enumClassPlayingContent GetCurPlayContent()
        {
            return playContent;
        }

        private void btnPrintScreen_Click(object sender, RoutedEventArgs e)
        {
             // EventClassOpt must be set before this button is clicked.
             EventClassOpt(enumCourseOperation.enuCourseSnapImage);
        }
    }
}
