/*
 * Contract for the room panels. A panel switches between the before-class, in-class, rest and
 * after-class views, reports its current state and what is playing, and takes the server times it
 * needs to show lesson progress.
 */
using System;

namespace EduClientEx
{
    /// <summary>
    /// 教室上下课状态面板 (TeacherPanel, StudentPanel)
    /// </summary>
    public interface IClassState
    {
        void ChangeToBeforeClassState();
        void ChangeToInClassState();
        void ChangeToRestState();
        void ChangeToAfterClassState();
        enuClassState GetClassState();
        enumClassPlayingContent GetCurPlayContent();
        void SetTime(DateTime curTime, DateTime beginTime, DateTime endTime, DateTime beginRealTime, DateTime endRealTime, DateTime pauseBeginTime, DateTime pauseEndTime);
    }
}
