// The engine's part for this game: builds, in code, the scene objects that src/ looks up or is handed, and drives
// the frame loop and the joystick. Each object stands where README.md says.
using System.Collections.Generic;
using DG.Tweening;
using GALMEFEN;
using PathologicalGames;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Scene
{
    public const float Step = 0.02f;
    public static PlayerCtrl Player;
    public static ETCJoystick Joystick;
    public static Panel_Game Panel;
    public static YeJinChangCtrl Yard;
    public static DiaoBiCtrl Crane;
    public static CanTingCtrl Canteen;
    public static DormCtrl Dorm;
    public static HamalCtrl Hamal;
    public static CarCtrl Car;
    public static XieHuoPosCtrl Unload;
    public static NewPlayerJKPosCtrl Pile;
    public static Transform People;

    /// <summary>Clears the world and builds the scene; MainMono starts the game on the first frame.</summary>
    public static void Build()
    {
        World.Clear();
        PoolManager.Pools.Create("ObjPool");
        var camera = Make("Main Camera", null, 0, -8.3f, "MainCamera");
        camera.AddComponent<Camera>();
        camera.transform.position += Vector3.up * 7.17f;
        camera.transform.rotation = Quaternion.Euler(new Vector3(50, 0, 0));

        var main = Make("Main", null, 0, 0);
        main.AddComponent<AudioSource>();
        main.AddComponent<ToolsManager>().audioClips = new[] { new AudioClip { name = "1" }, new AudioClip { name = "2" }, new AudioClip { name = "3" } };
        var ui = Make("UI", null, 0, 0);
        ui.AddComponent<UIManager>();
        Panel = ui.AddComponent<Panel_Game>();
        Panel.NewPlayerUI = Make("NewPlayerUI", ui.transform, 0, 0);
        Joystick = Make("Joystick", ui.transform, 0, 0).AddComponent<ETCJoystick>();

        var player = Make("Player", null, 0, -3);
        player.SetActive(false);
        Player = player.AddComponent<PlayerCtrl>();
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody>();
        Collide(player, 0.3f);
        Player.joystick = Joystick;
        Player.pos1 = Make("pos1", player.transform, 0, -3.24f).transform;
        Player.pos2 = Make("pos2", player.transform, 0, -3.45f).transform;
        Player.maxTra = Make("Max", null, 0, -3).transform;
        Player.maxTra.gameObject.SetActive(false);
        main.AddComponent<MainMono>().playerCtrl = Player;

        var all = Make("AllBuilding", null, 0, 0).transform;
        Yard = Building<YeJinChangCtrl>(Make("YeJinChangList", all, 0, 0), "YJC", -0.108f, -0.47f);
        Collide(Make("YJCInto", Yard.transform, -0.108f, 0.9f, "YJCInto"), 0.4f, true);
        Collide(Make("YJCOut", Yard.transform, 1.3f, -0.47f, "YJCOut"), 0.4f, true);

        var pile = Make("NewPlayerJKPos", all, -3.57f, -1.85f, "NewPlayerJKPos");
        Collide(pile, 0.5f);
        Pile = pile.AddComponent<NewPlayerJKPosCtrl>();
        Pile.NewCubes = Make("NewCubes", pile.transform, -3.57f, -1.85f);
        Pile.NewPlayerArrowTX = Make("NewPlayerArrowTX", null, -3.57f, -1.85f).transform;

        Canteen = Building<CanTingCtrl>(Make("CanTingList", all, 0, 0), "CanTing", 2.5f, 2.5f);
        Dorm = Building<DormCtrl>(Make("Dorms", all, 0, 0), "Dorm", 2.5f, -3f);
        People = Make("PeopleParent", null, 0, 0).transform;

        Crane = Building<DiaoBiCtrl>(Make("DBs", all, 0, 0), "DiaoBi", -2.5f, 4.5f);
        var cars = Make("Car", Crane.transform, -2.5f, 4.5f).transform;
        var truck = Make("Truck", cars, -6, 8);
        Car = truck.AddComponent<CarCtrl>();
        var path = truck.AddComponent<DOTweenPath>();
        path.wps = new List<Vector3> { new Vector3(-6, 0, 8), new Vector3(-6, 0, 3.3f), new Vector3(-6, 0, -1.5f) };
        path.duration = 4;
        truck.AddComponent<Rigidbody>();
        Collide(truck, 0.3f);
        Make("JS", truck.transform, -6, 8).transform.localPosition = Vector3.up;
        Car.StopPos = Make("StopPos", cars, -6, 3.3f);
        Collide(Car.StopPos, 0.3f, true);
        var unload = Make("XieHuoPos", cars, -4.457f, 3.299f, "XieHuoPos");
        Collide(unload, 0.5f);
        Unload = Car.xieHuoPosCtrl = unload.AddComponent<XieHuoPosCtrl>();
        Car.TaiDiaoAnimator = Crane.transform.GetChild(1).gameObject.AddComponent<Animator>();

        var hamals = Make("Hamals", Crane.transform, -1.5f, 3.5f);
        hamals.SetActive(false);
        var hamal = Make("Hamal", hamals.transform, -1.5f, 3.5f, "Hamal");
        Hamal = hamal.AddComponent<HamalCtrl>();
        hamal.AddComponent<Animator>();
        var agent = hamal.AddComponent<NavMeshAgent>();
        agent.speed = 2;
        agent.stoppingDistance = 0.5f;
        Collide(hamal, 0.4f);
        Hamal.pos1 = unload.transform;
        Hamal.pos2 = Yard.transform.Find("YJCInto");
        Hamal.JsPos = Make("JsPos", hamal.transform, -1.5f, 3.5f).transform;
        Hamal.JsPos.localPosition = Vector3.up;
        Hamal.xieHuoPosCtrl = Unload;
        Hamal.yeJinChangCtrl = Yard;
        var price = Make("Panel", Make("UI_3D_Price", hamal.transform, -1.5f, 3.5f).transform, -1.5f, 3.5f).transform;
        Make("txtCount", price, -1.5f, 3.5f).AddComponent<Text>().text = Hamal.needJKCount + "";
        Make("txtLv", price, -1.5f, 3.5f).AddComponent<Text>();
    }

    /// <summary>Steers the joystick toward (x, z) until the player stands within 0.2 of it, or for 30 s at most.</summary>
    public static void Walk(float x, float z)
    {
        for (var t = 0f; t < 30; t += Step)
        {
            var d = new Vector3(x, 0, z) - Player.transform.position;
            d.y = 0;
            if (d.magnitude <= 0.2f) break;
            Joystick.Move(d.normalized.x, d.normalized.z);
            World.Step(Step);
        }
        Joystick.Move(0, 0);
    }

    public static void Wait(float seconds)
    {
        for (var t = Step / 2; t < seconds; t += Step) World.Step(Step);
    }

    static GameObject Make(string name, Transform parent, float x, float z, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, 0, z);
        return go;
    }

    static void Collide(GameObject go, float radius, bool trigger = false)
    {
        var collider = go.AddComponent<SphereCollider>();
        collider.radius = radius;
        collider.isTrigger = trigger;
    }

    /// <summary>Child 0 the locked view, whose child 2 holds the count; child 1 the built model.</summary>
    static T Building<T>(GameObject list, string tag, float x, float z) where T : BuildingBaseCtrl
    {
        var go = Make(tag, list.transform, x, z, tag);
        Collide(go, 0.5f);
        var locked = Make("Lock", go.transform, x, z).transform;
        Make("Ground", locked, x, z);
        Make("Sign", locked, x, z);
        Make("Count", locked, x, z).AddComponent<Text>();
        Make("Model", go.transform, x, z);
        return go.AddComponent<T>();
    }
}
