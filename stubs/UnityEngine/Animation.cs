// Stand-in for the Unity engine (UnityEngine): Animator, which keeps its parameters, triggers and the state named by Play; no clips run.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;

        // The state last named by Play (null until then) and the last trigger set.
        public string currentState;
        public string lastTrigger;

        // Created on first use, so clones of an untouched prefab get their own.
        Dictionary<string, object> parameters;

        Dictionary<string, object> Parameters
        {
            get
            {
                if (parameters == null)
                    parameters = new Dictionary<string, object>();
                return parameters;
            }
        }

        T Get<T>(string name)
        {
            object value;
            return Parameters.TryGetValue(name, out value) && value is T ? (T)value : default(T);
        }

        public void SetTrigger(string name)
        {
            Parameters[name] = true;
            lastTrigger = name;
        }

        public void ResetTrigger(string name) { Parameters[name] = false; }

        public void SetBool(string name, bool value) { Parameters[name] = value; }
        public bool GetBool(string name) { return Get<bool>(name); }

        public void SetInteger(string name, int value) { Parameters[name] = value; }
        public int GetInteger(string name) { return Get<int>(name); }

        public void SetFloat(string name, float value) { Parameters[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }

        public void Play(string stateName) { currentState = stateName; }
    }
}
