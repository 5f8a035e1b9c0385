/*
 * Sets the door renderer's sorting order to 0 or 7 to change its drawing depth.
 */
using UnityEngine;

public class ChangeDoorLayerTrainScene : MonoBehaviour {

    public SpriteRenderer doorRenderer;



	public void changeLayerTo0(){
			doorRenderer.sortingOrder = 0;
	}
	public void changeLayerTo7(){
			doorRenderer.sortingOrder = 7;
	}
}
