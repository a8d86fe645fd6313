// Plays Unity's part: builds in code the blank placeholder scenes and prefabs that the game's scripts
// expect (named objects with just the components the scripts look up, and each scene's scripts).
using System;
using UnityEngine;

public static class Scenes
{
    // Where the player stands, in p1's frame (p1 at the origin, turned Euler(0,180,0)): a child of p1 at
    // Euler(0,0,-a) * RingSpot meets the player when the station has turned by a degrees.
    static readonly Vector3 RingSpot = new Vector3(1.801327f, 42.86673f, -68.04497f);
    // The far point the corridor rooms turn around (about the world z axis).
    static readonly Vector3 Pivot = new Vector3(-3.381531f, 557.5073f, 69.08054f);

    public static void RegisterPrefabs()
    {
        foreach (string p in new[] { "ItemActive", "ItemAction", "ImagePlane", "timelinenode", "TimeParticlesDX", "TimeParticlesSX",
                                     "Exploder10", "Exploder100", "Exploder300", "Weapon", "Bullet", "hex" })
            Prefab("Templates/" + p, null, typeof(MeshRenderer));
        Prefab("Templates/BaloonText", null, typeof(TextMesh), typeof(MeshRenderer));
        Prefab("Templates/AudioClipSrc", null, typeof(AudioSource));
        Prefab("GUI/Templates/Trailer", null, typeof(MeshRenderer));
        // Dropped 10 left of and 3 below the scared guard (AnimateGuardia.Scary): wide enough to hold the
        // player standing at the guard.
        Prefab("Templates/SCENEITEM_tesserino", go => go.AddComponent<BoxCollider>().size = new Vector3(30f, 8f, 8f), typeof(MeshRenderer));
        Prefab("ETivities/Common/Baloon", go => Obj("Text", go.transform, Vector3.zero, typeof(TextMesh), typeof(MeshRenderer)), typeof(eTivitiesBaloonScript));
    }

    // Registers a prefab once (Resources.Load finds it afterwards), so RegisterPrefabs may run again.
    static void Prefab(string path, Action<GameObject> finish, params Type[] components)
    {
        if (Resources.Load(path) != null) return;
        GameObject go = Obj(path.Substring(path.LastIndexOf('/') + 1), null, Vector3.zero, components);
        finish?.Invoke(go);
        Engine.RegisterPrefab(path, go);
    }

    public static void Build(string name)
    {
        switch (name)
        {
            case "MainMenu": MainMenu(); break;
            case "intro": Begin(Vector3.zero); Obj("Intro", null, Vector3.zero, typeof(Intro_To_Intro2)); break;
            case "intro_2": Begin(new Vector3(0, 0, -150)); Station(typeof(Intro_StationRotate)); break;
            case "intro_3": Cutscene(typeof(Intro3_StationRotate)); break;
            case "end_1": Cutscene(typeof(Outro1_StationRotate)); break;
            case "end_2": End2(); break;
            case "game": Game(); break;
            default: Debug.LogError("host: no scene named " + name); break;
        }
    }

    static GameObject Obj(string name, Transform parent, Vector3 localPosition, params Type[] components)
    {
        var go = new GameObject { name = name };
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    // Every scene: ApplicationScript first (its Awake starts the services), then the main camera.
    static Transform Begin(Vector3 cameraPosition)
    {
        Obj("Application", null, Vector3.zero, typeof(ApplicationScript));
        GameObject cam = Obj("Main Camera", null, cameraPosition, typeof(Camera));
        cam.tag = "MainCamera";
        return cam.transform;
    }

    static Material NewMaterial() => new Material(Shader.Find("Diffuse"));

    static void MainMenu()
    {
        Begin(Vector3.zero);
        Obj("MainMenuEntryPoint", null, Vector3.zero, typeof(MainMenuEntryPoint));
        string[] functions = { "NEW", "LOAD", "HELP", "INFO" };
        for (int i = 0; i < functions.Length; i++)
        {
            // A diagonal from top left to bottom right: Down/Right/Tab go to the next, Up/Left to the previous.
            GameObject bt = Obj(functions[i], null, new Vector3(-1.5f + i, 1.5f - i, 10f), typeof(MeshRenderer), typeof(BoxCollider));
            bt.AddComponent<MainMenuScript>().Function = functions[i];
        }
        Obj("AccessibileCurrentIndicator", null, new Vector3(-2.5f, 1.5f, 10f), typeof(MeshRenderer));
        Obj("SceneGO", null, new Vector3(0, -5, 30), typeof(MeshRenderer));
        var player = Obj("MenuPlayer", null, new Vector3(3, -2, 15), typeof(Animation), typeof(MeshRenderer)).AddComponent<AnimateMenuPlayer>();
        player.CloudMaterials = NewMaterial();
        player.CloudMaterialsShadow = NewMaterial();
    }

    static Transform Station(Type script)
    {
        GameObject station = Obj("Station", null, Vector3.zero, typeof(MeshRenderer));
        station.tag = "Station";
        for (int i = 0; i < 14; i++)
            Obj("ExplosionPlaceHolder" + i, station.transform, Quaternion.Euler(0, 0, i * 360f / 14) * new Vector3(0, 40, (i % 3 - 1) * 20));
        station.AddComponent(script);
        return station.transform;
    }

    static void Cutscene(Type script)
    {
        Transform cam = Begin(new Vector3(0, 0, -150));
        Obj("Body05k", null, new Vector3(0, 20, -60), typeof(Animation), typeof(MeshRenderer));
        Obj("PlayerPrefab", null, new Vector3(0, 20, -60), typeof(MeshRenderer));
        Obj("TimeFxPanel", cam, new Vector3(0, 0, 0.5f), typeof(MeshRenderer));
        Station(script);
    }

    static void End2()
    {
        Begin(new Vector3(0, 0, -150));
        Transform station = Obj("Station", null, Vector3.zero, typeof(MeshRenderer)).transform;
        var end = Obj("End2", null, Vector3.zero).AddComponent<AnimateEnd2>();
        end.CloudMaterials = NewMaterial();
        end.CloudMaterialsShadow = NewMaterial();
        end.Station = station.gameObject;
    }

    // ---- game ----

    // Angles (degrees the station has turned, p1's local z) where each ring object meets the player. A new
    // game coasts to -46.7 (AnimatePlayer.Start sets the speed to -700); from there the objects lie about 20
    // degrees apart, first the ones a new game needs; the scared guard's badge drops into the gap after him.
    static readonly (string name, float angle)[] RingObjects =
    {
        ("SCENEITEM_rametto", -28.4f), ("SCENEITEM_vaso", -8.7f), ("SCENEITEM_cioccolato", 11.6f), ("State_Cesso", 31.9f),
        ("SCENEITEM_door_lab", 52.0f), ("SCENEITEM_spock", 71.1f), ("SCENEITEM_alterEgo", 91.5f), ("SCENEITEM_guardia", 112.6f),
        ("SCENEITEM_gossip", -64.8f), ("State_Sgabuzzino", -84.6f), ("State_Alloggi", -104.9f), ("SCENEITEM_elettricista", -125.2f),
        ("SCENEITEM_door_sicurezza", -145.3f), ("State_Laboratorio", -164.4f), ("State_Security", -184.8f), ("SCENEITEM_guardia1", -203.5f),
    };

    static void Game()
    {
        Transform cam = Begin(new Vector3(0, 60.31933f, -59.42081f));
        Obj("TimeOdisseyEntryPoint", null, Vector3.zero, typeof(TimeOdisseyEntryPoint));
        Obj("SoundManager", null, Vector3.zero, typeof(SoundManager));
        Obj("Player", null, new Vector3(-1.801327f, 42.86673f, 68.04497f), typeof(Animation), typeof(MeshRenderer), typeof(AnimatePlayer));
        Obj("Sky", null, new Vector3(0, 0, 400), typeof(MeshRenderer));

        // HUD, carried by the camera
        Obj("TimeFxPanel", cam, new Vector3(0, 0, 0.5f), typeof(MeshRenderer));
        Obj("HudTimeBar", cam, new Vector3(0, 0.2f, 0.5f), typeof(MeshRenderer));
        Obj("TimeText", cam, new Vector3(0.1f, 0.2f, 0.5f), typeof(TextMesh), typeof(MeshRenderer));
        Obj("ArrowUp_Time", cam, new Vector3(0, 0.1f, 0.5f), typeof(MeshRenderer));
        Obj("AccessibileCurrentIndicator", cam, new Vector3(0, 0, 0.07f), typeof(MeshRenderer));
        Obj("CurrenItemPH", cam, new Vector3(0.02f, 0.01f, 0.1f));
        GameObject menu = Obj("GameMenu", cam, new Vector3(-0.02413f, -0.002887058f, 0.02159203f));
        Obj("gm0", menu.transform, new Vector3(0, 0.002f, 0), typeof(MeshRenderer));
        Obj("gm1", menu.transform, new Vector3(0, -0.002f, 0), typeof(MeshRenderer));
        menu.AddComponent<GameMenuScript>();

        // The station: p1 turns about its local z; its children pass by the player.
        GameObject p1 = Obj("p1", null, Vector3.zero);
        p1.tag = "Station";
        p1.transform.localRotation = Quaternion.Euler(0, 180, 0);
        Obj("station_hull", p1.transform, Vector3.zero, typeof(MeshRenderer));
        foreach (var (name, angle) in RingObjects)
            if (name.StartsWith("State_")) Arrow(Ring(p1.transform, "ArrowDown_" + name.Substring(6), angle), name);
            else Ring(p1.transform, name, angle);
        // Scary makes pelvis the guard's target: kept off the player's lane, so that only the dropped badge shows.
        Obj("pelvis", GameObject.Find("SCENEITEM_guardia").transform, new Vector3(0, 0, 30), typeof(BoxCollider), typeof(MeshRenderer));
        Obj("ArmSx3_Guardia1", GameObject.Find("SCENEITEM_guardia1").transform, new Vector3(2, 3, 0), typeof(MeshRenderer));
        Comps("SCENEITEM_guardia", typeof(Animation), typeof(AnimateGuardia));
        Comps("SCENEITEM_guardia1", typeof(Animation), typeof(AnimateGuardia1));
        Comps("SCENEITEM_spock", typeof(AnimateSpock));
        Comps("SCENEITEM_alterEgo", typeof(Animation), typeof(AnimateAlterEgo));
        // Behind the player's lane (world z +60), so never reached: only its renderer matters (on while active).
        Item(p1.transform, "SCENEITEM_camera_off", RingSpot + new Vector3(0, 0, -60), Quaternion.identity);
        // The plant, shown by SceneItem_vaso.StartGrow (the door to security checks its renderer). A root at the
        // vase: under p1, State_Space.Initialize would switch it on; under the vase, the vase item would.
        Obj("vaso_foliage_dynamic", null, GameObject.Find("SCENEITEM_vaso").transform.position, typeof(MeshRenderer)).renderer.enabled = false;

        // Rooms: where each room state puts the player, and how the room moves past him.
        Transform sgabuzzino = Room("sgabuzzino", new Vector3(-1.801327f, 37.52705f, -1072f), Vector3.zero);
        Corridor(sgabuzzino, "SCENEITEM_coltellino", 4.04f);
        Corridor(sgabuzzino, "SCENEITEM_cesoie", -4.53f);
        Transform alloggi = Room("alloggi", new Vector3(-1.801327f, 37.52705f - 40f, -1472f), new Vector3(0, 40f, 0));
        Drum(alloggi, "SCENEITEM_alloggi_spider", 37.04f);
        Drum(alloggi, "SCENEITEM_clock", -23.24f);
        Transform cesso = Room("cesso", new Vector3(0f, -33.53207f, -853.5355f), Vector3.zero);
        Corridor(cesso, "SCENEITEM_cacca", 2.17f); // where Right pins the room at its end
        Room("laboratorio", new Vector3(-1.801327f, 37.52705f, -1272f), Vector3.zero);
        Room("security", new Vector3(0f, -33.53207f, -640.3202f), Vector3.zero);
    }

    static GameObject Ring(Transform p1, string name, float angle) =>
        Item(p1, name, Quaternion.Euler(0, 0, -angle) * RingSpot, Quaternion.Euler(0, 0, -angle));

    static GameObject Item(Transform parent, string name, Vector3 localPosition, Quaternion localRotation, float size = 9f)
    {
        GameObject go = Obj(name, parent, localPosition, typeof(MeshRenderer));
        go.AddComponent<BoxCollider>().size = Vector3.one * size;
        go.transform.localRotation = localRotation;
        return go;
    }

    static void Comps(string name, params Type[] components)
    {
        GameObject go = GameObject.Find(name);
        foreach (Type t in components) go.AddComponent(t);
    }

    static void Arrow(GameObject go, string state) => go.AddComponent<ArrowDownScript>().NextStateName = state;

    // A room with walls, and the arrow back to space where its state puts the player.
    static Transform Room(string name, Vector3 position, Vector3 playerSpot)
    {
        Transform room = Obj(name, null, position, typeof(MeshRenderer)).transform;
        Obj(name + "_walls", room, playerSpot + new Vector3(0, -5, 10), typeof(MeshRenderer));
        Obj(name + "_floor", room, playerSpot + new Vector3(0, -6, 0), typeof(MeshRenderer));
        // Larger than an item: the room may still drift a little after the player comes in.
        Arrow(Item(room, "ArrowBack_" + name, playerSpot, Quaternion.identity, 14f), "State_Space");
        return room;
    }

    // Corridor rooms turn about Pivot (world z): a child placed here meets the player when the room has
    // turned by -angle (Right turns it negatively).
    static void Corridor(Transform room, string name, float angle)
    {
        Quaternion back = Quaternion.Euler(0, 0, angle);
        Item(room, name, Pivot + back * (room.position - Pivot) - room.position, back);
    }

    // alloggi spins about its own z: a child here meets the player when it has turned by angle.
    static void Drum(Transform room, string name, float angle)
    {
        Quaternion back = Quaternion.Euler(0, 0, -angle);
        Item(room, name, back * new Vector3(0, 40f, 0), back);
    }
}
