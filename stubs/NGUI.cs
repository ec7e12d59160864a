// Stand-in for the NGUI user interface: widgets that only hold what they show. NGUI delivers a
// button press as the message OnClick to the button's object; the host sends it here.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISlider : MonoBehaviour
{
    public float sliderValue;
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
}
