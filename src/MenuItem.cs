/*
 * Animates a menu entry when MenuManager selects or deselects it. The selected entry slides to x
 * -2 over 15 seconds and turns to 230 degrees in y. A deselected entry returns to x 0 and 270
 * degrees within 1 second.
 */
using UnityEngine;


public class MenuItem : MonoBehaviour {

  	public void OnSelected(bool on)
  	{
  		if(on)
  		{
  			iTween.MoveTo(gameObject, new Vector3(-2f, transform.position.y, transform.position.z), 15);
  			iTween.RotateTo(gameObject, new Vector3(transform.eulerAngles.x, 230f, transform.eulerAngles.z), 1f); 
  		}
  		else
  		{
  			iTween.MoveTo(gameObject, new Vector3(0f, transform.position.y, transform.position.z), 1);  
  			iTween.RotateTo(gameObject, new Vector3(transform.eulerAngles.x, 270f, transform.eulerAngles.z), 1f); 
  		}
  	}	

}
