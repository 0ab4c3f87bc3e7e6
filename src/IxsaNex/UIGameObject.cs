using UnityEngine;
using SLua;

namespace IxsaNex
{
    [CustomLuaClass]
    public class UIGameObject : MonoBehaviour
    {
        public float offestX;
        public float offestY;
        private GameObject render;
        public float scale = 1;

        public UIGameObject()
        {
        }

        public static UIGameObject Begin(GameObject go, GameObject render, float offestX = 0, float offestY = 0, float scale = 1)
        {
            // AddComponent runs OnEnable before render is assigned, so the linked object keeps its
            // current active state until the element is next disabled or enabled.
            var g = go.AddComponent<UIGameObject>();
            g.render = render;
            g.offestX = offestX;
            g.offestY = offestY;
            g.scale = scale;
            render.transform.localScale *= scale;
            return g;
        }

        void Start()
        {
        }
        void Update()
        {
            if (render != null)
            {
                // The element's position, moved by the offsets, is read as screen pixels, and its z
                // is the distance in front of the camera. A z of 0 places the object at the camera
                // itself.
                render.transform.position = Camera.main.ScreenToWorldPoint(transform.position + new Vector3(offestX, offestY));
            }
        }

        void OnEnable()
        {
            if (render != null)
            {
                render.SetActive(true);
            }
        }

        void OnDisable()
        {
            if (render != null)
            {
                render.SetActive(false);
            }
        }

        void OnDestroy()
        {
            if (render != null)
            {
                // The linked object is destroyed together with the element.
                Destroy(render);
            }
        }
    }
}
