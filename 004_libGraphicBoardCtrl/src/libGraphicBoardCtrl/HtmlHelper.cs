/*
 * Drives a paged HTML presentation hosted in an MSHTML document by running JScript in its window.
 * Document must be set first, because its setter also captures the parent window, and every method
 * returns early, or returns -1, while either one is null. execScript gives back no script value,
 * so the getters write the value into document.title, read it back and then restore the old title.
 * The commands simply call window functions; their failures are logged and turned into -2 or
 * false, except in PrevSlide and NextSlide, which have no handler.
 */
using System;
using dw = System.Diagnostics.Debug;
using mshtml;


namespace libGraphicBoardCtrl
{
    /// <summary>
    /// HTML文档相关操作
    /// </summary>
    public class HtmlHelper
    {
        /// <summary>
        /// Static, so the whole process works with one document at a time.
        /// </summary>
        static IHTMLDocument2 document = null;

        static IHTMLWindow2 win = null;

        public static IHTMLDocument2 Document
        {
            get { return document; }
            // Setting null clears document but keeps the old win; the checks test both fields, so
            // every method still stops early.
            set 
            { 
                document = value;
                if (document != null)
                {
                    win = document.parentWindow;
                }
            }
        }

        public static bool Load()
        {
            if (win == null || document == null)
                return false;

            try
            {
                // The title is borrowed to carry the script's value back to C#, so it is saved
                // here and put back once the value has been read.
                string savedTitle = document.title;
                win.execScript("document.title = window.frame", "JScript");
                string result = document.title;
                document.title = savedTitle;

                // When window.frame is not defined, JScript turns it into the text "undefined",
                // and the page then counts as not loaded.
                if (result.Equals("undefined"))
                    return false;

                return true;

            }
            catch (Exception ex)
            {
                dw.WriteLine(ex.ToString());
                return false;
            }
        }

        public static int GetTotalPages()
        {
            if (win == null || document == null)
                return -1;
            try
            {
                String savedTitle = document.title;
                win.execScript("document.title = window.totalPage()", "JScript");
                string result = document.title;
                document.title = savedTitle;
                // A title that is not a number, such as "undefined" when totalPage is missing,
                // makes int.Parse throw, and the catch turns that into -2; -1 means no document is
                // attached.
                return int.Parse(result);
            }
            catch (Exception ex)
            {
                dw.Write(ex.ToString());
                return -2;
            }
        }

        public static int GetCurrentPage()
        {
            if (win == null || document == null)
                return -1;
            try
            {
                String savedTitle = document.title;
                win.execScript("document.title = window.currentPage()", "JScript");
                string result = document.title;
                document.title = savedTitle;
                return int.Parse(result);
            }
            catch (Exception ex)
            {
                dw.Write(ex.ToString());
                return -2;
            }
        }




        /// <summary>
        /// There is no try block here, so a script error raised by execScript reaches the caller.
        /// </summary>
        public static void PrevSlide()
        {
            if (win == null || document == null)
                return;
            win.execScript("window.prev()", "JScript");
        }

        public static void NextSlide()
        {
            if (win == null || document == null)
                return;
            win.execScript("window.next()", "JScript");
        }

        public static int JumpSlide(int index)
        {
            if (win == null || document == null)
                return -1;
            try
            {
                // The index is written into the script source, e.g. 3 gives window.play(3);
                // nothing checks its range.
                string page = System.Convert.ToString(index);
                string script = string.Format("window.play({0})", page);
                win.execScript(script, "JScript");
                return 0;

            }
            catch (Exception ex)
            {
                dw.Write(ex.ToString());
                return -2;
            }
        }



        public static int UpPage()
        {
            if (win == null || document == null)
                return -1;

            try
            {
                win.execScript("window.upPage()", "JScript");
                return 0;
            }
            catch (Exception ex)
            {
                // UpPage and DownPage write their failures to the console rather than to the debug
                // output.
                Console.WriteLine("upPage:" + ex.ToString());
                return -2;
            }
        }

        public static int DownPage(double Scale)
        {
            if (win == null || document == null)
                return -1;

            try
            {
                // The scale is placed directly into the script source, so it is formatted as a
                // script number literal whatever the current culture.
                string scale = System.Convert.ToString(Scale, System.Globalization.CultureInfo.InvariantCulture);
                string script = string.Format("window.downPage({0})", scale);
                win.execScript(script, "JScript");
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine("downpage:" + ex.ToString());
                return -2;
            }
        }

        /// <summary>
        ///  取动画编号
        /// </summary>
        public static int GetClickIndex()
        {
            if (win == null || document == null)
                return -1;
            try
            {
                String savedTitle = document.title;
                win.execScript("document.title = window.bindScrollIndex()", "JScript");
                string result = document.title;
                document.title = savedTitle;
                // Here a failure returns -1, the same value as the not-attached case, so callers
                // cannot tell the two apart.
                return int.Parse(result);
            }
            catch (Exception ex)
            {
                dw.Write(ex.ToString());
                return -1;
            }
        }





    }
}
