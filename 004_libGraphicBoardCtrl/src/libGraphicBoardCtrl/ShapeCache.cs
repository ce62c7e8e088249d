/*
 * Process-wide store of shape lists keyed by page URL, so a page's drawings can be put back when
 * it is shown again. Lists are copied in and out, but the Shape objects inside them are shared,
 * not cloned.
 */
using System.Collections.Generic;

namespace libGraphicBoardCtrl
{
    /// <summary>
    /// 缓存当前页的图形信息，页面为key
    /// </summary>
    public class ShapeCache
    {
        Dictionary<string, List<Shape>> dicPageShapes = new Dictionary<string,List<Shape>>();

        static ShapeCache shapeCacher = null;

        /// <summary>
        /// The single instance is created on first call, with no locking.
        /// </summary>
        public static ShapeCache Instance()
        {
            if (shapeCacher == null)
                shapeCacher = new ShapeCache();
            return shapeCacher;
        }

        public bool SaveShapes(string pageUrl, List<Shape> listShapes)
        {
            if(dicPageShapes.ContainsKey(pageUrl))
            {
                dicPageShapes[pageUrl].Clear();
                dicPageShapes[pageUrl].AddRange(listShapes);
            }
            else
            {
                List<Shape> newList = new List<Shape>();
                newList.AddRange(listShapes);
                dicPageShapes.Add(pageUrl, newList);
            }

            return true;
        }

        public void ClearShapes()
        {
            dicPageShapes.Clear();
        }

        /// <summary>
        /// Appends to the caller's list without clearing it, and returns true even when the stored
        /// list is empty.
        /// </summary>
        public bool FindShapes(string pageUrl, ref List<Shape> listShapes)
        {
            if (dicPageShapes.ContainsKey(pageUrl))
            {
                listShapes.AddRange(dicPageShapes[pageUrl]);
                return true;
            }
            return false;
        }
    }
}
