namespace EduClientEx
{
    /// <summary>
    /// 保存的登录账号
    /// </summary>
    public class User
    {
        public User(string loginName, string password, bool remember, bool active)
        {
            LoginName = loginName;
            LoingPassword = password;
            RememberPassword = remember;
            Active = active;
        }

        public string LoginName;
        public string LoingPassword;
        public bool RememberPassword;
        public bool Active;
    }
}
