using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class YouWinTests
{
    [Fact]
    public void WinMessageShowsOnceTheLastBrickIsGone()
    {
        EngineLoop.Reset();
        GameObject message = null, ball = null, brick = null;
        SceneManager.Register("win", () =>
        {
            message = new GameObject("MessageYouWin");
            message.SetActive(false);
            ball = new GameObject("Ball");
            var root = new GameObject("Blocks", typeof(YouWin));
            root.GetComponent<YouWin>().MessageYouWin = message;
            root.GetComponent<YouWin>().Ball = ball;
            brick = new GameObject("Brick", typeof(BrickDestroy));
            brick.transform.SetParent(root.transform);
        });
        SceneManager.LoadScene("win");
        for (int i = 0; i < 90; i++) EngineLoop.Frame();
        Assert.False(message.activeSelf);
        Object.Destroy(brick);
        for (int i = 0; i < 70; i++) EngineLoop.Frame();
        Assert.True(message.activeSelf);
        Assert.False(ball.activeSelf);
    }
}
