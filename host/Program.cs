// The host program: starts the game from Scene, then reads "walk X Z" and "wait S" lines until the input ends,
// printing a status line at the start and after each line.
using System;
using System.Globalization;
using System.Linq;
using GALMEFEN;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scene.Build();
        Scene.Wait(0.2f);
        Console.WriteLine(Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 3 && w[0] == "walk" && float.TryParse(w[1], out var x) && float.TryParse(w[2], out var z)) Scene.Walk(x, z);
            else if (w.Length == 2 && w[0] == "wait" && float.TryParse(w[1], out var s)) Scene.Wait(s);
            else
            {
                Console.WriteLine("commands: walk X Z | wait S");
                continue;
            }
            Console.WriteLine(Status());
        }
    }

    static string Status()
    {
        var p = Scene.Player;
        var data = MainManager.Instance.GetGameData();
        var people = Enumerable.Range(0, Scene.People.childCount).Count(i => Scene.People.GetChild(i).gameObject.activeSelf);
        var tips = UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.gameObject.name == "Tip").Select(t => t.text);
        return $"t={Time.time:0.00} player=({p.transform.position.x:0.00},{p.transform.position.z:0.00}) " +
               $"stones={p.BackJSList.Count} blocks={p.BackJKList.Count} coins={data.Coin} new={data.isNewPlayer} | " +
               $"{Level("YJC", Scene.Yard.Lv, Scene.Yard.needJKCount)} {Level("DiaoBi", Scene.Crane.Lv, Scene.Crane.needJKCount)} " +
               $"{Level("CanTing", Scene.Canteen.Lv, Scene.Canteen.needJKCount)} {Level("Dorm", Scene.Dorm.Lv, Scene.Dorm.needJKCount)} " +
               $"{Level("Hamal", Scene.Hamal.Lv, Scene.Hamal.needJKCount)} | yard stones={Scene.Yard.JSKList.Count} " +
               $"blocks={Scene.Yard.JKList.Count} unloading={Scene.Unload.JSKList.Count} pile={Scene.Pile.JKList.Count} " +
               $"people={people} tips=[{string.Join(" ", tips)}]";
    }

    static string Level(string name, int lv, int need) => lv == 0 ? $"{name}:Lv0(needs {need})" : $"{name}:Lv{lv}";
}
