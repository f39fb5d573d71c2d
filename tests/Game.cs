/*
 * Test helper: a fresh game for each test, built and run the way example/ runs it. The static state
 * of the game's scripts and of the engine stand-in is put back to that of a new process, saved data
 * go to a file of the test's own, and the tests run one at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    static StringWriter screen;

    /// <summary>A save file of the test's own, beside the test build.</summary>
    public static string NewSaveFile() => Path.Combine(AppContext.BaseDirectory, "save-" + Guid.NewGuid() + ".json");

    /// <summary>Starts the game on the given save file (a new one by default), with saved keys added first.</summary>
    public static void Start(string saveFile = null, params (string key, string value)[] saved)
    {
        Reset(typeof(GameManager).Assembly, typeof(Player).Assembly);
        PlayerPrefs.path = saveFile ?? NewSaveFile();
        foreach (var (key, value) in saved) PlayerPrefs.SetString(key, value);
        screen = new StringWriter();
        Player.Out = screen;
        MainScene.Build();
        Player.Execute("");
    }

    static Dictionary<FieldInfo, object> pristine;

    /// <summary>Puts each static field back to a fresh copy of its value in a new process.</summary>
    static void Reset(params Assembly[] assemblies)
    {
        if (pristine == null)
        {
            var types = assemblies.SelectMany(a => a.GetTypes()).Where(t => !t.IsGenericTypeDefinition).ToList();
            types.ForEach(t => RuntimeHelpers.RunClassConstructor(t.TypeHandle));
            pristine = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
        }
        foreach (var (field, value) in pristine) field.SetValue(null, Fresh(value, assemblies));
    }

    static object Fresh(object value, Assembly[] assemblies)
    {
        Type type = value?.GetType();
        if (value is Array array)
        {
            Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
            for (int i = 0; i < array.Length; i++) copy.SetValue(Fresh(array.GetValue(i), assemblies), i);
            return copy;
        }
        if (value is ICollection) return Activator.CreateInstance(type);
        if (value == null || type.IsValueType || !assemblies.Contains(type.Assembly)) return value;
        object fresh = RuntimeHelpers.GetUninitializedObject(type);
        for (Type t = type; t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                f.SetValue(fresh, Fresh(f.GetValue(value), assemblies));
            }
        }
        return fresh;
    }

    /// <summary>Typed commands; returns what they printed.</summary>
    public static string Run(params string[] commands)
    {
        screen.GetStringBuilder().Clear();
        foreach (string command in commands) Player.Execute(command);
        return screen.ToString();
    }

    public static string Show() => Run("show");

    /// <summary>The board as the screen prints it, one string a row.</summary>
    public static string[] Rows() => Show().Split('\n').Skip(2).Take(PanelManager.PanelSize).Select(r => r.TrimEnd()).ToArray();

    /// <summary>The numbers by cell [x, y] as the game holds them, 0 in the gap.</summary>
    public static int[,] Board()
    {
        int n = PanelManager.PanelSize;
        var board = new int[n, n];
        for (int x = 0; x < n; x++)
            for (int y = 0; y < n; y++)
                board[x, y] = PanelManager.ArrPanels[x, y]?.GetComponent<Panel>().dispID ?? 0;
        return board;
    }

    public static string At(int x, int y) => PanelManager.ArrPanels[x, y].name;

    public static Vector2Int Gap() => PanelManager.GetPanelsPos(PanelManager.PanelSize * PanelManager.PanelSize);

    /// <summary>The name of a tile beside the gap.</summary>
    public static string Beside()
    {
        Vector2Int gap = Gap();
        return gap.x > 0 ? At(gap.x - 1, gap.y) : At(gap.x + 1, gap.y);
    }

    /// <summary>Lays out the tiles by number at each cell [x, y], as the game builds a board.</summary>
    public static void SetBoard(int[,] info)
    {
        PanelManager.ArrPanelinfo = info;
        PanelManager.CreatePanels(info);
        Run("wait 0.1");
    }

    /// <summary>The solved board of the current layout with the gap moved one cell; returns the tile that solves it.</summary>
    public static string NearlySolved()
    {
        PanelLayout.CreatePanelInfo();
        int[,] info = PanelManager.ArrPanelinfo;
        Vector2Int gap = PanelManager.GetPanelinfoPos(PanelManager.PanelSize * PanelManager.PanelSize);
        int x = gap.x > 0 ? gap.x - 1 : gap.x + 1;
        (info[gap.x, gap.y], info[x, gap.y]) = (info[x, gap.y], info[gap.x, gap.y]);
        SetBoard(info);
        return info[gap.x, gap.y].ToString();
    }

    /// <summary>
    /// From a nearly solved board: a tile above or below the gap slides in and back, then the last
    /// tap solves it; three logged steps to replay. Returns the board the game started from.
    /// </summary>
    public static int[,] CompleteInThreeTaps()
    {
        string last = NearlySolved();
        int[,] start = Board();
        Vector2Int gap = Gap();
        string other = At(gap.x, gap.y > 0 ? gap.y - 1 : gap.y + 1);
        Run("click " + other, "wait 0.2", "click " + other, "wait 0.2", "click " + last, "wait 0.2");
        return start;
    }

    /// <summary>The line of a UI object on the screen, or null when it isn't shown.</summary>
    public static string Line(string show, string name) =>
        show.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l == name || l.StartsWith(name + " "));
}
