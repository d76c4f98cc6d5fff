// Stand-in for the AVOSCloud (LeanCloud) SDK and its cloud: the local store that replaces the cloud.
// Rows live in memory per class and are written to a JSON file (env AVOSCLOUD_STORE, default
// "avoscloud.json") after every write. A missing file is seeded from seed.json beside this assembly.
//
// File shape: { "currentUser": "<objectId>|null", "classes": { "<Class>": [ row, ... ] } }
// seed.json has the shape of the "classes" section. A row is a flat object: objectId, createdAt and
// the columns. Dates are {"__type":"Date","iso":"...Z"}. Columns starting with "__" are hidden from
// AVObject (the user's password hash).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace AVOSCloud
{
    internal sealed class Row
    {
        public string Id;
        public DateTime CreatedAt; // UTC
        public Dictionary<string, object> Data = new Dictionary<string, object>();
    }

    internal static class Store
    {
        static readonly string path;
        static readonly Dictionary<string, List<Row>> classes = new Dictionary<string, List<Row>>();
        internal static string CurrentUserId;

        // Loads the store on first use.
        static Store()
        {
            path = Environment.GetEnvironmentVariable("AVOSCLOUD_STORE");
            if (string.IsNullOrEmpty(path)) path = "avoscloud.json";
            if (File.Exists(path))
            {
                JsonNode root = JsonNode.Parse(File.ReadAllText(path));
                CurrentUserId = (string)root["currentUser"];
                ReadClasses(root["classes"].AsObject());
            }
            else
            {
                ReadClasses(JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json"))).AsObject());
                Write();
            }
        }

        static void ReadClasses(JsonObject section)
        {
            foreach (var cls in section)
            {
                List<Row> rows = Rows(cls.Key);
                foreach (JsonNode n in cls.Value.AsArray())
                {
                    var row = new Row { CreatedAt = DateTime.UtcNow };
                    foreach (var kv in n.AsObject())
                    {
                        if (kv.Key == "objectId") row.Id = (string)kv.Value;
                        else if (kv.Key == "createdAt") row.CreatedAt = ParseUtc((string)kv.Value);
                        else row.Data[kv.Key] = FromJson(kv.Value);
                    }
                    row.Id ??= NewId(); // seed rows get their ids here
                    rows.Add(row);
                }
            }
        }

        // Saves the whole store.
        internal static void Write()
        {
            var section = new JsonObject();
            foreach (var cls in classes)
            {
                var rows = new JsonArray();
                foreach (Row r in cls.Value)
                {
                    var o = new JsonObject { ["objectId"] = r.Id, ["createdAt"] = IsoUtc(r.CreatedAt) };
                    foreach (var kv in r.Data) o[kv.Key] = ToJson(kv.Value);
                    rows.Add(o);
                }
                section[cls.Key] = rows;
            }
            var root = new JsonObject { ["currentUser"] = CurrentUserId, ["classes"] = section };
            File.WriteAllText(path, root.ToJsonString(new JsonSerializerOptions
            {
                WriteIndented = true,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            }));
        }

        internal static List<Row> Rows(string className)
        {
            List<Row> rows;
            if (!classes.TryGetValue(className, out rows)) classes[className] = rows = new List<Row>();
            return rows;
        }

        internal static Row Find(string className, string id)
        {
            return Rows(className).Find(r => r.Id == id);
        }

        internal static string NewId() { return Guid.NewGuid().ToString("N").Substring(0, 24); }

        // ---- values: the store keeps string, bool, long, double and local DateTime ----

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
            if (v is DateTime d) return new JsonObject { ["__type"] = "Date", ["iso"] = IsoUtc(d) };
            return JsonSerializer.SerializeToNode(v);
        }

        static object FromJson(JsonNode n)
        {
            if (n is JsonObject o) return ParseUtc((string)o["iso"]).ToLocalTime();
            switch (n?.GetValueKind())
            {
                case JsonValueKind.String: return (string)n;
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Number:
                    long l;
                    if (n.AsValue().TryGetValue(out l)) return l;
                    return (double)n;
                default: return null;
            }
        }

        // Brings a value the game sets to the kind the store keeps (as the server would send it back).
        internal static object Normalize(object v)
        {
            if (v is DateTime d) return d.ToLocalTime();
            if (v is float f) return double.Parse(f.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture); // 1.1f reads back as 1.1
            if (v is int i) return (long)i;
            return v;
        }

        internal static bool ValuesEqual(object a, object b)
        {
            if ((a is long || a is double) && (b is long || b is double)) return Convert.ToDouble(a) == Convert.ToDouble(b);
            return Equals(a, b);
        }

        // For Get<T>: long -> int, double -> float, etc.
        internal static T ConvertTo<T>(object v)
        {
            if (v is T t) return t;
            return (T)Convert.ChangeType(v, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
