using UnityEngine;
using Xunit;

// A. Login, account and role; B. scene and movement: through the game's own screens, server and stand-ins.
[Collection("Game")]
public class LoginTests
{
    [Fact]
    public void NewUserCreatesARoleAndReachesTheMainCity()
    {
        GameHarness.EnterMainCity("李逍遥");
        Person_RoleInfo role = Person_RoleInfo.Instance();
        Assert.Equal("李逍遥", role.name);
        Assert.Equal(1, role.sceneID);
        Assert.Equal("MainCity02", Application.loadedLevelName);
        Assert.Empty(CGlobal.changeSceneList);
    }

    [Fact]
    public void ASecondGameInTheSameProcessStartsClean()
    {
        GameHarness.EnterMainCity("甲");
        GameHarness.EnterMainCity("乙");
        Assert.Equal("乙", Person_RoleInfo.Instance().name);
    }
}
