// Stand-in for Unity's engine: Behaviour, a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                    return;
                enabledFlag = value;
                OnEnabledChanged();
            }
        }

        public bool isActiveAndEnabled { get { return enabledFlag && (object)owner != null && owner.activeInHierarchy; } }

        internal virtual void OnEnabledChanged()
        {
        }
    }
}
