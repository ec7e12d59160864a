/*
 * A shared instance that turns its background object on when asked.
 */
using UnityEngine;

public class SubMenusOld : SingeltonBase<SubMenusOld>
{
    public GameObject background;

    public void EnableBackground()
    {
        background.SetActive(true);
    }
}
