/*
 * Checks that a start with cleared prefs shows the menu map with only PnlMain open, and turns off
 * parallel test runs because tests share the game's static state.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void StartShowsMenuMapAndMainPanel()
    {
        PlayerPrefs.DeleteAll();
        GameHost.Start();
        string status = GameHost.Run("frames 2");

        Assert.Equal("Map_Menu", Global.self.mapScript.name);
        Assert.True(UIManager.self.GetUILogic(UILogicGlobalEnum.PnlMain) != null);
        Assert.Contains("map=Map_Menu", status);
        Assert.EndsWith("panels=PnlMain", status);
    }
}
