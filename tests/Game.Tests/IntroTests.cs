/*
 * Drives the chapter-one intro, the chapter-two intro, and the title drop with the outro, frame by
 * frame. It checks timed milestones such as cover opacity, music, blur, dialogue start, player
 * lock, speed mode, shown texts and the final scene change. Each test starts a fresh Chapter001
 * run and builds its components with Play.Build, so their fields are set before they wake. It then
 * advances time in seconds converted to 60 fps frames. Assertions sit on either side of each
 * expected change, so a timing shift surfaces at the first milestone it crosses.
 */
using System.Linq;
using DPek.Raconteur.RenPy.Display;
using UnityEngine;
using Xunit;

public class IntroTests
{
    /// <summary>
    /// Converts seconds to frames at Play's 60 per second, and the int cast drops any fraction: 4.5
    /// s is 270 frames and 3 s is 180. Time in a test is the sum of these calls, so 4.5 s then 3 s
    /// puts the second check at 7.5 s.
    /// </summary>
    static void Seconds(float seconds) { Play.Frames((int)(seconds * 60)); }

    /// <summary>How opaque the full-screen cover drawn last is.</summary>
    static float Cover()
    {
        // Takes the last full-height Texture2D drawing because later drawings sit on top, and
        // reads the alpha of its corner pixel as the cover's opacity. Last throws if no such
        // drawing exists this frame, which fails the test.
        return ((Texture2D)Engine.Drawn.Last(d => d.Texture is Texture2D && d.Rect.height == Screen.height).Texture).GetPixel(0, 0).a;
    }

    /// <summary>
    /// Adds a TitleDrop to the given object with its text and the Gong clip. Callers use this
    /// inside Build's setup, so the title drop is configured before the object is activated.
    /// </summary>
    static TitleDrop Title(GameObject go, string text)
    {
        TitleDrop title = go.AddComponent<TitleDrop>();
        title.m_text = text;
        title.m_clip = Scenes.Clip("Gong");
        return title;
    }

    [Fact]
    public void TheIntrosFadeInFromBlackClearTheBlurAndDropTheTitle()
    {
        Play.Start("Chapter001");
        Play.Player.Locked = true;
        TutorialIntroScript intro = null;
        // The blur lives on the camera controller's object, and the intro only receives a
        // reference to it.
        BlurEffect blur = Play.Player.CameraController.gameObject.AddComponent<BlurEffect>();
        Play.Build("Intro", go =>
        {
            intro = go.AddComponent<TutorialIntroScript>();
            intro.m_blur = blur;
            intro.m_music = Scenes.Clip("Dawn", 60);
            intro.m_titleDrop = Title(go, "The Gate");
            intro.playerController = Play.Player;
        });
        // Checked straight after Build with no frame stepped, so the injured mode must already be
        // set when the intro's object is activated.
        Assert.Equal(PlayerController.SpeedMode.INJURED, Play.Player.TargetSpeedMode);
        Seconds(4.5f);
        // At 4.5 s the cover is still fully opaque while the Dawn music already plays.
        Assert.Equal(1, Cover());
        Assert.True(intro.GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip.name == "Dawn"));
        Seconds(3);
        // By 7.5 s the cover is partway clear, and a blur spread of 0.6 shows the blur is still
        // on.
        Assert.InRange(Cover(), 0.2f, 0.8f);
        Assert.Equal(0.6f, blur.blurSpread);
        Seconds(2);
        // At 9.5 s the blur is cleared and switched off and the intro reports Done, yet the title
        // is still not drawn. It appears within the next 4.2 s, uppercased from the given text.
        Assert.Equal(0, blur.blurSpread);
        Assert.False(blur.enabled);
        Assert.True(intro.Done);
        Assert.DoesNotContain("THE GATE", Play.Texts);
        Seconds(4.2f);
        Assert.Contains("THE GATE", Play.Texts);
    }

    [Fact]
    public void ChapterTwoStartsItsDialoguesAndFreesThePlayerAfterTheFirst()
    {
        Play.Start("Chapter001");
        Play.Player.Locked = true;
        Chapter02IntroScript intro = null;
        Play.Build("Intro", go =>
        {
            intro = go.AddComponent<Chapter02IntroScript>();
            intro.m_blur = go.AddComponent<BlurEffect>();
            intro.m_music = Scenes.Clip("Ruins", 60);
            intro.playerController = Play.Player;
            // One line followed by a 2-second pause. The SubtitleRenPyView below draws its text so
            // that Play.Texts can see it.
            intro.m_controller = Play.Script(go, "Wake", "\"Where are we?\"\npause 2\n");
            go.AddComponent<SubtitleRenPyView>().m_display = intro.m_controller;
            // The later dialogue has its own object, so its Running state is independent of the
            // first.
            intro.m_lastController = Play.Script(new GameObject("Later"), "Later", "\"Keep going.\"");
        });
        // The two checks bracket the first dialogue's start between 4.9 s and 5.1 s.
        Seconds(4.9f);
        Assert.False(intro.m_controller.Running);
        Seconds(0.2f);
        Assert.True(intro.m_controller.Running);
        Assert.Contains("Where are we?", Play.Texts);
        // At 15.1 s the blur is off but the player stays locked. By 21.1 s the player is free
        // while the later dialogue still waits, and it must be running by 24.1 s.
        Seconds(10);
        Assert.False(intro.m_blur.enabled);
        Assert.True(Play.Player.Locked);
        Seconds(6);
        Assert.False(Play.Player.Locked);
        Assert.False(intro.m_lastController.Running);
        Seconds(3);
        Assert.True(intro.m_lastController.Running);
    }

    [Fact]
    public void TheTitleDropAndTheOutroPlayOutAndEndInTheMenu()
    {
        Play.Start("Chapter001");
        MainTitleDrop drop = null;
        TutorialOutroScript outro = null;
        Play.Build("Bridgehead", go =>
        {
            // Both trigger boxes are built at the origin, and the player is not moved; the title
            // drop is expected to fire within three frames.
            go.AddComponent<BoxCollider>().isTrigger = true;
            Play.Script(go, "Bridgehead", "\"So it begins.\"");
            drop = go.AddComponent<MainTitleDrop>();
            drop.m_player = Play.Player;
            drop.m_music = Scenes.Clip("Theme", 60);
            drop.m_titleDrop = Title(go, "Asunder");
        });
        Play.Build("Exit", go =>
        {
            go.AddComponent<BoxCollider>().isTrigger = true;
            outro = go.AddComponent<TutorialOutroScript>();
            outro.m_player = Play.Player;
            outro.m_music = Scenes.Clip("Farewell", 60);
        });
        Play.Frames(3);
        Assert.Equal(PlayerController.SpeedMode.SLOW, Play.Player.TargetSpeedMode);
        // Once triggered, the drop is running the Bridgehead dialogue and has disabled its own
        // collider.
        Assert.True(drop.GetComponent<RenPyController>().Running);
        Assert.False(drop.GetComponent<Collider>().enabled);
        Seconds(1.6f);
        Assert.Contains("ASUNDER", Play.Texts);
        Seconds(3);
        // Single picks exactly the Theme source, skipping sources without a clip. At about 4.6 s
        // it is partway faded, while the outro's Farewell source is at full volume.
        AudioSource theme = drop.GetComponents<AudioSource>().Single(s => s.clip != null && s.clip.name == "Theme");
        Assert.Equal(PlayerController.SpeedMode.INJURED, Play.Player.TargetSpeedMode);
        Assert.InRange(theme.volume, 0.1f, 0.9f);
        Assert.Equal(1, outro.GetComponents<AudioSource>().Single(s => s.clip != null && s.clip.name == "Farewell").volume);

        // The closing line must appear between about 24.6 s and 32.6 s after the trigger. The main
        // menu then loads within another 8.2 s, with the player still locked.
        Seconds(20);
        Assert.DoesNotContain("Thank you for playing!", Play.Texts);
        Seconds(8);
        Assert.Contains("Thank you for playing!", Play.Texts);
        Assert.True(Play.Player.Locked);
        Seconds(8.2f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
