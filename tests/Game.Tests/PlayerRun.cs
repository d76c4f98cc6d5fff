using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json.Nodes;

/// <summary>
/// Runs the console player (stubs/Player) with a list of commands, on a cloud store of its own, and
/// gives back what each command printed. The store stays between runs, like a device's saved data.
/// </summary>
public sealed class PlayerRun
{
    public readonly string Store = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".json");
    public string Log = "";

    public const string LoginBt = "tap UI Root/LoginPanel/MainPanel/UIContainer/LoginBtSprite";
    public const string ServerUI = "UI Root/ServerPanel/MainPanel/UIContainer/";
    public const string CreateUI = "UI Root/CreateRolePanel/MainPanel/UIContainer/";

    /// <summary>From the start screen, logs in (or registers) with the name and password typed.</summary>
    public static string[] LogIn(string name, string password)
    {
        return new[] { "wait 3", "type UI Root/LoginPanel/user " + name, "type UI Root/LoginPanel/password " + password, LoginBt, "wait 1" };
    }

    /// <summary>The commands of the first list, then the rest: each a command, a list of them, or lines of them.</summary>
    public static string[] Cmds(string[] first, params object[] rest)
    {
        List<string> c = new List<string>(first);
        foreach (object r in rest) c.AddRange(r as string[] ?? ((string)r).Split('\n'));
        return c.ToArray();
    }

    /// <summary>The rows of a class in the store.</summary>
    public JsonArray Rows(string className)
    {
        return JsonNode.Parse(File.ReadAllText(Store))["classes"][className].AsArray();
    }

    /// <summary>A new user registers, enters server 1, creates a hero and reaches the main screen.</summary>
    public static string[] NewPlayer(string name)
    {
        List<string> c = new List<string>(LogIn(name, "pw"));
        c.AddRange(new[] { "tap " + ServerUI + "EnterGameBtSprite", "wait 1", "type " + CreateUI + "NameInput " + name, "tap " + CreateUI + "ConfirmBtSprite", "wait 8" });
        return c.ToArray();
    }

    /// <summary>Logs in again and enters the game on the last server.</summary>
    public static string[] Enter(string name)
    {
        List<string> c = new List<string>(LogIn(name, "pw"));
        c.AddRange(new[] { "tap " + ServerUI + "EnterGameBtSprite", "wait 8" });
        return c.ToArray();
    }

    /// <summary>
    /// A player past the tutorial: registers and creates a hero, then (as the operator could) the
    /// store marks the tutorial done. Gives the commands that enter the game again.
    /// </summary>
    public string[] NewVeteran(string name)
    {
        Run(NewPlayer(name));
        SetUser("GuideID", -1);
        SetUser("StepID", -1);
        return Enter(name);
    }

    /// <summary>Sets a column of the UserInfo rows in the store (of the named player's only, where one is named), as the operator would (a DateTime as the store's Date).</summary>
    public void SetUser(string column, object value, string userName = null)
    {
        Set("UserInfo", column, value, userName);
    }

    /// <summary>Sets a column of the RoleInfo rows (the heroes and pets) in the store.</summary>
    public void SetRoles(string column, object value)
    {
        Set("RoleInfo", column, value);
    }

    void Set(string table, string column, object value, string userName = null)
    {
        JsonNode root = JsonNode.Parse(File.ReadAllText(Store));
        foreach (JsonNode row in root["classes"][table].AsArray())
            if (userName == null || (string)row["UserName"] == userName) row[column] = value is DateTime d ? new JsonObject { ["__type"] = "Date", ["iso"] = d.ToUniversalTime().ToString("o") } : JsonValue.Create(value);
        File.WriteAllText(Store, root.ToJsonString());
    }

    /// <summary>Adds a row of the user's (GameID, ServerID, UserID from its UserInfo row) to a class in the store, from column/value pairs.</summary>
    public void AddRow(string className, params object[] columns)
    {
        JsonNode root = JsonNode.Parse(File.ReadAllText(Store));
        JsonNode user = root["classes"]["UserInfo"][0];
        JsonObject row = new JsonObject { ["GameID"] = user["GameID"].DeepClone(), ["ServerID"] = user["ServerID"].DeepClone(), ["UserID"] = user["objectId"].DeepClone() };
        for (int i = 0; i < columns.Length; i += 2) row[(string)columns[i]] = JsonValue.Create(columns[i + 1]);
        (root["classes"][className] ??= new JsonArray()).AsArray().Add(row);
        File.WriteAllText(Store, root.ToJsonString());
    }

    static string PlayerDll()
    {
        string dir = AppContext.BaseDirectory;
        string config = new DirectoryInfo(dir).Parent.Name;
        string root = dir;
        while (!File.Exists(Path.Combine(root, "README.md"))) root = Path.GetDirectoryName(root);
        return Path.Combine(root, "stubs", "Player", "bin", config, "net10.0", "Player.dll");
    }

    /// <summary>The output of each command, in order (a "show" gives its tree).</summary>
    public List<string> Run(params string[] commands)
    {
        ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + PlayerDll() + "\"");
        psi.RedirectStandardInput = psi.RedirectStandardOutput = psi.RedirectStandardError = true;
        psi.StandardOutputEncoding = psi.StandardErrorEncoding = Encoding.UTF8;
        psi.Environment["AVOSCLOUD_STORE"] = Store;
        psi.Environment["UNITY_RANDOM_SEED"] = "7";
        using (Process p = Process.Start(psi))
        {
            StringBuilder err = new StringBuilder();
            p.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (err) err.AppendLine(e.Data); };
            p.BeginErrorReadLine();
            p.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            lock (err) Log = err.ToString();
            List<string> outputs = new List<string>();
            StringBuilder current = null;
            foreach (string line in output.Split('\n'))
            {
                if (line.StartsWith("> ")) { if (current != null) outputs.Add(current.ToString()); current = new StringBuilder(); }
                else if (current != null) current.AppendLine(line.TrimEnd('\r'));
            }
            if (current != null) outputs.Add(current.ToString());
            return outputs;
        }
    }
}

/// <summary>Players past the tutorial on one server ("vet"; or those named), made once; each test plays the last on a copy of the store.</summary>
public class Veteran
{
    readonly PlayerRun run = new PlayerRun();
    public readonly string[] Enter;

    public Veteran() : this("vet") { }

    protected Veteran(params string[] names) { foreach (string name in names) Enter = run.NewVeteran(name); }

    /// <summary>A copy of the store whose players logged in and left the given time ago.</summary>
    public PlayerRun Copy(TimeSpan away)
    {
        PlayerRun r = new PlayerRun();
        File.Copy(run.Store, r.Store);
        r.SetUser("LoginTime", DateTime.UtcNow - away);
        r.SetUser("ExitTime", DateTime.UtcNow - away);
        return r;
    }
}

/// <summary>ann (rank 10000) and bob (10001); the tests play bob.</summary>
public sealed class TwoPlayers : Veteran
{
    public TwoPlayers() : base("ann", "bob") { }
}

static class InProcessStore
{
    // The cloud stand-in loads its store once per process: the in-process tests get a file of their own.
    [ModuleInitializer]
    internal static void UseTempStore()
    {
        Environment.SetEnvironmentVariable("AVOSCLOUD_STORE", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".json"));
    }
}
