// Stand-in for the AVOSCloud (LeanCloud) SDK and its cloud: queries run over the local Store.
// The game always reassigns the query it builds, so Where/OrderBy/Limit change the query itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AVOSCloud
{
    public class AVQuery<T> where T : AVObject
    {
        readonly string className;
        readonly List<Func<Row, bool>> where = new List<Func<Row, bool>>();
        readonly List<KeyValuePair<string, bool>> order = new List<KeyValuePair<string, bool>>();
        int limit = 100; // the server's default

        public AVQuery(string className) { this.className = className; }

        AVQuery<T> With(Func<Row, bool> test)
        {
            where.Add(test);
            return this;
        }

        // Strict JSON-type equality: a bool never equals a number.
        public AVQuery<T> WhereEqualTo(string key, object value)
        {
            object v = Store.Normalize(value);
            return With(r => Store.ValuesEqual(Value(r, key), v));
        }

        public AVQuery<T> WhereGreaterThanOrEqualTo(string key, object value)
        {
            return With(r => Value(r, key) is long n && n >= Convert.ToInt64(value));
        }

        public AVQuery<T> WhereLessThan(string key, object value)
        {
            return With(r => Value(r, key) is long n && n < Convert.ToInt64(value));
        }

        // OrderBy replaces any earlier ordering; ThenBy orders the ties by one more key.
        public AVQuery<T> OrderBy(string key) { order.Clear(); return ThenBy(key, false); }
        public AVQuery<T> OrderByDescending(string key) { order.Clear(); return ThenBy(key, true); }
        public AVQuery<T> ThenByDescending(string key) { return ThenBy(key, true); }

        AVQuery<T> ThenBy(string key, bool desc)
        {
            order.Add(new KeyValuePair<string, bool>(key, desc));
            return this;
        }

        public AVQuery<T> Limit(int count)
        {
            limit = count;
            return this;
        }

        public Task<IEnumerable<T>> FindAsync() { return Task.FromResult<IEnumerable<T>>(Run(limit)); }

        public Task<T> FirstOrDefaultAsync() { return Task.FromResult(Run(1).FirstOrDefault()); }

        public Task<int> CountAsync() { return Task.FromResult(Store.Rows(className).Count(Matches)); }

        public Task<T> GetAsync(string objectId)
        {
            Row row = Store.Find(className, objectId);
            if (row == null) return Task.FromException<T>(new InvalidOperationException("AVOSCloud: no object " + objectId + " in " + className));
            return Task.FromResult((T)AVObject.FromRow(className, row));
        }

        List<T> Run(int max)
        {
            IEnumerable<Row> rows = Store.Rows(className).Where(Matches);
            // numbers and bools (IsBattle) are sorted; a missing column comes first; ties keep the store's order
            IOrderedEnumerable<Row> sorted = null;
            foreach (KeyValuePair<string, bool> o in order)
            {
                string k = o.Key;
                Func<Row, double> key = r => Value(r, k) == null ? double.MinValue : Convert.ToDouble(Value(r, k));
                sorted = sorted == null ? (o.Value ? rows.OrderByDescending(key) : rows.OrderBy(key)) : (o.Value ? sorted.ThenByDescending(key) : sorted.ThenBy(key));
            }
            if (sorted != null) rows = sorted;
            return rows.Take(max).Select(r => (T)AVObject.FromRow(className, r)).ToList();
        }

        bool Matches(Row row) { return where.All(test => test(row)); }

        static object Value(Row row, string key)
        {
            object v;
            return row.Data.TryGetValue(key, out v) ? v : null;
        }
    }
}
