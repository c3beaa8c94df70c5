using UnityEngine;

/// <summary>
/// Sits on the level's root. SceneLoadControl hands in MessageYouWin and Ball.
/// Once no BrickDestroy is left under this object, the ball goes and the win message shows, once.
/// </summary>
public class YouWin : MonoBehaviour
{
    public GameObject MessageYouWin; //сообщение о победе
    public GameObject Ball; //мяч

    void Start()
    {
        InvokeRepeating("CheckBricksLeft", 0.0f, 1.0f);
    }

    void CheckBricksLeft()
    {
        if (GetComponentsInChildren<BrickDestroy>(true).Length > 0)
            return;
        CancelInvoke("CheckBricksLeft");
        Ball.SetActive(false);
        MessageYouWin.SetActive(true);
    }
}
