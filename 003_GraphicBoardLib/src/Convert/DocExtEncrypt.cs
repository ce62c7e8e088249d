namespace GraphicBoardLib.Convert
{
    public class DocExtEncrypt
    {
        /// <summary>
        /// The form in which a document's path goes to the view model. Nothing in the program
        /// tells what encoding the name stands for, so none is applied: the path is returned as
        /// it is.
        /// </summary>
        public static string DocExtEnc(string path)
        {
            return path;
        }
    }
}
