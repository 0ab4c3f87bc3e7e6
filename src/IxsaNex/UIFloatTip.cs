/*
 * Shows a text under UIMain for two seconds. Create makes an object that holds a Text and this
 * component, and sets its end time. Each Update then moves the object up 40 units per second until
 * Time.time reaches the end time, when the object is destroyed. If UIMain is missing, the tip has
 * no parent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IxsaNex
{
    /// <summary>
    /// A text that shows for a moment under the UIMain object, drifting up, then goes away.
    /// </summary>
    [SLua.CustomLuaClass]
    public class UIFloatTip : MonoBehaviour
    {
        private const float lifeTime = 2f;
        private const float riseSpeed = 40f;

        private float endTime;

        public static void Create(string text)
        {
            GameObject go = new GameObject { name = "UIFloatTip" };
            GameObject ui = GameObject.Find("UIMain");
            if (ui != null)
            {
                go.transform.SetParent(ui.transform, false);
            }
            go.AddComponent<Text>().text = text;
            go.AddComponent<UIFloatTip>().endTime = Time.time + lifeTime;
        }

        void Update()
        {
            transform.localPosition += new Vector3(0, riseSpeed * Time.deltaTime, 0);
            if (Time.time >= endTime)
            {
                Destroy(gameObject);
            }
        }
    }
}
