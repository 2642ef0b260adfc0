namespace WatchTestSystem.Data.Models
{
    /// <summary>
    /// Values rise with privilege, so a larger number means more rights; stored or compared values
    /// depend on these exact integers.
    /// </summary>
    public enum UserType
    {
        /// <summary>
        /// 最高权限 通常情况客户是没有权限进入正常走测的程序
        /// 设置为此权限的时候 则需要输入正确的密码才能登录
        /// </summary>
        USER_ADMIN_SUPER = 2,
        /// <summary>
        /// 管理员权限 客户可以登录但是不能修改一些重要的东西
        /// </summary>
        USER_ADMIN = 1,
        /// <summary>
        /// 正常的用户 普通人不能进入管理员界面
        /// </summary>
        USER_NORMAL = 0,
        Normal = USER_NORMAL
    }
}
