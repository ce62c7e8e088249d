/*
 * Declares the operations a consult room can switch between, the three panel choices, and a
 * delegate that takes one operation and returns an object.
 */
namespace EduClientEx
{
    public enum enumConsultRoomOperation
    {
        enuSwitchCourse,                //切换到课件内容显示
        enuSwitchDoc,                   //切换到公共文档内容显示
        enuSwitchInsertMedia,           //切换到插入媒体显示
        enuSwitchCourseByClick,         //用户自己切换到课件内容显示
        enuSwitchDocByClick,            //用户自己切换到公共文档内容显示
        enuSwitchInsertMediaByClick,    //用户自己切换到插入媒体显示
    }
    //切换
    public enum enumPanelRadioType
    {
        Course,
        Doc,
        Media
    }
    //全局
    public delegate object DelegateConsultRoomOpt(enumConsultRoomOperation opt);
}
