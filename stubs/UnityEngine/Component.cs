// Stand-in for Unity 4's Component, Behaviour and MonoBehaviour: the link to the GameObject, the
// component lookups, the Unity 4 shortcuts (animation, audio, renderer, guiTexture), messages and
// coroutines.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

        public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(); }

        public void SendMessage(string methodName) { owner.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// The returned Coroutine carries nothing, and yielding it resumes next frame. In Unity the
        /// caller would instead wait until that coroutine ends.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }

        /// <summary>
        /// An unknown method name starts nothing and logs nothing here; Unity logs an error.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartRoutine(this, (IEnumerator)Engine.Call(this, methodName, null, false), methodName);
        }

        public void StopCoroutine(string methodName) { Engine.StopRoutines(this, methodName); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
