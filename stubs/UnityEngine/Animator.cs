// Stand-in for Unity's engine: Animator, a holder of the animation parameters scripts set and read (no state machine runs).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        T Get<T>(string name)
        {
            object value;
            return parameters.TryGetValue(name, out value) && value is T ? (T)value : default(T);
        }

        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }

        public float GetFloat(string name) { return Get<float>(name); }
    }
}
