/*
 * Bundles settable delegate slots that one party fills in and another invokes: fifteen numbered
 * parameter-modification handlers taking TestUintHandleEventArgs, plus one refresh handler taking
 * HistoryInfoHandleEventArgs.
 */
using System;
using WatchTestSystemControl;

namespace WatchTestSystem.Data.MutiCardCheck
{
    public class mutiCardParamControlInfo
    {
        /// <summary>
        /// These are plain delegate properties rather than events, so assigning one replaces any
        /// earlier handler, and an unassigned slot stays null, which whoever invokes it must check
        /// first.
        /// </summary>
        public EventHandler<TestUintHandleEventArgs> modifyParam0 { get; set; }
        public EventHandler<TestUintHandleEventArgs> modifyParam1 { get; set; }
        public EventHandler<TestUintHandleEventArgs> modifyParam2 { get; set; }
        public EventHandler<TestUintHandleEventArgs> modifyParam3 { get; set; }
        public EventHandler<TestUintHandleEventArgs> modifyParam4 { get; set; }
        public EventHandler<TestUintHandleEventArgs> modifyParam5 { get; set; }
        public EventHandler<TestUintHandleEventArgs> modifyParam6 { get; set; }
        public EventHandler<TestUintHandleEventArgs> modifyParam7 { get; set; }
        public EventHandler<TestUintHandleEventArgs> modifyParam8 { get; set; }
        public EventHandler<TestUintHandleEventArgs> modifyParam9 { get; set; }
        public EventHandler<TestUintHandleEventArgs> modifyParam10 { get; set; }
        public EventHandler<TestUintHandleEventArgs> modifyParam11 { get; set; }
        public EventHandler<TestUintHandleEventArgs> modifyParam12 { get; set; }
        public EventHandler<TestUintHandleEventArgs> modifyParam13 { get; set; }
        public EventHandler<TestUintHandleEventArgs> modifyParam14 { get; set; }
        /// <summary>
        /// Takes HistoryInfoHandleEventArgs instead of the numbered slots' argument type, so it is
        /// wired separately from them.
        /// </summary>
        public EventHandler<HistoryInfoHandleEventArgs> refreshHandle { get; set; }

    }
}
