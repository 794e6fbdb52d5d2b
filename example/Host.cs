// The host's part of a Unity scene, done in code: it makes the objects the scripts look up, fills
// their inspector fields with blank placeholders, and hands in contacts as Unity's physics would.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Fills the component's empty inspector fields as a scene would: a blank object, label,
    /// sprite, clip, texture or font named after the field; a Transform field gets a child; an
    /// array of those gets four (a GameObject array four prefabs); other arrays are left empty.
    /// </summary>
    public static T Wire<T>(T component) where T : Component
    {
        foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.GetValue(component) != null) continue;
            Type t = f.FieldType;
            if (!t.IsArray) f.SetValue(component, Make(t, f.Name, component));
            else if (!Made.Contains(t.GetElementType())) f.SetValue(component, Array.CreateInstance(t.GetElementType(), 0));
            else
            {
                Array items = Array.CreateInstance(t.GetElementType(), 4);
                for (int i = 0; i < 4; i++)
                    items.SetValue(t == typeof(GameObject[]) ? Engine.Asset(f.Name + i) : Make(t.GetElementType(), f.Name + i, component), i);
                f.SetValue(component, items);
            }
        }
        return component;
    }

    static readonly Type[] Made = { typeof(GameObject), typeof(UILabel), typeof(UISprite), typeof(AudioClip), typeof(Font), typeof(Texture), typeof(Texture2D), typeof(Transform) };

    static object Make(Type t, string name, Component owner)
    {
        if (t == typeof(GameObject)) return new GameObject(name);
        if (t == typeof(UILabel) || t == typeof(UISprite)) return new GameObject(name).AddComponent(t);
        if (t == typeof(AudioClip)) return new AudioClip { name = name };
        if (t == typeof(Font)) return new Font { name = name };
        if (t == typeof(Texture) || t == typeof(Texture2D)) return new Texture2D(4, 4) { name = name };
        if (t != typeof(Transform)) return null;
        Transform child = new GameObject(name).transform;
        child.parent = owner.transform;
        child.localPosition = Vector3.zero;
        return child;
    }

    /// <summary>Adds the script to a new object with the given components, then wires it.</summary>
    public static T Add<T>(string name, params Type[] components) where T : Component
    {
        return Wire(new GameObject(name, components).AddComponent<T>());
    }

    /// <summary>A prefab: an object outside the scene with the given components.</summary>
    public static GameObject Prefab(string name, params Type[] components)
    {
        GameObject prefab = Engine.Asset(name);
        foreach (Type t in components) prefab.AddComponent(t);
        return prefab;
    }

    public static GameObject[] Prefabs(params string[] names) { return names.Select(n => Prefab(n)).ToArray(); }

    /// <summary>What an enemy's prefab holds beside its script.</summary>
    public static readonly Type[] EnemyParts = { typeof(Animation), typeof(AudioSource), typeof(NavMeshAgent), typeof(CapsuleCollider) };

    /// <summary>An enemy as its prefab is built: its script with the EnemyParts, wired.</summary>
    public static Component Enemy(Type script, string name, Vector3 position)
    {
        Component enemy = Wire(new GameObject(name, EnemyParts).AddComponent(script));
        enemy.transform.position = position;
        return enemy;
    }

    public static T Enemy<T>(string name, Vector3 position) where T : Component { return (T)Enemy(typeof(T), name, position); }

    /// <summary>"SKY3", the player: tagged Player, with SkyState (and its blood panel), an AudioSource, a NavMeshAgent and a collider.</summary>
    public static SkyState Sky(Vector3 position)
    {
        SkyState sky = Add<SkyState>("SKY3", typeof(AudioSource), typeof(NavMeshAgent), typeof(CapsuleCollider));
        sky.tag = "Player";
        sky.transform.position = position;
        return sky;
    }

    /// <summary>A stage's "__Mission" with its labels, the "Label(Count)" timer and the player's "Ctrl_Main".</summary>
    public static Mission Mission(int stage)
    {
        LevelSelectMgr.selectStage = stage;
        new GameObject("Label(Count)", typeof(UILabel));
        new GameObject("Ctrl_Main");
        new GameObject("Sprite(GameClear)");
        Mission mission = Add<Mission>("__Mission");
        mission._star = new[] { new GameObject("Star0"), new GameObject("Star1"), new GameObject("Star2") };
        return mission;
    }

    /// <summary>An object with the tag, such as a "playerBullet" or an "explosion".</summary>
    public static GameObject Tagged(string tag)
    {
        GameObject go = new GameObject(tag);
        go.tag = tag;
        return go;
    }

    /// <summary>A contact, as physics would report it to target: other ran into it.</summary>
    public static void Hit(Component target, GameObject other) { target.SendMessage("OnCollisionEnter", new Collision(other)); }

    /// <summary>other entered the trigger.</summary>
    public static void Enter(Component trigger, Component other) { trigger.SendMessage("OnTriggerEnter", other.GetComponent<Collider>()); }

    public static GameObject[] Panels(string name, int count)
    {
        return Enumerable.Range(1, count).Select(i => new GameObject(name + i)).ToArray();
    }
}
