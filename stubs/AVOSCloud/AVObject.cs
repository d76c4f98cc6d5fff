// Stand-in for the AVOSCloud (LeanCloud) SDK and its cloud: objects, users, cloud functions and
// the init behaviour, all backed by the local Store. Every Task returned is already completed.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace AVOSCloud
{
    public class AVObject
    {
        readonly string className;
        readonly Dictionary<string, object> data = new Dictionary<string, object>();
        readonly HashSet<string> dirty = new HashSet<string>();

        public AVObject(string className) { this.className = className; }

        public string ObjectId { get; private set; }
        public DateTime? CreatedAt { get; private set; }

        public object this[string key]
        {
            get { return data[key]; } // KeyNotFoundException on an absent key, as in the SDK
            set { data[key] = value; dirty.Add(key); }
        }

        public T Get<T>(string key) { return Store.ConvertTo<T>(this[key]); }

        public bool ContainsKey(string key) { return data.ContainsKey(key); }

        // Writes the changed columns (inserts the row when it is new).
        public Task SaveAsync()
        {
            Row row = Store.Find(className, ObjectId);
            if (row == null)
            {
                row = new Row { Id = Store.NewId(), CreatedAt = DateTime.UtcNow };
                Store.Rows(className).Add(row);
            }
            foreach (string k in dirty) row.Data[k] = Store.Normalize(data[k]);
            dirty.Clear();
            Store.Write();
            SetMeta(row);
            return Task.CompletedTask;
        }

        public Task DeleteAsync()
        {
            Store.Rows(className).RemoveAll(r => r.Id == ObjectId);
            Store.Write();
            return Task.CompletedTask;
        }

        void SetMeta(Row row)
        {
            ObjectId = row.Id;
            CreatedAt = row.CreatedAt.ToLocalTime();
        }

        // A fresh copy of a stored row, its hidden "__" columns (the password hash) left out.
        internal static AVObject FromRow(string className, Row row)
        {
            AVObject o = className == AVUser.UserClass ? new AVUser() : new AVObject(className);
            foreach (var kv in row.Data)
                if (!kv.Key.StartsWith("__")) o.data[kv.Key] = kv.Value;
            o.SetMeta(row);
            return o;
        }
    }

    public class AVUser : AVObject
    {
        internal const string UserClass = "_User";
        const string PasswordKey = "__password";
        static AVUser current;
        string password;

        public AVUser() : base(UserClass) { }

        public string Username
        {
            get { return (string)this["username"]; }
            set { this["username"] = value; }
        }

        public string Password { set { password = value; } }

        public static AVQuery<AVUser> Query { get { return new AVQuery<AVUser>(UserClass); } }

        // Kept in the store, so the session outlives the process as in the SDK.
        public static AVUser CurrentUser
        {
            get
            {
                if (current == null && Store.CurrentUserId != null)
                    current = (AVUser)FromRow(UserClass, Store.Find(UserClass, Store.CurrentUserId));
                return current;
            }
        }

        static void SetCurrent(AVUser user)
        {
            current = user;
            Store.CurrentUserId = user == null ? null : user.ObjectId;
            Store.Write();
        }

        public Task SignUpAsync()
        {
            if (string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(password) || FindByName(Username) != null)
                return Task.FromException(new InvalidOperationException("AVOSCloud: cannot sign up '" + Username + "'"));
            SaveAsync();
            Store.Find(UserClass, ObjectId).Data[PasswordKey] = Hash(password);
            SetCurrent(this);
            return Task.CompletedTask;
        }

        public static Task<AVUser> LogInAsync(string username, string password)
        {
            Row row = FindByName(username);
            // The password is checked against a SHA-256 hash in the store's hidden column, whereas
            // the SDK checks it on the server.
            if (row == null || (string)row.Data[PasswordKey] != Hash(password))
                return Task.FromException<AVUser>(new InvalidOperationException("AVOSCloud: the username and password mismatch"));
            var user = (AVUser)FromRow(UserClass, row);
            SetCurrent(user);
            return Task.FromResult(user);
        }

        public static void LogOut() { SetCurrent(null); }

        static Row FindByName(string username)
        {
            return Store.Rows(UserClass).Find(r => r.Data["username"] as string == username);
        }

        static string Hash(string pw)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(pw)));
        }
    }

    public static class AVCloud
    {
        /// <summary>
        /// Returns the device's local clock, unlike the SDK, which fetches the time from the
        /// server, so changing the device clock changes this value.
        /// </summary>
        public static Task<DateTime> GetServerDateTime() { return Task.FromResult(DateTime.Now); }

        // The game's only cloud function, ReplaceUserRank: swaps the Rank of two UserInfo rows.
        public static Task<T> CallFunctionAsync<T>(string name, IDictionary<string, object> parameters)
        {
            if (name != "ReplaceUserRank") return Task.FromException<T>(new InvalidOperationException("no cloud function " + name));
            Row a = Store.Find("UserInfo", (string)parameters["UserID1"]);
            Row b = Store.Find("UserInfo", (string)parameters["UserID2"]);
            object rank = a.Data["Rank"];
            a.Data["Rank"] = b.Data["Rank"];
            b.Data["Rank"] = rank;
            Store.Write();
            return Task.FromResult(default(T));
        }
    }

    /// <summary>Scene component of the SDK; the game only reads the app id and key.</summary>
    public class AVOSCloudInitializeBehaviour : UnityEngine.MonoBehaviour
    {
        public string applicationID = "local-store";
        public string appkey = "local-store";
    }
}
