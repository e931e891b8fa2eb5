/*
 * Scene tests of fog-of-war alpha per cell as the player moves on level 1, and of the fog effect's
 * removal on return to the menu. They also check a camera capture that copies its target texture
 * after 15 frames, and the laser switching from its shot sound to its loop while attack is held.
 */
using UnityEngine;
using Xunit;

public class FogAndCaptureTests
{
    [Fact]
    public void FogHidesCellsBehindWallsKeepsExploredAndLeavesOnMenu()
    {
        TestGame.Start();
        PlayerScript player = TestGame.Level(1);
        Texture2D fog = Camera.main.GetComponent<FogOfWarEffect>().fogTexture;
        player.transform.position = new Vector3(6, 0, 0);   // 3 left of the wall at x = 9
        TestGame.Frames(1);
        // Alpha 0 means in view, 1 means never seen, and 0.5 means seen before but now out of
        // view.
        Assert.Equal(0f, fog.GetPixel(32 + 3, 32).a);       // open cell (3, 0)
        Assert.Equal(1f, fog.GetPixel(32 + 11, 32).a);      // cell (11, 0) behind the wall
        player.transform.position = new Vector3(-6, 0, 0);  // (3, 0) now out of view
        TestGame.Frames(1);
        Assert.Equal(0.5f, fog.GetPixel(32 + 3, 32).a);

        // Giving up returns to Map_Menu within 60 frames, and the camera then has no
        // FogOfWarEffect.
        PnlConfirmDialogLogicDead.GiveUp();
        TestGame.Frames(60);
        Assert.Equal("Map_Menu", Global.self.mapScript.name);
        Assert.True(Camera.main.GetComponent<FogOfWarEffect>() == null);
    }

    [Fact]
    public void CameraCaptureCopiesTargetTextureAfter15Frames()
    {
        TestGame.Start();
        Camera cam = new GameObject("Capture").AddComponent<Camera>();
        cam.targetTexture = new RenderTexture(4, 4, 0);
        cam.backgroundColor = Color.red;
        CameraCapture capture = cam.gameObject.AddComponent<CameraCapture>();
        // After 14 frames the capture does not yet hold the red background; the 15th frame copies
        // it.
        TestGame.Frames(14);
        Assert.NotEqual(Color.red, capture.texture.GetPixel(3, 3));
        TestGame.Frames(1);
        Assert.Equal(Color.red, capture.texture.GetPixel(3, 3));
    }

    [Fact]
    public void HeldLaserPlaysShotThenLoopUntilReleased()
    {
        TestGame.Start();
        TestGame.Level(1).GetComponent<PlayerWeaponChanger>().ChooseUniqueWeapon(2);
        Audio.self.laserShot.clip = AudioClip.Create("shot", 11025, 1, 44100, false);   // 0.25 s
        Global.self.CreateEnemy(Resources.Load("Prefabs/Enemy/Enemy-Bounce-L-8-Tips"), new Vector2(3, 0));
        TestGame.Frames(31);   // the enemy grows in
        TestGame.Run("press PnlFight BtnAttackGo");
        // The 0.25 s shot clip lasts 15 frames, so the shot still plays at frame 10 and the loop
        // has taken over by frame 20; release stops the loop within one frame.
        TestGame.Frames(10);
        Assert.True(Audio.self.laserShot.isPlaying);
        Assert.False(Audio.self.laserLoop.isPlaying);
        TestGame.Frames(10);
        Assert.True(Audio.self.laserLoop.isPlaying);
        TestGame.Run("release");
        TestGame.Frames(1);
        Assert.False(Audio.self.laserLoop.isPlaying);
    }
}
