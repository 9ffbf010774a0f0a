// Stand-in for the TapTap sign-in (TapTapSDK, TapSDK's TDSUser): a sign-in stand-in with a local account, not the service.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using TapTap.Bootstrap;

public class TapTapSDK
{
    public static readonly TapTapSDK Instance = new TapTapSDK();

    // The session is shared by every TapTapSDK object, as the service's cache is.
    private static TDSUser s_user;

    public TDSUser User
    {
        get { return s_user; }
        set { s_user = value; }
    }

    public void Init()
    {
        UnityEngine.Debug.Log("TapTapSDK.Init: local sign-in stand-in");
    }

    public Task LoginAsync(Action onSuccess, Action onFail)
    {
        if (s_user == null)
        {
            string name = Environment.UserName;
            if (string.IsNullOrEmpty(name))
            {
                name = "player";
            }
            // Unlike the service's assigned id, this is 12 bytes of the user name's SHA-1, written
            // as 24 lowercase hex digits.
            byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(name));
            s_user = new TDSUser(Convert.ToHexString(hash, 0, 12).ToLowerInvariant(), name);
        }
        onSuccess?.Invoke();
        return Task.CompletedTask;
    }

    public Task LoadCacheUserAsync(Action onSuccess, Action onFail)
    {
        if (s_user != null)
        {
            onSuccess?.Invoke();
        }
        else
        {
            onFail?.Invoke();
        }
        return Task.CompletedTask;
    }

    public Task LogoutAsync(Action onSuccess, Action onFail)
    {
        s_user = null;
        onSuccess?.Invoke();
        return Task.CompletedTask;
    }

    public object GetUserData(string key)
    {
        if (s_user == null || key == null)
        {
            return null;
        }
        object value;
        return s_user.fields.TryGetValue(key, out value) ? value : null;
    }
}

namespace TapTap.Bootstrap
{
    public class TDSUser
    {
        internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        internal TDSUser(string objectId, string nickname)
        {
            fields["objectId"] = objectId;
            fields["nickname"] = nickname;
            fields["createdAt"] = DateTime.UtcNow.ToString("o");
        }
    }
}
