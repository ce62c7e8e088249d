/*
 * Holds one saved login. The constructor copies its four arguments into public fields, which
 * callers may change afterwards.
 */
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
            LoginPassword = password;
            RememberPassword = remember;
            Active = active;
        }

        public string LoginName;
        public string LoginPassword;
        public bool RememberPassword;
        public bool Active;
    }
}
