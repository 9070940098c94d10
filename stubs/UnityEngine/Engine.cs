// 代用品：Unity 4 引擎(UnityEngine)的替身，不是真引擎；只含 src/ 与 example/ 调用的成员，没有物理、声音与画面
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        //把游戏物体克隆进场景
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            // The copy keeps the source's name and only its tag, scale and placement; Unity adds a
            // (Clone) suffix and copies every component.
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        //把游戏物体移出场景
        public static void Destroy(Object obj)
        {
            // Removes the object at once; Unity destroys it only after the current frame's
            // updates.
            Host.scene.Remove((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform = new Transform();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            Host.scene.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T)
                    return (T)c;
            }
            return null;
        }

        public static GameObject Find(string name)
        {
            return Host.scene.Find(g => g.activeSelf && g.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag gives an empty array here; Unity throws for a tag that is not
            // defined.
            return Host.scene.FindAll(g => g.activeSelf && g.tag == tag).ToArray();
        }

        //调用每个脚本中同名的方法，私有的也算
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // With no receiving method nothing happens; Unity's default SendMessage logs an
                // error when no script has the method.
                if (m != null)
                    m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public override string name
        {
            get { return gameObject.name; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Quaternion rotation;
        public Transform parent;

        public void Translate(float x, float y, float z)
        {
            position = new Vector3(position.x + x, position.y + y, position.z + z);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
        }
    }

    //没有转动，只被照抄
    public struct Quaternion
    {
    }

    public struct Color
    {
        public float r, g, b, a;
        public static readonly Color grey = new Color(0.5f, 0.5f, 0.5f, 1f);

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    //没有物理步进：只存值
    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public float drag;
        public Vector3 velocity;
    }

    public class AudioClip : Object
    {
    }

    //不出声：记住最后播放的片段
    public class AudioSource : Component
    {
        public AudioClip played;

        public bool isPlaying
        {
            // Always false, unlike Unity, which reports whether a clip is playing.
            get { return false; }
        }

        public void PlayOneShot(AudioClip clip)
        {
            played = clip;
        }
    }

    public class Collision
    {
        public GameObject gameObject;

        public Collision(GameObject other)
        {
            gameObject = other;
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Host.keys.Contains(key);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Settable here; in Unity deltaTime is read-only and measured each frame.
        /// </summary>
        public static float deltaTime { get; set; }
    }

    public static class Application
    {
        static string path;

        //用户自己的目录，首次使用时创建；测试可改到别处
        public static string persistentDataPath
        {
            get
            {
                if (path == null)
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "crossbar-game");
                Directory.CreateDirectory(path);
                return path;
            }
            set { path = value; }
        }

        public static void Quit()
        {
            Host.quit = true;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        //不含最大值
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }
}
