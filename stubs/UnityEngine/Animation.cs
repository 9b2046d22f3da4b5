// Stand-in for Unity's engine: Animation (legacy); no clips play.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public void Stop()
        {
        }
    }
}
