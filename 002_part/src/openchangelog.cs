/*
 * Menu item that turns white and plays its sound on hover, goes gray on exit, and calls Select on
 * a left click.
 */
using UnityEngine;

public class openchangelog : MonoBehaviour {

	void Start () {
		renderer.material.color=Color.gray;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseOver(){
		if (Input.GetMouseButtonDown (0)) {
			Select();
		}
	}

	void OnMouseEnter(){
		renderer.material.color=Color.white;
		audio.Play();
	}

	void OnMouseExit(){
		renderer.material.color=Color.gray;
	}

	void Select(){

	}
}
