namespace WatchTestSystem.Data.MutiCardCheck
{
    /// <summary>
    /// Members have no explicit values, so their order sets the numbers; keep the order of test
    /// steps when adding.
    /// </summary>
    public enum BoardState
    {
        WAIT_STATE,
        WILL_SEND_START_STATE,
        WAIT_SEND_START_STATE,
        WAIT_DEVICE_OK_STATE,
        RECV_FIRST_REAL_DATA,
        RECV_RESULT_STATE,
        RECV_STOP_CMD_STATE,
        PC_SEND_STOP_STATE,
        /// <summary>
        /// The board is idle: what judgeIfTestStart reports when no test runs.
        /// </summary>
        STOP = WAIT_STATE

    }
}
