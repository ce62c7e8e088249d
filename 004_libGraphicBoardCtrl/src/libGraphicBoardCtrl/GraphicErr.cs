namespace libGraphicBoardCtrl
{
    /// <summary>
    /// These are return codes for the board methods; UpdateBoard also returns -1, which is none of
    /// them.
    /// </summary>
    public class GraphicErr
    {
        // 图形类枚举
        /// <summary>
        /// 操作正常
        /// </summary>
        public static int GraphOK = 0;
        /// <summary>
        /// 没有点
        /// </summary>
        public static int NoPoints = 1;
        /// <summary>
        /// null图形
        /// </summary>
        public static int NullShape = 2;
        /// <summary>
        ///无效图形
        /// </summary>
        public static int InvalidShape = 3;
    }
}
