// Stand-in for Unity's Camera: Camera.main is the enabled camera on an active object tagged
// "MainCamera"; screen points equal world points (x, y and z kept). Behaviours on a camera's object
// get OnPreCull and OnPostRender each frame (EngineHost.Frame).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public Color backgroundColor { get; set; }

        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras)
                {
                    if (c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        /// <summary>The enabled cameras on active scene objects.</summary>
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> found = new List<Camera>();
                foreach (GameObject go in EngineHost.AllObjects)
                {
                    Camera c = go.GetComponent<Camera>();
                    if ((object)c != null && c.enabled && go.activeInHierarchy)
                    {
                        found.Add(c);
                    }
                }
                return found.ToArray();
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }
}
