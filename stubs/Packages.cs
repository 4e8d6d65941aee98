// Stand-in for the Unity engine's packages: UI, TextMeshPro, scenes and navigation.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Runs at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.next = sceneBuildIndex;
    }
}

namespace Unity.AI.Navigation
{
    public class NavMeshSurface : MonoBehaviour
    {
        /// <summary>Whether some surface has been built in this scene.</summary>
        public static bool Baked { get; internal set; }

        public void BuildNavMesh() => Baked = true;
    }
}

namespace UnityEngine.AI
{
    /// <summary>Goes straight toward its destination, facing the way it goes, once a surface is built.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        private Vector3? destination;

        public void SetDestination(Vector3 target) => destination = target;

        internal void Step()
        {
            if (destination is not Vector3 target || !Unity.AI.Navigation.NavMeshSurface.Baked) { return; }
            Vector3 way = target - transform.position;
            if (way.magnitude < 1e-4f) { return; }
            transform.rotation = Quaternion.Euler(-System.MathF.Asin(way.normalized.y) * 180 / Mathf.PI, System.MathF.Atan2(way.x, way.z) * 180 / Mathf.PI, 0);
            transform.position += way.normalized * System.MathF.Min(speed * Time.deltaTime, way.magnitude);
        }
    }
}
