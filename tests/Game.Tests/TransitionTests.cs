/*
 * Checks how levels change. A trigger scene switch runs its dialogue and loads the next level
 * after a fade. It saves the chosen start camera in the Camera pref, and the next level's
 * CameraSelector reads that pref to place the player. Later checks cover the SceneSwitch reached
 * with U, the reset of the prefs, and the endings, which fade the music, show closing text, clear
 * the story variables and load the menu or the credits. Chapter002 is registered as a scene
 * builder that first builds the first chapter and then adds its own objects.
 */
using DPek.Raconteur;
using UnityEngine;
using Xunit;

public class TransitionTests
{
    /// <summary>A second level whose start follows the saved "Camera" pref.</summary>
    static void Chapter002()
    {
        Scenes.Chapter001();
        var cameras = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Both starts begin inactive, and Start1's eye is 50 units along x. After the load
            // Start1 is active and the player stands at (50, 0, 0), under that eye.
            cameras[i] = new GameObject("Start" + i);
            cameras[i].SetActive(false);
            var eye = new GameObject("Eye" + i);
            eye.transform.parent = cameras[i].transform;
            eye.transform.position = new Vector3(i * 50, 0.5f, 0);
        }
        var select = new GameObject("Selector").AddComponent<CameraSelector>();
        select.cameras = cameras;
        select.player = GameObject.Find("Player");
        var dynamic = new GameObject("Dynamic").AddComponent<DynamicSceneController>();
        dynamic.m_player = select.player.GetComponent<PlayerController>();
        dynamic.m_destination = cameras[1];
        // The gate the dynamic controller is given is gone after the load.
        dynamic.m_disabledItem = new GameObject("Gate");
        var back = new GameObject("Back").AddComponent<SceneSwitch>();
        back.m_levelName = "MainMenu";
        back.m_transitionTime = 0.5f;
    }

    [Fact]
    public void SwitchesFadeSaveTheStartAndTheNextLevelBeginsThere()
    {
        Play.Start("Chapter001");
        Engine.AddScene("Chapter002", Chapter002);
        Play.Build("Exit", go =>
        {
            go.transform.position = new Vector3(0, 0, 30);
            go.AddComponent<BoxCollider>().isTrigger = true;
            Play.Script(go, "Exit", "\"Onward.\"");
            TriggerSceneSwitch exit = go.AddComponent<TriggerSceneSwitch>();
            exit.m_levelName = "Chapter002";
            exit.m_transitionTime = 0.5f;
            exit.color = Color.black;
            // This index is what ends up stored in the Camera pref.
            exit.cameraToUse = 1;
        });
        Play.Player.transform.position = new Vector3(0, 0, 30);
        Play.Frames(3);
        // Three frames after the player enters, the exit's dialogue is running. Thirty frames on,
        // Chapter002 is loaded with Camera set to 1.
        Assert.True(GameObject.Find("Exit").GetComponent<DPek.Raconteur.RenPy.Display.RenPyController>().Running);
        Play.Frames(30);
        Assert.Equal("Chapter002", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("Camera"));
        Play.Frames(1);
        Assert.Equal(new Vector3(50, 0, 0), Play.Player.transform.position);
        Assert.True(GameObject.Find("Start1"));
        Assert.False(GameObject.Find("Gate"));
        Assert.Equal("GloveLevel2", Static.Vars["glove_level"]);
        // In the new level the glove_level variable reads GloveLevel2 and the player's target
        // speed mode is RUN. After 125 more frames the right glove is no longer hidden.
        Assert.Equal(PlayerController.SpeedMode.RUN, Play.Player.TargetSpeedMode);
        Play.Frames(125);
        Assert.False(Play.Player.GloveController.HideRight);

        // U leaves through the level's SceneSwitch, saving its start; the prefs can be wiped.
        Play.Frames(1, () => Input.SetKey(KeyCode.U, true), () => Input.SetKey(KeyCode.U, false));
        Play.Frames(40);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(0, PlayerPrefs.GetInt("Camera"));
        // PlayerPrefs.GetInt returns 0 for a missing key as well, so HasKey is what shows that 0
        // was actually saved.
        Assert.True(PlayerPrefs.HasKey("Camera"));
        new GameObject("Wipe").AddComponent<ResetPlayerPrefs>();
        Play.Frames(1);
        // One frame with ResetPlayerPrefs in the scene is enough to remove the key.
        Assert.False(PlayerPrefs.HasKey("Camera"));
    }

    [Fact]
    public void EndingsFadeShowTheirTextAndLoadTheirLevel()
    {
        Play.Start("Chapter001");
        Engine.AddScene("Credits", () => new GameObject("Credits"));
        AudioSource song = null;
        Play.Build("Song", go =>
        {
            song = go.AddComponent<AudioSource>();
            song.clip = Scenes.Clip("Last song", 1);
            go.AddComponent<TimerSceneSwitch>();
        });
        Static.Vars["ending"] = "seen";
        Play.Frames(90);
        Assert.True(song.volume < 1);
        Play.Frames(130);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // Once ending is set, the song is below full volume after 90 frames. After 130 more the
        // menu is loaded and every story variable has been cleared.
        Assert.Empty(Static.Vars);

        Application.LoadLevel("Chapter001");
        Play.Frames(2);
        Play.Build("Farewell", go =>
        {
            RenPySceneSwitch end = go.AddComponent<RenPySceneSwitch>();
            end.m_player = Play.Player;
            end.m_key = "story_over";
            SubtitleRenPyView view = go.AddComponent<SubtitleRenPyView>();
            // The script sets story_over True and then holds on a 20-second pause, so the RenPy
            // scene switch reacts while the dialogue is still running.
            view.m_display = Play.Script(go, "Farewell", "\"Goodbye.\"\n$ story_over = True\npause 20\n");
            view.m_autoStart = true;
        });
        Play.Frames(9 * 60 + 10);
        Assert.Contains("Thank you for playing!", Play.Texts);
        Assert.True(Play.Player.Locked);
        Play.Frames(8 * 60 + 5);
        // The closing text shows and the player is locked by 9 * 60 + 10 frames. The menu is
        // loaded 8 * 60 + 5 frames after that.
        Assert.Equal("MainMenu", Application.loadedLevelName);

        Application.LoadLevel("Chapter001");
        Play.Frames(2);
        Play.Build("Outro", go => go.AddComponent<VariableOutro>().m_variable = "chapter_done");
        Play.Frames(1);
        Static.Vars["chapter_done"] = "True";
        // Sixty-five steps after chapter_done turns True, the closing text is drawn and the
        // variables are empty.
        for (int i = 0; i < 65; i++) Engine.Step(Play.Frame);
        Assert.Contains("To be continued...", Play.Texts);
        Assert.Empty(Static.Vars);
        for (int i = 0; i < 7 * 60 + 5; i++) Engine.Step(Play.Frame);
        Assert.Equal("Credits", Application.loadedLevelName);
        // After 7 * 60 + 5 more steps the credits level is loaded, and no engine error was logged
        // along the way.
        Assert.Empty(Engine.Errors);
    }
}
