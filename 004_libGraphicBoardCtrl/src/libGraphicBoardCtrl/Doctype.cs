namespace libGraphicBoardCtrl
{
    /// <summary>
    /// Underlying values are fixed, so they can be stored or compared as ints; ERR marks a type
    /// that is not recognised. Pptx, Dh5 and Swf are the names that GraphicBoardLib gives PPT,
    /// HTML5 and HTML.
    /// </summary>
    public enum DocType { Word = 0, PPT = 1, PDF = 2, HTML5 = 3, HTML = 4, ERR = 5, Pptx = PPT, Dh5 = HTML5, Swf = HTML }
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
        enumShapePoliyLine = 8,
        /// <summary>
        /// GraphicBoardLib's name for None: as a tool it draws nothing, and as the shape id given
        /// to EraseShape it erases every shape.
        /// </summary>
        estAllShapes = enumShapeNone
    }
}
