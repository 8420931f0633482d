// Stand-in for the RAMP sign-in: it checks no password and decodes nothing.
using System;

using BrariVan.Core.ClientSession;
using BrariVan.Core.Security;


namespace BrariVan.Core.ClientSession
{
    /// <summary>A RAMP client session</summary>
    public interface IClientSession
    {
    }
}


namespace BrariVan.Core.Security
{
    /// <summary>How the password of a login is given</summary>
    public enum AuthenticationType
    {
        Encrypted
    }


    /// <summary>Login information, holding what it was made from</summary>
    public class LoginInfo
    {
        public readonly string ComponentName, UserName, Password;
        public readonly AuthenticationType AuthenticationType;

        public LoginInfo(string componentName, string userName, string password, AuthenticationType authenticationType)
        {
            ComponentName = componentName;
            UserName = userName;
            Password = password;
            AuthenticationType = authenticationType;
        }
    }


    /// <summary>Creates login information</summary>
    public class LoginInfoFactory
    {
        //-------------------------------------------------------------------------------------------------
        public static LoginInfoFactory GetInstance()
        {
            return new LoginInfoFactory();
        }


        //-------------------------------------------------------------------------------------------------
        public LoginInfo CreateComponentLoginInfo(string componentName, string userName, string password, AuthenticationType authenticationType)
        {
            return new LoginInfo(componentName, userName, password, authenticationType);
        }
    }
}


namespace BrariVan.Core.SessionManagement
{
    /// <summary>An open session and the login it was opened with</summary>
    public class Session : IClientSession
    {
        public readonly LoginInfo LoginInfo;
        public bool IsOpen = true;

        public Session(LoginInfo loginInfo)
        {
            LoginInfo = loginInfo;
        }
    }


    /// <summary>Opens and closes sessions; disposing it closes no session</summary>
    public class SessionManagement : IDisposable
    {
        //-------------------------------------------------------------------------------------------------
        public IClientSession OpenSession(LoginInfo loginInfo)
        {
            return new Session(loginInfo);
        }


        //-------------------------------------------------------------------------------------------------
        public void CloseSession(IClientSession clientSession)
        {
            ((Session)clientSession).IsOpen = false;
        }


        //-------------------------------------------------------------------------------------------------
        public void Dispose()
        {
        }
    }


    /// <summary>Creates session managers</summary>
    public static class SessionManagementFactory
    {
        //-------------------------------------------------------------------------------------------------
        public static SessionManagement GetInstance()
        {
            return new SessionManagement();
        }
    }
}
