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
        internal Dictionary<string, object> data = new Dictionary<string, object>();
        readonly HashSet<string> dirty = new HashSet<string>();

        public AVObject(string className)
        {
            if (string.IsNullOrEmpty(className)) throw new ArgumentException("className is empty");
            ClassName = className;
        }

        public string ClassName { get; private set; }
        public string ObjectId { get; internal set; }
        public DateTime? CreatedAt { get; internal set; }
        public DateTime? UpdatedAt { get; internal set; }

        public object this[string key]
        {
            get
            {
                object v;
                if (!data.TryGetValue(key, out v)) throw new KeyNotFoundException("AVObject has no key '" + key + "'");
                return v;
            }
            set
            {
                CheckKey(key);
                data[key] = Store.Normalize(value);
                dirty.Add(key);
            }
        }

        public T Get<T>(string key) { return Store.ConvertTo<T>(this[key]); }

        public bool ContainsKey(string key) { return data.ContainsKey(key); }

        internal virtual void CheckKey(string key)
        {
            if (string.IsNullOrEmpty(key) || key.StartsWith("__") ||
                key == "objectId" || key == "createdAt" || key == "updatedAt")
                throw new ArgumentException("AVOSCloud: reserved or empty key '" + key + "'");
        }

        // Lets AVUser check the row and add hidden columns before it is written.
        internal virtual void BeforeSave(Row existing, Dictionary<string, object> changes) { }

        public Task SaveAsync()
        {
            try
            {
                lock (Store.Lock)
                {
                    var changes = new Dictionary<string, object>();
                    foreach (string k in dirty) changes[k] = data[k];
                    Row row = ObjectId == null ? null : Store.Find(ClassName, ObjectId);
                    if (ObjectId != null && row == null)
                        throw new InvalidOperationException("AVOSCloud: object " + ObjectId + " not found in " + ClassName);
                    BeforeSave(row, changes);
                    DateTime now = DateTime.UtcNow;
                    if (row == null)
                    {
                        row = new Row { Id = Store.NewId(), CreatedAt = now };
                        Store.Rows(ClassName).Add(row);
                    }
                    foreach (var kv in changes) row.Data[kv.Key] = kv.Value;
                    row.UpdatedAt = now;
                    Store.Write();
                    dirty.Clear();
                    SetMeta(row);
                }
                return Task.CompletedTask;
            }
            catch (Exception e) { return Task.FromException(e); }
        }

        public Task DeleteAsync()
        {
            try
            {
                if (ObjectId == null) throw new InvalidOperationException("AVOSCloud: cannot delete an unsaved object");
                lock (Store.Lock)
                {
                    Store.Rows(ClassName).RemoveAll(r => r.Id == ObjectId);
                    if (ClassName == AVUser.UserClass && Store.CurrentUserId == ObjectId) AVUser.SetCurrent(null);
                    Store.Write();
                }
                return Task.CompletedTask;
            }
            catch (Exception e) { return Task.FromException(e); }
        }

        internal void SetMeta(Row row)
        {
            ObjectId = row.Id;
            CreatedAt = row.CreatedAt.ToLocalTime();
            UpdatedAt = row.UpdatedAt.ToLocalTime();
        }

        // A fresh copy of a stored row (hidden "__" columns left out).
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
            get { object v; return data.TryGetValue("username", out v) ? v as string : null; }
            set { this["username"] = value; }
        }

        public string Password { set { password = value; } }

        public static AVQuery<AVUser> Query { get { return new AVQuery<AVUser>(UserClass); } }

        public static AVUser CurrentUser
        {
            get
            {
                lock (Store.Lock)
                {
                    string id = Store.CurrentUserId;
                    if (id == null) { current = null; return null; }
                    if (current == null || current.ObjectId != id)
                    {
                        Row row = Store.Find(UserClass, id);
                        current = row == null ? null : (AVUser)FromRow(UserClass, row);
                    }
                    return current;
                }
            }
        }

        internal static void SetCurrent(AVUser user)
        {
            current = user;
            Store.CurrentUserId = user == null ? null : user.ObjectId;
        }

        public Task SignUpAsync()
        {
            try
            {
                if (ObjectId != null) throw new InvalidOperationException("AVOSCloud: user is already signed up");
                if (string.IsNullOrEmpty(Username)) throw new InvalidOperationException("AVOSCloud: empty username");
                if (string.IsNullOrEmpty(password)) throw new InvalidOperationException("AVOSCloud: empty password");
                lock (Store.Lock)
                {
                    Task t = SaveAsync(); // BeforeSave checks the name is free
                    if (t.IsFaulted) return t;
                    SetCurrent(this);
                    Store.Write();
                }
                return Task.CompletedTask;
            }
            catch (Exception e) { return Task.FromException(e); }
        }

        public static Task<AVUser> LogInAsync(string username, string password)
        {
            try
            {
                lock (Store.Lock)
                {
                    Row row = FindByName(username);
                    if (row == null) throw new InvalidOperationException("AVOSCloud: could not find user");
                    object stored;
                    if (password == null || !row.Data.TryGetValue(PasswordKey, out stored) || !CheckPassword(password, stored as string))
                        throw new InvalidOperationException("AVOSCloud: the username and password mismatch");
                    var user = (AVUser)FromRow(UserClass, row);
                    SetCurrent(user);
                    Store.Write();
                    return Task.FromResult(user);
                }
            }
            catch (Exception e) { return Task.FromException<AVUser>(e); }
        }

        public static void LogOut()
        {
            lock (Store.Lock)
            {
                SetCurrent(null);
                Store.Write();
            }
        }

        internal override void CheckKey(string key)
        {
            if (key == "password") throw new ArgumentException("AVOSCloud: set the password with the Password property");
            base.CheckKey(key);
        }

        internal override void BeforeSave(Row existing, Dictionary<string, object> changes)
        {
            if (changes.ContainsKey("username"))
            {
                if (string.IsNullOrEmpty(Username)) throw new InvalidOperationException("AVOSCloud: empty username");
                Row other = FindByName(Username);
                if (other != null && other != existing)
                    throw new InvalidOperationException("AVOSCloud: username '" + Username + "' has already been taken");
            }
            if (existing == null && string.IsNullOrEmpty(password))
                throw new InvalidOperationException("AVOSCloud: sign up a new user with SignUpAsync");
            if (!string.IsNullOrEmpty(password))
            {
                changes[PasswordKey] = HashPassword(password);
                password = null;
            }
        }

        static Row FindByName(string username)
        {
            foreach (Row r in Store.Rows(UserClass))
            {
                object n;
                if (r.Data.TryGetValue("username", out n) && n as string == username) return r;
            }
            return null;
        }

        // "salt$sha256(salt + password)", hex
        static string HashPassword(string pw)
        {
            string salt = Convert.ToHexString(RandomNumberGenerator.GetBytes(8));
            return salt + "$" + Sha(salt, pw);
        }

        static bool CheckPassword(string pw, string stored)
        {
            int i = stored == null ? -1 : stored.IndexOf('$');
            return i > 0 && Sha(stored.Substring(0, i), pw) == stored.Substring(i + 1);
        }

        static string Sha(string salt, string pw)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(salt + pw)));
        }
    }

    public static class AVCloud
    {
        public static Task<DateTime> GetServerDateTime() { return Task.FromResult(DateTime.Now); }

        public static Task<T> CallFunctionAsync<T>(string name, IDictionary<string, object> parameters)
        {
            try
            {
                if (name != "ReplaceUserRank") throw new InvalidOperationException("AVOSCloud: unknown cloud function '" + name + "'");
                return Task.FromResult(Store.ConvertTo<T>(ReplaceUserRank(parameters)));
            }
            catch (Exception e) { return Task.FromException<T>(e); }
        }

        // Swaps the "Rank" of two UserInfo rows of the same game and server.
        static string ReplaceUserRank(IDictionary<string, object> p)
        {
            if (p == null) throw new ArgumentException("ReplaceUserRank: no parameters");
            lock (Store.Lock)
            {
                Row a = UserInfoRow(p, "UserID1"), b = UserInfoRow(p, "UserID2");
                if (!a.Data.ContainsKey("Rank") || !b.Data.ContainsKey("Rank"))
                    throw new InvalidOperationException("ReplaceUserRank: a row has no Rank");
                object rank = a.Data["Rank"];
                a.Data["Rank"] = b.Data["Rank"];
                b.Data["Rank"] = rank;
                a.UpdatedAt = b.UpdatedAt = DateTime.UtcNow;
                Store.Write();
            }
            return "ok";
        }

        static Row UserInfoRow(IDictionary<string, object> p, string idKey)
        {
            object id;
            Row row = p.TryGetValue(idKey, out id) ? Store.Find("UserInfo", id as string) : null;
            if (row == null) throw new InvalidOperationException("ReplaceUserRank: UserInfo " + id + " not found");
            foreach (string k in new[] { "GameID", "ServerID" })
            {
                object want;
                if (p.TryGetValue(k, out want) && row.Data.ContainsKey(k) && !Store.ValuesEqual(row.Data[k], want))
                    throw new InvalidOperationException("ReplaceUserRank: UserInfo " + id + " is not in this " + k);
            }
            return row;
        }
    }

    /// <summary>Scene component of the SDK; the game only reads the app id and key.</summary>
    public class AVOSCloudInitializeBehaviour : UnityEngine.MonoBehaviour
    {
        public string applicationID = "local-store";
        public string appkey = "local-store";
    }
}
