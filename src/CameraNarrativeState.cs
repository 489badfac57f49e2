/*
 * Focus state steered by the RenPyController's running script. Each update first runs the focus
 * step. It then reads script variables keyed by the lowercased script title plus "_camera" and
 * "_anim", picks the camera node and plays the named animator state when that name changes.
 * Finally it places the dialog box from the node owner's DialogPlacement, if there is one.
 */
using UnityEngine;

using DPek.Raconteur.RenPy.Display;
using static DPek.Raconteur.Static;

public class CameraNarrativeState : CameraFocusState
{
    private RenPyController m_controller;
    private CameraNodeCollection m_nodes;
	private string m_currentAnimation;
    private Animator m_animator;

    public CameraNarrativeState(CameraNode initialFocus, CameraNodeCollection nodes, Animator animator, RenPyController view)
        : base(initialFocus)
    {
        m_nodes = nodes;
        m_animator = animator;
        m_controller = view;

    }

    public override void Init(CameraController camera) 
    {
        base.Init(camera);
		if (Player.GloveController != null)
		{
			Player.GloveController.HideRight = true;
		}
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // Example: the title "Intro" gives the keys "intro_camera" and "intro_anim".
        string namespaceName = m_controller.Script.Title.ToLower();

        string cameraKey = namespaceName + "_camera";
		string animKey = namespaceName + "_anim";
        if (Vars.ContainsKey(cameraKey))
        {
            // Builds a fresh node every frame; an unknown name gives null, and the camera then
            // stays still.
            Node = m_nodes.GetNode(Vars[cameraKey]);
        }
		if (Vars.ContainsKey(animKey))
		{
			string newAnim = Vars[animKey];
			// Plays only when the name changes, so the animation is not restarted every frame.
			if(m_currentAnimation != newAnim)
			{
				m_currentAnimation = newAnim;
				m_animator.Play(newAnim);
			}
		}

        if (Node != null && null != Node.Owner)
        {
            DialogPlacement position = Node.Owner.GetComponent<DialogPlacement>();
            if (null != position)
            {
                DialogRenPyView dialog = m_controller.GetComponent<DialogRenPyView>();
                if (null != dialog)
                {
                    dialog.SetPlacement(position);
                }
            }
        }
    }
}
