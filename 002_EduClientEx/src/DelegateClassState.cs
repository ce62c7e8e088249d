namespace EduClientEx
{
    public delegate void DelegateClassState(int status);

    public enum enumRoomOpt
    {
        Idle = 0,//正常阶段
        ScreenInteract = 1,//画板交互阶段
        ScreenPerform = 2,//画板演示阶段
        ScreenComment = 3,//课件批注阶段
        /// <summary>
        /// Page-turn codes start at 1001, which keeps them apart from the stage values 0 to 3.
        /// </summary>
        PptPageUp = 1001,//课件翻页
        PptPageDown = 1002,//课件翻页
    }
}
