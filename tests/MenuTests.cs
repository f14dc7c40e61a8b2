using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void PlayOpensLevelSelectionWithLaterLevelsLockedAndBackReturns()
    {
        Play.From("Main Menu", "wait 0.1", "click Play", "wait 0.1");
        Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);
        Assert.True(Play.Get<Button>("Level1").interactable);
        Assert.False(Play.Get<Button>("Level2").interactable);
        Assert.False(Play.Get<Button>("Level3").interactable);
        Play.Do("click Back", "wait 0.1");
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Play.From("Main Menu", "wait 0.1", "click Quit");
        Assert.True(Engine.quitRequested);
    }
}
