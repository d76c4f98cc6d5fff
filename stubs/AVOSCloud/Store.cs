// Stand-in for the AVOSCloud (LeanCloud) SDK and its cloud: the local store that replaces the cloud.
// Rows live in memory per class and are written to a JSON file (env AVOSCLOUD_STORE, default
// "avoscloud.json") after every write. A missing file is seeded from seed.json beside this assembly.
//
// File shape: { "currentUser": "<objectId>|null", "classes": { "<Class>": [ row, ... ] } }
// seed.json has the shape of the "classes" section. A row is a flat object: objectId, createdAt,
// updatedAt and the columns. Dates are {"__type":"Date","iso":"...Z"}. Column names starting with
// "__" are hidden from AVObject (used for the user's password hash).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace AVOSCloud
{
    internal sealed class Row
    {
        public string Id;
        public DateTime CreatedAt; // UTC
        public DateTime UpdatedAt; // UTC
        public Dictionary<string, object> Data = new Dictionary<string, object>();
    }

    internal static class Store
    {
        internal static readonly object Lock = new object();
        static Dictionary<string, List<Row>> classes;
        static string currentUserId;

        static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("AVOSCLOUD_STORE");
                return string.IsNullOrEmpty(p) ? "avoscloud.json" : p;
            }
        }

        // Loads the store on first use (caller holds Lock).
        static void EnsureLoaded()
        {
            if (classes != null) return;
            var loaded = new Dictionary<string, List<Row>>();
            string path = FilePath;
            if (File.Exists(path))
            {
                JsonNode root = JsonNode.Parse(File.ReadAllText(path));
                currentUserId = (string)root?["currentUser"];
                ReadClasses(root?["classes"] as JsonObject, loaded);
                classes = loaded;
            }
            else
            {
                string seed = Path.Combine(AppContext.BaseDirectory, "seed.json");
                if (File.Exists(seed)) ReadClasses(JsonNode.Parse(File.ReadAllText(seed)) as JsonObject, loaded);
                classes = loaded;
                Write();
            }
        }

        static void ReadClasses(JsonObject section, Dictionary<string, List<Row>> into)
        {
            if (section == null) return;
            DateTime now = DateTime.UtcNow;
            foreach (var cls in section)
            {
                var rows = new List<Row>();
                foreach (JsonNode n in cls.Value.AsArray())
                {
                    var row = new Row { CreatedAt = now, UpdatedAt = now };
                    foreach (var kv in n.AsObject())
                    {
                        if (kv.Key == "objectId") row.Id = (string)kv.Value;
                        else if (kv.Key == "createdAt") row.CreatedAt = ParseUtc((string)kv.Value);
                        else if (kv.Key == "updatedAt") row.UpdatedAt = ParseUtc((string)kv.Value);
                        else row.Data[kv.Key] = FromJson(kv.Value);
                    }
                    if (row.Id == null) row.Id = NewId(); // seed rows get their ids here
                    rows.Add(row);
                }
                into[cls.Key] = rows;
            }
        }

        // Saves the whole store (caller holds Lock).
        internal static void Write()
        {
            var section = new JsonObject();
            foreach (var cls in classes)
            {
                var arr = new JsonArray();
                foreach (Row r in cls.Value)
                {
                    var o = new JsonObject
                    {
                        ["objectId"] = r.Id,
                        ["createdAt"] = IsoUtc(r.CreatedAt),
                        ["updatedAt"] = IsoUtc(r.UpdatedAt),
                    };
                    foreach (var kv in r.Data) o[kv.Key] = ToJson(kv.Value);
                    arr.Add(o);
                }
                section[cls.Key] = arr;
            }
            var root = new JsonObject { ["currentUser"] = currentUserId, ["classes"] = section };
            string path = FilePath;
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            string tmp = path + ".tmp";
            File.WriteAllText(tmp, root.ToJsonString(new JsonSerializerOptions
            {
                WriteIndented = true,
                Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            }));
            File.Move(tmp, path, true);
        }

        internal static List<Row> Rows(string className)
        {
            EnsureLoaded();
            List<Row> rows;
            if (!classes.TryGetValue(className, out rows))
            {
                rows = new List<Row>();
                classes[className] = rows;
            }
            return rows;
        }

        internal static Row Find(string className, string id)
        {
            if (id == null) return null;
            foreach (Row r in Rows(className)) if (r.Id == id) return r;
            return null;
        }

        internal static string CurrentUserId
        {
            get { EnsureLoaded(); return currentUserId; }
            set { EnsureLoaded(); currentUserId = value; }
        }

        internal static string NewId() { return Guid.NewGuid().ToString("N").Substring(0, 24); }

        // ---- values ----

        static string IsoUtc(DateTime d)
        {
            return d.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss.fffffff'Z'", CultureInfo.InvariantCulture);
        }

        static DateTime ParseUtc(string s)
        {
            return DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        }

        static JsonNode ToJson(object v)
        {
            if (v == null) return null;
            if (v is string s) return JsonValue.Create(s);
            if (v is bool b) return JsonValue.Create(b);
            if (v is DateTime d) return new JsonObject { ["__type"] = "Date", ["iso"] = IsoUtc(d) };
            if (IsIntegral(v)) return JsonValue.Create(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            return JsonValue.Create(ToDouble(v));
        }

        static object FromJson(JsonNode n)
        {
            if (n == null) return null;
            if (n is JsonObject o && (string)o["__type"] == "Date") return ParseUtc((string)o["iso"]).ToLocalTime();
            if (!(n is JsonValue)) throw new InvalidDataException("AVOSCloud store: unsupported value " + n.ToJsonString());
            JsonElement e = n.GetValue<JsonElement>();
            switch (e.ValueKind)
            {
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Number:
                    long l;
                    if (e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                default: return null;
            }
        }

        internal static bool IsIntegral(object v)
        {
            return v is int || v is long || v is short || v is sbyte || v is byte || v is ushort || v is uint;
        }

        internal static bool IsNumber(object v)
        {
            return IsIntegral(v) || v is float || v is double || v is decimal;
        }

        // float goes through its shortest text so 1.1f reads back as 1.1
        internal static double ToDouble(object v)
        {
            if (v is float f) return double.Parse(f.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            return Convert.ToDouble(v, CultureInfo.InvariantCulture);
        }

        // Checks a value given to the indexer and brings it to the kind the store keeps.
        internal static object Normalize(object v)
        {
            if (v == null || v is string || v is bool) return v;
            if (v is DateTime d) return d.Kind == DateTimeKind.Local ? d : d.ToLocalTime();
            if (IsNumber(v))
            {
                if (!IsIntegral(v) && !double.IsFinite(ToDouble(v)))
                    throw new ArgumentException("AVOSCloud: NaN/Infinity cannot be stored");
                return v;
            }
            throw new ArgumentException("AVOSCloud stand-in: unsupported value type " + v.GetType().Name);
        }

        // Strict-type equality: numbers with numbers, strings with strings, bools with bools.
        internal static bool ValuesEqual(object a, object b)
        {
            if (a == null || b == null) return a == null && b == null;
            if (IsNumber(a) && IsNumber(b)) return CompareNumbers(a, b) == 0;
            if (a is DateTime da && b is DateTime db) return da.ToUniversalTime() == db.ToUniversalTime();
            if (a is string || a is bool) return a.Equals(b);
            return false;
        }

        static int CompareNumbers(object a, object b)
        {
            if (IsIntegral(a) && IsIntegral(b))
                return Convert.ToInt64(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToInt64(b, CultureInfo.InvariantCulture));
            return ToDouble(a).CompareTo(ToDouble(b));
        }

        // Ordering of a value against a constraint; null when the kinds cannot be compared.
        internal static int? CompareSameKind(object a, object b)
        {
            if (IsNumber(a) && IsNumber(b)) return CompareNumbers(a, b);
            if (a is string sa && b is string sb) return string.CompareOrdinal(sa, sb);
            if (a is DateTime da && b is DateTime db) return da.ToUniversalTime().CompareTo(db.ToUniversalTime());
            if (a is bool ba && b is bool bb) return ba.CompareTo(bb);
            return null;
        }

        // Total order for sorting: missing/null < bool < number < string < date.
        internal static int CompareForSort(object a, object b)
        {
            int ra = Rank(a), rb = Rank(b);
            if (ra != rb) return ra.CompareTo(rb);
            return ra == 0 ? 0 : CompareSameKind(a, b) ?? 0;
        }

        static int Rank(object v)
        {
            if (v == null) return 0;
            if (v is bool) return 1;
            if (IsNumber(v)) return 2;
            if (v is string) return 3;
            return 4;
        }

        // Converts a stored value for Get<T> (long -> int, double -> float, etc.).
        internal static T ConvertTo<T>(object v)
        {
            if (v is T t) return t;
            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (v == null)
            {
                if (default(T) == null) return default(T);
                throw new InvalidCastException("AVOSCloud: null cannot be read as " + typeof(T).Name);
            }
            if (v is float && target == typeof(double)) return (T)(object)ToDouble(v);
            return (T)Convert.ChangeType(v, target, CultureInfo.InvariantCulture);
        }
    }
}
