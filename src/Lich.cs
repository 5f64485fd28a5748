/*
 * Plays a lich's evolution animations: each action fires an evo trigger and starts a coroutine
 * that returns the animator to idle once that clip finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Lich : MonoBehaviour {
	
	Animator animator;
	bool idle = true;
	
	/// <summary>
	/// The actions use this animator, so they must not run before Start.
	/// </summary>
	void Start() {
			animator = GetComponent<Animator>();
	}

	public void doActionOne() {
		idle = false;
		animator.SetTrigger("evo1");
		StartCoroutine(checkCurrent());
	}

	public void doActionTwo() {
		idle=false;
		animator.SetTrigger("evo2");
		StartCoroutine(checkCurrent());
	}

	public void doActionThree() {
		idle=false;
		animator.SetTrigger("evo1");
		StartCoroutine(checkCurrent());
	}

	public void doActionFour() {
		idle=false;
		animator.SetTrigger("evo2");
		StartCoroutine(checkCurrent());
	}
	public void doActionFive() {
		idle=false;
		animator.SetTrigger("evo1");
		StartCoroutine(checkCurrent());
	}
	
	/// <summary>
	/// Polls every frame; normalizedTime reaching 1.0 means one full play of lichEvo1 or lichEvo2.
	/// Setting idle true ends this loop and any other running copy.
	/// </summary>
	public IEnumerator checkCurrent() {
		while (!idle) {		
		
		if (animator.GetCurrentAnimatorStateInfo(0).IsName("lichEvo1") || animator.GetCurrentAnimatorStateInfo(0).IsName("lichEvo2")) {
			if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f) {
				animator.SetTrigger("idle");
				idle=true;
			}
		}
		yield return null;
		}
	} 
}
