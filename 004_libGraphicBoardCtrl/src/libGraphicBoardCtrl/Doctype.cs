namespace libGraphicBoardCtrl
{
    /// <summary>
    /// Underlying values are fixed, so they can be stored or compared as ints; ERR marks a type
    /// that is not recognised.
    /// </summary>
    public enum DocType { Word = 0, PPT = 1, PDF = 2, HTML5 = 3, HTML = 4, ERR = 5 }
    public enum enumShapeType
    {
        /// <summary>
        /// None is -1 so that the drawable shape kinds start at 0.
        /// </summary>
        enumShapeNone = -1,
        enumShapeText = 0,
        enumShapeLine = 1,
        enumShapeRectangle = 2,
        enumShapeArrow = 3,
        enumShapeLaser = 4,
        enumShapePick = 5,
        enumShapeErase = 6,
        enumShapeClear = 7,
        enumShapePoliyLine = 8
    }
}
