/*
 * A static bridge to a slide player that a script exposes as window.frame in an mshtml document.
 * Setting Document caches its parentWindow, and every call needs both to be present. Values come
 * back by running script that writes the result into document.title, reading the title, and then
 * restoring the original title. Return codes use -1 when no document is set and -2 when script
 * execution or parsing fails.
 */
using mshtml;
using libGraphicBoardCtrl.Properties;
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace libGraphicBoardCtrl {
    public class Html5Helper {
        private static mshtml.IHTMLDocument2 document;
        private static IHTMLWindow2 win;
        private static HtmlDocument htmlDoc;
        /// <summary>
        /// Only stores the value; none of the script calls in this class use it.
        /// </summary>
        public static HtmlDocument HtmlDoc {
            get {
                return Html5Helper.htmlDoc;
            }

            set {
                Html5Helper.htmlDoc = value;
            }
        }

        public static IHTMLDocument2 Document {
            get {
                return document;
            }

            set {
                document = value;
                // Assigning null keeps the previous window cached, while document becomes null, so
                // calls still report -1.
                if (document != null) {
                    win = document.parentWindow;
                }
            }
        }

        /// <summary>
        /// Succeeds only when window.frame exists, which it tests by the title reading "undefined",
        /// and a snapshot does not return an error code.
        /// </summary>
        public static bool Load() {
            if (win != null && document != null) {
                try {
                    string title = document.title;
                    win.execScript("document.title = window.frame", "JScript");
                    string res = document.title;
                    //还原标题
                    document.title = title;
                    if (res.Equals("undefined")|| Snapshot().Equals("-2")|| Snapshot().Equals("-1")) {
                        return false;
                    } else {
                        return true;
                    }
                }catch(Exception){
                    return false;
                }
            }else{
                return false;
            }
        }
        public static int Restore(string str){
            string script, pauseScript;
            if (win != null && document != null) {
                try{
                    // Calls restore only when the second-to-last character is '}'. A string
                    // shorter than two characters throws, which the catch turns into -2.
                    if(str[str.Length-2]== '}'){
                        script = string.Format("window.frame.restore({0})", str);
                        win.execScript(script, "JScript");
                    }
                    Regex r = new Regex("#");
                    // Two or more '#' characters, as in "a#b#c", trigger a pause followed by a
                    // resume after the restore.
                    if (r.Matches(str).Count > 1){
                        pauseScript = string.Format("window.frame.pause()");
                        win.execScript(pauseScript, "JScript");
                        script = string.Format("window.frame.resume()");
                        win.execScript(script, "JScript");
                    }
                    return 0;//正常
                }catch(Exception){
                    return -2;//操作非法
                }
            }else{
                return -1;
            }
        }

       /// <summary>
       /// Returns the player's snapshot as text, or "-2" or "-1" as string error codes, which Load
       /// checks for.
       /// </summary>
       public static string Snapshot() {
            if (win != null && document != null) {
                try {
                    string title = document.title;
                    win.execScript("document.title = window.frame.snapshot()", "JScript");
                    string res = document.title;
                    document.title = title;
                    return res;
                } catch (Exception) {
                    return "-2";
                }
            } else {
                return "-1";
            }
        }
        /// <summary>
        /// 返回-1假如html文档未找到，-2脚本执行出错
        /// </summary>
        /// <returns></returns>
        public static int GetTotalSlides() {
            if (win != null && document != null) {
                try {
                    string title = document.title;
                    win.execScript("document.title = window.frame.getTotalSlides()", "JScript");
                    string res = document.title;
                    document.title = title;
                    // Int32.Parse throws on text that is not a number, so an "undefined" result
                    // gives -2.
                    return Int32.Parse(res);
                } catch (Exception) {
                    return -2;
                }
            } else {
                return -1;
            }
        }
        /// <summary>
        /// 返回-1假如html文档未找到，-2脚本执行出错
        /// </summary>
        /// <returns></returns>
        public static int GetCurrentIndex() {
            if (win != null && document != null) {
                try {
                    string title = document.title;
                    win.execScript("document.title = window.frame.getIndex()", "JScript");
                    string res = document.title;
                    document.title = title;
                    return Int32.Parse(res);
                } catch (Exception) {
                    return -2;
                }
            } else {
                return -1;
            }
        }
        public static void PrevSlide() {
            if (win != null && document != null) {
                // There is no try block here, so script errors reach the caller as exceptions.
                win.execScript("window.frame.prevSlide()", "JScript");
            }
        }
        public static void NextSlide(){
            if (win != null && document != null) {
                win.execScript("window.frame.nextSlide()", "JScript");
            }
        }
        /// <summary>
        /// 这个操作会改变index的值
        /// </summary>
        /// <param name="index"></param>
        public static int JumpSlide(int index){
            string str;
            string script;
            if (win != null && document != null) {
                try{
                    str = Convert.ToString(index);
                    // The index is inserted as decimal text into the script call.
                    script = string.Format("window.frame.jumpSlide({0})", str);
                    win.execScript(script, "JScript");
                    return 0;//正常
                }catch(Exception){
                    return -2;//操作非法
                }
            }else{
                return -1;
            }
        }

        public static int Forward(){
            if (win != null && document != null) {
                try{
                    win.execScript("window.frame.forward2()", "JScript");
                    return 0;//正常
                }catch(Exception e){
                    // Logs the exception to the console before returning -2.
                    Console.WriteLine("h5_Forward2:" + e.ToString());
                    return -2;//操作非法
                }
            }else{
                return -1;
            }
        }
        public static int Backward(){
            if (win != null && document != null) {
                try{
                    win.execScript("window.frame.backward2()", "JScript");
                    return 0;//正常
                }catch(Exception e){
                    Console.WriteLine("h5_Backward2:" + e.ToString());
                    return -2;//操作非法
                }
            }else{
                return -1;
            }
        }

        public static int GetClickCounts(){
            if (win != null && document != null) {
                // Returns 0 whenever a document is set, without running any script.
                return 0;
            }else{
                return -1;
            }
        }
        public static int GetClickIndex(){
            if (win != null && document != null) {
                return 0;
            }
            else
            {
                return -1;
            }
        }
    }
}
