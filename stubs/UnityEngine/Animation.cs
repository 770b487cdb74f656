// Stand-in for the Unity engine (UnityEngine): Animator, which keeps its parameters, triggers and the state named by Play; no clips run.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // The state last named by Play (null until then).
        public string currentState;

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

        public void SetTrigger(string name) { Parameters[name] = true; }

        public void SetBool(string name, bool value) { Parameters[name] = value; }

        public void Play(string stateName) { currentState = stateName; }
    }
}
