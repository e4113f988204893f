/*
 * Maps Player's Movement states onto this character's Animator parameters, whose names come from
 * AnimParam through ToString, so each enum name must match a parameter in the controller. Awake
 * caches the Animator and a scene object named groundCheck. Most states turn their own bool on and
 * clear the bools that conflict with it, writing only values that change; Attack and Dead fire
 * triggers instead.
 */
using UnityEngine;

public class MonkeyController : Player
{
	private enum AnimParam
	{
		Wait,
		AllowJump,
		IsDead,
		Flying,
		Storming,
		Fire,
		JumpStart
	}

	private Animator anim;

	private GameObject groundCheck;

	// Use this for initialization
	private void Awake ()
	{
		anim = GetComponent<Animator>();
		groundCheck = GameObject.Find("groundCheck");
	}

	public override void ControlPlayerAnimation (Movement movement)
	{
		switch (movement) {
		// Controlling clears Wait only when Flying is off and leaves every other bool as it is.
		case Movement.Controlling:
			if(!anim.GetBool(AnimParam.Flying.ToString()))
			{
				if(anim.GetBool(AnimParam.Wait.ToString()))
				{
					anim.SetBool(AnimParam.Wait.ToString(),false);
				}
			}
			break;

		// Waiting turns Wait on and all four other bools off.
		case Movement.Waiting:
			if(!anim.GetBool(AnimParam.Wait.ToString()))
			{
				anim.SetBool(AnimParam.Wait.ToString(),true);
			}

			if(anim.GetBool(AnimParam.AllowJump.ToString()))
			{
				anim.SetBool(AnimParam.AllowJump.ToString(),false);
			}
			
			if(anim.GetBool(AnimParam.JumpStart.ToString()))
			{
				anim.SetBool(AnimParam.JumpStart.ToString(), false);
			}
			
			if(anim.GetBool(AnimParam.Flying.ToString()))
			{
				anim.SetBool(AnimParam.Flying.ToString(), false);
			}
			
			if(anim.GetBool(AnimParam.Storming.ToString()))
			{
				anim.SetBool(AnimParam.Storming.ToString(), false);
			}
			break;
			
		// Running has no bool of its own: it is the state with all five bools cleared.
		case Movement.Running:
			if(anim.GetBool(AnimParam.Wait.ToString()))
			{
				anim.SetBool(AnimParam.Wait.ToString(), false);
			}
			
			if(anim.GetBool(AnimParam.AllowJump.ToString()))
			{
				anim.SetBool (AnimParam.AllowJump.ToString(), false);
			}

			if(anim.GetBool(AnimParam.Flying.ToString()))
			{
				anim.SetBool(AnimParam.Flying.ToString(), false);
			}
			
			if(anim.GetBool(AnimParam.Storming.ToString()))
			{
				anim.SetBool(AnimParam.Storming.ToString(), false);
			}
			
			if(anim.GetBool(AnimParam.JumpStart.ToString()))
			{
				anim.SetBool(AnimParam.JumpStart.ToString(), false);
			}
			break;
			
		// Jumping sets AllowJump and leaves JumpStart untouched, so a JumpStart set by JumpBegin
		// stays on until Waiting, Running, Storming or Flying clears it.
		case Movement.Jumping:
			if(anim.GetBool(AnimParam.Flying.ToString()))
			{
				anim.SetBool(AnimParam.Flying.ToString(), false);
			}
			
			if(anim.GetBool(AnimParam.Storming.ToString()))
			{
				anim.SetBool(AnimParam.Storming.ToString(), false);
			}

			if(anim.GetBool(AnimParam.Wait.ToString()))
			{
				anim.SetBool(AnimParam.Wait.ToString(),false);
			}

			if(!anim.GetBool(AnimParam.AllowJump.ToString()))
			{
				anim.SetBool(AnimParam.AllowJump.ToString(),true);
			}
			break;

		// JumpBegin leaves Wait and AllowJump as they are.
		case Movement.JumpBegin:
			if(anim.GetBool(AnimParam.Flying.ToString()))
			{
				anim.SetBool(AnimParam.Flying.ToString(), false);
			}
			
			if(anim.GetBool(AnimParam.Storming.ToString()))
			{
				anim.SetBool(AnimParam.Storming.ToString(), false);
			}

			if(!anim.GetBool(AnimParam.JumpStart.ToString()))
			{
				anim.SetBool(AnimParam.JumpStart.ToString(),true);
			}
			break;
			
		case Movement.Storming:
			if(!anim.GetBool(AnimParam.Storming.ToString()))
			{
				anim.SetBool(AnimParam.Storming.ToString(), true);
			}
			
			if(anim.GetBool(AnimParam.JumpStart.ToString()))
			{
				anim.SetBool(AnimParam.JumpStart.ToString(), false);
			}

			if(anim.GetBool(AnimParam.Wait.ToString()))
			{
				anim.SetBool(AnimParam.Wait.ToString(),false);
			}

			if(anim.GetBool(AnimParam.AllowJump.ToString()))
			{
				anim.SetBool(AnimParam.AllowJump.ToString(),false);
			}
			
			if(anim.GetBool(AnimParam.Flying.ToString()))
			{
				anim.SetBool(AnimParam.Flying.ToString(),false);
			}
			break;

		case Movement.Attack:
			// Fire is triggered only when layer 1 is not already in the shooting state, so
			// repeated Attack calls during a shot do not set it again.
			if(!anim.GetCurrentAnimatorStateInfo (1).IsName("Agent_shooting"))
			{
				anim.SetTrigger(AnimParam.Fire.ToString());
			}
			break;
		
		// Flying leaves Wait as it is.
		case Movement.Flying:
			if(!anim.GetBool(AnimParam.Flying.ToString()))
			{
				anim.SetBool(AnimParam.Flying.ToString(), true);
			}
			
			if(anim.GetBool(AnimParam.Storming.ToString()))
			{
				anim.SetBool(AnimParam.Storming.ToString(), false);
			}
			
			if(anim.GetBool(AnimParam.JumpStart.ToString()))
			{
				anim.SetBool(AnimParam.JumpStart.ToString(), false);
			}
			
			if(anim.GetBool(AnimParam.AllowJump.ToString()))
			{
				anim.SetBool(AnimParam.AllowJump.ToString(), false);
			}
			break;

		case Movement.Dead:
			// This trigger has no guard here; Player's Update sends Dead once, and hasFell stops
			// it from sending it again.
			anim.SetTrigger(AnimParam.IsDead.ToString());
			break;
		}
	}
}
