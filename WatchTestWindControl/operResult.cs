namespace WatchTestWindControl
{
    /// <summary>
    /// How a dialog was closed. CLOSE_NONE (0) is what a window closed by its frame leaves; the
    /// SET_* names, which the main view model tests, are the same values as the CLOSE_* and
    /// ALL_SET_OK names the dialogs set.
    /// </summary>
    public enum operResult
    {
        CLOSE_NONE = 0,
        CLOSE_OK,
        CLOSE_CANCLE,
        ALL_SET_OK,
        SET_OK = CLOSE_OK,
        SET_CANCEL = CLOSE_CANCLE,
        SET_ALL_OK = ALL_SET_OK,
    }
}
