// Part of the replacement server written for this project (not the real backend).
// Store: the data the backend keeps (users, accounts, configuration, catalogue, addresses, devices,
// wish list, orders, e-mails, and what the gateway/ERP stand-ins were sent), held in memory as
// JSON rows that carry the app's own property names. It starts from seed.json, or from the state
// file given with --data when that file exists, and writes the state file after every change.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace RenmetorServer;

public sealed class Store
{
    readonly object gate = new();
    readonly string? statePath;
    JsonObject root;

    Store(JsonObject root, string? statePath)
    {
        this.root = root;
        this.statePath = statePath;
        if (root["tables"] is not JsonObject) root["tables"] = new JsonObject();
        if (root["tokens"] is not JsonObject) root["tokens"] = new JsonObject();
    }

    public static Store Load(string seedPath, string? statePath)
    {
        string file = statePath != null && File.Exists(statePath) ? statePath : seedPath;
        var node = JsonNode.Parse(File.ReadAllText(file), null,
                       new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }) as JsonObject
                   ?? throw new InvalidDataException(file + " is not a JSON object");
        var store = new Store(node, statePath);
        Console.WriteLine($"Data loaded from {file}" + (statePath != null ? $", saved to {statePath}" : " (kept in memory only)"));
        return store;
    }

    /// <summary>Runs a read under the lock.</summary>
    public T Read<T>(Func<T> f) { lock (gate) return f(); }

    /// <summary>Runs a change under the lock, then saves the state file (if one was given).</summary>
    public T Write<T>(Func<T> f)
    {
        lock (gate)
        {
            var result = f();
            if (statePath != null)
            {
                var tmp = statePath + ".tmp";
                File.WriteAllText(tmp, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
                File.Move(tmp, statePath, true);
            }
            return result;
        }
    }

    public JsonObject Tokens => (JsonObject)root["tokens"]!;

    public JsonArray Table(string name)
    {
        var tables = (JsonObject)root["tables"]!;
        if (tables[name] is not JsonArray a) { a = new JsonArray(); tables[name] = a; }
        return a;
    }

    public IEnumerable<string> TableNames() => ((JsonObject)root["tables"]!).Select(kv => kv.Key);

    public IEnumerable<JsonObject> Rows(string table) => Table(table).OfType<JsonObject>();

    public JsonObject? Find(string table, string field, int id) =>
        Rows(table).FirstOrDefault(r => Int(r, field) == id);

    public int NextId(string table, string idField) =>
        Rows(table).Select(r => Int(r, idField) ?? 0).DefaultIfEmpty(0).Max() + 1;

    /// <summary>Adds a copy of the row, giving it a new id when it has none; the app's local key "Id" is dropped.</summary>
    public JsonObject Insert(string table, JsonObject row, string idField)
    {
        var copy = Clean(row);
        if ((Int(copy, idField) ?? 0) <= 0) copy[idField] = NextId(table, idField);
        Table(table).Add(copy);
        return copy;
    }

    /// <summary>Replaces the row with the same id, or inserts it.</summary>
    public JsonObject Upsert(string table, JsonObject row, string idField)
    {
        int id = Int(row, idField) ?? 0;
        var old = id > 0 ? Find(table, idField, id) : null;
        if (old == null) return Insert(table, row, idField);
        Merge(old, row);
        return old;
    }

    /// <summary>Copies every property of <paramref name="from"/> onto <paramref name="to"/>, but the given keys.</summary>
    public static void Merge(JsonObject to, JsonObject from, params string[] skip)
    {
        foreach (var (k, v) in from)
            if (k != "Id" && !skip.Contains(k)) to[k] = v?.DeepClone();
    }

    public static JsonObject Clean(JsonObject row)
    {
        var copy = (JsonObject)row.DeepClone();
        copy.Remove("Id");
        return copy;
    }

    public static JsonObject Copy(JsonObject row) => (JsonObject)row.DeepClone();

    public static JsonArray ToArray(IEnumerable<JsonObject> rows) => new(rows.Select(r => (JsonNode?)r.DeepClone()).ToArray());

    // Typed reads that accept numbers, numeric strings and booleans as the app may send them.
    public static int? Int(JsonObject? o, string key)
    {
        if (o?[key] is not JsonValue v) return null;
        if (v.TryGetValue<int>(out var i)) return i;
        if (v.TryGetValue<long>(out var l)) return (int)l;
        if (v.TryGetValue<double>(out var d)) return (int)d;
        if (v.TryGetValue<decimal>(out var m)) return (int)m;
        if (v.TryGetValue<string>(out var s) && int.TryParse(s, out i)) return i;
        return null;
    }

    public static decimal? Dec(JsonObject? o, string key)
    {
        if (o?[key] is not JsonValue v) return null;
        if (v.TryGetValue<decimal>(out var m)) return m;
        if (v.TryGetValue<double>(out var d)) return (decimal)d;
        if (v.TryGetValue<string>(out var s) && decimal.TryParse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out m)) return m;
        return null;
    }

    public static string? Str(JsonObject? o, string key)
    {
        if (o?[key] is not JsonValue v) return null;
        if (v.TryGetValue<string>(out var s)) return s;
        return v.ToJsonString();
    }

    public static bool? Bool(JsonObject? o, string key)
    {
        if (o?[key] is not JsonValue v) return null;
        if (v.TryGetValue<bool>(out var b)) return b;
        if (v.TryGetValue<string>(out var s) && bool.TryParse(s, out b)) return b;
        return null;
    }

    public static string Now() => DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

    /// <summary>Keeps a record of something the server was asked to send or was sent (e-mails, gateway and ERP posts).</summary>
    public JsonObject Record(string table, JsonObject row)
    {
        row["recordId"] = NextId(table, "recordId");
        row["receivedAt"] = Now();
        Table(table).Add(row);
        return row;
    }
}
