/*
 * Holds a paged view's state (page size, current page, total record count) together with settable
 * handler slots for page changes and for user, history and test-item actions.
 */
using System;
using WatchTestSystemControl;

namespace WatchTestSystem.CoreNet
{
    public class pageControlInfo
    {
        public int PageSizeIn { get; set; }
        public int PageIn { get; set; }
        public int RecordCountIn { get; set; }
        /// <summary>
        /// Handlers are delegate properties, so assigning one overwrites rather than adds to it,
        /// and any left unset remains null.
        /// </summary>
        public EventHandler<PageChangedEventArgs> PageChanged {get; set;}
        public EventHandler<UserInfoHandleEventArgs> modifyUser { get; set; }
        public EventHandler<UserInfoHandleEventArgs> deleteUser { get; set; }
        public EventHandler<HistoryInfoHandleEventArgs> exportHistory { get; set; }
        public EventHandler<HistoryInfoHandleEventArgs> deleteHistory { get; set; }
        public EventHandler<HistoryInfoHandleEventArgs> testItemHandle { get; set; }
        public EventHandler<HistoryInfoHandleEventArgs> errorTestItemHandle { get; set; }
        public EventHandler<TestItemModifyHandleEventArgs> ModifyHandle { get; set; }

    }
}
