// Stand-in for the AVOSCloud (LeanCloud) SDK and its cloud: queries run over the local Store.
// The builder is immutable: every Where/OrderBy/Limit returns a new query.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AVOSCloud
{
    public class AVQuery<T> where T : AVObject
    {
        const int DefaultLimit = 100;

        sealed class Constraint
        {
            public string Key;
            public string Op; // "==", ">=", "<"
            public object Value;
        }

        readonly string className;
        readonly List<Constraint> where = new List<Constraint>();
        string orderKey;
        bool orderDescending;
        int limit = DefaultLimit;

        public AVQuery(string className)
        {
            if (string.IsNullOrEmpty(className)) throw new ArgumentException("className is empty");
            if (typeof(T) != typeof(AVObject) && className != AVUser.UserClass)
                throw new ArgumentException("AVOSCloud stand-in: AVQuery<" + typeof(T).Name + "> only works on " + AVUser.UserClass);
            this.className = className;
        }

        AVQuery<T> Copy()
        {
            var q = new AVQuery<T>(className) { orderKey = orderKey, orderDescending = orderDescending, limit = limit };
            q.where.AddRange(where);
            return q;
        }

        AVQuery<T> With(string key, string op, object value)
        {
            AVQuery<T> q = Copy();
            q.where.Add(new Constraint { Key = key, Op = op, Value = Store.Normalize(value) });
            return q;
        }

        public AVQuery<T> WhereEqualTo(string key, object value) { return With(key, "==", value); }
        public AVQuery<T> WhereGreaterThanOrEqualTo(string key, object value) { return With(key, ">=", value); }
        public AVQuery<T> WhereLessThan(string key, object value) { return With(key, "<", value); }

        public AVQuery<T> OrderBy(string key) { return Order(key, false); }
        public AVQuery<T> OrderByDescending(string key) { return Order(key, true); }

        AVQuery<T> Order(string key, bool desc)
        {
            AVQuery<T> q = Copy();
            q.orderKey = key;
            q.orderDescending = desc;
            return q;
        }

        public AVQuery<T> Limit(int count)
        {
            AVQuery<T> q = Copy();
            q.limit = count;
            return q;
        }

        public Task<IEnumerable<T>> FindAsync()
        {
            try { return Task.FromResult<IEnumerable<T>>(Run(limit)); }
            catch (Exception e) { return Task.FromException<IEnumerable<T>>(e); }
        }

        public Task<T> FirstOrDefaultAsync()
        {
            try { return Task.FromResult(Run(1).FirstOrDefault()); }
            catch (Exception e) { return Task.FromException<T>(e); }
        }

        public Task<int> CountAsync()
        {
            try
            {
                lock (Store.Lock) return Task.FromResult(Store.Rows(className).Count(Matches));
            }
            catch (Exception e) { return Task.FromException<int>(e); }
        }

        // Looks the id up in this query's class (other constraints are not applied).
        public Task<T> GetAsync(string objectId)
        {
            try
            {
                lock (Store.Lock)
                {
                    Row row = Store.Find(className, objectId);
                    if (row == null)
                        throw new InvalidOperationException("AVOSCloud: no object " + objectId + " in class " + className);
                    return Task.FromResult((T)AVObject.FromRow(className, row));
                }
            }
            catch (Exception e) { return Task.FromException<T>(e); }
        }

        List<T> Run(int max)
        {
            lock (Store.Lock)
            {
                IEnumerable<Row> rows = Store.Rows(className).Where(Matches);
                if (orderKey != null)
                {
                    // OrderBy is stable, so ties keep the store's order
                    rows = orderDescending
                        ? rows.OrderByDescending(r => Value(r, orderKey), Comparer<object>.Create(Store.CompareForSort))
                        : rows.OrderBy(r => Value(r, orderKey), Comparer<object>.Create(Store.CompareForSort));
                }
                return rows.Take(Math.Max(0, max)).Select(r => (T)AVObject.FromRow(className, r)).ToList();
            }
        }

        bool Matches(Row row)
        {
            foreach (Constraint c in where)
            {
                object v = Value(row, c.Key);
                bool has = v != null || (!c.Key.StartsWith("__") && row.Data.ContainsKey(c.Key));
                if (c.Op == "==")
                {
                    if (!has || !Store.ValuesEqual(v, c.Value)) return false;
                    continue;
                }
                int? cmp = has && v != null && c.Value != null ? Store.CompareSameKind(v, c.Value) : null;
                if (cmp == null) return false;
                if (c.Op == ">=" && cmp < 0) return false;
                if (c.Op == "<" && cmp >= 0) return false;
            }
            return true;
        }

        // A column of a row; objectId/createdAt/updatedAt can be queried too.
        static object Value(Row row, string key)
        {
            switch (key)
            {
                case "objectId": return row.Id;
                case "createdAt": return row.CreatedAt.ToLocalTime();
                case "updatedAt": return row.UpdatedAt.ToLocalTime();
            }
            if (key.StartsWith("__")) return null;
            object v;
            return row.Data.TryGetValue(key, out v) ? v : null;
        }
    }
}
