/*
 * Raises this object's Animator and lowers any other raised Animator under the same parent,
 * disabling it after 2 seconds unless it was raised again in the meantime. GetComponentsInChildren
 * also includes the parent's own Animator.
 */
using UnityEngine;
using System.Collections;

public class PushDown : MonoBehaviour {

	public void doPush(){
		Animator[] animators = transform.parent.gameObject.GetComponentsInChildren<Animator>();
		foreach (Animator anim in animators){
			if(anim.gameObject == gameObject){
				anim.enabled = true;
				anim.SetBool("up", true);
			} else if(anim.GetBool("up")){
				anim.SetBool("up", false);
				StartCoroutine(disableAnimation(anim));
			}
		}
	}

	private IEnumerator disableAnimation( Animator anim ){
		yield return new WaitForSeconds(2f);
		// Checked again so that a bar raised during the wait stays animated.
		if(!anim.GetBool("up")) anim.enabled = false;
	}
}
