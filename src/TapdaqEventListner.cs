using UnityEngine;

/// <summary>
/// On the child of each Tapdaq panel; tapdaqUI shows the promo.
/// </summary>
public class TapdaqEventListner : MonoBehaviour
{
    public UITexture tapdaqUI;
}
