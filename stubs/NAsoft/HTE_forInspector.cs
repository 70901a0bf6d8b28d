// Stand-in for the NAsoft typing effect (namespace NAsoft_HTE): Begin_Typing types originString
// into HTE._target, two characters a frame, and moves SinarioManager.indexScript on to the next row.
using UnityEngine;

namespace NAsoft_HTE
{
    public class HTE_forInspector : MonoBehaviour
    {
        public string originString = "";

        UILabel label;
        string typing = "";
        int count;

        public void Begin_Typing()
        {
            label = HTE._target;
            typing = originString;
            count = 0;
            SinarioManager.indexScript++;
        }

        void Update()
        {
            if (label != null && count < typing.Length)
            {
                count = System.Math.Min(count + 2, typing.Length);
                label.text = typing.Substring(0, count);
            }
        }
    }
}
