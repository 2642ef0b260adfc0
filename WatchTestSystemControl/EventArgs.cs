/*
 * Event argument types of the controls. Only TestUintHandleEventArgs carries data: the command a
 * slot button asks for, fixed when it is created.
 */
using System;

namespace WatchTestSystemControl
{
    /// <summary>
    /// What a slot's button asks for.
    /// </summary>
    public enum TESTCMD
    {
        SET_PARAM,
        START_TEST1,
    }

    public class TestUintHandleEventArgs : EventArgs
    {
        public TESTCMD CMD { get; }

        public TestUintHandleEventArgs(TESTCMD cmd)
        {
            CMD = cmd;
        }
    }

    public class HistoryInfoHandleEventArgs : EventArgs
    {
    }

    public class PageChangedEventArgs : EventArgs
    {
    }

    public class UserInfoHandleEventArgs : EventArgs
    {
    }

    public class TestItemModifyHandleEventArgs : EventArgs
    {
    }
}
