/*
 * Checks components that react to story variables set by RenPy dialogue. Each component watches
 * one named variable, which reads "False" until the dialogue runs. Then, depending on the
 * component, it starts an animator, shrinks a collider, shows an object at once or after a delay,
 * spawns a particle clone, turns lights off while enabling an item, or teleports the player.
 * Animation controllers are checked against a variable that holds a cue name. A failing script is
 * checked for an error that names its script and line.
 */
using System.Linq;
using DPek.Raconteur;
using DPek.Raconteur.RenPy.Display;
using UnityEngine;
using Xunit;

public class VariableTests
{
    /// <summary>
    /// Makes a named object and sets its active state, so the objects that start hidden can be seen
    /// to appear.
    /// </summary>
    static GameObject Thing(string name, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Builds a Narration object whose subtitle view starts the given script by itself.
    /// </summary>
    static void RunScript(string script)
    {
        Play.Build("Narration", go =>
        {
            SubtitleRenPyView view = go.AddComponent<SubtitleRenPyView>();
            view.m_display = Play.Script(go, "Narration", script);
            view.m_autoStart = true;
        });
    }

    [Fact]
    public void EachReactionWaitsForTheVariableThatTheDialogueSets()
    {
        Play.Start("Chapter001");
        PlayerController player = Object.FindObjectOfType<PlayerController>();
        GameObject door = Thing("Door"), wall = Thing("Wall"), bridge = Thing("Bridge", false), lamp = Thing("Lamp", false);
        GameObject gate = Thing("Gate", false), ledge = Thing("Ledge"), crate = Thing("Crate"), sparks = Thing("Sparks");
        door.AddComponent<Animator>().enabled = false;
        crate.AddComponent<BoxCollider>();
        ledge.transform.position = new Vector3(10, 0, 0);
        Play.Build("Reactions", go =>
        {
            VariableAnimate animate = go.AddComponent<VariableAnimate>();
            animate.m_variable = "open_door";
            animate.m_animator = door.GetComponent<Animator>();
            VariableDelayDisable shrink = go.AddComponent<VariableDelayDisable>();
            shrink.m_variable = "crate_gone";
            shrink.m_enableItem = crate;
            VariableDisableGameObject hide = go.AddComponent<VariableDisableGameObject>();
            hide.m_variable = "wall_gone";
            hide.m_enableItem = wall;
            VariableEnable show = go.AddComponent<VariableEnable>();
            show.m_variable = "bridge_up";
            show.m_enableItem = bridge;
            VariableEnableGameObject later = go.AddComponent<VariableEnableGameObject>();
            later.m_variable = "lamp_on";
            later.m_enableItem = lamp;
            later.m_delay = 1;
            VariableParticle particle = go.AddComponent<VariableParticle>();
            particle.m_variable = "spark";
            particle.m_particle = sparks;
            VariableTeleport teleport = go.AddComponent<VariableTeleport>();
            teleport.m_variable = "to_ledge";
            teleport.m_player = player;
            teleport.m_destination = ledge;
        });
        Play.Build("Switch", go =>
        {
            var bulb = new GameObject("Bulb");
            bulb.transform.parent = go.transform;
            bulb.AddComponent<MeshRenderer>();
            bulb.AddComponent<Light>();
            VariableSwitch power = go.AddComponent<VariableSwitch>();
            power.m_variable = "power_on";
            power.m_enableItem = gate;
        });
        Play.Frames(2);
        // Two frames in, the watched variables have been set to "False".
        Assert.Equal("False", Static.Vars["open_door"]);

        Static.Vars["chapter"] = "1";
        // Because chapter is "1", neither of the first two branches runs. The else branch sets the
        // seven variables, so wall_gone stays unset.
        RunScript(@"
if chapter == ""2"":
    $ wall_gone = True
elif chapter != ""1"":
    $ wall_gone = True
else:
    $ open_door = True
    $ crate_gone = True
    $ bridge_up = True
    $ lamp_on = True
    $ spark = True
    $ power_on = True
    $ to_ledge = True
pause 3
");
        Play.Frames(3);
        Assert.True(door.GetComponent<Animator>().enabled);
        // The crate stays active but its box collider is shrunk to zero size.
        Assert.Equal(Vector3.zero, crate.GetComponent<BoxCollider>().size);
        Assert.True(wall.activeSelf);
        Assert.True(bridge.activeSelf);
        // The bridge appears at once, while the lamp waits out its 1-second delay and is shown 65
        // frames later.
        Assert.False(lamp.activeSelf);
        Assert.Equal(1, Play.Count("Sparks(Clone)"));
        Assert.True(gate.activeSelf);
        Assert.False(GameObject.Find("Bulb").GetComponent<MeshRenderer>().enabled);
        // The variable switch enables the gate and turns off both the renderer and the light of
        // its child bulb.
        Assert.False(GameObject.Find("Bulb").GetComponent<Light>().enabled);
        Assert.True(player.Locked);

        Play.Frames(65);
        Assert.True(lamp.activeSelf);
        Play.Frames(60);
        // While the script runs the player is locked. After 125 frames the player stands on the
        // ledge and is free again.
        Assert.Equal(ledge.transform.position, player.transform.position);
        Assert.False(player.Locked);
    }

    [Fact]
    public void AnimationCuesFollowTheVariables()
    {
        Play.Start("Chapter001");
        Random.InitState(3);
        GameObject guide = null;
        Play.Build("Guide", go =>
        {
            go.AddComponent<Animator>();
            AnimationController cues = go.AddComponent<AnimationController>();
            cues.m_animationIndex = "guide_anim";
            cues.m_animationCues = new[] { "wave", "nod" };
            RandomAnimationController idle = go.AddComponent<RandomAnimationController>();
            idle.m_animationIndex = "guide_anim";
            // Both controllers watch guide_anim. The first maps wave to a trigger call and then
            // writes idle back into the variable, which the asserts below check.
            idle.m_animationCues = new[] { "nod" };
            guide = go;
        });
        GameObject bow = null;
        Play.Build("Bow", go =>
        {
            go.AddComponent<Animator>().enabled = false;
            OneShotAnimationController once = go.AddComponent<OneShotAnimationController>();
            once.m_animationCue = "bow";
            // The script also sets sophie_anim to bow. This animator is still off 2 frames in and
            // on 32 frames after that, following its 0.5 delay.
            once.m_delay = 0.5f;
            bow = go;
        });
        RunScript("$ guide_anim = \"wave\"\n$ sophie_anim = \"bow\"\npause 1");
        Play.Frames(2);
        Assert.Equal(new[] { "trigger:wave" }, guide.GetComponent<Animator>().Calls);
        Assert.Equal("idle", Static.Vars["guide_anim"]);
        Assert.False(bow.GetComponent<Animator>().enabled);
        Play.Frames(32);
        Assert.True(bow.GetComponent<Animator>().enabled);

        // Left alone for 25 s, the guide picks a random cue of its own.
        Play.Frames(25 * 60);
        // With guide_anim left at idle, the random controller fires nod, its only cue.
        Assert.Equal("trigger:nod", guide.GetComponent<Animator>().Calls.Last());
    }

    [Fact]
    public void AScriptErrorNamesTheScriptAndLine()
    {
        Play.Start("Chapter001");
        RunScript("\"Off we go.\"\njump nowhere\n");
        Engine.Step(Play.Frame);
        // The jump to a missing label is on the script's second line, and the one error logged
        // names both the script and that line.
        Assert.Contains("Narration, line 2", Engine.Errors.Single().Message);
    }
}
