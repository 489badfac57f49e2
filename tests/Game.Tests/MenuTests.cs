/*
 * Plays the main menu with axis, button and mouse input and checks which option is highlighted. It
 * also checks that the options entries toggle their boxes, that New Game shows the controls before
 * loading the first level, and that Exit quits only after a delay.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    static string Selected()
    {
        // Skips the first label, the Asunder title, and returns the one option drawn at full
        // alpha. Single fails if none or several are highlighted.
        return Play.Labels.Skip(1).Single(l => l.Color.a == 1).Text;
    }

    [Fact]
    public void MainMenuMovesTheSelectionAndStartsTheFirstLevel()
    {
        Play.Start("MainMenu");
        // The title is drawn first, then the options with New Game last, and New Game starts
        // highlighted.
        Assert.Equal(new[] { "Asunder", "Exit", "Options", "New Game" }, Play.Texts);
        Assert.Equal("New Game", Selected());

        // Held for three frames, the axis moves one option, with one sound.
        Play.Hold("Vertical", -1, 3);
        Play.Frames(1);
        Assert.Equal("Options", Selected());
        Assert.Equal(1, Play.Count("One shot audio"));
        // Each Push is one frame held and one released, and each moves the highlight one option.
        Play.Push("Vertical", -1);
        Play.Push("Vertical", -1);
        Assert.Equal("Exit", Selected());

        // Hovering with the mouse selects the option under it (GUI y runs down, the mouse's up).
        Engine.Drawing newGame = Play.Labels.Single(l => l.Text == "New Game");
        // The mouse position is set once before the two frames and stays there while they run.
        Play.Frames(2, () => Input.mousePosition = new Vector3(newGame.Rect.center.x, Screen.height - newGame.Rect.center.y, 0));
        Assert.Equal("New Game", Selected());

        Play.Press("Fire1");
        // After 70 frames, New Game shows the keyboard controls image instead of loading. A second
        // Fire1 then loads Chapter001.
        Play.Frames(70);
        Assert.Contains(Engine.Drawn, d => d.Texture != null && d.Texture.name.StartsWith("ControlsKeyboard"));
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Play.Press("Fire1");
        Play.Frames(70);
        Assert.Equal("Chapter001", Application.loadedLevelName);
    }

    [Fact]
    public void OptionsToggleTheirBoxesAndBackReturns()
    {
        Play.Start("MainMenu");
        Play.Push("Vertical", -1);
        Play.Press("Fire1");
        // One step down from New Game highlights Options, and Fire1 replaces the list with the
        // options entries, with Dyslexic Font highlighted.
        Assert.Equal(new[] { "Asunder", "Back", "Invert Mouse ☐", "Dyslexic Font ☐" }, Play.Texts);
        Assert.Equal("Dyslexic Font ☐", Selected());

        Play.Press("Fire1");
        Assert.Equal("Dyslexic Font ☑", Selected());
        Play.Push("Vertical", -1);
        Play.Press("Fire1");
        Assert.Equal("Invert Mouse ☑", Selected());
        // The toggles are read back through SettingsManager's static flags, not only through the
        // labels.
        Assert.True(SettingsManager.Inverted && SettingsManager.Dyslexic);

        Play.Push("Vertical", -1);
        Play.Press("Fire1");
        Assert.Equal(new[] { "Asunder", "Exit", "Options", "New Game" }, Play.Texts);
    }

    [Fact]
    public void ExitFadesAndQuits()
    {
        Play.Start("MainMenu");
        Play.Push("Vertical", -1);
        Play.Push("Vertical", -1);
        Play.Press("Fire1");
        // The quit is not immediate; it is requested only within the following 70 frames.
        Assert.False(Engine.QuitRequested);
        Play.Frames(70);
        Assert.True(Engine.QuitRequested);
    }
}
