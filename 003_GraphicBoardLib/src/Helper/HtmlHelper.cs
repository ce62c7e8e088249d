using System.IO;

namespace GraphicBoardLib.Helper
{
    public class HtmlHelper
    {
        /// <summary>
        /// The address of page 'page' (counted from 1) of a document shown as images: the image
        /// named after the page number in imageDir, such as imageDir/3.png. The board opens it as
        /// a URL, and a page before the first or after the last gives a file that isn't there.
        /// </summary>
        public static string GetUrl(string imageDir, int page)
        {
            return Path.Combine(imageDir, page + ".png");
        }
    }
}
