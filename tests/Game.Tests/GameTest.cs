using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using com.daldemex.pigBro2;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// A game test: the game's static state as at start, the device and the save under the test's folder,
    /// and small builders for the scene pieces the engine would load.
    /// </summary>
    public abstract class GameTest : EngineTest
    {
        // Every static field of the game as the program starts (lists come back empty).
        static readonly List<(FieldInfo field, object value)> statics = typeof(Global).Assembly.GetTypes()
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly && !f.DeclaringType.ContainsGenericParameters)
            .Select(f => (f, f.GetValue(null) is IList list ? list.GetType() : f.GetValue(null))).ToList();

        protected GameTest()
        {
            foreach (var (field, value) in statics)
                field.SetValue(null, value is Type type && typeof(IList).IsAssignableFrom(type) ? Activator.CreateInstance(type) : value);
            Storage.DeviceFolder = Path.Combine(Dir, "device");
            Global.persistendatapath = Path.Combine(Dir, "save");
        }

        /// <summary>The fixed data and the save loaded and brought up to date, as StartMenu does at start.</summary>
        protected static void LoadSave()
        {
            Global.InitLocalDB();
            Global.InitSaveData();
            typeof(StartMenu).GetMethod("CheckAddSaveDataInfo", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(RuntimeHelpers.GetUninitializedObject(typeof(StartMenu)), null);
        }

        protected static GameObject Obj(string name, GameObject parent = null, string tag = null)
        {
            var g = new GameObject(name);
            if (parent != null)
                g.transform.parent = parent.transform;
            if (tag != null)
                g.tag = tag;
            return g;
        }

        protected static T Add<T>(string name, GameObject parent = null) where T : Component
        {
            return Obj(name, parent).AddComponent<T>();
        }

        /// <summary>The note prefab ("Prefabs/UI/Note") that the screens' Notice makes its notes from.</summary>
        protected static void RegisterNote()
        {
            var note = EngineHost.Prefab("Note");
            note.AddComponent<Notice>();
            Add<UILabel>("Label", note);
            EngineHost.RegisterResource("Prefabs/UI/Note", note);
        }

        /// <summary>A remote-control button: its "choose" highlight child, a collider and the TVBtn.</summary>
        protected static TVBtn Button(string name, GameObject parent = null)
        {
            var g = Obj(name, parent);
            Obj("choose", g);
            g.AddComponent<BoxCollider>();
            return g.AddComponent<TVBtn>();
        }

        /// <summary>One key press: down in one frame, up in the next.</summary>
        protected static void Tap(KeyCode key)
        {
            EngineHost.Press(key);
            EngineHost.Frame();
            EngineHost.Release(key);
            EngineHost.Frame();
        }

        /// <summary>Runs frames until done (network answers arrive in a later frame); fails after 10 s.</summary>
        protected static void RunUntil(Func<bool> done)
        {
            var limit = DateTime.UtcNow.AddSeconds(10);
            while (!done())
            {
                if (DateTime.UtcNow > limit)
                    throw new TimeoutException();
                EngineHost.Frame();
                System.Threading.Thread.Sleep(1);
            }
        }
    }
}
