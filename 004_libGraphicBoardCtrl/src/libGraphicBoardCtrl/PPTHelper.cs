/*
 * Controls a PowerPoint slide show that is already running in another process, reached through COM
 * automation. Each public method fetches the active presentation again through GetPresentation, so
 * nothing is cached between calls and the class keeps no state. The commands act on the
 * presentation's SlideShowWindow view. When no PowerPoint instance, no open presentation or no
 * running show is found, the call throws inside its try block and the exception goes to debug
 * output. Getters then fall back to 0 or -1, and commands do nothing.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using dw = System.Diagnostics.Debug;

namespace libGraphicBoardCtrl
{
    public class PPTHelper
    {
        private static Microsoft.Office.Interop.PowerPoint.Presentation GetPresentation() 
        {
            try
            {
                // GetActiveObject looks up the running instance by its ProgID and throws when none
                // is registered; a failed cast gives null, so the next line throws and the catch
                // also returns null.
                Microsoft.Office.Interop.PowerPoint.Application powerPoint =
                Marshal.GetActiveObject("PowerPoint.Application") as Microsoft.Office.Interop.PowerPoint.Application;

                return powerPoint.ActivePresentation;
            }
            catch (Exception ex)
            {
                dw.Write(ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// 获取当前页面ID
        /// </summary>
        /// <returns></returns>
        public static int GetCurrentPageIndex()
        {
            try
            {
                // There is no null check, so a missing presentation raises a
                // NullReferenceException that is caught below; -1 therefore covers no instance, no
                // presentation and no running show alike.
                return GetPresentation().SlideShowWindow.View.Slide.SlideIndex;
            }
            catch (Exception ex)
            {
                dw.Write(ex.ToString());
                return -1;
            }
        }

        /// <summary>
        /// 获取临时文件页面的总个数
        /// </summary>
        /// <returns></returns>
        public static int GetPageNumber()
        {
            Microsoft.Office.Interop.PowerPoint.Presentation presentation = null;
            try
            {
                // Returns 0 both when no presentation is found and on error, which is the same
                // value an empty presentation would give.
                if ((presentation = GetPresentation()) == null)
                    return 0;

                return presentation.Slides.Count;
            }
            catch (Exception ex)
            {
                dw.Write(ex.ToString());
                return 0;
            }
        }


        internal static void Page(int index)
        {
            try
            {
                Microsoft.Office.Interop.PowerPoint.Presentation presentation = GetPresentation();
                // Slide indexes start at 1, so 0 and negative values are ignored; an index past
                // the last slide still reaches GotoSlide, and its exception is only logged.
                if (presentation != null && index > 0)
                {
                    // msoTrue as the reset argument makes the slide's animations start over when
                    // the show jumps to it.
                    presentation.SlideShowWindow.View.GotoSlide(index, Microsoft.Office.Core.MsoTriState.msoTrue);
                }
            }
            catch (Exception ex)
            {
                dw.Write(ex.ToString());
            }
        }


        /// <summary>
        ///  PPT/WPS下一页
        /// </summary>
        public static void Next()
        {
            try
            {
                Microsoft.Office.Interop.PowerPoint.Presentation presentation = GetPresentation();
                if (presentation != null)
                {
                    // Advances the show by one step, so on a slide with animations still pending
                    // it plays the next animation instead of changing slides.
                    presentation.SlideShowWindow.View.Next();
                }
            }
            catch (Exception ex)
            {
                dw.Write(ex.ToString());
            }

        }

        /// <summary>
        /// PPT/WPS上一页
        /// </summary>
        public static void Previous()
        {
            try
            {
                Microsoft.Office.Interop.PowerPoint.Presentation presentation = GetPresentation();
                if (presentation != null)
                {
                    presentation.SlideShowWindow.View.Previous();
                }
            }
            catch (Exception ex)
            {
                dw.Write(ex.ToString());
            }
        }


        /// <summary>
        /// PPT/WPS首页
        /// </summary>
        public static void First()
        {

            try
            {
                Microsoft.Office.Interop.PowerPoint.Presentation presentation = GetPresentation();
                if (presentation != null)
                {
                    presentation.SlideShowWindow.View.First();
                }
            }
            catch (Exception ex)
            {
                dw.Write(ex.ToString());
            }
        }

        /// <summary>
        ///  PPT/WPS末页
        /// </summary>
        public static void Last()
        {
            try
            {
                Microsoft.Office.Interop.PowerPoint.Presentation presentation = GetPresentation();
                if (presentation != null)
                {
                    presentation.SlideShowWindow.View.Last();
                }
            }
            catch (Exception ex)
            {
                dw.Write(ex.ToString());
            }
        }


        /// <summary>
        /// 每页中动画的总个数
        /// </summary>
        /// <returns></returns>
        public static int GetClickCount()
        {
            try
            {
                Microsoft.Office.Interop.PowerPoint.Presentation presentation = GetPresentation();
                if (presentation != null)
                {
                    // Counts the click animations on the slide now shown; the fallback 0 looks the
                    // same as a slide without animations.
                    return presentation.SlideShowWindow.View.GetClickCount();
                }
            }
            catch (Exception ex)
            {
                dw.Write(ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// 当前每页动画播放的Index编号
        /// </summary>
        /// <returns></returns>
        public static int GetClickIndex()
        {
            try
            {
                Microsoft.Office.Interop.PowerPoint.Presentation presentation = GetPresentation();
                if (presentation != null)
                {
                    // Reads how far the current slide's click animations have played; on failure
                    // it returns 0, the same as a slide at its start.
                    return presentation.SlideShowWindow.View.GetClickIndex();
                }
            }
            catch (Exception ex)
            {
                dw.Write(ex.ToString());
            }
            return 0;
        }



        /// <summary>
        /// 切换当前播放动画Index
        /// </summary>
        /// <param name="Index"></param>
        public static void GotoClick(int Index)
        {
            try
            {
                Microsoft.Office.Interop.PowerPoint.Presentation presentation = GetPresentation();
                if (presentation != null)
                {
                    // Index is passed on unchecked; a value outside the slide's click range throws
                    // inside PowerPoint and is only logged.
                    presentation.SlideShowWindow.View.GotoClick(Index);
                }

            }
            catch (Exception ex)
            {
                dw.Write(ex.ToString());
            }
        }



    }
}
